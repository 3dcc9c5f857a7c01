/*
 * ProductSchedule holds one purchase window, from a start time up to but not including a due time,
 * and whether buying is allowed inside it; it is checked against the current server time.
 * StoreArea holds an area's products and refreshes only the scheduled ones by asking each to
 * re-check which window is active now.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class ProductSchedule
    {
        #region Constructor
        public ProductSchedule(DateTime start, DateTime due, bool can_buy)
        {
            m_StartDateTime = start;
            m_DueDateTime = due;
            m_CanBuy = can_buy;
        }
        #endregion
        #region Properties
        /// <summary>
        /// When an active window has this false, StoreProduct reports the product as sold out.
        /// </summary>
        public bool CanBuy
        {
            get { return m_CanBuy; }
        }
        public DateTime StartDateTime
        {
            get { return m_StartDateTime; }
        }
        public DateTime DueDateTime
        {
            get { return m_DueDateTime; }
        }
        #endregion
        #region Member Variables
        DateTime m_StartDateTime;
        DateTime m_DueDateTime;

        bool m_CanBuy;
        #endregion

        public bool IsInScheduleNow()
        {
            return IsInSchedule(ServerTimeSystem.CurrentServerTime);
        }
        public bool IsInSchedule(DateTime time)
        {
            // The window is half-open: with start 10:00 and due 12:00, 10:00 is inside and 12:00
            // is not.
            return time >= m_StartDateTime && time < m_DueDateTime;
        }

        public string GetRemainTimeString()
        {
            // After the due time has passed, this span is negative.
            return UIUtility.GetTimeStringFromTimeSpan(m_DueDateTime - ServerTimeSystem.CurrentServerTime);
        }
    }
    public class StoreArea
    {
        #region Member Variables
        public int ID;
        public string AreaName;
        public StoreAreaType AreaType;
        public bool IsRemainTimeVisible;
        public List<StoreProduct> Items;
        public bool SortDirty;
        #endregion

        /// <summary>
        /// A null Items list does nothing, and unscheduled items are skipped.
        /// </summary>
        public void UpdateScheduledStoreProduct()
        {
            if (Items != null)
            {
                for (int i = 0; i < Items.Count; ++i)
                {
                    if (Items[i].IsScheduled)
                    {
                        Items[i].CheckSchedule();
                    }
                }
            }
        }
    }
}
