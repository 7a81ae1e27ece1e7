/*
 * Drives a stage's enemy waves from the balance given to StartSpawn, then the boss. StartSpawn
 * picks one random wave path per wave and totals their enemy counts. Each CustomUpdate in the Play
 * state updates the progress text and moves a small state machine: take the head wave, spawn its
 * enemies one per interval, drop it, and repeat. Once no waves are left and every spawned enemy
 * has been unregistered, it spawns the stage boss or completes at once. Completion clears the
 * enemy list and raises OnCompleteLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using General;
using General.AudioManager;
using Game.Components;
using Game.Level;
using Game.Ship.Enemy;
using Game.Ship.Enemy.Bosses;
using Game.Ship.Enemy.MovePatterns;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GameActions.UpdateActions
{
   
    public class EnemySpawner : GameMonoBehavior
    {
        /// <summary>
        /// Set in Awake, so the most recently awoken spawner is the one that is reachable.
        /// </summary>
        public static EnemySpawner Instance { get; private set; }
        
        [SerializeField] private AudioClip _bossAudioClip;
        
        [SerializeField] private Text _stageProgressText;
        [SerializeField] private Transform _enemiesParent;
        [SerializeField] private Transform _hpBarsParent;
        [SerializeField] private Transform _explosionParent;
        [SerializeField] private Transform _critTextParent;
        [SerializeField] private Transform _bulletsParent;
        [SerializeField] private WavePathProvider _wavePathProvider;
        [SerializeField] private EnemyProvider _enemyProvider;

        /// <summary>
        /// True from StartSpawn until the last wave is cleared; while false CustomUpdate does
        /// nothing, so the boss is spawned only once.
        /// </summary>
        private bool _spawnInProcess;
        private IList<WavePath> _wavePaths;
        private WavePath _currentWavePath;
        private StageBalance _stageBalance;
        
        private float _currentWaveTimer;
        private int _currentWaveEnemyCount;
        private int _currentPathIndex;
        private float _currentProgress;
        private string _currentEnemyName;

        private int _stageEnemyCount;
        private int _stageEnemySpawnedCount;
        /// <summary>
        /// Tracks live enemies. UnRegisterEnemy removes them as they go, and the list must be empty
        /// before the boss stage begins.
        /// </summary>
        public List<GameObject> SpawnedEnemies { get; private set; }

        public event Action OnCompleteLevel;
        public event Action OnSpawnBoss;

        private void Awake()
        {
            Instance = this;
            SpawnedEnemies = new List<GameObject>();
        }

        public void StartSpawn(StageBalance stageBalance)
        {
            _spawnInProcess = true;
            _stageBalance = stageBalance;
            _wavePaths = new List<WavePath>();
            
            for (int i = 0; i < stageBalance.WaveCount; i++)
            {
                // Each wave draws its own random path for the stage's wave tier, so one path can
                // appear in more than one wave.
                _wavePaths.Add(_wavePathProvider.GetRandomWaveByTier(stageBalance.WaveTier));
            }
            
            // The total used as the denominator for the progress percentage.
            _stageEnemyCount = _wavePaths.Sum(w => w.SpawnCount);
        }

        /// <summary>
        /// Does nothing for an object that is not in the list, so a repeated call is harmless.
        /// </summary>
        public void UnRegisterEnemy(GameObject obj)
        {
            if (SpawnedEnemies.Contains(obj))
            {
                SpawnedEnemies.Remove(obj);
            }
        }

        public override void CustomUpdate()
        {
            if (!_spawnInProcess)
                return;
            
            if (GameMode.Instance.GameState != GameState.Play)
                return;

            // With more than one wave, progress is the share of the stage's enemies spawned so
            // far: 10 of 40 gives 25%. A single wave shows 100% at once.
            float p = _stageBalance.WaveCount > 1f ? (float) _stageEnemySpawnedCount / _stageEnemyCount * 100f : 100F;
            
            // The shown value moves toward the target by at most 3.5 points per second, so jumps
            // in the target are smoothed.
            _currentProgress = Mathf.MoveTowards(_currentProgress, p, Time.deltaTime * 3.5f);
            
            // Values at or below 1 show as "0%", and larger values show rounded to a whole number.
            _stageProgressText.text = _currentProgress > 1 ? $"{_currentProgress:#}%" : "0%";

            if (_currentWavePath == null)
            {
                if (_wavePaths.Count > 0)
                {
                    // One enemy name is chosen per wave, so every enemy in the wave uses the same
                    // prefab.
                    _currentEnemyName = _enemyProvider.GetRandomEnemyNameByTier(_stageBalance.EnemyTier);

                    _currentWavePath = _wavePaths[0];
                    _currentWavePath.Initialize();
                    
                    _currentWaveEnemyCount = _currentWavePath.SpawnCount;
                    
                    _currentWaveTimer = _currentWavePath.TimeBetween;
                }
                else if(_currentWaveEnemyCount == 0 && SpawnedEnemies.Count == 0)
                {
                    _stageProgressText.text = "100%";
                    _spawnInProcess = false;
                    TrySpawnBoss();
                }
            }
            else
            {
                _currentWaveTimer -= Time.deltaTime;
                // Spawning happens only when the timer has run out and enemies remain; the timer
                // is then reset to the wave's interval.
                if (_currentWaveTimer <= 0 && _currentWaveEnemyCount > 0)
                {
                    _currentWaveTimer = _currentWavePath.TimeBetween;
                    _currentWaveEnemyCount--;
                    SpawnEnemy();

                    if (_currentWaveEnemyCount == 0)
                    {
                        // After the last enemy spawns, the head wave is removed and the current
                        // wave cleared, so the next frame picks up the next wave.
                        _wavePaths.RemoveAt(0);
                        _currentWavePath = null;
                    }
                }
            }
        }

        /// <summary>
        /// Raises OnSpawnBoss for any boss type other than None, then spawns that boss from the
        /// pool and hands it CompleteLevel as its callback. With no boss, CompleteLevel is called
        /// directly.
        /// </summary>
        private void TrySpawnBoss()
        {
            if (_stageBalance.BossType != EBossType.None)
            {
                OnSpawnBoss?.Invoke();
            }

            // Bosses get shooting chance 150 above level 5 and 50 otherwise.
            int shootingChance = PlayerInfo.Instance.GameLevel > 5 ?  150 : 50;

            if (_stageBalance.BossType == EBossType.Skull)
            {
                AudioManager.Instance.PlayerMusic(_bossAudioClip);
                GameObject bossObj = QuickPool.PoolsManager.Spawn("SkulBoss", new Vector3(0f, 5, 0f), Quaternion.identity);
                // The Skull boss keeps its BaseBoss on the first child and spawns at y 5. Every
                // other boss has BaseBoss on the spawned object and starts at y 8.
                BaseBoss boss = bossObj.transform.GetChild(0).GetComponent<BaseBoss>();
                boss.SetParents(_bulletsParent, _critTextParent);
                boss.Initialize(_stageBalance.BossHp, shootingChance, CompleteLevel);
            }
            else if (_stageBalance.BossType == EBossType.Red)
            {
                AudioManager.Instance.PlayerMusic(_bossAudioClip);
                GameObject bossObj = QuickPool.PoolsManager.Spawn("RedBoss", new Vector3(0f, 8, 0f), Quaternion.identity);
                BaseBoss boss = bossObj.GetComponent<BaseBoss>();
                boss.SetParents(_bulletsParent, _critTextParent);
                boss.Initialize(_stageBalance.BossHp, shootingChance, CompleteLevel);
            }
            else if (_stageBalance.BossType == EBossType.Yellow)
            {
                AudioManager.Instance.PlayerMusic(_bossAudioClip);
                GameObject bossObj = QuickPool.PoolsManager.Spawn("YellowBoss", new Vector3(0f, 8, 0f), Quaternion.identity);
                BaseBoss boss = bossObj.GetComponent<BaseBoss>();
                boss.SetParents(_bulletsParent, _critTextParent);
                // The Yellow boss gets half the balance HP: 1000 becomes 500.
                boss.Initialize((int)(_stageBalance.BossHp / 2f), shootingChance, CompleteLevel);
            }
            else if (_stageBalance.BossType == EBossType.Pink)
            {
                AudioManager.Instance.PlayerMusic(_bossAudioClip);
                GameObject bossObj = QuickPool.PoolsManager.Spawn("PinkBoss", new Vector3(0f, 8, 0f), Quaternion.identity);
                BaseBoss boss = bossObj.GetComponent<BaseBoss>();
                boss.SetParents(_bulletsParent, _critTextParent);
                boss.Initialize(_stageBalance.BossHp, shootingChance, CompleteLevel);
            }else if (_stageBalance.BossType == EBossType.Green)
            {
                AudioManager.Instance.PlayerMusic(_bossAudioClip);
                GameObject bossObj = QuickPool.PoolsManager.Spawn("GreenBoss", new Vector3(0f, 8, 0f), Quaternion.identity);
                BaseBoss boss = bossObj.GetComponent<BaseBoss>();
                boss.SetParents(_bulletsParent, _critTextParent);
                boss.Initialize(_stageBalance.BossHp, shootingChance, CompleteLevel);
            }
            else
            {
                CompleteLevel();
            }
        }

        private void CompleteLevel()
        {
            // The list is cleared before the event is raised, so listeners see no remaining
            // enemies.
            SpawnedEnemies.Clear();
            OnCompleteLevel?.Invoke();
        }


        private void SpawnEnemy()
        {
            // A random point set from the current wave path; the enemy spawns at its first point
            // and the movement component gets the whole set.
            Vector3[] pathPoints = _currentWavePath.GetRandomPathPoints();
            Vector3 startPos = pathPoints[0];
            GameObject obj = QuickPool.PoolsManager.Spawn(_currentEnemyName, startPos, Quaternion.identity);
            // A Z rotation of 180 degrees turns the enemy to face down the screen.
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
            obj.transform.SetParent(_enemiesParent);

            SpawnedEnemies.Add(obj);
            
            LiveController liveController = obj.GetComponent<LiveController>();
            WavePathMove wavePathMove = obj.GetComponent<WavePathMove>();
            
            EnemyShooting enemyShooting = obj.GetComponent<EnemyShooting>();
            // Shooting is set up only when the wave's shot chance is above zero; otherwise the
            // enemy's shooting component is left untouched.
            if (_currentWavePath.ShootingData.ShotChance > 0)
            {
                enemyShooting.Initlialize(_currentWavePath.ShootingData, _bulletsParent);
            }
            
            wavePathMove.SetPath(_currentWavePath, pathPoints);
            
            liveController.SetParents(_hpBarsParent, _explosionParent, _critTextParent);
            liveController.Initialize(_stageBalance.EnemyHp, 2, () =>
            {
            });

            // Counts toward the progress numerator; it is never decreased when enemies die.
            _stageEnemySpawnedCount++;
        }
    }
}
