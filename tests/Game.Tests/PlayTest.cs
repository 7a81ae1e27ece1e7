using System.Collections.Generic;
using System.Linq;
using Game.Level;
using GameScene;
using General;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Scene tests that see what spawns (a probe collider over the whole view) and steer or fire as a player.
    /// </summary>
    public abstract class PlayTest : SceneTest
    {
        protected GameSceneObjects S;
        protected readonly List<(GameObject Go, Vector3 Pos, Vector3 Up)> Seen = new List<(GameObject, Vector3, Vector3)>();

        /// <summary>
        /// Loads the level; shotChance, when given, is set on every wave (0: waves never fire).
        /// </summary>
        protected void Play(int level = 1, int? shotChance = 0)
        {
            PlayerInfo.Instance.GameLevel = level;
            S = Load();
            foreach (var wave in S.EnemySpawner.GetComponentsInChildren<WavePath>())
            {
                wave.ShootingData.ShotChance = shotChance ?? wave.ShootingData.ShotChance;
            }

            var probe = new GameObject("Probe");
            probe.AddComponent<CircleCollider2D>().radius = 100f;
            probe.AddComponent<Probe>().Seen = Seen;
        }

        protected IEnumerable<(GameObject Go, Vector3 Pos, Vector3 Up)> Spawned(string name) => Seen.Where(s => s.Go.name == name);

        protected string[] Messages => S.InfoParent.GetComponentsInChildren<TextMesh>().Select(t => t.text).ToArray();

        protected Vector3[][] Paths => S.EnemySpawner.GetComponentsInChildren<WavePath>()
            .SelectMany(w => w.ChildPaths.Select(c => c.GetPositions())).ToArray();

        /// <summary>
        /// Holds a finger one unit below the given world point, where the ship is to go.
        /// </summary>
        protected void Touch(float x, float y)
        {
            var p = S.Camera.WorldToViewportPoint(new Vector3(x, y - 1f, 0f));
            Input.SetTouches(new Touch { position = new Vector2(p.x * Screen.width, p.y * Screen.height), phase = TouchPhase.Moved });
        }

        protected static void Press(params KeyCode[] keys)
        {
            foreach (var key in keys)
            {
                Input.SetKey(key, true);
            }

            Engine.Step(Frame);
            foreach (var key in keys)
            {
                Input.SetKey(key, false);
            }
        }

        protected static double Angle(Vector3 a, Vector3 b) =>
            System.Math.Acos(System.Math.Clamp((a.x * b.x + a.y * b.y) / (double)(a.magnitude * b.magnitude), -1, 1)) * 180 / System.Math.PI;

        private class Probe : MonoBehaviour
        {
            public List<(GameObject, Vector3, Vector3)> Seen;

            private void OnCollisionEnter2D(Collision2D c) => Seen.Add((c.gameObject, c.gameObject.transform.position, c.gameObject.transform.up));
        }
    }
}
