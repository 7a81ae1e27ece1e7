/*
 * These are whole-level checks: the state of the scene just after loading, the progress display
 * and wave enemies over a full stage, and one enemy's flight along its path while it fires at the
 * ship.
 */
using System.Collections.Generic;
using System.Linq;
using General;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests : PlayTest
    {
        [Fact]
        public void LevelStartsWithTheCurrentShipAndTheIntroThenSpawns()
        {
            PlayerInfo.Instance.GameLevel = 130;
            var scene = Load();

            Assert.True(scene.Ship.activeSelf);
            Assert.Same(scene.Ship, PlayerInfo.Instance.PlayerShip.gameObject);
            Assert.Equal("Stage 130", scene.IntroText.text);
            // Loading the level also sets the time scale to 1.1 and shows "Stage 130" as the
            // intro.
            Assert.Equal(1.1f, Time.timeScale, 3);
            Assert.Empty(scene.EnemySpawner.SpawnedEnemies);

            RunUntil(() => scene.EnemySpawner.SpawnedEnemies.Count > 0);
            Assert.False(scene.IntroText.gameObject.activeSelf);
        }

        [Fact]
        public void WavesSpawnAlongTheirPathsWhileProgressClimbsThenTheStageCompletes()
        {
            Play();
            var progress = new List<int>();
            RunUntil(() =>
            {
                // The percent sign is dropped before parsing, and the "0" prefix turns an empty
                // text into 0 instead of a parse error: "45%" gives "045", which is 45.
                progress.Add(int.Parse("0" + S.ProgressText.text.TrimEnd('%')));
                return GameMode.Instance.GameState == GameState.End;
            }, 60);

            // Progress must never go down from one frame to the next, and it must end at 100.
            Assert.Equal(progress.OrderBy(p => p), progress);
            Assert.Contains(progress, p => p > 20 && p < 100);
            Assert.Equal(100, progress.Last());
            var enemies = Spawned("Enemy_Scout").ToArray();
            Assert.InRange(enemies.Length, 12, 18);
            // Every scout must appear within 0.25 of the first point of some path.
            Assert.All(enemies, e => Assert.Contains(Paths, p => Vector3.Distance(p[0], e.Pos) < 0.25f));
            Assert.Contains("Stage completed", Messages);
            Assert.Empty(S.EnemySpawner.SpawnedEnemies);
        }

        [Fact]
        public void EnemiesFlyTheirPathAndFireAtThePlayer()
        {
            Play(1, 100);
            RunUntil(() => S.EnemySpawner.SpawnedEnemies.Count > 0);
            var enemy = S.EnemySpawner.SpawnedEnemies[0];
            var track = new List<Vector3>();
            RunUntil(() =>
            {
                track.Add(enemy.transform.position);
                return !enemy.activeSelf;
            }, 30);

            // The track must start within 0.01 of a path's start and end within 1 of its last
            // point. Every inner point must come within 0.3 of some tracked position.
            Assert.Contains(Paths, p => Vector3.Distance(p[0], track[0]) < 0.01f && Vector3.Distance(p[^1], track.Last()) < 1f
                && p.Skip(1).SkipLast(1).All(point => track.Min(t => Vector3.Distance(t, point)) < 0.3f));
            var shots = Spawned("Phlegm").ToArray();
            Assert.NotEmpty(shots);
            // Each enemy shot must point within 5 degrees of the line to the ship.
            Assert.All(shots, s => Assert.InRange(Angle(s.Up, S.Ship.transform.position - s.Pos), 0, 5));
            Assert.Contains("Damage received", Messages);
        }
    }
}
