/*
 * Tests of the stage end window: the reward shown and paid when a stage is completed, the totals
 * carried into player and stats, the analytics event, the scene that loads afterward, and which
 * callbacks run when the window is shown more than once.
 */
using System.Collections.Generic;
using System.Linq;
using Game.UI;
using General;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StageEndTests : PlayTest
    {
        [Fact]
        public void CompletedStagePaysTheRewardWithCatchBonusAndDoublerThenLoadsTheMenu()
        {
            PlayerInfo.Instance.CredisDoubler = true;
            PlayerInfo.Instance.Soft = 100;
            StatsManager.Instance.MoneyEarned = 40;
            StatsManager.Instance.EnemyKilled = 5;
            Play();
            // Worked totals: the window shows 560, fifty more than twice 255, and the click adds
            // it to 100 coins for 660 and to 40 earned for 600, while kills go from 5 plus 3 to 8.
            PlayerInfo.Instance.GameSoft = 255;
            PlayerInfo.Instance.EnemyKilled = 3;
            // Fails if the window is not shown within 60 s of game time.
            RunUntil(() => S.CompleteWindow.activeSelf, 60);

            Assert.Equal(("Stage completed", "Your double reward", "560"), (S.CaptionText.text, S.MessageText.text, S.RewardText.text));
            Assert.False(S.DoubleButton.gameObject.activeSelf);
            // The level has already moved to 2, but the coins are paid only when the button is
            // clicked.
            Assert.Equal(2, PlayerInfo.Instance.GameLevel);
            Assert.Equal(100, PlayerInfo.Instance.Soft);
            S.CompleteButton.onClick.Invoke();

            Assert.Equal("Menu", SceneManager.LastLoadedScene);
            Assert.Equal((660, 600, 8), (PlayerInfo.Instance.Soft, StatsManager.Instance.MoneyEarned, StatsManager.Instance.EnemyKilled));
            Assert.Equal((0, 0), (PlayerInfo.Instance.GameSoft, PlayerInfo.Instance.EnemyKilled));
            var sent = AnalyticsEvent.Sent.Single(e => e.Name == "level_complete").Data;
            Assert.Equal((1, true, 560), ((int)sent["level_index"], (bool)sent["result"], (int)sent["reward"]));
        }

        [Fact]
        public void WindowShownAgainRunsOnlyTheNewestCallbacksAndKeepsTheClickSound()
        {
            Play();
            var window = S.CompleteWindow.GetComponent<EndGameWindow>();
            var calls = new List<string>();
            // Each Show replaces the earlier callback, so the fail callback and the first
            // completion callback never run; the complete button passes False, the double button
            // passes True, and each click plays one sound.
            window.ShowFailStageWindow(0, () => calls.Add("failed"));
            window.ShowCompleteStageWindow(0, true, doubled => calls.Add($"first {doubled}"));
            window.ShowCompleteStageWindow(0, true, doubled => calls.Add($"second {doubled}"));
            int played = AudioSource.PlayOneShotCount;
            S.CompleteButton.onClick.Invoke();
            S.DoubleButton.onClick.Invoke();

            Assert.Equal(new[] { "second False", "second True" }, calls);
            Assert.Equal(2, AudioSource.PlayOneShotCount - played);
        }
    }
}
