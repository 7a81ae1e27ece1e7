/*
 * Makes an enemy fire aimed shots at the player ship on a random timer set by its ShootingData.
 * Initlialize supplies the data and the parent for spawned shots, and CustomUpdate counts down and
 * fires. OnDisable clears the data so a pooled enemy stays silent until it is initialized again.
 */
using System;
using Game.Components;
using Game.Level;
using General;
using QuickPool;
using UnityEngine;

namespace Game.Ship.Enemy
{
    public class EnemyShooting : GameMonoBehavior
    {
        [SerializeField]
        private Transform _shotPoint;
        
        private ShootingData _shootingData;
        private float _lastShootTimer;
        private Transform _parent;
        
        
        public void Initlialize(ShootingData shootingData, Transform parent)
        {
            _shootingData = shootingData;
            _parent = parent;
            // Starting the timer anywhere up to the maximum staggers enemies spawned together.
            _lastShootTimer = UnityEngine.Random.Range(0f, _shootingData.ShotTimeMax);
        }

        public override void CustomUpdate()
        {
            if (_shootingData == null)
            {
                return;
            }

            if (_lastShootTimer <= 0f)
            {
                // The timer restarts even when no shot follows, so a failed check waits a full new
                // interval.
                _lastShootTimer = UnityEngine.Random.Range(_shootingData.ShotTimeMin, _shootingData.ShotTimeMax);

                if (PlayerInfo.Instance.PlayerShip.transform.position.y < transform.position.y)
                {
                    // Range(0, 100) yields 0 to 99, so a ShotChance of 30 fires on 31 of 100
                    // rolls.
                    if (transform.position.y > 0 && UnityEngine.Random.Range(0, 100) <= _shootingData.ShotChance)
                    {
                        GameObject phlegm = PoolsManager.Spawn("Phlegm", _shotPoint.position, _shotPoint.rotation);
                        phlegm.transform.SetParent(_parent);
                        phlegm.transform.rotation = GetRotation(PlayerInfo.Instance.PlayerShip.gameObject);
                    }
                }
            }
            else
            {
                _lastShootTimer -= Time.deltaTime;
            }
        }

        private Quaternion GetRotation(GameObject target)
        {
            if (target == null)
            {
                return Quaternion.Euler(Vector3.zero);
            }
            
            Vector3 targetPos = target.transform.position;
            Vector3 targetDir = targetPos - transform.position;

            float angle = Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg;
            
            // Subtracting 90 turns the shot's up axis onto the target: a target straight below
            // gives atan2 of -90, so z is -180 and up points down.
            return Quaternion.Euler(0f, 0f, angle-90f);
        }

        private void OnDisable()
        {
            _shootingData = null;
        }

        private void OnDrawGizmos()
        {
            if (_shotPoint != null)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(_shotPoint.position, 0.05f);
            }
        }
    }
}
