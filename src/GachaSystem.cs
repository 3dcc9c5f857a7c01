/*
 * Keeps the gacha state received from the server and answers queries about it. Process rebuilds
 * the GachaInfo map and the active ID from a GachaInfoPacket, and stores a ReplyGacha result as
 * NextGachaInfo. Update drops the active ID once its scheduled gacha leaves its window or turns
 * invalid, and every 30 seconds it re-checks the windows of all scheduled gachas. Gacha content is
 * indexed from the store content on first lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class GachaSystem : MonoBehaviour, IPacketProcessable
    {
        static private GachaSystem m_Instance;
        /// <summary>
        /// The first access creates a GameObject carrying this component, adds it to ManagerList
        /// and registers it with PacketActionManager.
        /// </summary>
        public static GachaSystem Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject obj_gacha_sys = new GameObject("GachaSystem");
                    m_Instance = obj_gacha_sys.AddComponent<GachaSystem>();
                    ManagerList.Instance.AddInToList(obj_gacha_sys);
                    PacketActionManager.Instance.Register(m_Instance);
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// -1 means no active gacha; every lookup checks for a value of 0 or more first.
        /// </summary>
        public int ActiveGachaID = -1;

        private Dictionary<int, GachaInfo> m_GachaInfoMap = new Dictionary<int, GachaInfo>();
        private Dictionary<int, StoreContent.Gacha> m_GachaContentMap;
        #region Availibility Properties

        public GachaInfo NextGachaInfo;
        #endregion
        #region Refresh Properties

        /// <summary>
        /// Starts at 0, so the first sweep happens once Time.time passes 30 seconds.
        /// </summary>
        private float m_Timer;
        #endregion

        public bool Initialize()
        {
            return true;
        }

        void Update()
        {
            // Only scheduled gachas are dropped here. IsInScheduled runs CheckSchedule on the
            // active gacha every frame.
            if (ActiveGachaID >= 0 && m_GachaInfoMap != null && m_GachaInfoMap.ContainsKey(ActiveGachaID))
            {
                GachaInfo activeGachaInfo = m_GachaInfoMap[ActiveGachaID];

                if (activeGachaInfo != null)
                {
                    if (activeGachaInfo.IsScheduled)
                    {
                        if (!activeGachaInfo.IsInScheduled || !activeGachaInfo.Valid)
                        {
                            ActiveGachaID = -1;
                        }
                    }
                }
            }

            // Example: m_Timer 10 and Time.time 40.5 give 30.5 > 30, so the sweep runs and m_Timer
            // becomes 40.5.
            if (Time.time - m_Timer > 30.0f)
            {
                foreach (var gachaInfo in m_GachaInfoMap.Values)
                {
                    if (gachaInfo != null)
                    {
                        if (gachaInfo.IsScheduled)
                        {
                            gachaInfo.CheckSchedule();
                        }
                    }
                }

                m_Timer = Time.time;
            }
        }

        public void Process(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                if (group.Contains<GachaInfoPacket>())
                {
                    // Clearing first removes gachas missing from the new packet; a GachaID
                    // repeated within one list makes Dictionary.Add throw.
                    m_GachaInfoMap.Clear();
                    var replyGachaSchema = group.ReplyPacket<GachaInfoPacket>().Data;
                    ActiveGachaID = replyGachaSchema.ActiveID;
                    for (int i = 0; i < replyGachaSchema.GachaList.Count; ++i)
                    {
                        m_GachaInfoMap.Add(replyGachaSchema.GachaList[i].GachaID, new GachaInfo(replyGachaSchema.GachaList[i]));
                    }
                }

                if(group.Contains<ReplyGacha>())
                {
                    var renewInfo = group.ReplyPacket<ReplyGacha>().Data;
                    // Not stored in the map; UpdateGachaInfo does that and also marks the store
                    // dirty.
                    NextGachaInfo = new GachaInfo(renewInfo);
                }
            }
        }

        public int Priority
        {
            get { return PacketActionManager.Process_Priority_DEFAULT; }
        }

        public bool IsRenew
        {
            get
            {
                if (ActiveGachaID >= 0 && m_GachaInfoMap != null && m_GachaInfoMap.ContainsKey(ActiveGachaID))
                {
                    return m_GachaInfoMap[ActiveGachaID].isRenew;
                }
                return false;
            }
        }

        public int OpenedChestCount
        {
            get
            {
                int count = 0;
                if (ActiveGachaID >= 0 && m_GachaInfoMap != null && m_GachaInfoMap.ContainsKey(ActiveGachaID))
                {
                    count = m_GachaInfoMap[ActiveGachaID].OpenedChestCount;
                }
                return count;
            }
        }

        public GachaInfo GetGachaInfoByID(int id)
        {
            if (m_GachaInfoMap != null && m_GachaInfoMap.ContainsKey(id))
            {
                return m_GachaInfoMap[id];
            }
            return null;
        }

        /// <summary>
        /// The index must be non-negative; an index at or beyond the renew list length returns
        /// null.
        /// </summary>
        public StoreContent.GachaRenew GetGachaRenewInfo(int gachaID, int index)
        {
            var gachaContent = GetGachaContentByID(gachaID);
            if (gachaContent != null && gachaContent.renewList != null && gachaContent.renewList.Count > index)
            {
                return gachaContent.renewList[index];
            }
            return null;
        }

        /// <summary>
        /// gachaInfo must not be null. An existing entry with the same ID is replaced.
        /// </summary>
        public void UpdateGachaInfo(GachaInfo gachaInfo)
        {
            m_GachaInfoMap[gachaInfo.GachaID] = gachaInfo;
            StoreSystem.Instance.IsStoreItemsDirty = true;
        }


        /// <summary>
        /// If no store content is available yet, the map stays null and building it is tried again
        /// on the next call.
        /// </summary>
        public StoreContent.Gacha GetGachaContentByID(int id)
        {
            if (m_GachaContentMap == null)
            {
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                if (storeContent != null)
                {
                    m_GachaContentMap = new Dictionary<int, StoreContent.Gacha>();
                    for (int i = 0; i < storeContent.gachaList.Count; ++i)
                    {
                        var gachaContent = storeContent.gachaList[i];
                        m_GachaContentMap.Add(gachaContent.id, gachaContent);
                    }
                }
            }

            if (m_GachaContentMap != null && m_GachaContentMap.ContainsKey(id))
            {
                return m_GachaContentMap[id];
            }
            return null;
        }
    }
}
