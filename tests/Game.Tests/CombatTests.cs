/*
 * These are combat checks. Each test starts play, drives the ship with touches, the mouse button
 * and keys, and steps the engine frame by frame. It then inspects the pooled objects spawned by
 * name, the spawner's enemy list, the player's counters and the alpha of the three power-up icons.
 * Key Q turns on missiles, W the shield and E the drones, as the logged messages and spawned
 * objects show.
 */
using System.Linq;
using Game.Bullets;
using Game.Ship.Enemy;
using Game.Weapons.Drone;
using General;
using QuickPool;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CombatTests : PlayTest
    {
        private GameObject Enemy(float x, float y, int hp)
        {
            var enemy = PoolsManager.Spawn("Enemy_Scout", new Vector3(x, y, 0f), Quaternion.identity);
            // The second argument is 2. The kill test later expects GameSoft to rise from 0 to
            // exactly 2.
            enemy.GetComponent<LiveController>().Initialize(hp, 2, null);
            // The enemy is registered by hand, so the tests that read SpawnedEnemies for the
            // nearest target, or expect it empty after a kill, include this enemy.
            S.EnemySpawner.SpawnedEnemies.Add(enemy);
            return enemy;
        }

        [Fact]
        public void ShipFollowsATouchButNotOneInTheTopTenth()
        {
            Play();
            Touch(1.5f, -3f);
            Run(1f);
            Assert.True(Vector3.Distance(new Vector3(1.5f, -3f, 0f), S.Ship.transform.position) < 0.01f);

            // A touch at pixel y 1900 leaves the ship where it was, while the touch at 1700 below
            // moves it to world y 3.
            Input.SetTouches(new UnityEngine.Touch { position = new Vector2(100f, 1900f), phase = TouchPhase.Moved });
            Run(1f);
            Assert.True(Vector3.Distance(new Vector3(1.5f, -3f, 0f), S.Ship.transform.position) < 0.01f);

            Input.SetTouches(new UnityEngine.Touch { position = new Vector2(540f, 1700f), phase = TouchPhase.Moved });
            Run(1f);
            Assert.Equal(3f, S.Ship.transform.position.y, 3);
        }

        [Fact]
        public void FireSpawnsBlasterShotsAndMissilesOnlyWhenEnabledAtTheNearestEnemy()
        {
            PlayerInfo.Instance.BuyUpgradeLevel(EUpgradeType.Blaster);
            PlayerInfo.Instance.BuyUpgradeLevel(EUpgradeType.Blaster);
            PlayerInfo.Instance.BuyUpgradeLevel(EUpgradeType.Missiles);
            Play();
            Run(0.3f);
            Input.SetMouseButton(0, true);
            // The button is held for exactly one step, so the shots counted below all come from a
            // single frame.
            Engine.Step(Frame);
            Input.SetMouseButton(0, false);
            var shots = Spawned("Small Shot").ToArray();
            // Two Blaster purchases give two shots, at x -0.3 and 0.3, each dealing 16. Buying
            // Missiles alone fires nothing until Q switches them on.
            Assert.Equal(new[] { -0.3f, 0.3f }, shots.Select(s => s.Pos.x).OrderBy(x => x));
            Assert.All(shots, s => Assert.Equal(16, s.Go.GetComponent<Bullet>().Damage));
            Assert.Empty(Spawned("Missiles"));

            // Waiting for at least two enemies makes the choice of the nearest one meaningful.
            RunUntil(() => S.EnemySpawner.SpawnedEnemies.Count > 1, 10);
            Press(KeyCode.Q);
            var nearest = S.EnemySpawner.SpawnedEnemies.OrderBy(e => Vector3.Distance(e.transform.position, S.Ship.transform.position)).First();
            Input.SetMouseButton(0, true);
            Engine.Step(Frame);
            var missile = Assert.Single(Spawned("Missiles")).Go.GetComponent<MissilesBullet>();
            Assert.Same(nearest.transform, missile.Target);
            // One Missiles purchase gives a missile that deals 15 and targets the enemy closest to
            // the ship when it fires.
            Assert.Equal(15, missile.Damage);
        }

        [Fact]
        public void ShotsFiredAtTheScreenEdgeAllGoBackToThePool()
        {
            Play();
            Touch(-4.5f, -6f);
            Input.SetMouseButton(0, true);
            Run(3f);
            Input.SetMouseButton(0, false);
            // The ship fires from x -4.5 for three seconds. After a further 1.5 seconds without
            // fire, every Small Shot spawned must be inactive.
            Run(1.5f);
            Assert.Equal(-4.5f, S.Ship.transform.position.x, 3);
            Assert.NotEmpty(Spawned("Small Shot"));
            Assert.All(Spawned("Small Shot"), s => Assert.False(s.Go.activeSelf));
        }

        [Fact]
        public void EnemyHitByShotsLosesHpDiesAtZeroPaysItsRewardAndCountsAKill()
        {
            Play();
            var enemy = Enemy(0f, -3f, 35);
            Run(0.3f);
            Input.SetMouseButton(0, true);
            Engine.Step(Frame);
            Input.SetMouseButton(0, false);
            Run(0.25f);
            // In 0.25 seconds exactly two shots are spent on the 35-hp enemy. It survives, and its
            // HpBar child shrinks to between 0.43 and 0.9 of full width.
            Assert.Equal(2, Spawned("Small Shot").Count(s => !s.Go.activeSelf));
            Assert.True(enemy.activeSelf);
            var bar = enemy.transform.Find("HpBar");
            Assert.InRange(bar.localScale.x, 0.43f, 0.9f);
            // The bar follows the enemy 0.6 units above its position.
            Assert.True(Vector3.Distance(enemy.transform.position + Vector3.up * 0.6f, bar.position) < 0.01f);
            Assert.Equal(0, PlayerInfo.Instance.GameSoft);

            Input.SetMouseButton(0, true);
            // Fire is held until the enemy dies. The kill pays 2 soft currency, counts one kill
            // and removes the enemy from the spawner's list.
            RunUntil(() => !enemy.activeSelf, 1);
            Assert.Equal(2, PlayerInfo.Instance.GameSoft);
            Assert.Equal(1, PlayerInfo.Instance.EnemyKilled);
            Assert.Empty(S.EnemySpawner.SpawnedEnemies);
        }

        [Fact]
        public void PowerUpPickupActivatesItsTypeAndAllThreeActiveStopSpawning()
        {
            Play();
            RunUntil(() => Spawned("PowerUp_Missiles").Any(), 10);
            var powerUp = Spawned("PowerUp_Missiles").First().Go;
            RunUntil(() =>
            {
                // The touch is reissued every frame at the power-up's current x, so the ship keeps
                // tracking it until it is picked up.
                Touch(powerUp.transform.position.x, -6f);
                return !powerUp.activeSelf;
            }, 10);

            // The first icon is bright at alpha 1 and the other two stay dimmed at 0.5.
            Assert.Equal(new[] { 1f, 0.5f, 0.5f }, S.PowerUpIcons.Select(i => i.alpha));
            Assert.Contains("Missiles activated", Messages);
            Press(KeyCode.W, KeyCode.E);
            // The exact list shows that the pickup logged only its own activation.
            Assert.Equal(new[] { "Missiles activated", "Shield activated", "Drones activated" }, Messages);
            Assert.All(S.PowerUpIcons, i => Assert.Equal(1f, i.alpha));
            Run(15f);
            // Over 15 seconds with all three power-ups active, only one object tagged PowerUp is
            // ever seen: the one that was picked up.
            Assert.Single(Seen, s => s.Go.CompareTag("PowerUp"));
        }

        [Fact]
        public void DronesAimAndFireAtTheNearestEnemyAboveTheShip()
        {
            Play();
            Press(KeyCode.E);
            // Of these three targets, the one at (1.5, -5.6) is passed over, and the one at the
            // origin wins over the farther one at (3, 3). Hp 1000 keeps all three alive through
            // the second of fire.
            Enemy(1.5f, -5.6f, 1000);
            var above = Enemy(0f, 0f, 1000);
            var farther = Enemy(3f, 3f, 1000);
            Run(1f);

            Assert.Same(above, PlayerInfo.Instance.DroneTarget);
            var drones = S.Ship.GetComponentsInChildren<Drone>();
            // Each drone's up axis must point within 10 degrees of the target.
            Assert.All(drones, d => Assert.InRange(Angle(d.transform.up, above.transform.position - d.transform.position), 0, 10));
            var shots = Spawned("Small Shot").ToArray();
            Assert.Contains(shots, s => drones.Any(d => Vector3.Distance(s.Pos, d.transform.position) < 0.5f));
            // Shots spawned near a drone mark it as firing. Every Small Shot here deals 5.
            Assert.All(shots, s => Assert.Equal(5, s.Go.GetComponent<Bullet>().Damage));

            PoolsManager.Despawn(above);
            Engine.Step(Frame);
            // The drones retarget to the next enemy within one frame after their target is
            // despawned.
            Assert.Same(farther, PlayerInfo.Instance.DroneTarget);
        }

        [Fact]
        public void DamageTakesTheShieldThenAPowerUpThenTheSpareLifeThenKills()
        {
            Play();
            Press(KeyCode.Q, KeyCode.W);
            // Each hit spawns an enemy Phlegm shot on the ship and steps one frame.
            void Hit()
            {
                PoolsManager.Spawn("Phlegm", S.Ship.transform.position, Quaternion.identity);
                Engine.Step(Frame);
            }

            Hit();
            // The first hit takes the shield (icon 2 drops to 0.5) and leaves missiles on.
            Assert.Equal(new[] { 1f, 0.5f, 0.5f }, S.PowerUpIcons.Select(i => i.alpha));
            Hit();
            Hit();
            // The second hit takes the missiles. The third, close behind, changes nothing and logs
            // no damage.
            Assert.All(S.PowerUpIcons, i => Assert.Equal(0.5f, i.alpha));
            Assert.DoesNotContain("Damage received", Messages);

            Run(1.6f);
            Hit();
            Hit();
            // The 1.6-second waits separate hits that are meant to count. Of the two hits here,
            // only one logs Damage received and the ship survives.
            Assert.Single(Messages, "Damage received");
            Assert.True(S.Ship.activeSelf);

            Run(1.6f);
            Hit();
            Assert.False(S.Ship.activeSelf);
            Assert.Equal(1, StatsManager.Instance.Deaths);
            Run(1.1f);
            Assert.True(S.CompleteWindow.activeSelf);
            // A failed stage shows caption "Stage failed" and a reward of "0".
            Assert.Equal(("Stage failed", "Your reward", "0"), (S.CaptionText.text, S.MessageText.text, S.RewardText.text));
            S.CompleteButton.onClick.Invoke();
            Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.LastLoadedScene);
            Assert.Equal(1, PlayerInfo.Instance.GameLevel);
            // Even on failure, GameLevel stays 1, and a level_complete event with level_index 1 is
            // recorded.
            Assert.Equal(1, (int)UnityEngine.Analytics.AnalyticsEvent.Sent.Single(e => e.Name == "level_complete").Data["level_index"]);
        }
    }
}
