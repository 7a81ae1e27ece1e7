/*
 * Player blaster that, when Shot is called and the cooldown has passed, plays its sound and spawns
 * one pooled "Small Shot" at each Point transform, setting the current Blaster upgrade damage on
 * each shot.
 */
using UnityEngine;
using Game.Bullets.Interfaces;
using Game.Weapons.Interafaces;
using General;
using General.AudioManager;


namespace Game.Weapons
{
	public class BlasterWeapon : MonoBehaviour, IWeapon
	{
		[SerializeField]
		private Transform _bulletsParent;
		[SerializeField]
		private AudioClip _shotSound;

		public Transform[] Point;

		/// <summary>
		/// On by default, unlike MissilesWeapon.
		/// </summary>
		public bool Enabled { get; set; } = true;
		public float Cooldown = 0.3f;

		private float _lastShootTimer;
		

		public void Shot()
		{
			if (!Enabled)
				return;

			// Shot calls made during the cooldown are ignored, not queued; with Cooldown 0.3 and a
			// last shot at 10.0, the next shot fires at 10.3 or later.
			if (Time.time >= _lastShootTimer + Cooldown)
			{
				_lastShootTimer = Time.time;

				AudioManager.Instance.PlaySound(_shotSound, 0.5f);
				foreach (var point in Point)
				{
					var obj = QuickPool.PoolsManager.Spawn("Small Shot", point.position, point.rotation);

					// The pooled "Small Shot" prefab must carry an IBullet component for the
					// damage to be set.
					var bullet = (IBullet)obj.GetComponent(typeof(IBullet));
					bullet.Damage = PlayerInfo.Instance.GetDamage(EUpgradeType.Blaster);

					obj.transform.SetParent(_bulletsParent);
				}
			}
		}
	}
}
