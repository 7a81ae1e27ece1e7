/*
 * Drives a boss that descends into place and then loops through three timed attacks.
 * Initialization creates the bomb list and starts the Process coroutine. Process moves the parent
 * down, then lifts the damage gate that TakeDamage and the collision handler both check. It then
 * cycles through five bullet volleys, a fan of three bombs, and a burst of bullets aimed at
 * whichever of those bombs are still active. AttackTwo fills the shared bomb list and AttackThree
 * consumes and clears it, so they must keep that order, and each attack is skipped while the game
 * is paused.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Game.Bullets;
using Game.Bullets.Interfaces;
using Game.Components;
using General;
using General.AudioManager;
using QuickPool;
using UnityEngine;

namespace Game.Ship.Enemy.Bosses
{
    public class SkullBoss: BaseBoss
    {
        [SerializeField]
        private AudioClip _shotSound;
        [SerializeField]
        private Transform[] _shotPoints;

        /// <summary>
        /// Stays false until the entry descent ends, which keeps the boss immune while it moves
        /// into place.
        /// </summary>
        private bool _canTakeDamage;
        /// <summary>
        /// Holds the bombs from the most recent AttackTwo until AttackThree aims at them and clears
        /// the list.
        /// </summary>
        private IList<GameObject> _bombs;

        protected override void Initialization()
        {
            _bombs = new List<GameObject>();
            StartCoroutine(Process());
        }

        protected override void TakeDamage(int damage)
        {
            if (_canTakeDamage)
            {
                base.TakeDamage(damage);
            }
        }

        private IEnumerator Process()
        {
            // MoveTowards heads for the world origin at 2 units per second, so x and z are pulled
            // toward zero as well as y; the loop ends once the parent reaches y 0.
            while (transform.parent.position.y > 0f)
            {
                transform.parent.position = Vector3.MoveTowards(transform.parent.position, Vector3.zero, Time.deltaTime * 2f);
                yield return null;
            }

            _canTakeDamage = true;
            while (gameObject.activeSelf)
            {
                for (int i = 0; i < 5; i++)
                {
                    AttackOne();
                    yield return new WaitForSeconds(1.5f);
                }

                // With Difficulty 1 one cycle lasts 7.5 s of volleys plus pauses of 2, 3 and 2 s,
                // 14.5 s in all; a higher Difficulty stretches only the pauses.
                yield return new WaitForSeconds(2f*Difficulty);
                
                AttackTwo();
                yield return new WaitForSeconds(3f * Difficulty);
                AttackThree();
                
                yield return new WaitForSeconds(2f*Difficulty);
            }
            yield return null;
        }

        private void AttackOne()
        {
            if (GameMode.Instance.GameState == GameState.Pause)
            {
                return;
            }

            foreach (var shotPoint in _shotPoints)
            {
                GameObject bullet = PoolsManager.Spawn("SkulBossBullet", shotPoint.position, shotPoint.rotation);
                bullet.transform.SetParent(BulletsParent);
            }
            AudioManager.Instance.PlaySound(_shotSound, 0.5f);
        }

        private void AttackTwo()
        {
            if (GameMode.Instance.GameState != GameState.Pause)
            {
                float offset = 25f;
                // Starting at 155 degrees and stepping by 25 gives bombs at 155, 180 and 205, a
                // fan centred on 180, where the bomb's up axis points straight down.
                float angle = 180 - offset;
                
                for (int i = 0; i < 3; i++)
                {
                    Quaternion bombRotation = Quaternion.Euler(0f, 0f, angle);
                    GameObject bomb = PoolsManager.Spawn("SkulBossBomb", transform.position, bombRotation);
                    var script = bomb.GetComponent<SkullBossBomb>();
                    script.transform.SetParent(BulletsParent);
                    // Gives the bomb 100 hit points and registers it in the spawner's enemy list.
                    script.Initialize(100);
                    angle += offset;
                    _bombs.Add(bomb);
                }
                AudioManager.Instance.PlaySound(_shotSound, 0.5f);
            }
        }

        private void AttackThree()
        {
            // A paused game skips the burst, as it does the volleys; its bombs are let go.
            if (GameMode.Instance.GameState == GameState.Pause)
            {
                _bombs.Clear();
                return;
            }

            foreach (var bomb in _bombs)
            {
                // Bombs already destroyed or exploded have been despawned and are skipped, so no
                // shot is spent on them.
                if (!bomb.activeSelf)
                {
                    continue;
                }
                
                // Each shot leaves from a random shot point and is turned toward its bomb by the
                // base class's GetRotation with a 90 degree offset.
                Transform shotPoint = _shotPoints[Random.Range(0, _shotPoints.Length)];
                GameObject bullet = PoolsManager.Spawn("SkulBossBullet", shotPoint.position, GetRotation(shotPoint.transform, bomb, 90));
                bullet.transform.SetParent(BulletsParent);
            }
            AudioManager.Instance.PlaySound(_shotSound, 0.5f);
            
            _bombs.Clear();
        }
        

        /// <summary>
        /// Does no per-frame work; all movement and attacks run in the Process coroutine.
        /// </summary>
        public override void CustomUpdate()
        {
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (!_canTakeDamage)
            {
                return;
            }
            
            if (other.gameObject.CompareTag("Bullet"))
            {
                // Only spawns a hit effect here, at the first contact point, or at the boss's own
                // position when the collision reports no contacts.
                Vector3 explosionPosition = other.contacts!=null && other.contacts.Length>0 ? new Vector3(other.contacts[0].point.x, other.contacts[0].point.y) : transform.position;
                GameObject hitExposion = PoolsManager.Spawn("SkullBombHitExplosion", explosionPosition, Quaternion.identity);
                hitExposion.transform.SetParent(BulletsParent);
            }
        }

        /// <summary>
        /// Editor aid: marks each active shot point with a red sphere and a ray along its up axis.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (_shotPoints != null)
            {
                foreach (var shotPoint in _shotPoints)
                {
                    if (shotPoint.gameObject.activeSelf)
                    {
                        Gizmos.color = Color.red;
                        Gizmos.DrawSphere(shotPoint.transform.position, 0.1f);
                        Gizmos.DrawRay(shotPoint.transform.position, shotPoint.transform.up);
                    }
                }
            }
        }
    }
}
