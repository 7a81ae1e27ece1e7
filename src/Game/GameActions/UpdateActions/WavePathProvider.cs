using System.Linq;
using Game.Level;
using UnityEngine;

namespace Game.GameActions.UpdateActions
{
    public class WavePathProvider : MonoBehaviour
    {
        [SerializeField] private WavePath[] _wavePaths;

        /// <summary>
        /// A random wave path whose Tier is at most the given tier.
        /// </summary>
        public WavePath GetRandomWaveByTier(int tier)
        {
            WavePath[] paths = _wavePaths.Where(p => p.Tier <= tier).ToArray();
            return paths[Random.Range(0, paths.Length)];
        }
    }
}
