/*
 * Holds the client state of one gacha: settings copied from a GachaSchema, one ChestInfo per
 * chest, its store content entry and the time windows generated from that entry's schedule. The
 * schema constructor fills all of these and sets Valid. UpdateInfo later refreshes the settings
 * and rebuilds the chest list, but keeps the content entry and the windows. IsInScheduled calls
 * CheckSchedule, which picks the first window active now. A change of window marks the store items
 * dirty, and it clears Valid if a window had been active before.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class GachaInfo
    {
        /// <summary>
        /// One chest's color, open state and item; the item fields stay zero until an item is
        /// supplied.
        /// </summary>
        public class ChestInfo
        {
            public enum ChestColor
            {
                White = 0,
                Red,
                Blue,
                Green,
            }

            public ChestInfo()
            {

            }

            /// <summary>
            /// Null data leaves every default: White, because it is the zero value, plus closed and
            /// no item.
            /// </summary>
            public ChestInfo(GachaChestSchema data)
            {
                if (data == null)
                    return;

                // The cast does no range check, so a color outside 0 to 3 becomes an unnamed
                // ChestColor value.
                Color = (ChestColor)data.Color;
                isOpen = data.Open;

                if (data.Item != null)
                {
                    ItemGUID = data.Item.GUID;
                    ItemID = data.Item.ItemID;
                    ItemType = data.Item.ItemType;
                    ItemCount = (int)data.Item.Count;
                }
            }

            public ChestColor Color { get; private set; }

            public bool isOpen { get; private set; }

            public ulong ItemGUID { get; private set; }

            public int ItemID { get; private set; }

            public int ItemType { get; private set; }

            public int ItemCount { get; private set; }

            /// <summary>
            /// No member of ChestInfo sets a chest back to closed.
            /// </summary>
            public void SetOpen()
            {
                isOpen = true;
            }

            /// <summary>
            /// A null item is ignored and the previous item is kept.
            /// </summary>
            public void SetItem(BagItemSchema my_item)
            {
                if (my_item != null)
                {
                    ItemGUID = my_item.GUID;
                    ItemID = my_item.ItemID;
                    ItemType = my_item.ItemType;
                    ItemCount = (int)my_item.Count;
                }
            }

            /// <summary>
            /// ItemGUID is left unchanged. Under default unchecked arithmetic, an itemCount above
            /// int.MaxValue becomes negative.
            /// </summary>
            public void SetItem(int itemID, int itemType, uint itemCount)
            {
                ItemID = itemID;
                ItemType = itemType;
                ItemCount = (int)itemCount;
            }
        }

        #region Properties

        /// <summary>
        /// Window found active by the last CheckSchedule, or null; IsNew and GetRemainTimeString
        /// read it without refreshing it.
        /// </summary>
        private ProductSchedule m_CurrentSchedule;

        private StoreContent.Gacha m_GachaContent;

        /// <summary>
        /// Filled once by GenerateSchedule in the schema constructor; it stays empty when the
        /// content entry has no schedule.
        /// </summary>
        private List<ProductSchedule> m_ScheduleList = new List<ProductSchedule>();

        private List<GachaInfo.ChestInfo> m_ChestInfoList = new List<GachaInfo.ChestInfo>();
        #endregion

        public GachaInfo()
        {

        }

        /// <summary>
        /// Null data returns early, leaving Valid false and no content entry or windows.
        /// </summary>
        public GachaInfo(GachaSchema data)
        {
            if (data == null)
                return;

            GachaID = data.GachaID;
            Cost = data.Cost;
            isRenew = data.Renew;
            Protect = data.Protect;
            ChestAtlasID = data.LinkAtlas;
            ImageID = data.ImageID;

            if (data.GachaChestList != null)
            {
                for (int i = 0; i < data.GachaChestList.Count; ++i)
                {
                    ChestInfoList.Add(new GachaInfo.ChestInfo(data.GachaChestList[i]));
                }
            }

            // The content lookup needs GachaID set above, and GenerateSchedule needs
            // m_GachaContent, so these steps stay in this order.
            m_GachaContent = GachaSystem.Instance.GetGachaContentByID(GachaID);
            GenerateSchedule();

            Valid = true;
        }

        public int GachaID { get; private set; }

        public int ChestAtlasID { get; private set; }

        public int Cost { get; private set; }

        public bool isRenew { get; private set; }

        public uint Protect { get; private set; }

        public bool Valid { get; private set; }

        public List<GachaInfo.ChestInfo> ChestInfoList
        {
            get { return m_ChestInfoList; }
        }

        public int ImageID { get; private set; }

        public string Name
        {
            get { return ContentLocaleTable.GetGachaName(GachaID); }
        }

        public string Description
        {
            get { return ContentLocaleTable.GetGachaDesc(this.GachaID); }
        }

        public bool IsEnabled
        {
            get
            {
                if (m_GachaContent == null)
                {
                    return false;
                }
                TimeSchedule timeSchedule = m_GachaContent.schedule;

                if (timeSchedule == null)
                {
                    return false;
                }
                return timeSchedule.enabled;
            }
        }

        public bool IsScheduled
        {
            get
            {
                if (m_GachaContent == null)
                {
                    return false;
                }
                TimeSchedule timeSchedule = m_GachaContent.schedule;

                if (timeSchedule == null)
                {
                    return false;
                }
                return timeSchedule.timeEnabled;
            }
        }

        /// <summary>
        /// Reading this property calls CheckSchedule, so it can mark the store items dirty or clear
        /// Valid.
        /// </summary>
        public bool IsInScheduled
        {
            get
            {
                CheckSchedule();

                return m_CurrentSchedule != null ? true : false;
            }
        }

        public bool IsNew
        {
            get
            {
                if (IsScheduled)
                {
                    if (StoreSystem.Instance.IsGachaItemNew(GachaID, m_CurrentSchedule))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Also true when the gacha has no chests.
        /// </summary>
        public bool IsResetted
        {
            get { return OpenedChestCount == 0; }
        }

        public int OpenedChestCount
        {
            get
            {
                int count = 0;
                if (m_ChestInfoList != null)
                {
                    for (int i = 0; i < m_ChestInfoList.Count; ++i)
                    {
                        if (m_ChestInfoList[i].isOpen)
                        {
                            ++count;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Null data is ignored. Valid, the content entry and the windows are left as they were.
        /// </summary>
        public void UpdateInfo(GachaSchema data)
        {
            if (data == null)
                return;

            ChestInfoList.Clear();

            GachaID = data.GachaID;
            Cost = data.Cost;
            isRenew = data.Renew;
            Protect = data.Protect;
            ChestAtlasID = data.LinkAtlas;
            ImageID = data.ImageID;

            if(data.GachaChestList != null)
            {
                for(int i=0; i<data.GachaChestList.Count; ++i)
                {
                    ChestInfoList.Add(new GachaInfo.ChestInfo(data.GachaChestList[i]));
                }
            }
        }

        /// <summary>
        /// Windows are compared by reference. Example: window A was active and now none is, so the
        /// current window becomes null, Valid becomes false and the store is marked dirty. From
        /// none to A, the store is marked dirty but Valid is unchanged.
        /// </summary>
        public void CheckSchedule()
        {
            ProductSchedule tmpPrevSchedule = m_CurrentSchedule;
            m_CurrentSchedule = null;
            if (m_ScheduleList != null)
            {
                for (int i = 0; i < m_ScheduleList.Count; ++i)
                {
                    var schedule = m_ScheduleList[i];
                    if (schedule.IsInScheduleNow())
                    {
                        m_CurrentSchedule = schedule;
                        break;
                    }
                }
            }

            if (m_CurrentSchedule != tmpPrevSchedule)
            {
                if (tmpPrevSchedule != null)
                {
                    Valid = false;
                }
                StoreSystem.Instance.IsStoreItemsDirty = true;
            }
        }

        /// <summary>
        /// Falls back to StoreSystem.DEFAULT_TIME_SPAN when the last check found no active window.
        /// </summary>
        public string GetRemainTimeString()
        {
            if (m_CurrentSchedule != null)
            {
                return m_CurrentSchedule.GetRemainTimeString();
            }
            return StoreSystem.DEFAULT_TIME_SPAN;
        }

        private void GenerateSchedule()
        {
            if (m_GachaContent != null && m_GachaContent.schedule != null)
            {
                ScheduleUtility.GenerateSchedule(m_GachaContent.schedule, m_ScheduleList);
            }
        }
    }
}
