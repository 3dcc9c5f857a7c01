/*
 * Holds the player's bag for the client and keeps it in step with server replies. Process is
 * called with each group of replied packets and applies every kind of packet it recognises to one
 * BagInfo instance. A full bag packet, and any packet that adds items, first queues content loads
 * and only adds the units once loading has finished. Two counters track those pending loads so
 * that IsReady can report when the bag is complete. The class also tracks which items are new as a
 * list of GUIDs, plus the highest equipment GUID seen, and stores both in PlayerPrefs so the
 * markers survive a restart.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class BagSystem : MonoBehaviour, IPacketProcessable
    {
        /// <summary>
        /// These lists and the extra gold come from the last RewardPacket and are kept here for
        /// other code to read. Each new RewardPacket replaces them.
        /// </summary>
        public List<RewardSchema> OneTimeDropRewardList;
        public List<RewardSchema> RegularRewardList;
        public int RewardExtraGold;
        /// <summary>
        /// Maps ticket IDs to store content. It stays null until the first BagInfoPacket builds it.
        /// </summary>
        public Dictionary<int, StoreContent.GachaTicket> GachaTicketContentList;

        private static BagSystem m_Instance;

        /// <summary>
        /// The single bag model that every packet handler and all the properties below read and
        /// write.
        /// </summary>
        private BagInfo m_BagInfoObject = new BagInfo();

        /// <summary>
        /// The number of content loads that have started but not yet finished, one counter for full
        /// bag packets and one for add-item packets. Each is raised just before LoadGo and lowered
        /// at the end of its completion callback.
        /// </summary>
        private int m_LoadBagPacketCount = 0;
        private int m_LoadAddItemCount = 0;
        /// <summary>
        /// Set when a full bag packet arrives and cleared by Reset. IsReady stays false until it is
        /// set again.
        /// </summary>
        private bool m_HasProcessMainPacket = false;

        /// <summary>
        /// GUIDs of the units currently marked new. This list is what SaveItemIsNewState writes as
        /// a comma-separated string under m_NewItemKey.
        /// </summary>
        private List<ulong> m_NewItems = new List<ulong>();
        private readonly string m_NewItemKey = "BagSystem_NewItems";
        private readonly string m_NewItemTimeStampKey = "BagSystem_NewItemTimeStamp";
        /// <summary>
        /// The highest equipment GUID recorded so far, stored under m_NewItemTimeStampKey. On load,
        /// any equipment with a larger GUID is treated as new.
        /// </summary>
        private ulong m_LatestNewItemID;

        /// <summary>
        /// If the model is missing, a fatal error box is shown, but null is still returned. The
        /// properties below fall back to 0 in that case.
        /// </summary>
        public BagInfo BagInfoObject
        {
            get
            {
                if (m_BagInfoObject == null)
                {
                    UIUtility.ShowFatalErrorMessageBox();
                }

                return m_BagInfoObject;
            }
        }

        public uint Gold
        {
            get
            {
                if (BagInfoObject != null)
                {
                    return BagInfoObject.Gold;
                }

                return 0;
            }
        }

        public uint Crystal
        {
            get
            {
                if (BagInfoObject != null)
                {
                    return BagInfoObject.Crystal;
                }

                return 0;
            }
        }

        public int HeroCount
        {
            get
            {
                return (BagInfoObject == null) ? 0 : BagInfoObject.HeroList.Count;
            }
        }

        public int EquipmentCount
        {
            get
            {
                return (BagInfoObject == null) ? 0 : BagInfoObject.EquipmentList.Count;
            }
        }

        public uint CurrentBagCapacity
        {
            get
            {
                return (BagInfoObject == null) ? 0 : BagInfoObject.EquipmentBagCapacity;
            }
        }

        /// <summary>
        /// Created on first access: a new GameObject is made, added to the ManagerList, and
        /// registered with PacketActionManager so it receives Process calls.
        /// </summary>
        public static BagSystem Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject instance = new GameObject("BagSystem");
                    m_Instance = instance.AddComponent<BagSystem>();
                    ManagerList.Instance.AddInToList(instance);
                    PacketActionManager.Instance.Register(m_Instance);
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Returns false and a null classInfo when the bag is missing or no hero class has the
        /// given content ID.
        /// </summary>
        public bool TryGetHeroClassInfo(int contentID, out HeroClassInfo classInfo)
        {
            classInfo = null;
            if (BagInfoObject != null)
            {
                classInfo = BagInfoObject.GetHeroClassByContentID(contentID);
                return null != classInfo;
            }

            return false;
        }

        /// <summary>
        /// True only after a full bag packet has been handled and every queued content load, from
        /// both full bag and add-item packets, has finished its callback.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return m_HasProcessMainPacket
                && (m_LoadBagPacketCount == 0)
                && (0 == m_LoadAddItemCount);
            }
        }

        /// <summary>
        /// Only usable after a BagInfoPacket has built the dictionary. An unknown ID returns null.
        /// </summary>
        public StoreContent.GachaTicket GetGachaTicketContent(int id)
        {
            StoreContent.GachaTicket ticketContent;
            if(GachaTicketContentList.TryGetValue(id, out ticketContent))
            {
                return ticketContent;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the dictionary from the store content each time a full bag packet arrives. Null
        /// tickets are logged and skipped. A missing store content leaves the dictionary empty.
        /// </summary>
        private void SetupGachaTicketContentList()
        {
            GachaTicketContentList = new Dictionary<int, StoreContent.GachaTicket>();

            StoreContent storeContent = ContentManager.Instance.GetStoreContent();
            if (storeContent != null)
            {
                for (int i = 0; i < storeContent.gachaTicketList.Count; i++)
                {
                    StoreContent.GachaTicket ticket = storeContent.gachaTicketList[i];
                    if (ticket != null)
                    {
                        GachaTicketContentList.Add(ticket.id, ticket);

                        // Each ticket from store content is also registered in the bag here. This
                        // happens after ClearBag and before the packet's ticket quantities are
                        // applied in Process.
                        BagInfoObject.AddGachaTicket(ticket);
                    }
                    else
                    {
                        Debug.LogError("Gacha ticket is null, index: " + i);
                    }
                }
            }
            else
            {
                Debug.LogError("StoreContent is null");
            }
        }

        private void SetupConsumptiveItemContentList()
        {
            BagInfoObject.AddConsumptiveItems();
        }

        public bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// Only clears the main-packet flag. The bag contents and the new-item markers stay as they
        /// are until the next full bag packet.
        /// </summary>
        public void Reset()
        {
            m_HasProcessMainPacket = false;
        }

        public int Priority
        {
            get
            {
                return PacketActionManager.Process_Priority_HIGH;
            }
        }

        /// <summary>
        /// Each packet type is checked separately and in a fixed order, so one group can carry
        /// several of them and each is applied. A null group is ignored.
        /// </summary>
        public void Process(ServerRepliedPacketGroup group)
        {
            if (group == null)
            {
                return;
            }

            // A full bag packet clears the bag and rebuilds its content-backed entries before
            // applying the server values. Currencies, sizes, tickets and consumables are set at
            // once. Units are added only after their content has loaded.
            if (group.Contains<BagInfoPacket>())
            {
                m_HasProcessMainPacket = true;

                BagInfoObject.ClearBag();

                SetupGachaTicketContentList();

                SetupConsumptiveItemContentList();

                BagInfoObject.SetEquipmentUpgradeFailureRate();

                // The ticket and consumable quantities below apply on top of the entries that
                // SetupGachaTicketContentList and SetupConsumptiveItemContentList just recreated.
                BagInfoPacket infoPacket = group.ReplyPacket<BagInfoPacket>();

                BagInfoObject.Gold = infoPacket.Data.Gold;
                BagInfoObject.Crystal = infoPacket.Data.Crystal;
                BagInfoObject.BaseBagSize = infoPacket.Data.BaseBagSize;
                BagInfoObject.ExpandBagCount = infoPacket.Data.ExpandCount;

                for(int i=0;i< infoPacket.Data.GachaTickets.Count; ++i)
                {
                    BagInfoObject.UpdateGachaTicket(infoPacket.Data.GachaTickets[i]);
                }

                for(int i = 0; i < infoPacket.Data.ConsumptiveItems.Count; ++i)
                {
                    ReplyConsumptiveItemSchema schema = infoPacket.Data.ConsumptiveItems[i];
                    BagInfoObject.UpdateConsumptiveItems(schema);
                }

                // Every item's content is queued for loading. For equipment, the custom skill
                // content of each sub attribute is queued as well, so the equipment can build its
                // skill data when the unit is added.
                for (int i = 0; i < infoPacket.Data.ItemList.Count; ++i)
                {
                    ContentLoaderScheduler.Instance.AddLoadContent(
                       infoPacket.Data.ItemList[i].ItemID,
                       infoPacket.Data.ItemList[i].ItemType);

                    if (infoPacket.Data.ItemList[i].ItemType == (int)BaseContent.ContentType.Equipment)
                    {
                        for (int j = 0; j < infoPacket.Data.ItemList[i].EquipmentData.SubAttributeList.Count; ++j)
                        {
                            ContentLoaderScheduler.Instance.AddLoadContent(
                                infoPacket.Data.ItemList[i].EquipmentData.SubAttributeList[j].CustomSkillID,
                                (int)BaseContent.ContentType.CustomSkill);
                        }
                    }
                }

                // The counter is raised before LoadGo, so IsReady turns false even if the load
                // calls its callback straight away.
                ++m_LoadBagPacketCount;

                // The closure captures this packet, so the completion callback adds exactly the
                // items that were queued here.
                ContentLoaderScheduler.Instance.LoadGo(
                    () => { OnItemContentLoadComplete(infoPacket); },
                    true,
                    "id_loading_progress_bag");
            }

            // Added items follow the same load-then-add path as the full bag packet. Once they are
            // added, they are also marked new.
            if (group.Contains<ReplyBagAddItemsPacket>())
            {
                ReplyBagAddItemsPacket infoPacket = group.ReplyPacket<ReplyBagAddItemsPacket>();

                for (int i = 0; i < infoPacket.Data.ItemList.Count; ++i)
                {
                    ContentLoaderScheduler.Instance.AddLoadContent(
                       infoPacket.Data.ItemList[i].ItemID,
                       infoPacket.Data.ItemList[i].ItemType);

                    if (infoPacket.Data.ItemList[i].ItemType == (int)BaseContent.ContentType.Equipment)
                    {
                        for (int j = 0; j < infoPacket.Data.ItemList[i].EquipmentData.SubAttributeList.Count; ++j)
                        {
                            ContentLoaderScheduler.Instance.AddLoadContent(
                                infoPacket.Data.ItemList[i].EquipmentData.SubAttributeList[j].CustomSkillID,
                                (int)BaseContent.ContentType.CustomSkill);
                        }
                    }
                }

                ++m_LoadAddItemCount;

                ContentLoaderScheduler.Instance.LoadGo(
                    () => { OnItemContentAddComplete(infoPacket); },
                    true,
                    "id_loading_progress_add_bag_item");
            }

            // Removed items lose their new marker before removal, because the GUID can no longer
            // be looked up afterwards. The trimmed list is saved once, after the loop.
            if (group.Contains<ReplyBagRemoveItemsPacket>())
            {
                ReplyBagRemoveItemsPacket infoPacket = group.ReplyPacket<ReplyBagRemoveItemsPacket>();
                foreach (ulong guid in infoPacket.Data.GUIDList)
                {
                    UnitInfo unitInfo = BagInfoObject.GetUnitInfoByGUID(guid);
                    if (unitInfo != null && m_NewItems.Contains(unitInfo.GUID))
                    {
                        unitInfo.SetStatus(UnitInfo.Status.IsNew, false);
                        m_NewItems.Remove(unitInfo.GUID);
                    }
                    BagInfoObject.RemoveItem(guid);
                }

                SaveItemIsNewState();
            }

            // Gold, crystal and bag expansion packets each replace one value in the bag.
            if (group.Contains<ReplyBagCurrencyPacket>())
            {
                ReplyBagCurrencyPacket infoPacket = group.ReplyPacket<ReplyBagCurrencyPacket>();
                BagInfoObject.Gold = infoPacket.Data.Gold;
            }

            if (group.Contains<ReplyBagCrystal>())
            {
                ReplyBagCrystal infoPacket = group.ReplyPacket<ReplyBagCrystal>();
                BagInfoObject.Crystal = infoPacket.Data.Crystal;
            }

            if (group.Contains<ReplyBagExpand>())
            {
                ReplyBagExpand infoPacket = group.ReplyPacket<ReplyBagExpand>();
                BagInfoObject.ExpandBagCount = infoPacket.Data.ExpandCount;
            }

            // Both hero update packets refresh every hero already in the bag, looked up by GUID.
            // They differ only in the flag passed to InitData. Heroes not in the bag are skipped.
            if (group.Contains<ReplyResultHeroesUpdatePacket>())
            {
                List<BagItemSchema> heroList = group.ReplyPacket<ReplyResultHeroesUpdatePacket>().Data.HeroList;
                for (int i = 0; i < heroList.Count; i++)
                {
                    BagItemSchema bagItemSchema = heroList[i];

                    HeroInfo heroInfo = BagInfoObject.GetHeroByGUID(bagItemSchema.GUID);
                    if (heroInfo != null)
                    {
                        //update data
                        heroInfo.InitData(bagItemSchema, true);
                        //update available class list
                        heroInfo.RefreshAvailableClassList();
                    }
                }
            }

            if (group.Contains<ReplyHeroesUpdatePacket>())
            {
                List<BagItemSchema> heroList = group.ReplyPacket<ReplyHeroesUpdatePacket>().Data.HeroList;
                for (int i = 0; i < heroList.Count; i++)
                {
                    BagItemSchema bagItemSchema = heroList[i];

                    HeroInfo heroInfo = BagInfoObject.GetHeroByGUID(bagItemSchema.GUID);
                    if (heroInfo != null)
                    {
                        //update data
                        heroInfo.InitData(bagItemSchema, false);
                        //update available class list
                        heroInfo.RefreshAvailableClassList();
                    }
                }
            }

            // Ticket and consumable updates reuse the same per-entry update methods as the full
            // bag packet.
            if (group.Contains<ReplyBagGachaTicketUpdate>())
            {
                ReplyBagGachaTicketUpdate infoPacket = group.ReplyPacket<ReplyBagGachaTicketUpdate>();
                List<GachaTicketSchema> ticketList = infoPacket.Data.GachaTickets;

                for(int i = 0; i < ticketList.Count; ++i)
                {
                    BagInfoObject.UpdateGachaTicket(ticketList[i]);
                }
            }

            if(group.Contains<ReplyBagConsumptiveItemUpdatePacket>())
            {
                ReplyBagConsumptiveItemUpdatePacket infoPacket = group.ReplyPacket<ReplyBagConsumptiveItemUpdatePacket>();
                List<ReplyConsumptiveItemSchema> items = infoPacket.Data.ConsumptiveItems;

                for(int i = 0; i < items.Count; ++i)
                {
                    BagInfoObject.UpdateConsumptiveItems(items[i]);
                }
            }

            // Null entries in the extra experience list are skipped, as are heroes whose GUID is
            // not in the bag.
            if(group.Contains<RewardPacket>() )
            {
                RewardPacket rewardPacket = group.ReplyPacket<RewardPacket>();
                if(rewardPacket != null && rewardPacket.Data != null)
                {
                    ReplyLevelRewardSchema levelRewardSchema = rewardPacket.Data;
                    OneTimeDropRewardList = levelRewardSchema.OneTimeDropRewardList;
                    RegularRewardList = levelRewardSchema.RegularRewardList;
                    RewardExtraGold = (int)levelRewardSchema.ExtraGoldReward;

                    if(levelRewardSchema.ExtraHeroExpReward != null)
                    {
                        for(int i = 0; i < levelRewardSchema.ExtraHeroExpReward.Count; ++i)
                        {
                            if(levelRewardSchema.ExtraHeroExpReward[i] != null)
                            {
                                var heroInfo = BagInfoObject.GetHeroByGUID(levelRewardSchema.ExtraHeroExpReward[i].ID);
                                if(heroInfo != null)
                                {
                                    heroInfo.SetExtraExp(levelRewardSchema.ExtraHeroExpReward[i].Experience);
                                }
                            }
                        }
                    }
                }
            }

            // Reinitialises the equipment that already exists in the bag with the upgraded data.
            // The existing EquipmentInfo object is reused rather than replaced.
            if(group.Contains<ReplyUpgradeEquipment>())
            {
               var upgradeInfo = group.ReplyPacket<ReplyUpgradeEquipment>();
               if (upgradeInfo != null && upgradeInfo.Data != null)
               {
                   EquipmentInfo oldInfo = BagInfoObject.GetEquipmentByGUID(upgradeInfo.Data.Equipment.GUID);
                   oldInfo.InitData(upgradeInfo.Data.Equipment);

               }
            }
        }

        /// <summary>
        /// Runs once the full bag packet's content has loaded. Units are added first, because the
        /// saved new-item state only keeps GUIDs that exist in the bag.
        /// </summary>
        private void OnItemContentLoadComplete(BagInfoPacket packet)
        {
            
            for (int i = 0; i < packet.Data.ItemList.Count; ++i)
            {
                BagItemSchema bagInfo = packet.Data.ItemList[i];
                if (bagInfo != null)
                {
                    BagInfoObject.AddUnit(bagInfo);
                }
            }

            LoadItemIsNewState();
            
            // Every hero's class list is refreshed after all units are in place.
            foreach (HeroInfo hero in BagInfoObject.HeroList)
            {
                hero.RefreshAvailableClassList();
            }

            // Lowering the counter last means IsReady only turns true once this callback has
            // finished.
            --m_LoadBagPacketCount;
        }

        /// <summary>
        /// Adds each new unit and marks it new unless it is already marked. Hero class lists are
        /// refreshed only when at least one added unit is a hero class.
        /// </summary>
        private void OnItemContentAddComplete(ReplyBagAddItemsPacket packet)
        {
            bool hasNewHero = false;

            foreach (BagItemSchema bagItemInfo in packet.Data.ItemList)
            {
                BagInfoObject.AddUnit(bagItemInfo);
                UnitInfo unitInfo = BagInfoObject.GetUnitInfoByGUID(bagItemInfo.GUID);
                if (unitInfo != null)
                {
                    hasNewHero |= unitInfo.BaseContent.type == BaseContent.ContentType.HeroClass;
                    if (!m_NewItems.Contains(unitInfo.GUID))
                    {
                        unitInfo.SetStatus(UnitInfo.Status.IsNew, true);
                        m_NewItems.Add(unitInfo.GUID);
                    }
                }
            }

            // The GUID watermark is raised first, and then everything is saved. Equipment added
            // here is therefore not counted again as new by the GUID check on the next load.
            UpdateNewItemTimeStamp();

            SaveItemIsNewState();

            if (hasNewHero)
            {
                foreach (HeroInfo hero in BagInfoObject.HeroList)
                {
                    hero.RefreshAvailableClassList();
                }
            }

            --m_LoadAddItemCount;
        }

        public bool IsBagFull()
        {
            return BagInfoObject.IsFull;
        }

        /// <summary>
        /// Clears the new marker and saves at once. Nothing happens if the GUID is not in the bag
        /// or is not marked new.
        /// </summary>
        public void SetItemIsOld(ulong GUID)
        {
            UnitInfo unitInfo = BagInfoObject.GetUnitInfoByGUID(GUID);

            if (unitInfo != null && m_NewItems.Contains(GUID))
            {
                m_NewItems.Remove(GUID);
                unitInfo.SetStatus(UnitInfo.Status.IsNew, false);
                SaveItemIsNewState();
            }
        }

        /// <summary>
        /// Writes the GUIDs that still exist as a comma-separated string. For example, [5, 9]
        /// becomes "5,9". The watermark is written alongside it.
        /// </summary>
        public void SaveItemIsNewState()
        {
            string keyValue = string.Empty;
            for (int i = 0; i < m_NewItems.Count; ++i)
            {
                if (Instance.BagInfoObject.IsUnitExisted(m_NewItems[i]))
                {
                    if (i == (m_NewItems.Count - 1))
                    {
                        keyValue += m_NewItems[i].ToString();
                    }
                    else
                    {
                        keyValue += m_NewItems[i].ToString() + ",";
                    }
                }
            }

            PlayerPrefs.SetString(m_NewItemKey, keyValue);
            PlayerPrefs.SetString(m_NewItemTimeStampKey, m_LatestNewItemID.ToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Rebuilds the new-item list from the saved string. Entries that fail to parse, no longer
        /// exist in the bag, or repeat are dropped. Each kept unit gets its IsNew status set.
        /// </summary>
        public void LoadItemIsNewState()
        {
            if (PlayerPrefs.HasKey(m_NewItemKey))
            {
                m_NewItems.Clear();
                string keyValue = PlayerPrefs.GetString(m_NewItemKey);
                string[] keyArray = keyValue.Split(',');
                foreach (var key in keyArray)
                {
                    ulong itemGUID = 0;
                    if (ulong.TryParse(key, out itemGUID) && Instance.BagInfoObject.IsUnitExisted(itemGUID) 
                        && !m_NewItems.Contains(itemGUID))
                    {
                        m_NewItems.Add(itemGUID);

                        UnitInfo unitInfo = BagInfoObject.GetUnitInfoByGUID(itemGUID);
                        if (unitInfo != null)
                        {
                            unitInfo.SetStatus(UnitInfo.Status.IsNew, true);
                        }
                    }
                }
            }

            // Equipment with a GUID above the saved watermark is also marked new. For example,
            // with a watermark of 1000 and equipment GUIDs 998 and 1003, only 1003 is marked, and
            // the watermark then rises to 1003.
            if (PlayerPrefs.HasKey(m_NewItemTimeStampKey))
            {
                m_LatestNewItemID = ulong.Parse(PlayerPrefs.GetString(m_NewItemTimeStampKey));
                if (m_LatestNewItemID > 0)
                {
                    foreach (EquipmentInfo equipment in BagInfoObject.EquipmentList)
                    {
                        if (equipment.GUID > m_LatestNewItemID)
                        {
                            m_NewItems.Add(equipment.GUID);
                            equipment.SetStatus(UnitInfo.Status.IsNew, true);
                        }
                    }
                }

                UpdateNewItemTimeStamp();
            }
        }

        /// <summary>
        /// Only clears the saved values, setting the watermark to "0", which turns off the GUID
        /// check on the next load. The in-memory list and each unit's status stay unchanged.
        /// </summary>
        public void ResetItemIsNewState()
        {
            PlayerPrefs.SetString(m_NewItemKey, string.Empty);
            PlayerPrefs.SetString(m_NewItemTimeStampKey, "0");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Raises the watermark to the highest GUID in the equipment key list. PlayerPrefs is
        /// written only if the watermark actually went up.
        /// </summary>
        private void UpdateNewItemTimeStamp()
        {
            bool needUpdate = false;
            foreach (ulong itemGUID in BagInfoObject.EquipmentKeyList)
            {
                if (m_LatestNewItemID < itemGUID)
                {
                    needUpdate = true;
                    m_LatestNewItemID = itemGUID;
                }
            }
            if (needUpdate)
            {
                PlayerPrefs.SetString(m_NewItemTimeStampKey, m_LatestNewItemID.ToString());
                PlayerPrefs.Save();
            }
        }
    }
}
