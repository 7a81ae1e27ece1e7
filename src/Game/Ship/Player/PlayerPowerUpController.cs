/*
 * Keeps the player's power-ups (missiles, drones and the shield), plus an icon for each entry in
 * _powerUps that is bright when enabled and dimmed when not. Awake switches all three off, then
 * turns on those marked AvailableInStart. Activate and DeActivate both raise their event first,
 * then update the matching entry, and finally toggle the weapon, drones or shield object.
 * GetPowerUpEnables hands out a fresh snapshot that the player's live controller uses to decide
 * which power-up absorbs a hit.
 */
using General;
using General.AudioManager;
using Game.Weapons;
using Game.Weapons.Drone;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Ship.Player
{
    [Serializable]
    public class PowerUpInfo
    {
        public CanvasGroup CanvasGroup;
        public EPowerUpType Type;
        public bool AvailableInStart;
        /// <summary>
        /// Runtime state only; set by ActivatePowerUp and DeActivatePowerUp and not serialized by
        /// Unity.
        /// </summary>
        public bool Enabled { get; set; }
    }
    
    public class PlayerPowerUpController: MonoBehaviour
    {
        public event Action<EPowerUpType> OnActivated;
        public event Action<EPowerUpType> OnDiactivated;
        
        [SerializeField]
        private AudioClip _takeSound;
        [SerializeField]
        private PowerUpInfo[] _powerUps;
        
        private MissilesWeapon _missilesWeapon;
        private Drone[] _drones;
        private GameObject _shield;

        private int _maxPowerUpCounts;
        
        private void Awake()
        {
            _missilesWeapon = GetComponent<MissilesWeapon>();
            _drones = GetComponentsInChildren<Drone>();
            // Requires a direct child named Shield; without it Find returns null and Awake throws.
            _shield = transform.Find("Shield").gameObject;
            // The cap is the number of EPowerUpType values, not the length of _powerUps.
            _maxPowerUpCounts = Enum.GetValues(typeof(EPowerUpType)).Length;

            DeActivatePowerUp(EPowerUpType.Missiles);
            DeActivatePowerUp(EPowerUpType.Drones);
            DeActivatePowerUp(EPowerUpType.Shield);

            foreach (var powerUp in _powerUps)
            {
                if (powerUp.AvailableInStart)
                {
                    ActivatePowerUp(powerUp.Type);
                }
            }
        }

        public bool PowerUpActivateAvaialble()
        {
            // With N power-up types, activation stays available until N entries are enabled.
            return _powerUps.Count(p => p.Enabled) < _maxPowerUpCounts;
        }

        public void ActivatePowerUp(EPowerUpType powerUpType)
        {
            OnActivated?.Invoke(powerUpType);

            var powerUp = _powerUps.FirstOrDefault(p => p.Type == powerUpType);
            // A type with no entry in _powerUps still toggles its object below, without sound or
            // icon change.
            if (powerUp != null)
            {
                AudioManager.Instance.PlaySound(_takeSound, 0.4f);
                powerUp.Enabled = true;
                powerUp.CanvasGroup.alpha = 1f;
            }
            
            switch (powerUpType)
            {
                case EPowerUpType.Missiles:
                    _missilesWeapon.Enabled = true;
                    break;
                case EPowerUpType.Shield:
                    _shield.SetActive(true);
                    break;
                case EPowerUpType.Drones:
                    foreach (var drone in _drones)
                    {
                        drone.gameObject.SetActive(true);
                    }
                    break;
                default:
                    // Any type without a case throws here, after the event and icon update have
                    // already run.
                    throw new ArgumentOutOfRangeException(nameof(powerUpType), powerUpType, null);
            }
        }

        public void DeActivatePowerUp(EPowerUpType powerUpType)
        {
            OnDiactivated?.Invoke(powerUpType);
            
            var powerUp = _powerUps.FirstOrDefault(p => p.Type == powerUpType);
            if (powerUp != null)
            {
                powerUp.Enabled = false;
                powerUp.CanvasGroup.alpha = 0.5f;
            }
            
            switch (powerUpType)
            {
                case EPowerUpType.Missiles:
                    _missilesWeapon.Enabled = false;
                    break;
                case EPowerUpType.Shield:
                    _shield.SetActive(false);
                    break;
                case EPowerUpType.Drones:
                    foreach (var drone in _drones)
                    {
                        drone.gameObject.SetActive(false);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(powerUpType), powerUpType, null);
            }
        }

        public IDictionary<EPowerUpType, bool> GetPowerUpEnables()
        {
            // Built anew on each call, so changes to it don't touch the real state; a Type listed
            // twice makes ToDictionary throw.
            return _powerUps.ToDictionary(k => k.Type, v => v.Enabled);
        }
    }
}
