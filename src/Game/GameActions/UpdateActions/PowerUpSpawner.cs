/*
 * Spawns one power-up at a time once StartSpawn has run. A timer counts down only while the game
 * is in Play, no earlier power-up is still active on screen, and the ship's power-up controller
 * allows activation. When the timer runs out it resets, rolls the spawn chance, and spawns the
 * pooled prefab for the first power-up type the ship does not have enabled. The prefab is placed
 * at a random point along the top of the screen.
 */
using System.Linq;
using Game.Components;
using Game.Ship.Player;
using General;
using PluginWrappers.Localization.Controller;
using UnityEngine;

namespace Game.GameActions.UpdateActions
{
    public class PowerUpSpawner : GameMonoBehavior
    {
        [SerializeField] private float _spawnDelay;
        [SerializeField, Range(0, 100)] private float _spawnChance;
        [SerializeField] private Transform _powerUpParent;
        
        private bool _initialized;
        private float _timer;
        private GameObject _currentSpawnedPowerUp;
        

        public void StartSpawn()
        {
            _initialized = true;
            _timer = _spawnDelay;
        }

        public override void CustomUpdate()
        {
            if (!_initialized)
                return;
            
            if (GameMode.Instance.GameState != GameState.Play)
                return;

            // A pooled power-up that has been deactivated counts as gone, so a new countdown may
            // run.
            if(_currentSpawnedPowerUp != null && _currentSpawnedPowerUp.activeSelf)
                return;
            
            if (!PlayerInfo.Instance.PlayerShip.GetPlayerPowerUpController().PowerUpActivateAvaialble())
                return;
                        
            _timer -= Time.deltaTime;
            
            if (_timer <= 0f)
            {
                _timer = _spawnDelay;

                // Below a chance of 100 a countdown may end without a power-up; the next one starts.
                if (_spawnChance < 100f && Random.Range(0f, 100f) >= _spawnChance)
                    return;

                EPowerUpType powerUpType = GetFreePowerUpType();
                // The pool key is formed from the enum name, so each type needs a pool entry named
                // "PowerUp_" followed by that name.
                string prefabName = $"PowerUp_{powerUpType}";
                Vector3 position = GetPosition();
                _currentSpawnedPowerUp = QuickPool.PoolsManager.Spawn(prefabName, position, Quaternion.identity);

                PowerUpComponent powerUpComponent = _currentSpawnedPowerUp.GetComponent<PowerUpComponent>();
                powerUpComponent.PowerUpType = powerUpType;
            }
        }

        private Vector3 GetPosition()
        {
            // The viewport X range of 0.2 to 0.8 keeps power-ups away from the side edges, and a
            // viewport Y of 1 places them at the top edge. Z is then set to 0 for the 2D play
            // plane.
            var p =  Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.2f, 0.8f), 1f, 1f));
            p.z = 0f;
            return p;
        }

        /// <summary>
        /// Takes the first entry in the controller's enable map whose flag is false.
        /// </summary>
        private EPowerUpType GetFreePowerUpType() => PlayerInfo.Instance.PlayerShip
                                                         .GetPlayerPowerUpController()
                                                         .GetPowerUpEnables()
                                                         .FirstOrDefault(p => !p.Value).Key;
    }
}
