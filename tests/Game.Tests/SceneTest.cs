using System;
using System.IO;
using System.Reflection;
using GameScene;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The code keeps static singletons, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts as a fresh app launch with empty PlayerPrefs; Load() loads the example's Game scene.
    /// </summary>
    public abstract class SceneTest
    {
        protected const float Frame = 1f / 30f;

        static SceneTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), $"game-tests-{Environment.ProcessId}.txt"));
        }

        protected SceneTest()
        {
            Restart();
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(1);
        }

        /// <summary>
        /// An app restart: engine state and the process-wide singletons are gone, PlayerPrefs stay in their file.
        /// </summary>
        protected static void Restart()
        {
            Engine.Reset();
            foreach (var (type, field) in new[]
            {
                (typeof(General.PlayerInfo), "instance"), (typeof(General.StatsManager), "instance"),
                (typeof(PluginWrappers.Localization.Controller.I2TranslateController), "_instance"),
                (typeof(PluginWrappers.IAPs.UnityIAP.UnityIAPSingletone), "_instance"),
                (typeof(PluginWrappers.Advertisings.UnityAdsSDK.UnityAdsSingletone), "_instance"),
                (typeof(UnityEngine.Advertisements.Advertisement), "_initialized"),
                (typeof(AppodealAds.Unity.Api.Appodeal), "_loaded")
            })
            {
                var info = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
                info.SetValue(null, info.FieldType.IsValueType ? Activator.CreateInstance(info.FieldType) : null);
            }

            I2.Loc.LocalizationManager.CurrentLanguage = "English";
        }

        protected static GameSceneObjects Load()
        {
            SceneManager.LoadScene("Game");
            return GameSceneBuilder.Build();
        }

        protected static void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += Frame)
            {
                Engine.Step(Frame);
            }
        }

        /// <summary>
        /// Steps frames until the condition holds; fails after the given seconds of game time.
        /// </summary>
        protected static void RunUntil(Func<bool> condition, float seconds = 120f)
        {
            for (float t = 0f; !condition(); t += Frame)
            {
                Assert.True(t < seconds, "the condition did not come true in time");
                Engine.Step(Frame);
            }
        }
    }
}
