using General;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests : SceneTest
    {
        [Fact]
        public void LevelStartsWithTheCurrentShipAndTheIntroThenSpawns()
        {
            PlayerInfo.Instance.GameLevel = 130;
            var scene = Load();

            Assert.True(scene.Ship.activeSelf);
            Assert.Same(scene.Ship, PlayerInfo.Instance.PlayerShip.gameObject);
            Assert.Equal("Stage 130", scene.IntroText.text);
            Assert.Equal(1.1f, Time.timeScale, 3);
            Assert.Empty(scene.EnemySpawner.SpawnedEnemies);

            RunUntil(() => scene.EnemySpawner.SpawnedEnemies.Count > 0);
            Assert.False(scene.IntroText.gameObject.activeSelf);
        }
    }
}
