/*
 * Plays the Game scene without a player. Run reads the options, seeds the random generator and may
 * set the level, then plays the stages in a row and prints the saved level, credits and kill
 * count. Each PlayStage loads and builds the scene and steps fixed frames, steering toward the
 * nearest enemy unless told to lose. It prints the intro, progress, info messages, a banner line,
 * analytics events and the end window, whose complete button it presses. A stage ends when another
 * scene loads or the time bound passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using General;
using PluginWrappers;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

namespace GameScene
{
    /// <summary>
    /// The host's part: loads the Game scene, steps frames as a player would play, and prints what a
    /// player would see. Options: --level N, --seed N, --stages N (stages played in a row, as the
    /// menu's play button would), --lose (no steering and no fire).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 30 frames per simulated second.
        /// </summary>
        private const float FrameTime = 1f / 30f;
        /// <summary>
        /// Seconds of scene time allowed per stage; 600 s at 1/30 s per frame is 18000 frames.
        /// </summary>
        private const float TimeBound = 600f;

        /// <summary>
        /// Static across stages: the banner line prints once per run, and _stopped sets the exit
        /// code.
        /// </summary>
        private static bool _bannerShown, _stopped;

        /// <summary>Exits 1 when a stage was stopped by the time bound.</summary>
        public static int Main(string[] args)
        {
            Run(args, Console.Out);
            return _stopped ? 1 : 0;
        }

        public static void Run(string[] args, TextWriter output)
        {
            // Returns the argument after the first occurrence of name, or fallback when the name
            // is absent or last; for example, --level 3 gives "3".
            string Option(string name, string fallback)
            {
                int index = Array.IndexOf(args, name);
                return index >= 0 && index + 1 < args.Length ? args[index + 1] : fallback;
            }

            bool lose = args.Contains("--lose");
            // The default seed 1 makes repeated runs alike; int.Parse throws on a value that is
            // not a number.
            UnityEngine.Random.InitState(int.Parse(Option("--seed", "1")));
            // Without --level, the level already held by PlayerInfo is kept.
            if (Option("--level", null) is string level)
            {
                PlayerInfo.Instance.GameLevel = int.Parse(level);
            }

            int stages = int.Parse(Option("--stages", "1"));
            // The stages share one PlayerInfo, so whatever a stage saves is where the next one
            // starts.
            for (int stage = 0; stage < stages; stage++)
            {
                PlayStage(lose, output);
            }

            output.WriteLine($"Saved: level {PlayerInfo.Instance.GameLevel}, credits {PlayerInfo.Instance.Soft}, " +
                             $"enemies killed {StatsManager.Instance.EnemyKilled}");
        }

        private static void PlayStage(bool lose, TextWriter output)
        {
            output.WriteLine($"Loading the Game scene at level {PlayerInfo.Instance.GameLevel}");
            SceneManager.LoadScene("Game");
            var scene = GameSceneBuilder.Build();
            float start = Time.time;
            // Times are relative to the stage start, right-aligned to six characters with one
            // decimal, so 12.34 s prints as [  12.3s].
            void Print(string line) => output.WriteLine($"[{Time.time - start,6:0.0}s] {line}");

            scene.EnemySpawner.OnSpawnBoss += () => Print($"Boss: {PlayerInfo.Instance.BossType}");
            // Keeps the last text printed for each source, so a line repeats only when its text
            // changes.
            var shown = new Dictionary<object, string>();
            void Show(object source, string label, string text)
            {
                if (!string.IsNullOrEmpty(text) && (!shown.TryGetValue(source, out var last) || last != text))
                {
                    shown[source] = text;
                    Print(label + text);
                }
            }

            // events starts at the count already sent, so earlier stages' analytics are not
            // printed again; progressTens -1 lets a first reading of 0% print.
            int events = AnalyticsEvent.Sent.Count, progressTens = -1;
            bool windowShown = false;
            // Unless --lose, the mouse button stays down for the whole stage.
            Input.SetMouseButton(0, !lose);
            while (SceneManager.LastLoadedScene == "Game")
            {
                // Checked before stepping, so the stage stops at the first frame past 600 s.
                if (Time.time - start > TimeBound)
                {
                    Print("Stopped: the stage did not end within the time bound");
                    _stopped = true;
                    return;
                }

                if (!lose)
                {
                    Steer(scene);
                }

                Engine.Step(FrameTime);
                // A hidden intro passes null, which Show skips.
                Show(scene.IntroText, "Intro: ", scene.IntroText.gameObject.activeInHierarchy ? scene.IntroText.text : null);
                // Prints on each new tens digit: readings of 0%, 7%, 12% and 35% print 0%, 12% and
                // 35%; text that does not parse is skipped.
                if (int.TryParse(scene.ProgressText.text.TrimEnd('%'), out int progress) && progress / 10 > progressTens)
                {
                    progressTens = progress / 10;
                    Print("Progress: " + scene.ProgressText.text);
                }

                foreach (var text in scene.InfoParent.GetComponentsInChildren<TextMesh>())
                {
                    Show(text, "Message: ", text.text);
                }

                if (!_bannerShown && AppodealController.Instance.BannerIsShowed)
                {
                    _bannerShown = true;
                    Print("Banner shown");
                }

                events = PrintAnalytics(events, Print);
                // windowShown stops the window from being printed and pressed more than once.
                if (scene.CompleteWindow.activeSelf && !windowShown)
                {
                    windowShown = true;
                    Print($"Window: {scene.CaptionText.text} - {scene.MessageText.text} {scene.RewardText.text}");
                    scene.CompleteButton.onClick.Invoke();
                }
            }

            // Events raised by the button press come after the in-loop print, so they are printed
            // here.
            PrintAnalytics(events, Print);
            Print($"Scene loaded: {SceneManager.LastLoadedScene}");
            // Input is released so the next stage starts with no button or touch held.
            Input.SetMouseButton(0, false);
            Input.SetTouches();
        }

        /// <summary>
        /// Prints every event from index from onward and returns the new count, which is where the
        /// next call resumes.
        /// </summary>
        private static int PrintAnalytics(int from, Action<string> print)
        {
            for (; from < AnalyticsEvent.Sent.Count; from++)
            {
                print("Analytics: " + AnalyticsEvent.Sent[from].Name);
            }

            return from;
        }

        /// <summary>
        /// Holds a finger below the nearest enemy, the ship one unit above it.
        /// </summary>
        private static void Steer(GameSceneObjects scene)
        {
            // Called before Engine.Step, so the touch applies to the coming frame.
            var ship = scene.Ship.transform.position;
            var target = NearestEnemy(ship);
            if (target == null)
            {
                Input.SetTouches();
                return;
            }

            // The target is the enemy's x at one unit below the ship's y, turned into a viewport
            // point and scaled to screen pixels.
            var viewport = scene.Camera.WorldToViewportPoint(new Vector3(target.transform.position.x, ship.y - 1f, 0f));
            // The first touch begins; later frames with a touch already down report Moved.
            var phase = Input.touchCount > 0 ? TouchPhase.Moved : TouchPhase.Began;
            Input.SetTouches(new Touch
            {
                position = new Vector2(viewport.x * Screen.width, viewport.y * Screen.height), phase = phase
            });
        }

        /// <summary>
        /// Null and inactive entries are filtered out. OrderBy is stable, so equal distances keep
        /// spawn order, and the result is null when no enemy is left.
        /// </summary>
        private static GameObject NearestEnemy(Vector3 ship) =>
            Game.GameActions.UpdateActions.EnemySpawner.Instance.SpawnedEnemies
                .Where(e => e != null && e.activeInHierarchy)
                .OrderBy(e => Vector3.Distance(e.transform.position, ship)).FirstOrDefault();
    }
}
