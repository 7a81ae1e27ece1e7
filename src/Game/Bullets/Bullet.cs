using Game.Bullets.Interfaces;
using Game.Components;
using QuickPool;
using UnityEngine;

namespace Game.Bullets
{
    /// <summary>
    /// Pooled bullet ("Small Shot", "Phlegm", "SkulBossBullet") flying along its up vector; it
    /// despawns once it is outside the camera's view and not heading back into it, so one spawned
    /// above the screen flies in, and one that starts just outside beside it is gone at once.
    /// </summary>
    public class Bullet : GameMonoBehavior, IBullet
    {
        [SerializeField] private float _speed = 10f;

        public int Damage { get; set; }

        public override void CustomUpdate()
        {
            transform.position += transform.up * _speed * Time.deltaTime;

            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(transform.position);
            Vector3 up = transform.up;
            if ((viewportPoint.x < 0f && up.x <= 0f) || (viewportPoint.x > 1f && up.x >= 0f) ||
                (viewportPoint.y < 0f && up.y <= 0f) || (viewportPoint.y > 1f && up.y >= 0f))
            {
                PoolsManager.Despawn(gameObject);
            }
        }
    }
}
