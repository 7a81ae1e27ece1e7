/*
 * Two boss stages are played through. Each test runs the game until the boss appears, then steers
 * or fires and checks the boss's position, its bullets and bombs, the spawner's enemy list, and
 * the effects of the stage's end.
 */
using System.Linq;
using General;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BossTests : PlayTest
    {
        [Fact]
        public void SkullBossDescendsFiresAndDropsBombs()
        {
            Play(5);
            RunUntil(() => Spawned("Skull").Any(), 90);
            var skull = Spawned("Skull").Single();
            Assert.InRange(skull.Pos.y, 4.9f, 5f);
            Touch(-3f, 6f);
            Run(1f);
            // The touch was at y 6, but the ship ends at y 1.
            Assert.Equal(1f, S.Ship.transform.position.y, 2);
            Touch(0f, -6f);
            RunUntil(() => skull.Go.transform.position.y <= 0f, 3);

            RunUntil(() => Spawned("SkulBossBomb").Count() == 3, 12);
            var shots = Spawned("SkulBossBullet").ToArray();
            Assert.Equal(10, shots.Length);
            Assert.All(shots, s => Assert.True(s.Up.y < -0.9f));
            var bombs = Spawned("SkulBossBomb").Select(b => b.Go).ToArray();
            // Bombs count as enemies: while active they sit in SpawnedEnemies, and once they are
            // inactive the skull is the only entry left.
            Assert.All(bombs, b => Assert.Contains(b, S.EnemySpawner.SpawnedEnemies));

            RunUntil(() => bombs.All(b => !b.activeSelf), 4);
            // Three more boss bullets appear while the bombs are active (13 against the earlier
            // 10), yet no damage is logged and the ship stays active.
            Assert.Equal(13, Spawned("SkulBossBullet").Count());
            Assert.Equal(new[] { skull.Go }, S.EnemySpawner.SpawnedEnemies);
            Assert.True(S.Ship.activeSelf);
            Assert.DoesNotContain("Damage received", Messages);
        }

        [Fact]
        public void RedBossDiesAndCompletesTheStage()
        {
            // This stored upgrade value is what lets held fire destroy the boss within the
            // 2-second limit of the RunUntil below.
            PlayerPrefs.SetInt("upgrade_Blaster", 700);
            Play(10);
            RunUntil(() => Spawned("RedBoss").Any(), 120);
            var boss = Spawned("RedBoss").Single().Go;
            Assert.Equal(8f, boss.transform.position.y, 3);
            Run(0.5f);
            // The boss appears at y 8. Half a second later it has moved down by 0.5 to 1.5 units.
            Assert.InRange(boss.transform.position.y, 6.5f, 7.5f);

            Input.SetMouseButton(0, true);
            RunUntil(() => !boss.activeSelf, 2);
            Assert.Empty(S.EnemySpawner.SpawnedEnemies);
            Assert.Contains("Stage completed", Messages);
            Assert.Equal(1, PlayerPrefs.GetInt("stats_boss_Red", 0));
            RunUntil(() => S.CompleteWindow.activeSelf, 5);
            Assert.Equal(11, PlayerInfo.Instance.GameLevel);
        }
    }
}
