/*
 * Owns one ObjectSpawnPool per key and serves as the entry point for spawning and recycling pooled
 * objects. A spawn request, made by resource path or by prefab, looks up a pool, creates it on
 * first use from Resources.Load or from the prefab itself, and then hands the request to that
 * pool. Recycling searches every pool for the object. The manager is found in the scene or created
 * on demand through Instance, and its pool dictionary is built in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/ObjectSpawnPoolManager")]
    public class ObjectSpawnPoolManager : MonoBehaviour
    {
        static ObjectSpawnPoolManager m_Instance;

        /// <summary>
        /// Keys are resource paths or prefab names, depending on the overload used. A prefab
        /// spawned both ways gets two separate pools, and two prefabs sharing a name share the pool
        /// built from whichever came first.
        /// </summary>
        private Dictionary<string, ObjectSpawnPool> m_ObjectSpawnPools;
        public List<string> DebugObjectNameList = new List<string>();

        /// <summary>
        /// Resolves the singleton in order: the cached field, then a scene search, then a new
        /// GameObject with this component. AddComponent on a new active object runs Awake at once,
        /// so a created manager has its dictionary ready.
        /// </summary>
        public static ObjectSpawnPoolManager Instance
        {
            get
            {
                if (null == m_Instance)
                {
                    //掛載在 ObjectSpawnPoolManager 的物件下，所以找type 即可
                    m_Instance = FindObjectOfType(typeof(ObjectSpawnPoolManager)) as ObjectSpawnPoolManager;
                }

                if (null == m_Instance)
                {
                    GameObject go = new GameObject("ObjectSpawnPoolManager");

                    m_Instance = go.AddComponent<ObjectSpawnPoolManager>();
                }

                return m_Instance;
            }
        }



        void Awake()
        {
            m_ObjectSpawnPools = new Dictionary<string, ObjectSpawnPool>(2);
        }

        /// <summary>
        /// Does nothing when a pool for prefabPath already exists, so a second call with a larger
        /// count does not grow it. A path that fails to load creates no pool.
        /// </summary>
        public void PreloadObjectPool(string prefabPath, int objectCount)
        {
            ObjectSpawnPool spawnPool = null;
            if (!m_ObjectSpawnPools.TryGetValue(prefabPath, out spawnPool))
            {
                ObjectSpawnPool objectSpawnPool = CreateNewObjectSpawnPool(prefabPath);
                if (null != objectSpawnPool)
                {
                    m_ObjectSpawnPools.Add(prefabPath, objectSpawnPool);
                    objectSpawnPool.Preload(objectCount);
                }
            }
        }

        /// <summary>
        /// Clearing the static cache lets Instance find or create a fresh manager after this one is
        /// destroyed.
        /// </summary>
        public void OnDestroy()
        {
            m_Instance = null;
        }

        public GameObject SpawnObject(string prefabPath, bool activateObject = true, Transform parent = null)
        {
            return SpawnObject(prefabPath, Vector3.zero, Quaternion.identity, activateObject, parent);
        }

        /// <summary>
        /// Returns null when the path is empty, the resource is not a GameObject, or the pool
        /// cannot produce an object.
        /// </summary>
        public GameObject SpawnObject(string prefabPath, Vector3 position, Quaternion rotation, bool activateObject = true, Transform parent = null)
        {
            ObjectSpawnPool objectSpawnPool = null;
            GameObject spawnedObject = null;

            if (m_ObjectSpawnPools.TryGetValue(prefabPath, out objectSpawnPool))
            {
                spawnedObject = objectSpawnPool.SpawnObject(position, rotation, activateObject, parent);
            }
            else
            {
                ObjectSpawnPool newObjectSpawnPool = CreateNewObjectSpawnPool(prefabPath);
                if (null != newObjectSpawnPool)
                {
                    m_ObjectSpawnPools.Add(prefabPath, newObjectSpawnPool);
                    spawnedObject = newObjectSpawnPool.SpawnObject(position, rotation, activateObject, parent);
                }
            }

            return spawnedObject;
        }

        public GameObject SpawnObject(GameObject prefab, bool activateObject = true, Transform parent = null)
        {
            return SpawnObject(prefab, Vector3.zero, Quaternion.identity, activateObject, parent);
        }

        public GameObject SpawnObject(GameObject prefab, Vector3 position, Quaternion rotation, bool activateObject = true, Transform parent = null)
        {
            if ( null != prefab )
            {
                ObjectSpawnPool objectSpawnPool = null;
                GameObject spawnedObject = null;

                if (m_ObjectSpawnPools.TryGetValue(prefab.name, out objectSpawnPool))
                {
                    spawnedObject = objectSpawnPool.SpawnObject(position, rotation, activateObject, parent);
                }
                else
                {
                    ObjectSpawnPool newObjectSpawnPool = CreateNewObjectSpawnPool(prefab);
                    if (null != newObjectSpawnPool)
                    {
                        m_ObjectSpawnPools.Add(prefab.name, newObjectSpawnPool);
                        spawnedObject = newObjectSpawnPool.SpawnObject(position, rotation, activateObject, parent);
                    }
                }

                return spawnedObject;
            }

            return null;
        }

        /// <summary>
        /// Returns false and leaves the object untouched when no pool holds it. The first pool that
        /// contains it wins.
        /// </summary>
        public bool RecycleObject( GameObject recycleObject )
        {
            if ( null != recycleObject )
            {
                foreach (var objectSpawnPoolKeyValuePair in m_ObjectSpawnPools)
                {
                    if (objectSpawnPoolKeyValuePair.Value.Contains(recycleObject))
                    {
                        objectSpawnPoolKeyValuePair.Value.Recycle(recycleObject);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Static, so callers need no manager reference. When no manager is alive it does nothing
        /// and returns false. An object with a RecyclableObjectComponent is recycled and any other
        /// object is destroyed. True is returned in both cases, whatever RecycleObject reports.
        /// </summary>
        public static bool RecycleOrDestroyObject( GameObject target )
        {
            if (null != m_Instance && null != target)
            {
                RecyclableObjectComponent recyclableObjectComponent = target.GetComponent<RecyclableObjectComponent>();
                if (null != recyclableObjectComponent)
                {
                    m_Instance.RecycleObject(target);
                }
                else
                {
                    Destroy(target);
                }

                return true;
            }

            return false;
        }

        ObjectSpawnPool CreateNewObjectSpawnPool(string prefabPath)
        {
            if (!string.IsNullOrEmpty(prefabPath))
            {
                // The loaded asset is cast with as, so an asset that is not a GameObject yields
                // null and no pool is created.
                return CreateNewObjectSpawnPool(Resources.Load(prefabPath) as GameObject);
            }

            return null;
        }

        ObjectSpawnPool CreateNewObjectSpawnPool(GameObject prefab)
        {
            if (null != prefab)
            {
                // Each pool's holder object is parented under this manager's transform.
                ObjectSpawnPool objectSpawnPool = new ObjectSpawnPool(this.transform, prefab);
                return objectSpawnPool;
            }

            return null;
        }
    }
}
