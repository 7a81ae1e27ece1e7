// Stand-in for QuickPool (an asset-store object pool): not the asset; a small working pool with only what the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuickPool
{
    /// <summary>
    /// Pools by prefab name. The host registers how to make one object of each pool.
    /// </summary>
    public static class PoolsManager
    {
        private static readonly Dictionary<string, Func<GameObject>> _factories = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, List<GameObject>> _pools = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// Registers (or replaces) the pool prefabName; create makes one new object of it.
        /// </summary>
        public static void Register(string prefabName, Func<GameObject> create)
        {
            _factories[prefabName] = create;
            _pools[prefabName] = new List<GameObject>();
        }

        /// <summary>
        /// Reuses an inactive object of the pool or makes one, places it at the root and activates it.
        /// </summary>
        public static GameObject Spawn(string name, Vector3 position, Quaternion rotation)
        {
            if (!_factories.TryGetValue(name, out var create))
            {
                throw new KeyNotFoundException($"QuickPool: no pool registered for \"{name}\"");
            }

            var pool = _pools[name];
            pool.RemoveAll(o => o == null);
            var obj = pool.Find(o => !o.activeSelf);
            if (obj == null)
            {
                obj = create();
                pool.Add(obj);
            }

            obj.transform.SetParent(null);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
            return obj;
        }

        public static void Despawn(GameObject obj)
        {
            obj.SetActive(false);
        }
    }
}
