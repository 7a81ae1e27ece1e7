/*
 * Auto-firing drone whose target is shared through PlayerInfo.DroneTarget. It picks the nearest
 * active spawned enemy above the player ship whenever the current target is missing or inactive.
 * Every Cooldown seconds it fires a pooled "Small Shot" at half the Drones upgrade damage if a
 * target exists, and each frame it turns toward a point leading the target. Nothing runs once
 * GameMode reaches End.
 */
using System.Linq;
using General;
using UnityEngine;
using Game.Components;
using Game.GameActions.UpdateActions;
using Game.Ship.Player;
using Game.Bullets.Interfaces;
using General.AudioManager;


namespace Game.Weapons.Drone
{
	public class Drone : GameMonoBehavior
	{
		public float Cooldown = 0.3f;

		[SerializeField]
		private AudioClip _shotSound;
		[SerializeField]
		private Transform _bulletsParent;

		/// <summary>
		/// Stored in PlayerInfo, so all drones share one target, and a retarget by any drone
		/// applies to every drone.
		/// </summary>
		private GameObject Target { get => PlayerInfo.Instance.DroneTarget; set => PlayerInfo.Instance.DroneTarget = value; }
		private float _lastShootTimer;


		private void OnEnable()
		{
			// The random offset of up to one Cooldown staggers the drones, so the first shot comes
			// between Cooldown and 2×Cooldown after the drone is enabled.
			_lastShootTimer = Time.time + Random.Range(0f, Cooldown);
		}

		public override void CustomUpdate()
		{
			if (GameMode.Instance.GameState == GameState.End)
				return;

			if (Target == null|| !Target.activeSelf)
			{
				Target = GetTarget();
			}

			if (Time.time >= _lastShootTimer + Cooldown)
			{
				// The timer resets whether or not a shot is fired, so a newly found target waits
				// until the next cooldown boundary.
				_lastShootTimer = Time.time;

				if (Target != null)
				{
					AudioManager.Instance.PlaySound(_shotSound, 1f);
					var obj = QuickPool.PoolsManager.Spawn("Small Shot", transform.position, transform.rotation);
					
					var bullet = (IBullet)obj.GetComponent(typeof(IBullet));
					bullet.Damage = PlayerInfo.Instance.GetDamage(EUpgradeType.Drones) / 2;

					obj.transform.SetParent(_bulletsParent);
				}
			}


			// With no target GetRotation returns zero rotation, so the drone eases back to its
			// default facing.
			var targetRotation = GetRotation(Target);
			// Each frame the drone closes about 5×deltaTime of the remaining angle, for example
			// roughly 8% per frame at 60 fps.
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 5f);
		}

		private GameObject GetTarget()
		{
			var playerTransform = PlayerInfo.Instance.PlayerShip.transform;

            // Enemies are sorted by distance from the drone first; the filter then keeps only
            // active enemies more than 0.5 units above the ship. PlayerShip must be set for this
            // to work.
            return EnemySpawner.Instance.SpawnedEnemies.OrderBy(t => Vector3.Distance(transform.position, t.transform.position))
														  .FirstOrDefault(t => t != null && t.activeSelf && t.transform.position.y > playerTransform.position.y + 0.5f);
		}

		private Quaternion GetRotation(GameObject target)
		{
			if (target == null)
				return Quaternion.Euler(Vector3.zero);

			float distance = Vector3.Distance(this.transform.position, target.transform.position);

			// The lead grows with distance: 15 units gives 1 unit along the target's right axis,
			// and 30 units gives 2 units.
			float t = distance / 15f;

			Vector3 position = target.transform.position + target.transform.right * t;

			Vector3 vectorToTarget = position - this.transform.position;

			float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

			// Atan2 measures from +x, so subtracting 90 points the drone's up axis at the aim
			// point; a target straight above gives 90 − 90 = 0.
			return Quaternion.Euler(0, 0, angle-90);
		}
	}
}
