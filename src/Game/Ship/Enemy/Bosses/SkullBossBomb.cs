/*
 * Implements a bomb that drifts along its own up axis to a random stopping height while its sprite
 * spins, and that can end two ways. Bullet hits wear down the hit points given by Initialize and
 * destroy it at zero without harming the player. Any EnemyBullet contact detonates it and hurts
 * the player ship if the ship is within 3.5 units. Either ending despawns the bomb and removes it
 * from the spawner's enemy list, which Initialize added it to.
 */
using Common;
using Game.Bullets.Interfaces;
using Game.Components;
using Game.GameActions.UpdateActions;
using General;
using General.AudioManager;
using QuickPool;
using UnityEngine;

namespace Game.Ship.Enemy.Bosses
{
    public class SkullBossBomb : GameMonoBehavior
    {
        [SerializeField]
        private AudioClip _impactClip;
        
        private Transform _spriteTransform;
        private float _endYValue;

        private int _hp;
        
        
        private void Awake()
        {
            // Expects the sprite as the first child; its random starting angle is set once per
            // instance, not on each reuse from the pool.
            _spriteTransform = transform.GetChild(0);
            _spriteTransform.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0f, 360f)));
        }

        private void OnEnable()
        {
            // Picked again on every activation, so a reused bomb stops at a new height between
            // -1.5 and 1.
            _endYValue = Random.Range(-1.5f, 1f);
        }

        public void Initialize(int hp)
        {
            _hp = hp;
            EnemySpawner.Instance.SpawnedEnemies.Add(gameObject);
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag("Bullet"))
            {
                IBullet bullet = (IBullet)other.gameObject.GetComponent(typeof(IBullet));
                _hp -= bullet.Damage;
                
                AudioManager.Instance.PlaySound(_impactClip, 0.5f);
                Vector3 hitPosition = other.contacts!=null && other.contacts.Length>0 ? new Vector3(other.contacts[0].point.x, other.contacts[0].point.y) : transform.position;
                PoolsManager.Spawn("SkullBombHitExplosion", hitPosition, Quaternion.identity);
                
                // With 100 hit points and bullets of 25 damage, the fourth hit destroys it; the
                // bullet is despawned in every case.
                if (_hp <= 0)
                {
                    Destroy();
                }

                PoolsManager.Despawn(other.gameObject);
            }
            else if (other.gameObject.CompareTag("EnemyBullet"))
            {
                PoolsManager.Despawn(other.gameObject);
                Explode();
            }
        }

        private void Destroy()
        {
            CameraShake.Instance.SetShakeDuration(0.3f);
            var explosion = PoolsManager.Spawn("EnemyExplosion", transform.position, Quaternion.identity);
            explosion.transform.eulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));

            PoolsManager.Despawn(gameObject);
            EnemySpawner.Instance.SpawnedEnemies.Remove(gameObject);
        }

        private void Explode()
        {
            CameraShake.Instance.SetShakeDuration(0.3f);
            var explosion = PoolsManager.Spawn("SkullBombExlposion", transform.position, Quaternion.identity);
            explosion.transform.eulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));

            float distanceToTarget = Vector3.Distance(transform.position, PlayerInfo.Instance.PlayerShip.transform.position);
            // The player is hurt at most once per explosion, and only when the ship's centre is
            // within 3.5 units of the bomb's centre.
            if (distanceToTarget <= 3.5f)
            {
                PlayerInfo.Instance.PlayerShip.GetPlayerLiveController().TakeDamage();
            }
            
            PoolsManager.Despawn(gameObject);
            EnemySpawner.Instance.SpawnedEnemies.Remove(gameObject);
        }

        public override void CustomUpdate()
        {
            // Motion stops once y drops to the stopping height; at a 180 degree rotation the up
            // axis points straight down, so the bomb falls at 2 units per second.
            if (transform.position.y > _endYValue)
            {
                transform.position += transform.up * 2f * Time.deltaTime;
            }

            _spriteTransform.Rotate(Vector3.forward, Time.deltaTime*25f);
        }
    }
}
