/*
 * Handles the player ship's collisions, damage, lives and post-hit invulnerability. Power-up
 * pickups go to the PlayerPowerUpController, and enemy bullets and enemy bodies call TakeDamage.
 * TakeDamage spends protection in a fixed order: the shield, then another active power-up, then
 * the spare life, and finally it destroys the ship and raises OnDie. Losing a power-up or the
 * spare life starts a blinking invulnerability window during which TakeDamage does nothing.
 */
using Game.Bullets;
using Game.Components;
using Game.Weapons;
using Game.Ship.Enemy;
using General.AudioManager;
using General;
using System;
using System.Collections;
using System.Linq;
using Common;
using Game.Bullets.Interfaces;
using QuickPool;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ship.Player
{
    public class PlayerLiveController: MonoBehaviour
    {
        [SerializeField]
        private AudioClip _playerHit;
        [SerializeField]
        private AudioClip _shieldDestroy;
        [SerializeField]
        private Image _hittingScreen;
        [SerializeField]
        private float _invulnerabilityTime;
        
        public event Action OnDie;
        public event Action OnHit;
        
        private PlayerPowerUpController _powerUpController;
        private SpriteRenderer[] _sprites;

        /// <summary>
        /// One spare life: the first unprotected hit spends it, and the next one destroys the ship.
        /// </summary>
        private int _lifeCount = 1;
        private bool _invulnerability;
        
        private void Awake()
        {
            _sprites = GetComponentsInChildren<SpriteRenderer>();
            _powerUpController = GetComponent<PlayerPowerUpController>();
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag("PowerUp"))
            {
                var powerUp = other.gameObject.GetComponent<PowerUpComponent>();
                _powerUpController.ActivatePowerUp(powerUp.PowerUpType);
                PoolsManager.Despawn(other.gameObject);
            }
            else if (other.gameObject.CompareTag("EnemyBullet") || other.gameObject.CompareTag("Enemy"))
            {
                // Only the bullet is removed; an enemy body stays in play after ramming.
                if (other.gameObject.CompareTag("EnemyBullet"))
                {
                    PoolsManager.Despawn(other.gameObject);
                }
                TakeDamage();
            }
        }

        public void TakeDamage()
        {
            if (_invulnerability || GameMode.Instance.GameState == GameState.End)
            {
                return;
            }
            
            // Needs a Shield entry in _powerUps, since the dictionary indexer throws on a missing
            // key. Losing the shield starts no invulnerability window, unlike the branches below.
            if (_powerUpController.GetPowerUpEnables()[EPowerUpType.Shield])
            {
                _powerUpController.DeActivatePowerUp(EPowerUpType.Shield);
                CameraShake.Instance.SetShakeDuration(0.3f);
                AudioManager.Instance.PlaySound(_shieldDestroy, 1f);
                DrawHittingScreen();
                return;
            }

            // Takes the last enabled entry in the dictionary's order; with none enabled, the
            // default pair has Value false and the code falls through.
            var powerUpEnable = _powerUpController.GetPowerUpEnables().LastOrDefault(p => p.Value);
            if (powerUpEnable.Value)
            {
                _powerUpController.DeActivatePowerUp(powerUpEnable.Key);
                CameraShake.Instance.SetShakeDuration(0.3f);
                AudioManager.Instance.PlaySound(_shieldDestroy, 1f);
                DrawHittingScreen();
                StartCoroutine(InvulnerabilityProcess());
                return;
            }
            
            // OnHit is raised for both a lost life and death, but not when a power-up absorbs the
            // hit.
            OnHit?.Invoke();
            
            if (_lifeCount > 0)
            {
                _lifeCount--;
                CameraShake.Instance.SetShakeDuration(0.3f);
                DrawHittingScreen();
                StartCoroutine(InvulnerabilityProcess());
            }
            else
            {
                gameObject.SetActive(false);
                DrawHittingScreen();
                CameraShake.Instance.SetShakeDuration(0.3f);
                PoolsManager.Spawn("EnemyExplosion", transform.position, Quaternion.identity);
                StatsManager.Instance.Deaths++;
                OnDie?.Invoke();
            }
            
            AudioManager.Instance.PlaySound(_playerHit, 1f);
        }

        private void DrawHittingScreen()
        {
            // Flashes a faint red overlay that fades to transparent over half a second.
            _hittingScreen.color = new Color(1f, 0f, 0f, 0.3f);
            _hittingScreen.canvasRenderer.SetAlpha(0.1f);
            _hittingScreen.CrossFadeAlpha(0f, 0.5f, false);
        }

        private IEnumerator InvulnerabilityProcess()
        {
            _invulnerability = true;
            // With an invulnerability time of 2 seconds this toggles the sprites 20 times at 0.1
            // second steps; TakeDamage returns early while it runs, so windows never overlap.
            for (int i = 0; i < _invulnerabilityTime*10; i++)
            {
                foreach (var spriteRenderer in _sprites)
                {
                    spriteRenderer.enabled = !spriteRenderer.enabled;
                }
                yield return new WaitForSeconds(0.1f);
            }
            foreach (var spriteRenderer in _sprites)
            {
                spriteRenderer.enabled = true;
            }
            _invulnerability = false;
        }
    }
}
