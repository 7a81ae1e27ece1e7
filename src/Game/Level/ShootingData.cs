/*
 * Serializable level data: path point transforms for a wave's child path, and an enemy's shot
 * chance and shot time range.
 */
using System;
using System.Linq;

namespace Game.Level
{
    [Serializable]
    public class WaveChildPath
    {
        public UnityEngine.Transform[] PathPoints;

        private UnityEngine.Vector3[] _positions;

        public UnityEngine.Vector3[] GetPositions()
        {
            // World positions are read once, on the first call, and cached; later moves of the
            // transforms are not picked up.
            return _positions ?? (_positions = PathPoints.Select(p => p.position).ToArray());
        }
    }

    [Serializable]
    public class ShootingData
    {
        [UnityEngine.Range(0, 100)]
        public int ShotChance;
        public float ShotTimeMin;
        public float ShotTimeMax;
    }
}
