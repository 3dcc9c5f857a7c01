/*
 * Keeps the player's collection progress: groups of heroes or equipment built from the config
 * content, which items in each group the player has collected, and each group's reward state. The
 * component is a lazily created singleton that registers itself for packet processing, so server
 * replies reach Process. When a player collection reply arrives, Process may first rebuild the
 * group tables from config. It then copies the server's statuses and collected item IDs onto the
 * groups, raises NotifyUpdateHandler and queues content loading, and IsReady becomes true when
 * that loading completes. ClaimReward sends a reward request and hands the reply's reward data to
 * the caller.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using System;
using System.Collections.Generic;
using ZalvaTo.ResourceManager;

namespace GalriVo.Inverse {
    public class CollectionSystem : MonoBehaviour, IPacketProcessable {

        /// <summary>
        /// One collection group: ItemMap records, per item ID, whether it has been collected,
        /// SourceMap keeps each item's source text, and Rewards holds what claiming pays out.
        /// </summary>
        public class CollectionGroup {
            /// <summary>
            /// Declaration order matters: Process casts the server's integer status straight to
            /// this enum, so 0 is Lock, 1 is Unlock and 2 is Claimed.
            /// </summary>
            public enum RewardStatus {
                Lock,
                Unlock,
                Claimed,
            }

            public int ID;
            public BaseContent.ContentType ContentType;
            public Dictionary<int, bool> ItemMap;
            public Dictionary<int, string> SourceMap;
            public RewardStatus Status;
            public List<RewardItem> Rewards;

            public CollectionGroup(ConfigContent.CollectionGroup schema, BaseContent.ContentType type) {
                ID = schema.id;
                ContentType = type;

                ItemMap = new Dictionary<int, bool>();
                SourceMap = new Dictionary<int, string>();
                // For duplicate item IDs in the schema, only the first entry's flag and source are
                // kept, and every item starts uncollected.
                for (int i = 0; i < schema.items.Count; i++) {
                    if (!ItemMap.ContainsKey(schema.items[i].id)) {
                        ItemMap.Add(schema.items[i].id, false);
                    }
                    if (!SourceMap.ContainsKey(schema.items[i].id)) {
                        SourceMap.Add(schema.items[i].id, schema.items[i].source);
                    }
                }
                Status = RewardStatus.Lock;

                // The reward list always starts with exactly one crystal entry whose quantity is
                // the schema's crystal count; the loader skips groups without crystals, so they
                // never reach this constructor.
                RewardItem CrystalReward = new RewardItem();
                CrystalReward.type = 3; // crystal type
                CrystalReward.qty = schema.crystal;
                Rewards = new List<RewardItem>();
                Rewards.Add(CrystalReward);
            }

            public bool IsHero {
                get { return (ContentType == BaseContent.ContentType.Hero); }
            }

            public bool IsItem {
                get { return (ContentType == BaseContent.ContentType.Item); }
            }
        }

        private static CollectionSystem m_Instance;                                   // Singleton's instance of this class.

        private bool m_HasSynced;                                                     // Records data has been obtained from server.
        private Dictionary<int, CollectionGroup> m_CollectionGroupMap = new Dictionary<int, CollectionGroup>();             // Key: CollectionGroup ID
        /// <summary>
        /// Group IDs in config order, split by kind so hero and equipment groups can be listed
        /// separately; both lists are rebuilt together with the map.
        /// </summary>
        private List<int> m_HeroCollectionGroupList = new List<int>();
        private List<int> m_ItemCollectionGroupList = new List<int>();

        public event Action NotifyUpdateHandler;                                      // Notifies the controller that new data has been sync from server.

        public bool IsReady {                                                         // Return the status is ready to use(true) or not(false).
            get { return m_HasSynced; }
        }

        /// <summary>
        /// Set false when a group ID is found twice while loading config, and true only when both
        /// config lists load without a clash; it keeps its default false until the first load.
        /// </summary>
        public bool IsDataValid {
            get;
            private set;
        }

        public int Priority {
            get { return PacketActionManager.Process_Priority_DEFAULT; }
        }

        /// <summary>
        /// Creates the singleton on first access: a new GameObject with this component, added to
        /// the manager list and registered for packet processing so that Process receives replies.
        /// </summary>
        public static CollectionSystem Instance {
            get {
                if (m_Instance == null) {
                    var newObj = new GameObject("CollectionSystem");
                    m_Instance = newObj.AddComponent<CollectionSystem>();
                    ManagerList.Instance.AddInToList(newObj);
                    PacketActionManager.Instance.Register(m_Instance);
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// True as soon as any group is Unlock, meaning unlocked but not yet claimed; Lock and
        /// Claimed groups do not count.
        /// </summary>
        public bool HasUnclaimedReward {
            get {
                foreach (CollectionGroup val in m_CollectionGroupMap.Values) {
                    if (val.Status == CollectionGroup.RewardStatus.Unlock) {
                        return true;
                    }
                }

                return false;
            }
        }

        public void Initialize() {

        }

        /// <summary>
        /// Sends the claim request through a connection with UI; if no connection is created,
        /// nothing happens and the callback is never invoked.
        /// </summary>
        public void ClaimReward(int groupID, Action<ReplyNewlyAddedRewardSchema> succeessCallback) {
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestPlayerCollectionReward(groupID));
            if (connection != null) {
                int retry_counter = 0;
                // Connection failures retry only for error IDs of zero or below; a positive error
                // ID ends the attempt.
                connection.CanConnectionFailedRetryHandler = delegate (int errorID) {
                    return errorID <= 0;
                };
                // The counter is incremented before the check, so the first and second timeouts
                // retry and the third gives up.
                connection.CanTimeOutRetryHandler = delegate () {
                    ++retry_counter;
                    return (retry_counter < 3);
                };
                connection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
                    // The callback runs only when the reply group carries a newly added reward
                    // packet; no local group state is changed here.
                    if ((null != succeessCallback) && packetGroup.Contains<ReplyNewlyAddRewardPacket>()) {
                        ReplyNewlyAddRewardPacket newlyReward = packetGroup.ReplyPacket<ReplyNewlyAddRewardPacket>();
                        if (null != newlyReward) {
                            succeessCallback(newlyReward.Data);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Only replies that contain a player collection packet with data are handled; any other
        /// packet group is ignored.
        /// </summary>
        public void Process(ServerRepliedPacketGroup group) {
            if (group.Contains<ReplyPlayerCollectionPacket>()) {
                ReplyPlayerCollectionPacket replyCollectionPacket = group.ReplyPacket<ReplyPlayerCollectionPacket>();
                if ((null != replyCollectionPacket) && (replyCollectionPacket.Data != null)) {
                    ReplyPlayerCollectionSchema replyCollectionSchema = replyCollectionPacket.Data;
                    var collectionGroupList = replyCollectionSchema.CollectionList;

                    // The first time needs to load the collection list from content server.
                    if (replyCollectionSchema.Status == 0) {
                        // Status 0 rebuilds every group from config, discarding earlier statuses
                        // and collected flags. With any other status the existing tables are
                        // reused, and if they were never filled, every server group is skipped
                        // below.
                        LoadCollectionListFromContentServer();
                    }

                    // Sync collected table.
                    for (int i = 0; i < collectionGroupList.Count; i++) {
                        PlayerCollectionGroupSchema playerGroup = collectionGroupList[i];
                        // Groups the server reports but config did not produce are ignored, as are
                        // collected item IDs that are not in the group's ItemMap.
                        if (m_CollectionGroupMap.ContainsKey(playerGroup.ID)) {
                            var group2 = m_CollectionGroupMap[playerGroup.ID];
                            group2.Status = (CollectionGroup.RewardStatus)playerGroup.Status;
                            for (int j = 0; j < playerGroup.CollectedItems.Count; j++) {
                                int itemID = playerGroup.CollectedItems[j];
                                if (group2.ItemMap.ContainsKey(itemID)) {
                                    // Flags are only ever set to true here, so an item collected
                                    // in an earlier sync stays collected until a status 0 reply
                                    // rebuilds the tables.
                                    group2.ItemMap[itemID] = true;
                                    if (group2.IsItem) {
                                        // Collected equipment items are queued for content loading
                                        // by ID; hero groups queue nothing.
                                        ContentLoaderScheduler.Instance.AddLoadContent(itemID, (int)BaseContent.ContentType.Item);
                                    }
                                }
                            }
                        }
                    }

                    // Listeners are notified before the content load starts, so on the first sync
                    // IsReady is still false while they run.
                    if (NotifyUpdateHandler != null) {
                        NotifyUpdateHandler();
                    }

                    // IsReady becomes true only when the scheduler reports that the queued content
                    // has finished loading.
                    ContentLoaderScheduler.Instance.LoadGo(new ContentLoaderScheduler.HandleComplete(() => {
                        m_HasSynced = true;
                    }), true, "id_loading_progress_collection");
                }
            }
        }

        /// <summary>
        /// Rebuilds all group tables from the config content. Hero and equipment groups share one
        /// ID space: an ID seen twice, within or across the lists, sets IsDataValid false and
        /// returns at once, leaving the groups added so far in place.
        /// </summary>
        private void LoadCollectionListFromContentServer() {
            m_CollectionGroupMap.Clear();
            m_HeroCollectionGroupList.Clear();
            m_ItemCollectionGroupList.Clear();

            var config = ContentManager.Instance.GetConfigContent();
            var heroCollectionList = config.heroCollectionList;
            var equipmentCollectionList = config.equipmentCollectionList;

            // Hero collection
            for (int i = 0; i < heroCollectionList.Count; i++) {
                // Groups with no crystals or no items are skipped silently and do not affect
                // IsDataValid.
                if (heroCollectionList[i].crystal <= 0 || heroCollectionList[i].items.Count <= 0) {
                    continue;
                }
                if (m_CollectionGroupMap.ContainsKey(heroCollectionList[i].id)) {
                    IsDataValid = false;
                    return;
                }
                CollectionGroup newGroup = new CollectionGroup(heroCollectionList[i], BaseContent.ContentType.Hero);
                m_CollectionGroupMap.Add(newGroup.ID, newGroup);
                m_HeroCollectionGroupList.Add(newGroup.ID);
            }

            // Equipment collection
            for (int i = 0; i < equipmentCollectionList.Count; i++) {
                if (equipmentCollectionList[i].crystal <= 0 || equipmentCollectionList[i].items.Count <= 0) {
                    continue;
                }
                if (m_CollectionGroupMap.ContainsKey(equipmentCollectionList[i].id)) {
                    IsDataValid = false;
                    return;
                }
                CollectionGroup newGroup = new CollectionGroup(equipmentCollectionList[i], BaseContent.ContentType.Item);
                m_CollectionGroupMap.Add(newGroup.ID, newGroup);
                m_ItemCollectionGroupList.Add(newGroup.ID);
            }
            IsDataValid = true;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy; a status 0 sync clears and refills this
        /// same object.
        /// </summary>
        public List<int> GetAllHeroCollectionGroups() {
            return m_HeroCollectionGroupList;
        }

        public List<int> GetAllItemCollectionGroups() {
            return m_ItemCollectionGroupList;
        }

        /// <summary>
        /// Returns null for unknown IDs, which includes every ID before the first config load.
        /// </summary>
        public CollectionGroup GetCollectionGroupByID(int groupID) {
            if (m_CollectionGroupMap.ContainsKey(groupID)) {
                return m_CollectionGroupMap[groupID];
            }
            return null;
        }

        /// <summary>
        /// Unknown group IDs report Lock rather than failing.
        /// </summary>
        public CollectionGroup.RewardStatus GetRewardStatus(int groupID) {
            if (m_CollectionGroupMap.ContainsKey(groupID)) {
                return m_CollectionGroupMap[groupID].Status;
            }
            return CollectionGroup.RewardStatus.Lock;
        }
    }
}
