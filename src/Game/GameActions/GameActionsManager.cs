/*
 * Runs one game stage from load to exit. Awake loads the player ship and subscribes to its death,
 * hit and power-up events. It then starts enemy and power-up spawning only after the stage intro
 * text finishes, and scales game speed by level. The stage ends in one of two ways: the spawner's
 * OnCompleteLevel leads to the win flow, or the ship's OnDie leads to the fail flow. Both compute
 * the reward into PlayerInfo.GameSoft, show the end window and finish in Exit, which banks the
 * reward and stats and loads the menu scene. Stage-wide state lives in the shared PlayerInfo and
 * GameMode singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Ship.Player;
using General;
using General.AudioManager;
using Game.GameActions.AwakeActions;
using Game.GameActions.UpdateActions;
using Game.Ship.Enemy;
using Game.UI;
using PluginWrappers;
using PluginWrappers.Localization.Controller;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

namespace Game.GameActions
{
    public class GameActionsManager : MonoBehaviour
    {
        [Header("Awake actions")]
        [SerializeField] private GameShipLoader _gameShipLoader;
        [SerializeField] private BeginLevelTextShower _beginLevelTextShower;

        [SerializeField] private EnemySpawner _enemySpawner;
        [SerializeField] private PowerUpSpawner _powerUpSpawner;

        [SerializeField] private EndGameWindow _endGameWindow;
        [SerializeField] private InfoMessages _infoMessages;

        [SerializeField] private AudioClip _stageEndAudioClip;

        /// <summary>
        /// Created in Awake and used only to look up the stage balance for the current level.
        /// </summary>
        private Balance _balance;

        /// <summary>
        /// Set in Awake from the loader; every event handler and Update reach the ship's
        /// controllers through it, so nothing here works before Awake runs.
        /// </summary>
        private SpaceshipManager _ship;

        private void Awake()
        {
            _balance = new Balance();
            _ship = _gameShipLoader.LoadShip();
            _ship.GetPlayerLiveController().OnDie += PlayerDie;
            _ship.GetPlayerLiveController().OnHit += OnHit;

            // The spawner subscriptions and spawn start live inside the intro callback, so no
            // waves, boss or completion event can happen while the intro text is showing.
            _beginLevelTextShower.Action(() =>
            {
                _enemySpawner.OnCompleteLevel += EndEnemiesWaves;
                _enemySpawner.OnSpawnBoss += OnSpawnBoss;
                
                // BossType is saved to PlayerInfo so the win and fail flows can read which boss
                // this stage had.
                var balance = _balance.GetStageBalance(PlayerInfo.Instance.GameLevel);
                _enemySpawner.StartSpawn(balance);
                _powerUpSpawner.StartSpawn();

                PlayerInfo.Instance.BossType = balance.BossType;
            });

            _ship.GetPlayerPowerUpController().OnActivated += PowerUpActivated;
            _ship.GetPlayerPowerUpController().OnDiactivated += PowerUpDeActivated;

            // Speed grows by level/1300 and is capped at +0.3: level 130 gives 1.1, and level 390
            // or above gives 1.3.
            Time.timeScale = 1 + Mathf.Clamp(PlayerInfo.Instance.GameLevel / 1300f, 0f, 0.3f);

            // A zero value is replaced by the current level, so the ad gap in EndEnemiesWaves
            // counts from the first stage played rather than from level 0.
            if (PlayerInfo.Instance.LastShowAdStage == 0)
            {
                PlayerInfo.Instance.LastShowAdStage = PlayerInfo.Instance.GameLevel;
            }

            if (!PlayerInfo.Instance.IApDisable)
            {
                StartCoroutine(CheckAdAvaialable());
            }
        }

        /// <summary>
        /// Polls once a second until the banner reports it is shown. When a banner is ready, it
        /// waits one more second before showing it.
        /// </summary>
        private IEnumerator CheckAdAvaialable()
        {
            while (!AppodealController.Instance.BannerIsShowed)
            {
                if (AppodealController.Instance.BannerIsReady)
                {
                    yield return new WaitForSeconds(1f);
                    AppodealController.Instance.ShowBanner();
                }

                yield return new WaitForSeconds(1f);
            }
        }

        private void PowerUpActivated(EPowerUpType powerUpType)
        {
            switch (powerUpType)
            {
                case EPowerUpType.Missiles:
                    _infoMessages.ShowMessage(I2TranslateController.Instance.Get("MISSILES_ACTIVATED"));
                    break;
                case EPowerUpType.Shield:
                    _infoMessages.ShowMessage(I2TranslateController.Instance.Get("SHIELD_ACTIVATED"));
                    break;
                case EPowerUpType.Drones:
                    _infoMessages.ShowMessage(I2TranslateController.Instance.Get("DRONES_ACTIVATED"));
                    break;
                default:
                    // Any enum value without a message case throws; a new power-up type needs a
                    // case here and in PowerUpDeActivated.
                    throw new ArgumentOutOfRangeException(nameof(powerUpType), powerUpType, null);
            }
        }

        private void PowerUpDeActivated(EPowerUpType powerUpType)
        {
            switch (powerUpType)
            {
                case EPowerUpType.Missiles:
                    _infoMessages.ShowMessage(I2TranslateController.Instance.Get("MISSILES_DEACTIVATED"));
                    break;
                case EPowerUpType.Shield:
                    _infoMessages.ShowMessage(I2TranslateController.Instance.Get("SHIELD_DEACTIVATED"));
                    break;
                case EPowerUpType.Drones:
                    _infoMessages.ShowMessage(I2TranslateController.Instance.Get("DRONES_DEACTIVATED"));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(powerUpType), powerUpType, null);
            }
        }

        private void OnHit()
        {
            _infoMessages.ShowMessage(I2TranslateController.Instance.Get("DAMAGE_RECEIVED"));
        }

        private void PlayerDie()
        {
            // The fail flow runs one second after death, through DelayAction.
            StartCoroutine(DelayAction(1f, () =>
            {
                AudioManager.Instance.PlaySound(_stageEndAudioClip, 0.5f);
                GameMode.Instance.GameState = GameState.End;


                // GameSoft is overwritten with the bonus-adjusted total, which the fail window
                // shows and Exit then banks.
                PlayerInfo.Instance.GameSoft = CalculateReward();

                _endGameWindow.ShowFailStageWindow(PlayerInfo.Instance.GameSoft, () =>
                {
                    Exit(false, PlayerInfo.Instance.BossType);
                });
            }));
        }

        /// <summary>
        /// Handler for the spawner's OnCompleteLevel, which fires after the last wave is cleared
        /// and any boss is beaten.
        /// </summary>
        private void EndEnemiesWaves()
        {
            AudioManager.Instance.PlaySound(_stageEndAudioClip, 0.5f);
            
            // Shooting and input are switched off before the ship flies away, so the player cannot
            // act during the exit animation.
            _ship.GetShotingController().AvailableShooting = false;
            _ship.GetController().AvailableControll = false;
            
            _infoMessages.ShowMessage(I2TranslateController.Instance.Get("STAGE_COMPLETED"));
            
            // The boss type is copied before PlayerInfo.BossType is reset, so Exit can still
            // report the boss that was beaten.
            EBossType bossType = PlayerInfo.Instance.BossType;
            if (bossType != EBossType.None)
            {
                StatsManager.Instance.CompleteBoss(bossType);
                PlayerInfo.Instance.BossType = EBossType.None;
            }


            GameMode.Instance.GameState = GameState.End;
            _ship.GetController().GoAway(() =>
            {
                // An interstitial needs four things: an ad ready, level 6 or higher, ads not
                // disabled, and at least 3 levels since the last ad. For example, with the last ad
                // at level 6, the next one can show at level 9.
                if (AppodealController.Instance.InterstitialIsReady &&
                    PlayerInfo.Instance.GameLevel >= 6 &&
                    !PlayerInfo.Instance.IApDisable &&
                    PlayerInfo.Instance.GameLevel - PlayerInfo.Instance.LastShowAdStage >= 3 )
                {
                    // The music setting is saved and muted for the ad, then restored in the end
                    // window callback.
                    bool musicState = AudioManager.Instance.MusicState;
                    AudioManager.Instance.SetMusicState(false);
                    
                    AnalyticsEvent.Custom("end_game_ad_start", null);
                    AppodealController.Instance.ShowInterstitial(() =>
                    {
                        AnalyticsEvent.Custom("end_game_ad_result", null);
                        
                        // LastShowAdStage is set before GameLevel is increased, so it records the
                        // level that was just finished.
                        PlayerInfo.Instance.LastShowAdStage = PlayerInfo.Instance.GameLevel;
                        PlayerInfo.Instance.GameLevel += 1;
                        
                        PlayerInfo.Instance.GameSoft = CalculateReward();
                        
                        _endGameWindow.ShowCompleteStageWindow(PlayerInfo.Instance.GameSoft, false, showAd =>
                        {
                            AudioManager.Instance.SetMusicVolume(0f);
                            AudioManager.Instance.SetMusicState(musicState);
                            Exit(true, bossType);
                        });
                    });
                }
                else
                {
                    // GameLevel goes up before Exit, which is why Exit subtracts 1 on a win.
                    PlayerInfo.Instance.GameLevel += 1;


                    PlayerInfo.Instance.GameSoft = CalculateReward();
                    _endGameWindow.ShowCompleteStageWindow(PlayerInfo.Instance.GameSoft, false,
                        showAd => { Exit(true, bossType); });
                }
            });
        }

        private void OnSpawnBoss()
        {
            // During the boss fight the ship's upward movement is limited to a maximum Y of 1.
            _ship.GetController().SetMaxYPosition(1f);
        }

        /// <summary>
        /// The ship catch bonus is a percentage of GameSoft, and the doubler then doubles the whole
        /// sum. The float cast keeps the fraction: 250 soft with a 20 bonus gives 2.5*20 = 50, so
        /// 300, or 600 with the doubler.
        /// </summary>
        private int CalculateReward()
        {
            int shipCatchBonus = (int) ((float) PlayerInfo.Instance.GameSoft / 100 *
                                        PlayerInfo.Instance.ShipCatchBonus);
            
            int result = PlayerInfo.Instance.GameSoft + shipCatchBonus;
            
            if (PlayerInfo.Instance.CredisDoubler)
            {
                result *= 2;
            }
            
            return result;
        }

        private void Exit(bool win, EBossType bossType)
        {
            // On a win GameLevel has already been increased, so 1 is subtracted to report the
            // level that was played; on a loss it is reported unchanged.
            AnalyticsEvent.LevelComplete(PlayerInfo.Instance.GameLevel - (win ? 1 : 0), new Dictionary<string, object>
            {
                ["result"] = win,
                ["shipName"] = PlayerInfo.Instance.CurrentShip,
                ["doubler"] = PlayerInfo.Instance.CredisDoubler,
                ["reward"] = PlayerInfo.Instance.GameSoft,
                ["bossType"] =  bossType.ToString()
            });
            
            // The stage reward moves into the player's total soft and into lifetime stats, and the
            // per-stage counters are then zeroed for the next stage.
            PlayerInfo.Instance.Soft += PlayerInfo.Instance.GameSoft;
            StatsManager.Instance.MoneyEarned += PlayerInfo.Instance.GameSoft;
            StatsManager.Instance.EnemyKilled += PlayerInfo.Instance.EnemyKilled;
            
            PlayerInfo.Instance.GameSoft = 0;
            PlayerInfo.Instance.EnemyKilled = 0;

            SceneManager.LoadScene("Menu");
        }

        /// <summary>
        /// Unsubscribes the ship's four handlers and the spawner's completion handler so the
        /// destroyed manager is not called afterwards.
        /// </summary>
        private void OnDestroy()
        {
            _ship.GetPlayerLiveController().OnDie -= PlayerDie;
            _ship.GetPlayerLiveController().OnHit -= OnHit;
            _ship.GetPlayerPowerUpController().OnActivated -= PowerUpActivated;
            _ship.GetPlayerPowerUpController().OnDiactivated -= PowerUpDeActivated;
            _enemySpawner.OnCompleteLevel -= EndEnemiesWaves;
        }

        /// <summary>
        /// Runs the action after the given delay in seconds; a null action is skipped.
        /// </summary>
        private IEnumerator DelayAction(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action?.Invoke();
        }


        /// <summary>
        /// The Q, W and E keys activate the missiles, shield and drones power-ups directly.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                _ship.GetPlayerPowerUpController().ActivatePowerUp(EPowerUpType.Missiles);
            }

            if (Input.GetKeyDown(KeyCode.W))
            {
                _ship.GetPlayerPowerUpController().ActivatePowerUp(EPowerUpType.Shield);
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                _ship.GetPlayerPowerUpController().ActivatePowerUp(EPowerUpType.Drones);
            }
        }
    }
}
