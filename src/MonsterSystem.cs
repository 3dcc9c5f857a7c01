/*
 * Keeps a registry of MonsterInfo objects keyed by stage enemy ID, held by a singleton component
 * on a GameObject that is created on demand and registered with ManagerList.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GalriVo.Inverse
{
    public class MonsterSystem : MonoBehaviour
    {
        private static MonsterSystem m_Instance = null;

        // The key of this Dictionary is monster ID in battle field
        // The value of this Dictionary is the battle monster data
        Dictionary<int, MonsterInfo> m_MonsterInfoMap = new Dictionary<int, MonsterInfo>(); 

        static public MonsterSystem Instance
        {
            get
            {
                // Created lazily on first access, so no instance has to exist in the scene
                // beforehand.
                if (m_Instance == null)
                {
                    GameObject obj = new GameObject("MonsterSystem");
                    m_Instance = obj.AddComponent<MonsterSystem>();
                    ManagerList.Instance.AddInToList(obj);
                }
                return m_Instance;
            }
        }

        private MonsterSystem()
        {
        }

        public bool SetupMonsters(List<StageContent.Enemy> enemyList)
        {
            if(enemyList != null)
            {
                // A null list leaves the previous map untouched. Otherwise the map is rebuilt from
                // scratch, and for duplicate enemy IDs only the first entry is kept.
                m_MonsterInfoMap.Clear();
                for (int i = 0; i < enemyList.Count; ++i)
                {
                    StageContent.Enemy stageEnemy = enemyList[i];
                    if(!m_MonsterInfoMap.ContainsKey(stageEnemy.id))
                    {
                        m_MonsterInfoMap.Add(stageEnemy.id, new MonsterInfo(stageEnemy));
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for an ID that was not registered.
        /// </summary>
        public MonsterInfo GetMonsterByID(int id)
        {
            if (m_MonsterInfoMap != null && m_MonsterInfoMap.ContainsKey(id))
            {
                return m_MonsterInfoMap[id];
            }

            return null;
        }
    }
}
