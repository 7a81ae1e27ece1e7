using Game.Bullets.Interfaces;
using Game.Components;
using QuickPool;
using UnityEngine;

namespace Game.Bullets
{
    /// <summary>
    /// Pooled bullet ("Small Shot", "Phlegm", "SkulBossBullet") flying along its up vector; it
    /// despawns when it leaves the camera's view.
    /// </summary>
    public class Bullet : GameMonoBehavior, IBullet
    {
        [SerializeField] private float _speed = 10f;

        /// <summary>
        /// Set once the bullet has been inside the view, so one spawned above the screen can fly in.
        /// </summary>
        private bool _wasInView;

        public int Damage { get; set; }

        private void OnEnable()
        {
            _wasInView = false;
        }

        public override void CustomUpdate()
        {
            transform.position += transform.up * _speed * Time.deltaTime;

            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(transform.position);
            bool inView = viewportPoint.x >= 0f && viewportPoint.x <= 1f && viewportPoint.y >= 0f && viewportPoint.y <= 1f;
            if (inView)
            {
                _wasInView = true;
            }
            else if (_wasInView)
            {
                PoolsManager.Despawn(gameObject);
            }
        }
    }
}
