/*
 * Caches the ship's movement, shooting, life and power-up components from its own GameObject and
 * hands them out through getters. On Awake it registers itself as PlayerInfo's PlayerShip, and on
 * OnDestroy it clears that reference, so other code reaches the ship through the shared PlayerInfo
 * singleton only while it exists.
 */
using General;
using UnityEngine;


namespace Game.Ship.Player

{
	public class SpaceshipManager : MonoBehaviour
	{
		private SpaceshipController _spaceshipController;
		private SpaceshipShooter _spaceshipShooter;
		private PlayerLiveController _playerLiveController;
		private PlayerPowerUpController _playerPowerUpController;



		private void Awake()
		{
			// GetComponent returns null when a component is missing on this GameObject, so any of
			// these getters can return null.
			_spaceshipController = GetComponent<SpaceshipController>();
			_spaceshipShooter = GetComponent<SpaceshipShooter>();
			_playerLiveController = GetComponent<PlayerLiveController>();
			_playerPowerUpController = GetComponent<PlayerPowerUpController>();

			// Drone.GetTarget reads PlayerShip's transform, so drones depend on this registration
			// having run.
			PlayerInfo.Instance.PlayerShip = this;
		}

		public SpaceshipController GetController()
		{
			return _spaceshipController;
		}

		public SpaceshipShooter GetShotingController()
		{
			return _spaceshipShooter;
		}

		public PlayerLiveController GetPlayerLiveController()
		{
			return _playerLiveController;
		}

		public PlayerPowerUpController GetPlayerPowerUpController()
		{
			return _playerPowerUpController;
		}

		private void OnDestroy()
		{
			// Cleared so that readers of PlayerShip see null once this ship is gone instead of a
			// destroyed object.
			PlayerInfo.Instance.PlayerShip = null;
		}
	}
}
