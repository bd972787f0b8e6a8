// Stand-in for PathologicalGames' SpawnPool: reuses despawned instances of its prefabs or instantiates them; not its makers' code.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool
    {
        public readonly string poolName;
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
        readonly Dictionary<string, List<Transform>> instances = new Dictionary<string, List<Transform>> ();

        public SpawnPool (string poolName) { this.poolName = poolName; }

        /// <summary>Adds a prefab (one made with Host.Prefab) that Spawn finds by its name.</summary>
        public void AddPrefab (GameObject prefab)
        {
            prefabs[prefab.name] = prefab;
            if (!instances.ContainsKey (prefab.name)) instances[prefab.name] = new List<Transform> ();
        }

        public Transform Spawn (string prefabName) { return Spawn (prefabName, Vector3.zero, Quaternion.identity, null); }
        public Transform Spawn (string prefabName, Vector3 pos, Quaternion rot) { return Spawn (prefabName, pos, rot, null); }
        public Transform Spawn (Transform prefab, Vector3 pos, Quaternion rot) { return Spawn (prefab.gameObject, pos, rot); }
        public Transform Spawn (GameObject prefab) { return Spawn (prefab, Vector3.zero, Quaternion.identity); }

        /// <summary>A prefab handed in that the pool does not hold yet is added, as PoolManager does.</summary>
        public Transform Spawn (GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (!prefabs.ContainsKey (prefab.name)) AddPrefab (prefab);
            return Spawn (prefab.name, pos, rot, null);
        }

        /// <summary>
        /// Reactivates a despawned instance of the prefab or instantiates a new one, placed at pos
        /// and rot under parent. Null, with an error logged, when the pool holds no such prefab.
        /// </summary>
        public Transform Spawn (string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue (prefabName, out prefab) || prefab == null) {
                Debug.LogError (string.Format ("SpawnPool {0}: no prefab named {1}", poolName, prefabName));
                return null;
            }
            var list = instances[prefabName];
            list.RemoveAll (t => t == null);
            Transform inst = list.Find (t => !t.gameObject.activeSelf);
            if (inst == null) {
                // Cloned inactive, so its Awake runs once it is placed, as when cloned at pos.
                bool wasActive = prefab.activeSelf;
                prefab.SetActive (false);
                inst = Object.Instantiate (prefab).transform;
                prefab.SetActive (wasActive);
                list.Add (inst);
            }
            inst.SetParent (parent);
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive (true);
            return inst;
        }

        public void Despawn (Transform instance)
        {
            instance.gameObject.SetActive (false);
        }
    }
}
