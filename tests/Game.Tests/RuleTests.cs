/*
 * Game rules checked on single components or on the balance table: which enemies a tier draw may
 * return, how a boss takes hits, crits and dies, and which stages get which boss.
 */
using System.Linq;
using Game.Bullets;
using Game.GameActions.UpdateActions;
using Game.Ship.Enemy.Bosses;
using General;
using QuickPool;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RuleTests : SceneTest
    {
        [Theory]
        [InlineData(1, "Scout")]
        [InlineData(2, "Scout")]
        [InlineData(3, "Raider,Scout")]
        public void EnemyTierIsNeverAboveTheRequestedAndSkipsEmptyTiers(int tier, string names)
        {
            var go = new GameObject("Provider");
            // AddComponent on an inactive object defers Awake until SetActive(true), so the
            // provider wakes with the tiers already set by reflection.
            go.SetActive(false);
            var provider = go.AddComponent<EnemyProvider>();
            Engine.SetField(provider, "_enemyTiers", new[]
            {
                new EnemyTier { Tier = 1, enemy = new[] { new GameObject("Scout") } },
                new EnemyTier { Tier = 2, enemy = new GameObject[0] },
                new EnemyTier { Tier = 3, enemy = new[] { new GameObject("Raider") } }
            });
            go.SetActive(true);

            // Forty draws under the seed fixed in SceneTest collect the distinct names: tier 2
            // yields only Scout because tier 2 is empty, and tier 3 may also yield Raider.
            var drawn = Enumerable.Range(0, 40).Select(_ => provider.GetRandomEnemyNameByTier(tier));
            Assert.Equal(names, string.Join(",", drawn.Distinct().OrderBy(n => n)));
        }

        [Theory]
        [InlineData(-100, true, 3, false)]
        [InlineData(100, true, 2, true)]
        [InlineData(100, false, 2, false)]
        public void BossCritsAndDies(int critBonus, bool displayCritical, int hitsToDie, bool critShown)
        {
            // DisplayCritical is set before Load and the crit bonus after it.
            PlayerInfo.Instance.DisplayCritical = displayCritical;
            Load();
            PlayerInfo.Instance.ShipCriticalBonus = critBonus;
            // The test spawns and despawns one CriticalDamage object, then reads that same
            // object's activeSelf at the end to tell whether a crit text was shown.
            var critText = PoolsManager.Spawn("CriticalDamage", Vector3.zero, Quaternion.identity);
            PoolsManager.Despawn(critText);
            var boss = PoolsManager.Spawn("RedBoss", new Vector3(0f, 6f, 0f), Quaternion.identity).GetComponent<BaseBoss>();
            int died = 0;
            // With 10-damage shots three plain hits kill the boss, while a bonus of 100 makes two
            // hits enough; the callback must run exactly once.
            boss.Initialize(30, 50, () => died++);
            Assert.Contains(boss.gameObject, EnemySpawner.Instance.SpawnedEnemies);

            for (int hit = 1; hit <= hitsToDie; hit++)
            {
                Assert.Equal(0, died);
                var shot = PoolsManager.Spawn("Small Shot", boss.transform.position, Quaternion.identity);
                shot.GetComponent<Bullet>().Damage = 10;
                // Two frames give each shot time to hit before the next one is spawned.
                Run(2 * Frame);
            }

            Assert.Equal(1, died);
            Assert.False(boss.gameObject.activeSelf);
            Assert.DoesNotContain(boss.gameObject, EnemySpawner.Instance.SpawnedEnemies);
            Assert.Equal(critShown, critText.activeSelf);
        }

        /// <summary>
        /// Level 4 has no boss; every fifth stage has one in the order Skull, Red, Yellow, Pink,
        /// Green, and Skull comes again at 30.
        /// </summary>
        [Theory]
        [InlineData(4, EBossType.None)]
        [InlineData(5, EBossType.Skull)]
        [InlineData(10, EBossType.Red)]
        [InlineData(15, EBossType.Yellow)]
        [InlineData(20, EBossType.Pink)]
        [InlineData(25, EBossType.Green)]
        [InlineData(30, EBossType.Skull)]
        public void EveryFifthStageHasABossInTurn(int level, EBossType boss)
        {
            Assert.Equal(boss, new Balance().GetStageBalance(level).BossType);
        }
    }
}
