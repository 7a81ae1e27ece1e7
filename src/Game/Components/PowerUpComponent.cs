using QuickPool;
using UnityEngine;

namespace Game.Components
{
    /// <summary>
    /// Power-up pickup: falls from where it was spawned and despawns once below the view.
    /// </summary>
    public class PowerUpComponent : GameMonoBehavior
    {
        [SerializeField] private float _speed = 2f;

        public EPowerUpType PowerUpType { get; set; }

        public override void CustomUpdate()
        {
            transform.position += Vector3.down * _speed * Time.deltaTime;

            if (Camera.main.WorldToViewportPoint(transform.position).y < 0f)
            {
                PoolsManager.Despawn(gameObject);
            }
        }
    }
}
