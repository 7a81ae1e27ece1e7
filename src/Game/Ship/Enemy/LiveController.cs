/*
 * Tracks an enemy's hit points, applies bullet and direct damage, and handles death, reward and a
 * floating health bar. Awake adds a HittingController whose bullet event feeds TakeDamage while
 * the object is enabled. OnEnable resets to 30 hit points until Initialize sets the real values.
 * Death despawns the object, and OnDisable runs the despawn callback, hides the bar and
 * unregisters the enemy from the spawner. SetParents may move the health bar under another parent,
 * so Update positions and scales it by hand each frame.
 */
using System;
using Common;
using Game.Bullets.Interfaces;
using Game.GameActions.UpdateActions;
using Game.Ship.General;
using General;
using General.AudioManager;
using QuickPool;
using UnityEngine;

namespace Game.Ship.Enemy
{
    public class LiveController: MonoBehaviour
    {
        [SerializeField]
        private AudioClip[] _exposionClips;
        [SerializeField]
        private AudioClip _impactClip;
        [SerializeField]
        private Transform _hpBar;
        
        private HittingController _hittingController;

        private int _startHp;
        private int _hp;
        private int _rewardCount;

        private float _hpBarValue;

        private Action _onDespawn;
        private Vector3 _hpBarOffset;

        private Transform _explosionsParent;
        private Transform _criticalTextParent;
        
        private void Awake()
        {
            // Added at runtime, so the prefab needs no HittingController of its own.
            _hittingController = gameObject.AddComponent<HittingController>();
            
            if (_hpBar != null)
            {
                // The bar's starting x scale is the full-health width that Update scales down.
                _hpBarValue = _hpBar.localScale.x;
                _hpBarOffset = Vector3.up * 0.6f;
            }
        }

        private void OnEnable()
        {
            // Subscribed here and removed in OnDisable, so a pooled enemy never holds two
            // handlers.
            _hittingController.OnHitBullet += OnHitBullet;

            if (_hpBar != null)
            {
                _hpBar.transform.localScale = new Vector3(_hpBarValue, _hpBar.localScale.y, _hpBar.localScale.z);
                _hpBar.transform.position = transform.position + _hpBarOffset;
            }
            
            _startHp = 30;
            _hp = _startHp;
        }

        private void OnDisable()
        {
            _hittingController.OnHitBullet -= OnHitBullet;
            _onDespawn?.Invoke();
            
            if (_hpBar != null)
            {
                // The bar may live under another parent, so it isn't hidden along with this object
                // and must be turned off here.
                _hpBar.gameObject.SetActive(false);
            }

            EnemySpawner.Instance.UnRegisterEnemy(gameObject);
        }

        public void Initialize(int hp, int rewardCount, Action onDespawn)
        {
            _startHp = hp;
            _hp = hp;
            _rewardCount = rewardCount;
            _onDespawn = onDespawn;
        }

        public void SetParents(Transform hpBarParent, Transform explosionsParent, Transform criticalTextParent)
        {
            if (_hpBar != null)
            {
                _hpBar.SetParent(hpBarParent);    
            }
            _explosionsParent = explosionsParent;
            _criticalTextParent = criticalTextParent;
        }
        
        private void OnHitBullet(IBullet bullet)
        {
            TakeDamage(bullet.Damage);
        }

        public void TakeDamage(int damage)
        {
            damage = CriticalDamage(damage, transform, _criticalTextParent);
            
            _hp -= damage;

            if (_hp <= 0)
            {
                CameraShake.Instance.SetShakeDuration(0.3f);
                GameObject explosion = PoolsManager.Spawn("EnemyExplosion", transform.position, Quaternion.identity);
                explosion.transform.SetParent(_explosionsParent);
                explosion.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
                PoolsManager.Despawn(gameObject);

                // Reward and kill count are added on the hit that takes hit points to zero or
                // below.
                PlayerInfo.Instance.GameSoft += _rewardCount;
                PlayerInfo.Instance.EnemyKilled++;
                
                AudioManager.Instance.PlaySound(_exposionClips[UnityEngine.Random.Range(0, _exposionClips.Length)], 1f);
            }
            else
            {
                AudioManager.Instance.PlaySound(_impactClip, 0.5f);
            }
        }

        /// <summary>
        /// Applies a critical hit by the player's crit chance, showing its text when enabled; bosses
        /// share it.
        /// </summary>
        public static int CriticalDamage(int damage, Transform target, Transform criticalTextParent)
        {
            // The roll is 0 to 99 and passes when it is at most the chance, so a combined chance
            // of 10 crits on 11 of 100 rolls; a crit scales damage by 1.5 and truncates, turning
            // 25 into 37.
            int criticalChance = PlayerInfo.Instance.GetDamage(EUpgradeType.Cricical) + PlayerInfo.Instance.ShipCriticalBonus;
            if (UnityEngine.Random.Range(0, 100) <= criticalChance)
            {
                if (PlayerInfo.Instance.DisplayCritical)
                {
                    GameObject criticaldamageText = PoolsManager.Spawn("CriticalDamage", target.position + Vector3.up * 0.1f, Quaternion.identity);
                    criticaldamageText.transform.SetParent(criticalTextParent);
                }
                damage = (int)(damage * 1.5f);
            }

            return damage;
        }

        private void Update()
        {
            // With 15 of 30 hit points the target width is half the starting scale; the clamp
            // keeps overkill from giving a negative width.
            float value = Mathf.Clamp01(_hp / (float) _startHp);
            float currentValue = _hpBarValue * value;

            if (_hpBar != null)
            {
                if (!_hpBar.gameObject.activeSelf)
                {
                    _hpBar.gameObject.SetActive(true);
                }
                
                _hpBar.transform.position = transform.position + _hpBarOffset;
                if (_hpBar.transform.localScale.x != currentValue)
                {
                    // A lerp by 6 times the frame time eases the bar toward its target over
                    // several frames instead of snapping.
                    _hpBar.transform.localScale = new Vector3(Mathf.Lerp(_hpBar.transform.localScale.x, currentValue, Time.deltaTime*6f), _hpBar.localScale.y, _hpBar.localScale.z);
                }
            }
        }
    }
}
