/*
 * These are scene-level checks of the pause, leave and settings windows, saved settings,
 * translations, audio and camera shake. Each test loads the game scene and clicks buttons by
 * invoking onClick, or switches toggles by setting isOn. The settings test reads its values back
 * after Restart, so it depends on them being stored, not only held in the widgets.
 */
using Common;
using Game;
using General;
using General.AudioManager;
using PluginWrappers.Localization.Controller;
using QuickPool;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : SceneTest
    {
        [Fact]
        public void LeaveAndSettingsWindowsPauseAndClosingResumesSpawning()
        {
            var scene = Load();
            var powerUp = PoolsManager.Spawn("PowerUp_Missiles", Vector3.zero, Quaternion.identity);
            // Spawning and at once despawning a power-up leaves this object in the pool. It
            // turning active later shows that a new power-up was spawned.
            PoolsManager.Despawn(powerUp);
            RunUntil(() => scene.EnemySpawner.SpawnedEnemies.Count > 0);

            scene.OpenLeaveButton.onClick.Invoke();
            Assert.Equal(GameState.Pause, GameMode.Instance.GameState);
            Assert.True(scene.ExitWindow.activeSelf);
            string progress = scene.ProgressText.text;
            // Ten seconds of pause must change neither the progress text nor the pooled power-up.
            Run(10f);
            Assert.Equal(progress, scene.ProgressText.text);
            Assert.False(powerUp.activeSelf);

            scene.CloseLeaveButton.onClick.Invoke();
            Assert.False(scene.ExitWindow.activeSelf);
            // Within 7 seconds of closing the window, spawning and progress have both resumed.
            RunUntil(() => powerUp.activeSelf, 7f);
            Assert.NotEqual(progress, scene.ProgressText.text);

            scene.OpenSettingsButton.onClick.Invoke();
            Assert.Equal(GameState.Pause, GameMode.Instance.GameState);
            Assert.True(scene.SettingsWindow.activeSelf);
            scene.CloseSettingsButton.onClick.Invoke();
            Assert.Equal(GameState.Game, GameMode.Instance.GameState);
            Assert.False(scene.SettingsWindow.activeSelf);
        }

        [Fact]
        public void EscapePausesAndLeavingKeepsNoCredits()
        {
            var scene = Load();
            Input.SetMouseButton(0, true);
            RunUntil(() => PlayerInfo.Instance.EnemyKilled > 0);

            // Holding Escape for a single frame is enough to pause and open the exit window.
            Input.SetKey(KeyCode.Escape, true);
            Engine.Step(Frame);
            Assert.Equal(GameState.Pause, GameMode.Instance.GameState);
            Assert.True(scene.ExitWindow.activeSelf);

            // Leaving mid-stage clears the kill and credits already earned, both in PlayerInfo and
            // in StatsManager.
            scene.LeaveButton.onClick.Invoke();
            Assert.Equal("Menu", SceneManager.LastLoadedScene);
            Assert.Equal(0, PlayerInfo.Instance.GameSoft);
            Assert.Equal(0, PlayerInfo.Instance.EnemyKilled);
            Assert.Equal(0, PlayerInfo.Instance.Soft);
            Assert.Equal(0, StatsManager.Instance.EnemyKilled);
        }

        /// <summary>
        /// Loads the scene, then steps one frame before and one after opening settings, so the
        /// window's contents are set up before a test reads or changes them.
        /// </summary>
        private static GameScene.GameSceneObjects OpenSettings()
        {
            var scene = Load();
            Engine.Step(Frame);
            scene.OpenSettingsButton.onClick.Invoke();
            Engine.Step(Frame);
            return scene;
        }

        [Fact]
        public void SettingsPersistAndLanguageButtonsSwitchTheLanguage()
        {
            var scene = OpenSettings();
            scene.SoundsToggle.isOn = false;
            scene.MusicToggle.isOn = false;
            // Setting isOn calls listeners only when the value changes, so this line stores
            // nothing if the toggle already reads true. The check after Restart then tests the
            // value the scene restores.
            scene.CameraShakeToggle.isOn = true;
            scene.DisplayCriticalToggle.isOn = false;
            scene.RussianButton.onClick.Invoke();
            Assert.Equal(SystemLanguage.Russian, I2TranslateController.Instance.CurrentLanguage);
            Assert.False(scene.RussianButton.interactable);
            Assert.True(scene.EnglishButton.interactable);

            // After Restart, the toggle states and the language must come from what was saved, not
            // from the widgets set above.
            Restart();
            scene = OpenSettings();
            Assert.False(scene.SoundsToggle.isOn);
            Assert.False(scene.MusicToggle.isOn);
            Assert.True(scene.CameraShakeToggle.isOn);
            Assert.False(scene.DisplayCriticalToggle.isOn);
            Assert.Equal(SystemLanguage.Russian, I2TranslateController.Instance.CurrentLanguage);
            Assert.False(scene.RussianButton.interactable);

            scene.EnglishButton.onClick.Invoke();
            Assert.Equal(SystemLanguage.English, I2TranslateController.Instance.CurrentLanguage);
            Assert.True(scene.RussianButton.interactable);
            Assert.False(scene.EnglishButton.interactable);
        }

        [Theory]
        [InlineData("English", "Stage 3", "Stage completed", "English")]
        [InlineData("Russian", "Этап 3", "Этап пройден", "Russian")]
        [InlineData("Klingon", "Stage 3", "Stage completed", "English")]
        public void TranslationsFollowTheSavedLanguage(string saved, string intro, string completed, string kept)
        {
            // An unknown saved language ("Klingon") is shown in English and is replaced by
            // "English" in PlayerInfo.
            PlayerInfo.Instance.Language = saved;
            PlayerInfo.Instance.GameLevel = 3;
            var scene = Load();

            Assert.Equal(intro, scene.IntroText.text);
            Assert.Equal(completed, I2TranslateController.Instance.Get("STAGE_COMPLETED"));
            Assert.Equal(kept, PlayerInfo.Instance.Language);

            I2TranslateController.Instance.SetLanguage(SystemLanguage.German);
            // With German selected, the English text comes back.
            Assert.Equal("Stage completed", I2TranslateController.Instance.Get("STAGE_COMPLETED"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SoundsAndMusicFollowTheSettings(bool on)
        {
            PlayerInfo.Instance.Sounds = on;
            PlayerInfo.Instance.Music = on;
            var scene = Load();
            Input.SetMouseButton(0, true);
            Run(1f);

            // With fire held for a second, sounds play only when enabled, and music follows the
            // same setting.
            Assert.Equal(on, AudioSource.PlayOneShotCount > 0);
            Assert.Equal(on, AudioManager.Instance.MusicState);
            int played = AudioSource.PlayOneShotCount;
            scene.OpenSettingsButton.onClick.Invoke();
            // Opening settings plays exactly one sound when sounds are on, and none when they are
            // off.
            Assert.Equal(on ? 1 : 0, AudioSource.PlayOneShotCount - played);
            scene.MusicToggle.isOn = !on;
            Assert.Equal(!on, AudioManager.Instance.MusicState);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CameraShakesOnAKillOnlyWhenEnabled(bool enabled)
        {
            PlayerInfo.Instance.CameraShake = enabled;
            var scene = Load();
            var home = scene.Camera.transform.position;
            Input.SetMouseButton(0, true);
            RunUntil(() => PlayerInfo.Instance.EnemyKilled > 0);
            Input.SetMouseButton(0, false);

            Engine.Step(Frame);
            float offset = Vector3.Distance(scene.Camera.transform.position, home);
            // One frame after the first kill, the camera is off its home position only when
            // shaking is enabled, and never by more than 0.1.
            Assert.Equal(enabled, offset > 0f);
            Assert.True(offset <= 0.1f);
            Run(2f);
            // Two seconds later the camera is back exactly at home.
            Assert.Equal(home, scene.Camera.transform.position);
        }
    }
}
