using System;
using Game.Bullets.Interfaces;
using Game.Components;
using Game.GameActions.UpdateActions;
using Game.Level;
using Game.Ship.General;
using QuickPool;
using UnityEngine;

namespace Game.Ship.Enemy.Bosses
{
    /// <summary>
    /// Boss health, crits and death. A plain BaseBoss (Red, Yellow, Pink, Green) moves down to its
    /// stop height and fires at the player through the EnemyShooting on its object.
    /// </summary>
    public class BaseBoss : GameMonoBehavior
    {
        [SerializeField] private float _speed = 2f;
        [SerializeField] private float _stopHeight = 4f;
        [SerializeField] private float _shotTimeMin = 0.5f;
        [SerializeField] private float _shotTimeMax = 1.5f;
        /// <summary>
        /// The pooled object to despawn when the boss sits below it (SkulBoss); empty means this one.
        /// </summary>
        [SerializeField] private GameObject _poolRoot;

        private HittingController _hittingController;
        private Transform _criticalTextParent;
        private int _hp;
        private int _shootingChance;
        private Action _onDie;

        /// <summary>
        /// Pause multiplier: 1 at the base shooting chance of 50, a third at 150.
        /// </summary>
        protected float Difficulty { get; private set; }
        protected Transform BulletsParent { get; private set; }

        private void Awake()
        {
            _hittingController = gameObject.AddComponent<HittingController>();
        }

        private void OnEnable()
        {
            _hittingController.OnHitBullet += OnHitBullet;
        }

        private void OnDisable()
        {
            _hittingController.OnHitBullet -= OnHitBullet;
        }

        public void SetParents(Transform bulletsParent, Transform criticalTextParent)
        {
            BulletsParent = bulletsParent;
            _criticalTextParent = criticalTextParent;
        }

        public void Initialize(int hp, int shootingChance, Action onDie)
        {
            _hp = hp;
            _shootingChance = shootingChance;
            _onDie = onDie;
            Difficulty = 50f / shootingChance;
            // Listed with the enemies so missiles and drones aim at the boss.
            EnemySpawner.Instance.SpawnedEnemies.Add(gameObject);
            Initialization();
        }

        protected virtual void Initialization()
        {
            var shootingData = new ShootingData
            {
                ShotChance = _shootingChance,
                ShotTimeMin = _shotTimeMin,
                ShotTimeMax = _shotTimeMax
            };
            GetComponent<EnemyShooting>().Initlialize(shootingData, BulletsParent);
        }

        public override void CustomUpdate()
        {
            Vector3 stopPosition = new Vector3(transform.position.x, _stopHeight, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, stopPosition, _speed * Time.deltaTime);
        }

        /// <summary>
        /// Rotation aiming from's up vector at the target: the aim angle less the offset.
        /// </summary>
        protected Quaternion GetRotation(Transform from, GameObject target, float offset)
        {
            Vector3 direction = target.transform.position - from.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            return Quaternion.Euler(0f, 0f, angle - offset);
        }

        private void OnHitBullet(IBullet bullet)
        {
            TakeDamage(bullet.Damage);
        }

        protected virtual void TakeDamage(int damage)
        {
            damage = LiveController.CriticalDamage(damage, transform, _criticalTextParent);
            _hp -= damage;

            if (_hp <= 0)
            {
                PoolsManager.Spawn("EnemyExplosion", transform.position, Quaternion.identity);
                EnemySpawner.Instance.SpawnedEnemies.Remove(gameObject);
                PoolsManager.Despawn(_poolRoot != null ? _poolRoot : gameObject);
                _onDie?.Invoke();
            }
        }
    }
}
