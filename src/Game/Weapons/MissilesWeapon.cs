/*
 * Missile launcher that, when enabled and off cooldown, plays its sound and spawns a pooled
 * "Missiles" object at each Point transform. Each missile gets the Missiles upgrade damage and the
 * spawned enemy nearest to the launcher as its target.
 */
using System.Linq;
using UnityEngine;
using General;
using Game.Bullets;
using Game.GameActions.UpdateActions;
using Game.Weapons.Interafaces;
using General.AudioManager;


namespace Game.Weapons
{
	public class MissilesWeapon : MonoBehaviour, IWeapon
	{
		[SerializeField]
		private AudioClip _shotSound;
		[SerializeField]
		private Transform _bulletsParent;

		public Transform[] Point;

		/// <summary>
		/// Defaults to false, so the launcher fires nothing until something sets Enabled.
		/// </summary>
		public bool Enabled { get; set; }
		public float Cooldown = 0.3f;

		private float _lastShootTimer;


		public void Shot()
		{
			if (!Enabled)
				return;

			if (Time.time >= _lastShootTimer + Cooldown)
			{
				_lastShootTimer = Time.time;

				AudioManager.Instance.PlaySound(_shotSound, 1f);
				foreach (var point in Point)
				{
					var obj = QuickPool.PoolsManager.Spawn("Missiles", point.position, point.rotation);
					// The "Missiles" prefab must carry a MissilesBullet component.
					var missile = obj.GetComponent<MissilesBullet>();

					// The target is searched again for every launch point; with no spawned
					// enemies, FirstOrDefault gives null and the missile's Target is null.
					missile.Target = GetTarget()?.transform;
					missile.Damage = PlayerInfo.Instance.GetDamage(EUpgradeType.Missiles);

					obj.transform.SetParent(_bulletsParent);
				}
			}
		}

		private GameObject GetTarget()
		{
            // Unlike the drone's search, this one has no active-state or position filter and takes
            // the closest entry.
            return EnemySpawner.Instance.SpawnedEnemies.OrderBy(t => Vector3.Distance(transform.position, t.transform.position))
															.FirstOrDefault();
		}

	}
}
