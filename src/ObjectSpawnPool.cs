/*
 * Keeps reusable copies of one prefab in two lists, one of free copies and one of copies in use,
 * under a holder GameObject named after the prefab. SpawnObject takes the first free copy or
 * instantiates a new one, then enables and initializes its RecyclableObjectComponent and places
 * it. Recycle moves a copy back to the free list, reparents it under the holder and disables it.
 * Preload fills the free list ahead of time, and Destroy removes every tracked copy and the
 * holder. ObjectSpawnPoolManager creates the pools and routes calls to them by key.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    internal class ObjectSpawnPool
    {
        private GameObject m_Prefab;
        /// <summary>
        /// Free copies are taken from index 0 and returned at the end, so reuse runs first in,
        /// first out.
        /// </summary>
        private List<GameObject> m_FreeObjects;
        private List<GameObject> m_InUsedObjects;

        /// <summary>
        /// When true, a spawn made while SpawnLimit copies are already in use takes back the oldest
        /// in-use copy instead of growing the pool.
        /// </summary>
        public bool HasSpawnedLimit = false;
        public int SpawnLimit = 100;

        private Transform m_FreeObjectRoot;
        private GameObject m_PoolGameObject;
        private string m_Name;

        /// <summary>
        /// The holder becomes a child of rootTransform, which is the manager's transform, so free
        /// copies sitting under the holder go with the manager's object.
        /// </summary>
        internal ObjectSpawnPool( Transform rootTransform, GameObject prefab )
        {
            m_Prefab = prefab;

            m_FreeObjects = new List<GameObject>(2);
            m_InUsedObjects = new List<GameObject>(2);

            m_Name = prefab.name;

            m_PoolGameObject = new GameObject(m_Name);

            if( null != m_PoolGameObject )
            {
                m_PoolGameObject.transform.SetParent(rootTransform);

                m_FreeObjectRoot = m_PoolGameObject.transform;
            }
        }

        /// <summary>
        /// DestroyImmediate removes the copies before this returns, so callers still holding a
        /// spawned copy are left with a destroyed object.
        /// </summary>
        internal void Destroy()
        {
            m_Prefab = null;

            for (int i = 0; i < m_FreeObjects.Count; i++)
            {
                Object.DestroyImmediate(m_FreeObjects[i]);
            }

            m_FreeObjects.Clear();

            for (int i = 0; i < m_InUsedObjects.Count; i++)
            {
                Object.DestroyImmediate(m_InUsedObjects[i]);
            }

            m_InUsedObjects.Clear();

            m_FreeObjectRoot = null;

            if (null != m_PoolGameObject)
            {
                Object.DestroyImmediate(m_PoolGameObject);
            }
        }

        internal void ShowDebugInfo()
        {
        }

        /// <summary>
        /// Preloaded copies are instantiated at the origin with no parent and are added to the free
        /// list as they are, without being reparented or disabled.
        /// </summary>
        internal void Preload(int count)
        {
            for (int i = 0; i < count; i++)
            {
                m_FreeObjects.Add(SpawnNewObject(Vector3.zero, Quaternion.identity));
            }

            ShowDebugInfo();
        }

        /// <summary>
        /// Returns null once Destroy has cleared the prefab or while
        /// GamePlaySettings.IsExitingGamePlayScene is set, so every caller must handle null.
        /// </summary>
        GameObject SpawnNewObject(Vector3 position, Quaternion rotation, Transform parent = null)
        {
            if ( null != m_Prefab && !GamePlaySettings.IsExitingGamePlayScene )
            {
                return (GameObject)Object.Instantiate(m_Prefab, position, rotation, parent);
            }

            return null;
        }

        /// <summary>
        /// Removing the object from the in-use list before adding it to the free list keeps each
        /// copy in one list. The OnRecycled message goes out after Disable, and DontRequireReceiver
        /// lets objects without a handler pass silently.
        /// </summary>
        internal void Recycle(GameObject spawnedObject)
        {
            if ( null != spawnedObject )
            {
                m_InUsedObjects.Remove(spawnedObject);
                m_FreeObjects.Add(spawnedObject);

                spawnedObject.transform.SetParent(m_FreeObjectRoot);

                RecyclableObjectComponent recyclableObject = spawnedObject.GetComponent<RecyclableObjectComponent>();
                if (null != recyclableObject)
                {
                    recyclableObject.Disable();
                }

                spawnedObject.SendMessage("OnRecycled", SendMessageOptions.DontRequireReceiver);
            }

            ShowDebugInfo();
        }

        internal GameObject SpawnObject(Vector3 position, Quaternion rotation, bool activateObject, Transform parent = null)
        {
            GameObject spawnedOBJ = null;

            // Example: with HasSpawnedLimit set and SpawnLimit at 100, the 101st spawn moves the
            // oldest in-use copy to the front of the free list, and the next block hands that same
            // copy out again without it ever being recycled.
            if (HasSpawnedLimit && m_InUsedObjects.Count >= SpawnLimit)
            {
                spawnedOBJ = m_InUsedObjects[0];
                m_InUsedObjects.RemoveAt(0);
                m_FreeObjects.Insert(0, spawnedOBJ);
            }

            if (m_FreeObjects.Count > 0)
            {
                spawnedOBJ = m_FreeObjects[0];
                m_FreeObjects.RemoveAt(0);
                m_InUsedObjects.Add(spawnedOBJ);

                // A failure while enabling is logged rather than thrown, so the copy is still
                // initialized, placed and returned.
                try
                {
                    RecyclableObjectComponent recyclableObject = spawnedOBJ.GetComponent<RecyclableObjectComponent>();
                    if (null != recyclableObject)
                    {
                        recyclableObject.Enable();
                    }
                }
                catch (System.Exception exception)
                {
                    Debug.LogError(string.Format("Spawn object exception: {0}", exception));
                }

                // Initialize runs on every reuse, so the subclass's completion watch or timer
                // restarts with each spawn.
                InitializeRecyclableObject(spawnedOBJ);

                Transform tran = spawnedOBJ.transform;
                // The parent is set first, and position and rotation are world-space values, so
                // the copy lands at the given world pose whatever the parent is.
                tran.SetParent(parent);
                tran.position = position;
                tran.rotation = rotation;

                ShowDebugInfo();

                return spawnedOBJ;
            }
            else
            {
                GameObject newObject = SpawnNewObject(position, rotation, parent);
                if (null != newObject)
                {
                    RecyclableObjectComponent recyclableObject = newObject.GetComponent<RecyclableObjectComponent>();
                    // A new copy without a RecyclableObjectComponent is returned but never
                    // tracked, so Contains, Recycle and the spawn limit do not see it.
                    if (null != recyclableObject)
                    {
                        m_InUsedObjects.Add(newObject);

                        InitializeRecyclableObject(newObject);

                        recyclableObject.Enable();
                    }

                    ShowDebugInfo();

                    return newObject;
                }
            }

            return null;
        }

        void InitializeRecyclableObject(GameObject recyclableObject)
        {
            if ( null != recyclableObject )
            {
                // Searches this object and its children, including inactive ones, and initializes
                // only the first component found.
                Component components = recyclableObject.GetComponentInChildren(typeof(RecyclableObjectComponent), true);
                if (null != components)
                {
                    RecyclableObjectComponent recyclableObjectComponents = components as RecyclableObjectComponent;
                    recyclableObjectComponents.Initialize();
                }
            }
        }

        internal bool Contains(GameObject spawnedObject)
        {
            // A linear search of both lists. ObjectSpawnPoolManager.RecycleObject uses it to find
            // which pool owns an object.
            return m_FreeObjects.Contains(spawnedObject) || m_InUsedObjects.Contains(spawnedObject);
        }

        internal void DebugLog()
        {
            int totalCount = m_FreeObjects.Count + m_InUsedObjects.Count;
            Debug.Log(string.Format("Total spawned objects: {0}, Free: {1}, InUsed: {2}", totalCount, m_FreeObjects.Count, m_InUsedObjects.Count));
        }
    }
}
