/*
 * Checks that progress saved to PlayerPrefs outlives Restart, which drops the singletons but keeps
 * the prefs file, and that upgrade levels set the damage value.
 */
using System;
using System.IO;
using GameScene;
using General;
using Xunit;

namespace Game.Tests
{
    public class ProgressTests : SceneTest
    {
        [Fact]
        public void ProgressOfAPlayedStageSurvivesARestart()
        {
            // With no arguments Program.Run plays stage 1 to completion, leaving the level at 2
            // with some coins and kills counted.
            Program.Run(new string[0], TextWriter.Null);
            int soft = PlayerInfo.Instance.Soft, killed = StatsManager.Instance.EnemyKilled;
            Assert.Equal(2, PlayerInfo.Instance.GameLevel);
            Assert.True(soft > 0 && killed > 0);

            Restart();
            Assert.Equal(2, PlayerInfo.Instance.GameLevel);
            Assert.Equal(soft, PlayerInfo.Instance.Soft);
            // Prefs were empty before the run, so coins earned equal the coin balance.
            Assert.Equal(soft, StatsManager.Instance.MoneyEarned);
            Assert.Equal(killed, StatsManager.Instance.EnemyKilled);
            Assert.Equal("Stage 2", Load().IntroText.text);
        }

        [Theory]
        [InlineData(EUpgradeType.Cricical, 5, 8)]
        public void DamageGrowsWithTheUpgradeLevel(EUpgradeType type, int levels, int damage)
        {
            for (int i = 0; i < levels; i++)
            {
                PlayerInfo.Instance.BuyUpgradeLevel(type);
            }

            Restart();
            Assert.Equal(damage, PlayerInfo.Instance.GetDamage(type));
            Assert.Equal(levels, StatsManager.Instance.UpgradesBuyed);
            Assert.Throws<ArgumentOutOfRangeException>(() => PlayerInfo.Instance.GetDamage((EUpgradeType)9));
        }
    }
}
