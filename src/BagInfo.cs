/*
 * Caches the player's inventory on the client. Heroes, hero classes and equipment are keyed by
 * GUID, while gacha tickets and stamina and experience packages are keyed by content ID. Gold,
 * crystal and bag capacity figures are kept alongside. Units arrive through AddUnit, which builds
 * a typed info with UnitInfo.CreateInfo and files it in the map for its runtime type. Lookups by
 * GUID use the map keys, and lookups by content ID scan the values. Capacity is base size plus
 * expand count times slot size, recomputed lazily after either setter marks it dirty. Packages and
 * upgrade failure rates must first be seeded from ContentManager through AddConsumptiveItems and
 * SetEquipmentUpgradeFailureRate before updates or queries find entries.
 */
using System;
using System.Collections.Generic;
using ClientAppSender;

namespace GalriVo.Inverse
{       
    public class BagInfo
    {
        private uint _mBaseBagSize; // default amount
        private uint _mExpandBagCount; //add count, not amount

        /// <summary>
        /// Cached result, valid only while _mIsBagCapacityDirty is false. Both start at their
        /// defaults, so EquipmentBagCapacity returns 0 until BaseBagSize or ExpandBagCount is
        /// assigned.
        /// </summary>
        private uint _mEquipmentBagCapacity; //_mBaseBagSize + _mExpandBagCount * BagSlotSize

        private bool _mIsBagCapacityDirty;

        /// <summary>
        /// Each map holds one unit kind, and AddUnit never puts the same GUID in one map twice.
        /// </summary>
        private Dictionary<ulong, HeroInfo> m_HeroMap = new Dictionary<ulong, HeroInfo>();            
        private Dictionary<ulong, HeroClassInfo> m_HeroClassMap = new Dictionary<ulong, HeroClassInfo>();            
        private Dictionary<ulong, EquipmentInfo> m_EquipmentMap = new Dictionary<ulong, EquipmentInfo>();
        private Dictionary<int, GachaTicketInfo> m_GachaTicketMap = new Dictionary<int, GachaTicketInfo>();
        private Dictionary<int, ConsumptiveItemInfo> m_StaminaPackageMap = new Dictionary<int, ConsumptiveItemInfo>();
        private Dictionary<int, ConsumptiveItemInfo> m_ExperiencePackageMap = new Dictionary<int, ConsumptiveItemInfo>();

        /// <summary>
        /// Maps a rank difference to its failure chance; empty until SetEquipmentUpgradeFailureRate
        /// runs.
        /// </summary>
        private Dictionary<int, float> m_EquipmentUpgradeFailureRate = new Dictionary<int, float>();

        /// <summary>
        /// -1 means not yet loaded; this and m_BagSlotSize are read from store content on first
        /// access.
        /// </summary>
        private int m_MaxExpandCount = -1;
        private int m_BagSlotSize = -1;

        public uint m_Gold;
        public uint m_Crystal;

        /// <summary>
        /// The setter only marks capacity dirty, and EquipmentBagCapacity recomputes on its next
        /// read.
        /// </summary>
        public uint BaseBagSize
        {
            get { return _mBaseBagSize; }
            set
            {
                _mBaseBagSize = value;
                _mIsBagCapacityDirty = true;
            }
        }

        public uint ExpandBagCount
        {
            get { return _mExpandBagCount; }
            set
            {
                _mExpandBagCount = value;
                _mIsBagCapacityDirty = true;
                // Once expansions reach the content limit, the store's items are flagged dirty
                // through StoreSystem.
                if (IsReachedBagLimitSize)
                {
                    StoreSystem.Instance.IsStoreItemsDirty = true;
                }
            }
        }

        /// <summary>
        /// Loads extendBoxLimit once. If content gives a negative value, 100 is returned, but the
        /// field stays negative, so content is read again on every access.
        /// </summary>
        public int MaxExpandCount
        {
            get
            {
                if( m_MaxExpandCount < 0 )
                {
                    StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                    m_MaxExpandCount = storeContent.extendBoxLimit;
                }
                return m_MaxExpandCount >= 0 ? m_MaxExpandCount : 100;
            }
        }
        
        public uint EquipmentBagCapacity
        {
            get
            {
                // Example: base 50, three expansions and slot size 5 give 50 + 3 × 5 = 65.
                // BagSlotSize is never negative, so the uint cast is safe to compute.
                if (_mIsBagCapacityDirty)
                {
                    _mEquipmentBagCapacity = _mBaseBagSize + _mExpandBagCount * (uint)BagSlotSize;
                    _mIsBagCapacityDirty = false;
                }
                return _mEquipmentBagCapacity;
            }
        }

        public int BagSlotSize
        {
            get
            {
                // Same lazy load from extendBoxAmount, with 5 returned while the stored value is
                // negative.
                if( m_BagSlotSize < 0 )
                {
                    StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                    m_BagSlotSize = storeContent.extendBoxAmount;
                }
                return m_BagSlotSize >= 0 ? m_BagSlotSize : 5;
            }}

        /// <summary>
        /// The setter raises PlayerInfoChangedHandler on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public uint Gold
        {
            get
            { return m_Gold; }
            set
            {
                m_Gold = value;
                if (null != PlayerInfoChangedHandler)
                {
                    PlayerInfoChangedHandler();
                }
            }
        }

        public uint Crystal
        {
            get
            { return m_Crystal; }
            set
            {
                m_Crystal = value;
                if (null != PlayerInfoChangedHandler)
                {
                    PlayerInfoChangedHandler();
                }
            }
        }

        public event Action PlayerInfoChangedHandler;

        /// <summary>
        /// These collections are live views of the maps, so they reflect later adds and removes.
        /// Changing a map while one is being enumerated throws.
        /// </summary>
        public Dictionary<ulong,HeroInfo>.ValueCollection HeroList
        {
            get { return m_HeroMap.Values; }
        }

        public Dictionary<ulong, HeroClassInfo>.ValueCollection HeroClassList
        { get { return m_HeroClassMap.Values; } }

        public Dictionary<ulong, EquipmentInfo>.KeyCollection EquipmentKeyList
        { get { return m_EquipmentMap.Keys; } }

        public Dictionary<ulong, EquipmentInfo>.ValueCollection EquipmentList
        { get { return m_EquipmentMap.Values; } }

        public Dictionary<int, GachaTicketInfo>.ValueCollection GachaTicketList
        { get { return m_GachaTicketMap.Values; } }

        public Dictionary<int,ConsumptiveItemInfo>.ValueCollection StaminaPackageList
        { get { return m_StaminaPackageMap.Values; } }

        public Dictionary<int,ConsumptiveItemInfo>.ValueCollection ExperiencePackageList
        { get { return m_ExperiencePackageMap.Values; } }

        public int ItemCount
        {
            get { return m_EquipmentMap.Count; }
        }

        public bool IsFull
        {
            get
            {
                // Uses EquipmentBagCapacity, so before any size is set the capacity is 0 and the
                // bag counts as full.
                return (ItemCount >= EquipmentBagCapacity);
            }
        }

        public bool IsReachedBagLimitSize
        {
            get
            {
                // The uint count and int limit are compared as long values, so the fallback limit
                // of 100 applies correctly.
                return _mExpandBagCount >= MaxExpandCount;
            }
        }

        public GachaTicketInfo GetGachaTicketByTicketId(int id)
        {
            GachaTicketInfo ticket;
            if (m_GachaTicketMap.TryGetValue(id,out ticket))
            {
                return ticket;
            }
            return null;
        }

        /// <summary>
        /// Linear scan that returns the first ticket whose ContainssGacha accepts the ID. Which
        /// ticket is first follows dictionary enumeration order.
        /// </summary>
        public GachaTicketInfo GetGachaTicketByGachaID(int id)
        {
            foreach (var ticket in GachaTicketList)
            {
                if (ticket.ContainssGacha(id))
                {
                    return ticket;
                }
            }
            return null;
        }

        public bool IsHeroExisted(ulong guid)
        {
            return m_HeroMap.ContainsKey(guid);
        }

        public bool IsHeroClassExisted(ulong guid)
        {
            return m_HeroClassMap.ContainsKey(guid);
        }

        public bool IsEquipmentExisted(ulong guid)
        {
            return m_EquipmentMap.ContainsKey(guid);
        }

        /// <summary>
        /// A GUID counts as a unit if any of the three maps holds it; the other item maps are not
        /// checked.
        /// </summary>
        public bool IsUnitExisted(ulong guid)
        {
            if (IsHeroExisted(guid))
            {
                return true;
            }

            if (IsHeroClassExisted(guid))
            {
                return true;
            }

            if (IsEquipmentExisted(guid))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches heroes, then classes, then equipment, and returns the first hit; an unknown
        /// GUID gives null.
        /// </summary>
        public UnitInfo GetUnitInfoByGUID(ulong  guid)
        {
            HeroInfo heroInfo = null;
            if (m_HeroMap.TryGetValue(guid, out heroInfo))
                return heroInfo;

            HeroClassInfo heroClassInfo = null;
            if (m_HeroClassMap.TryGetValue(guid, out heroClassInfo))
                return heroClassInfo;

            EquipmentInfo equipInfo = null;
            if (m_EquipmentMap.TryGetValue(guid, out equipInfo))
                return equipInfo;

            return null;
        }

        public HeroInfo GetHeroByGUID(ulong guid)
        {
            HeroInfo heroInfo = null;
            if (m_HeroMap.TryGetValue(guid, out heroInfo))
                return heroInfo;
            return null;
        }

        public HeroClassInfo GetHeroClassByGUID(ulong guid)
        {
            HeroClassInfo heroInfo = null;
            if (m_HeroClassMap.TryGetValue(guid, out heroInfo))
                return heroInfo;
            return null;
        }
        
        /// <summary>
        /// Linear scan on ItemID. The int is cast to uint, so a negative ID wraps to a large value
        /// and matches nothing usual. Several heroes with one content ID return whichever
        /// enumerates first.
        /// </summary>
        public HeroInfo GetHeroByContentID(int contentID)
        {
            var it = m_HeroMap.GetEnumerator();
            while (it.MoveNext())
            {
                if (it.Current.Value.ItemID == (uint)contentID)
                {
                    return it.Current.Value;
                }
            }
            return null;
        }

        public HeroClassInfo GetHeroClassByContentID(int contentID)
        {
            var it = m_HeroClassMap.GetEnumerator();
            while (it.MoveNext())
            {
                if (it.Current.Value.ItemID == (uint)contentID)
                {
                    return it.Current.Value;
                }
            }
            return null;
        }

        public EquipmentInfo GetEquipmentByGUID(ulong guid)
        {
            EquipmentInfo equipmentInfo = null;
            if (m_EquipmentMap.TryGetValue(guid, out equipmentInfo))
                return equipmentInfo;
            return null;
        }

        /// <summary>
        /// Empties only the item maps; gold, crystal, bag sizes, cached limits and upgrade failure
        /// rates are kept.
        /// </summary>
        public void ClearBag()
        {
            m_HeroMap.Clear();
            m_HeroClassMap.Clear();
            m_EquipmentMap.Clear();
            m_GachaTicketMap.Clear();
            m_StaminaPackageMap.Clear();
            m_ExperiencePackageMap.Clear();
        }

        /// <summary>
        /// Only equipment can be removed here; heroes and classes with that GUID return false.
        /// </summary>
        public bool RemoveItem(ulong guid)
        {
            if (IsEquipmentExisted(guid))
            {
                m_EquipmentMap.Remove(guid);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches by content ID rather than GUID. BagItemType starts at 1, and unmatched types
        /// return false.
        /// </summary>
        public bool IsItemExisted(BagItemType itemType, uint itemID)
        {
            switch (itemType)
            {
                case BagItemType.Hero:
                    foreach (var hero in m_HeroMap.Values)
                    {
                        if (hero.ItemID == itemID)
                        {
                            return true;
                        }
                    }
                    break;
                case BagItemType.Class:
                    foreach (var heroClass in m_HeroClassMap.Values)
                    {
                        if (heroClass.ItemID == itemID)
                        {
                            return true;
                        }
                    }
                    break;
                case BagItemType.Equipment:
                    foreach (var equip in m_EquipmentMap.Values)
                    {
                        if (equip.ItemID == itemID)
                        {
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }


        public void AddGachaTicket(StoreContent.GachaTicket ticket)
        {
            GachaTicketInfo newbie = new GachaTicketInfo(ticket);
            // Dictionary.Add throws if a ticket with the same id is already stored, so repeated
            // seeding needs ClearBag first.
            m_GachaTicketMap.Add(ticket.id,newbie);
        }

        public void UpdateGachaTicket(GachaTicketSchema ticket)
        {
            GachaTicketInfo info;
            if( ticket != null )
            {
                // Tickets not already seeded through AddGachaTicket are ignored.
                if (m_GachaTicketMap.TryGetValue(ticket.ID,out info))
                {
                    info.UpdateTicket(ticket);
                }
            }
        }

        public void SetEquipmentUpgradeFailureRate()
        {
            // Rebuilds the table from config on each call. Only entries that pass
            // CheckListItemValid are added, and Add throws if two of them share a diffRank.
            m_EquipmentUpgradeFailureRate.Clear();
            ConfigContent configContent = ContentManager.Instance.GetConfigContent();
            for (int i = 0; i < configContent.itemUpgradeChanceList.Count; i++)
            {
                if (CommonUtility.CheckListItemValid<ConfigContent.ItemUpgradeChanceData>(configContent.itemUpgradeChanceList, i))
                {
                    m_EquipmentUpgradeFailureRate.Add(configContent.itemUpgradeChanceList[i].diffRank, configContent.itemUpgradeChanceList[i].failUpgradeChance);
                }
            }
        }

        public float GetEquipmentUpgradeFailureRateByRankGap(int gap)
        {
            // A gap with no configured rate gives 0.
            if (m_EquipmentUpgradeFailureRate != null && m_EquipmentUpgradeFailureRate.ContainsKey(gap))
            {
                return m_EquipmentUpgradeFailureRate[gap];
            }
            return 0;
        }

        /// <summary>
        /// Skips IDs already present, so repeated calls only add new packages and keep existing
        /// quantities.
        /// </summary>
        public void AddConsumptiveItems()
        {
            StoreContent storeContent = ContentManager.Instance.GetStoreContent();
            if (storeContent != null)
            {
                for (int i = 0; i < storeContent.expItemList.Count; i++)
                {
                    StoreContent.ExpItem item = storeContent.expItemList[i];
                    if (!m_ExperiencePackageMap.ContainsKey(item.id))
                    {
                        ConsumptiveItemInfo info = new ConsumptiveItemInfo(item);
                        m_ExperiencePackageMap.Add(info.ID, info);
                    }
                }
                for (int i = 0; i < storeContent.staminaItemList.Count; i++)
                {
                    StoreContent.StaminaItem item = storeContent.staminaItemList[i];
                    if (!m_StaminaPackageMap.ContainsKey(item.id))
                    {
                        ConsumptiveItemInfo info = new ConsumptiveItemInfo(item);
                        m_StaminaPackageMap.Add(info.ID, info);
                    }
                }
            }
        }

        public void UpdateConsumptiveItems(ReplyConsumptiveItemSchema schema)
        {
            if( schema != null )
            {
                // Type 7 updates an experience package and type 8 a stamina package; other types
                // and unknown IDs change nothing. The change event is still raised for any
                // non-null schema.
                if (schema.Type == 7 )
                {
                    if (m_ExperiencePackageMap.ContainsKey(schema.ID))
                    {
                        m_ExperiencePackageMap[schema.ID].UpdateConsumptiveItemInfo(schema);
                    }
                }
                else if(schema.Type == 8)
                {
                    if (m_StaminaPackageMap.ContainsKey(schema.ID))
                    {
                        m_StaminaPackageMap[schema.ID].UpdateConsumptiveItemInfo(schema);
                    }
                }
                if (null != PlayerInfoChangedHandler)
                {
                    PlayerInfoChangedHandler();
                }
            }
        }

        public int GetFirstUsableStaminaInfo(int stamina, out ConsumptiveItemInfo out_info)
        {
            out_info = null;
            // Finds how many packages lift stamina to the target: count is the ceiling of (target
            // − current) / ItemValue. Example: target 50, current 30 gives d = 19. With ItemValue
            // 10, count = 19 / 10 + 1 = 2, and two packages add 20. If current already meets the
            // target, d is negative and 0 is returned with a null info. The first package in
            // enumeration order with enough quantity wins.
            int d = stamina - PlayerSystem.Instance.Stamina - 1;
            if (d >= 0)
            {
                foreach (var staminaItem in m_StaminaPackageMap.Values)
                {
                    int count = d / staminaItem.ItemValue + 1;
                    if (staminaItem.Quantity >= count)
                    {
                        out_info = staminaItem;
                        return count;
                    }
                }
                
            }
            return 0;
        }

        public ConsumptiveItemInfo GetStaminaItemInfoByID(int id)
        {
            if (m_StaminaPackageMap.ContainsKey(id))
            {
                return m_StaminaPackageMap[id];
            }
            return null;
        }

        public ConsumptiveItemInfo GetExperienceItemInfoByID(int id)
        {
            if (m_ExperiencePackageMap.ContainsKey(id))
            {
                return m_ExperiencePackageMap[id];
            }
            return null;
        }

        // Common logic
        public void AddUnit(BagItemSchema data)
        {
            // A null schema is ignored.
            if (data != null)
            {
                // If we adding a hero and the GUID is already existed, just stacking it up
                if (data.ItemType == 25 && m_HeroMap.ContainsKey(data.GUID))
                {
                    // Stacks the incoming count onto the existing hero rather than creating a
                    // second entry.
                    HeroInfo info;
                    if (m_HeroMap.TryGetValue(data.GUID, out info))
                    {
                        info.Count += data.Count;
                    }
                }
                else
                {
                    // Builds the typed info from the schema; a null result adds nothing. A class
                    // or equipment whose GUID is already stored is silently dropped, keeping the
                    // first copy.
                    UnitInfo info = UnitInfo.CreateInfo(data);
                    if (info != null)
                    {
                        if (info is HeroInfo && !m_HeroMap.ContainsKey(info.GUID))
                        {
                            m_HeroMap.Add(info.GUID, info as HeroInfo);
                        }

                        else if (info is HeroClassInfo && !m_HeroClassMap.ContainsKey(info.GUID))
                        {
                            m_HeroClassMap.Add(info.GUID, info as HeroClassInfo);
                        }

                        else if (info is EquipmentInfo && !m_EquipmentMap.ContainsKey(info.GUID))
                        {
                            m_EquipmentMap.Add(info.GUID, info as EquipmentInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no case in IsItemExisted.
        /// </summary>
        public enum BagItemType
        {
            Hero = 1,
            Class,
            Equipment,
        }

        /// <summary>
        /// Prefers an owned hero. On a miss, it builds a new info from hero content on every call
        /// without adding it to m_HeroMap.
        /// </summary>
        public HeroInfo GetCachedHeroInfoByContentID(int id)
        {
            HeroInfo info = GetHeroByContentID(id);
            if (info == null)
            {
                info = (UnitInfo.CreateInfo(id, BaseContent.ContentType.Hero) as HeroInfo);
            }
            return info;
        }

        /// <summary>
        /// Same lookup for classes: an owned class first, otherwise a fresh info built from class
        /// content that is not stored.
        /// </summary>
        public HeroClassInfo GetCachedHeroClassInfoByContentID(int id)
        {
            HeroClassInfo info = GetHeroClassByContentID(id);
            if (info == null)
            {
                info = (UnitInfo.CreateInfo(id, BaseContent.ContentType.HeroClass) as HeroClassInfo);
            }
            return info;
        }
    }
}
