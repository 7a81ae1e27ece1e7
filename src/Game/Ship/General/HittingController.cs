/*
 * Turns collisions with Bullet-tagged objects into an event carrying the bullet, then returns the
 * bullet to the pool.
 */
using Game.Bullets.Interfaces;
using QuickPool;
using UnityEngine;

namespace Game.Ship.General
{
    public class HittingController: MonoBehaviour
    {
        public event System.Action<IBullet> OnHitBullet;

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag("Bullet"))
            {
                IBullet bullet = (IBullet)other.gameObject.GetComponent(typeof(IBullet));
                // Handlers run before the despawn, while the bullet is still active.
                OnHitBullet?.Invoke(bullet);
                
                PoolsManager.Despawn(other.gameObject);
            }
        }
    }
}
