using UnityEngine;

namespace Game.Level
{
    /// <summary>
    /// Scene-set wave: its ships, their speed and shooting, and the child paths they fly along as
    /// Catmull-Rom curves.
    /// </summary>
    public class WavePath : MonoBehaviour
    {
        public int Tier;
        public int ShipCount;
        public float TimeBetween;
        public float ShipSpeed;
        public bool RotationByPath;
        public ShootingData ShootingData = new ShootingData();
        /// <summary>
        /// When set, each child path is used once in order, one ship per child path.
        /// </summary>
        public bool PathChildsIsPool;
        public WaveChildPath[] ChildPaths;

        /// <summary>
        /// Ships the wave spawns: one per child path when PathChildsIsPool, otherwise ShipCount.
        /// </summary>
        public int SpawnCount => PathChildsIsPool ? ChildPaths.Length : ShipCount;

        private int _nextChildIndex;

        public void Initialize()
        {
            _nextChildIndex = 0;
        }

        public Vector3[] GetRandomPathPoints()
        {
            WaveChildPath childPath = PathChildsIsPool
                ? ChildPaths[_nextChildIndex++]
                : ChildPaths[Random.Range(0, ChildPaths.Length)];
            return childPath.GetPositions();
        }

        /// <summary>
        /// Returns the path with a control point added at each end, mirroring its neighbour, so the
        /// curve passes through the first and last points.
        /// </summary>
        public static Vector3[] CreatePoints(Vector3[] path)
        {
            var points = new Vector3[path.Length + 2];
            System.Array.Copy(path, 0, points, 1, path.Length);
            points[0] = path[0] + (path[0] - path[1]);
            points[points.Length - 1] = path[path.Length - 1] + (path[path.Length - 1] - path[path.Length - 2]);
            return points;
        }

        /// <summary>
        /// Point on the Catmull-Rom curve through points (from CreatePoints) at percent 0 to 1.
        /// </summary>
        public static Vector3 Interpolate(Vector3[] points, float percent)
        {
            int sections = points.Length - 3;
            int current = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
            float u = percent * sections - current;

            Vector3 a = points[current];
            Vector3 b = points[current + 1];
            Vector3 c = points[current + 2];
            Vector3 d = points[current + 3];

            return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
                           + (2f * a - 5f * b + 4f * c - d) * (u * u)
                           + (-a + c) * u
                           + 2f * b);
        }
    }
}
