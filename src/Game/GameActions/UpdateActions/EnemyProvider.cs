/*
 * Maps enemy tiers to prefab lists at Awake and picks a random enemy prefab name for a tier; the
 * spawner uses that name as the pool key.
 */
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.GameActions.UpdateActions
{
    [Serializable]
    public class EnemyTier
    {
        public int Tier;
        public GameObject[] enemy;
    }

    public class EnemyProvider : MonoBehaviour
    {
        [SerializeField] private EnemyTier[] _enemyTiers;

        private System.Collections.Generic.IDictionary<int, GameObject[]> _dictionaryTiers;

        private void Awake()
        {
            _dictionaryTiers = _enemyTiers.ToDictionary(k => k.Tier, v => v.enemy);
        }

        public string GetRandomEnemyNameByTier(int tier)
        {
            while (true)
            {
                // Keys are shuffled and the first one at or below the requested tier is taken, so
                // any eligible tier can be chosen. With tiers 1, 2 and 5 and a request for 3,
                // either 1 or 2 is picked. The loop repeats until the chosen tier has at least one
                // prefab.
                int rndShuffleTier = _dictionaryTiers.Keys.OrderBy(r => Random.value).FirstOrDefault(t => t <= tier);

                if (_dictionaryTiers.ContainsKey(rndShuffleTier) && _dictionaryTiers[rndShuffleTier].Length > 0)
                {
                    return _dictionaryTiers[rndShuffleTier][Random.Range(0, _dictionaryTiers[rndShuffleTier].Length)]
                        .name;
                }
            }
        }
    }
}
