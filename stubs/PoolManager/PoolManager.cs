// Stand-in for PathologicalGames PoolManager: PoolManager.Pools, SpawnPoolsDict, SpawnPool and PrefabPool.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        // Adds a SpawnPool to owner and registers it under poolName (replacing a pool of that name that was destroyed).
        public SpawnPool Create(string poolName, GameObject owner)
        {
            SpawnPool old;
            if (pools.TryGetValue(poolName, out old) && old != null)
            {
                Debug.LogError("A pool named " + poolName + " already exists");
                return null;
            }
            SpawnPool pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        // The live pool of that name; a missing or destroyed pool is logged and gives null.
        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (pools.TryGetValue(poolName, out pool) && pool != null)
                {
                    return pool;
                }
                Debug.LogError("No pool named " + poolName);
                return null;
            }
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;

        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        internal SpawnPool pool;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal Transform Make()
        {
            Transform t = Object.Instantiate(prefab);
            t.name = prefab.name + (spawned.Count + despawned.Count + 1).ToString("000");
            t.SetParent(pool.transform, false);
            return t;
        }

        // Forgets instances that have been destroyed outside the pool.
        internal void Prune()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
        }
    }

    public sealed class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        private readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        // Adds a prefab to the pool and makes its preloadAmount instances up front, inactive, under the pool.
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool == null || prefabPool.prefab == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": prefab pool without a prefab");
                return;
            }
            if (Find(prefabPool.prefab.name) != null)
            {
                Debug.LogError("SpawnPool " + poolName + ": prefab " + prefabPool.prefab.name + " is already pooled");
                return;
            }
            prefabPool.pool = this;
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform t = prefabPool.Make();
                t.gameObject.SetActive(false);
                prefabPool.despawned.Add(t);
            }
        }

        // Takes a despawned instance of the named prefab, or makes a new one, places it and activates it.
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            PrefabPool pp = Find(prefabName);
            if (pp == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                return null;
            }
            pp.Prune();
            Transform t;
            if (pp.despawned.Count > 0)
            {
                t = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            else
            {
                t = pp.Make();
            }
            pp.spawned.Add(t);
            t.position = pos;
            t.rotation = rot;
            t.gameObject.SetActive(true);
            return t;
        }

        // Deactivates a spawned instance, moves it under parent and keeps it for the next Spawn.
        public void Despawn(Transform instance, Transform parent)
        {
            foreach (PrefabPool pp in prefabPools)
            {
                if (pp.spawned.Remove(instance))
                {
                    instance.gameObject.SetActive(false);
                    instance.SetParent(parent, false);
                    pp.despawned.Add(instance);
                    return;
                }
            }
            Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
        }

        public bool IsSpawned(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools)
            {
                if (pp.spawned.Contains(instance))
                {
                    return true;
                }
            }
            return false;
        }

        public void DespawnAll()
        {
            foreach (PrefabPool pp in prefabPools)
            {
                pp.Prune();
                foreach (Transform t in pp.spawned.ToArray())
                {
                    Despawn(t, transform);
                }
            }
        }

        // The game's own addition, called when a round's caches are cleared: every instance still out goes back to the
        // pool, and instances destroyed while out (with the scene, or by their own scripts) are dropped from the pool.
        public void DespawnAll2()
        {
            DespawnAll();
        }

        private PrefabPool Find(string prefabName)
        {
            foreach (PrefabPool pp in prefabPools)
            {
                if (pp.prefab != null && pp.prefab.name == prefabName)
                {
                    return pp;
                }
            }
            return null;
        }
    }
}
