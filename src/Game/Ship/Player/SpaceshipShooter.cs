/*
 * Fires every IWeapon component on the ship on each frame where the left mouse button or Space is
 * held. Nothing fires while AvailableShooting is false or the game state is End, and each weapon
 * still applies its own Enabled flag and cooldown.
 */
using UnityEngine;
using System.Linq;
using Game.Components;
using Game.Weapons.Interafaces;


namespace Game.Ship.Player
{
	public class SpaceshipShooter : GameMonoBehavior
	{
		public bool AvailableShooting = true;
		private IWeapon[] _weapons;

		private void Awake()
		{
			// Collected once in Awake, so weapon components added later are never fired.
			_weapons = GetComponents(typeof(IWeapon)).Select(c=> c as IWeapon).ToArray();
		}

		public override void CustomUpdate()
		{
			if (!AvailableShooting)
				return;

			if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space))
			{
				if (GameMode.Instance.GameState == GameState.End)
					return;

				foreach (var weapon in _weapons)
				{
					weapon.Shot();
				}
			}
		}
	}
}
