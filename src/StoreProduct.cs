/*
 * StoreProduct builds a store entry from a content item: localized text comes from
 * ContentLocaleTable, cost comes from the item, and the scheduling flag comes from its sale group.
 * Its time windows are parsed from the schema's trigger times. CheckSchedule picks the active
 * window, which drives the sold-out, validity, new-tag and remaining-time results, and sets the
 * StoreSystem dirty flag when that window changes. The subclasses send BuyProduct to the stamina,
 * bag-slot or IAP paths in StoreSystem, and each changes the sold-out or validity rules.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class StoreProduct
    {
        #region Properties
        public int StoreItemID
        {
            get;
            private set;
        }
        public string Name
        {
            get;
            protected set;
        }
        public string Title
        {
            get;
            protected set;
        }
        public bool IsTitleVisible
        {
            get;
            protected set;
        }
        public string Description
        {
            get;
            protected set;
        }
        public int ImageID
        {
            get;
            protected set;
        }
        /// <summary>
        /// The cost of this item.
        /// </summary>
        public ChargeType ChargeType
        {
            get;
            private set;
        }
        public int ChargePrice
        {
            get;
            private set;
        }
        public bool ShowInfoButton
        {
            get;
            private set;
        }
        public virtual bool IsSoldOut
        {
            get
            {
                // With no active window, the product is not sold out; only an active window that
                // forbids buying makes it sold out.
                return (m_CurrentSchedule != null && m_CurrentSchedule.CanBuy == false);
            }
        }
        /// <summary>
        /// Valid product can be visible in store and able to popup the buy dialog.
        /// </summary>
        public virtual bool IsValidProduct
        {
            // Unscheduled products are always valid. A scheduled product with no window covering
            // the current time is invalid, even if its schema had no parsable windows at all.
            get { return !IsScheduled || m_CurrentSchedule != null; }
        }
        /// <summary>
        /// Indicate the item is date-restricted in the item schema.
        /// </summary>
        public bool IsScheduled
        {
            get;
            private set;
        }
        /// <summary>
        /// Indicate the customer has not bought this new item before.
        /// For scheduled products, only the products in their schedule duration have chance to show new tag.
        /// </summary>
        public bool IsNew
        {
            get
            {
                // Unscheduled products never show the new tag; the current schedule passed here
                // may be null.
                if (IsScheduled &&
                    StoreSystem.Instance.IsStoreItemNew(StoreItemID, m_CurrentSchedule))
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Set only by CheckSchedule, and null while no window covers the current server time.
        /// </summary>
        private ProductSchedule m_CurrentSchedule;
        /// <summary>
        /// Initialized at declaration because the constructor calls UpdateSchedule, which clears
        /// and fills this list.
        /// </summary>
        protected List<ProductSchedule> m_ScheduleList = new List<ProductSchedule>();

        public StoreProduct(StoreContent.StoreItem item,
                            StoreItemSchema itemSchema)
        {
            StoreItemID = item.id;
            Name = ContentLocaleTable.GetStoreItemName(item.id);
            Title = ContentLocaleTable.GetStoreItemTitle(item.id);
            IsTitleVisible = item.titleVisible;
            Description = ContentLocaleTable.GetStoreItemDescription(item.id);
            ImageID = item.imageID;

            ChargeType = (ChargeType)item.costType;
            ChargePrice = item.costValue;
            ShowInfoButton = item.showDetail;

            StoreContent.SaleGroup group = ContentManager.Instance.GetSaleGroupByStoreItemID(item.id);
            if (group != null)
            {
                // A product with no sale group is treated as unscheduled.
                IsScheduled = group.schedule.timeEnabled;
            }
            else
            {
                IsScheduled = false;
            }

            // This runs CheckSchedule, so building a product whose window is active already sets
            // the store dirty flag.
            UpdateSchedule(itemSchema);
        }

        public void UpdateSchedule(StoreItemSchema itemSchema)
        {
            // A null schema or trigger list leaves the existing windows and the current schedule
            // untouched.
            if (itemSchema == null || itemSchema.TriggerTimeList == null)
            {
                return;
            }
            m_ScheduleList.Clear();
            for (int i = 0; i < itemSchema.TriggerTimeList.Count; ++i)
            {
                TriggerTimeSchema triggerTimeSchema = itemSchema.TriggerTimeList[i];
                DateTime? startDateTime = UIUtility.GetDateFromString(triggerTimeSchema.StartTime);
                DateTime? endDateTime = UIUtility.GetDateFromString(triggerTimeSchema.EndTime);
                // A trigger whose start or end does not parse is dropped without notice.
                if (startDateTime != null && endDateTime != null)
                {
                    ProductSchedule schedule = new ProductSchedule(startDateTime.Value, endDateTime.Value,
                                                                    triggerTimeSchema.CanBuy);
                    m_ScheduleList.Add(schedule);
                }
            }

            // The current schedule is compared by reference, and the rebuilt list holds new
            // objects. So if a window is active, this call always counts as a change.
            this.CheckSchedule();
        }

        #region Member Method
        public virtual void BuyProduct()
        {
            StoreSystem.Instance.BuyProduct(this);
        }
        public void CheckSchedule()
        {
            ProductSchedule oldSchedule = m_CurrentSchedule;
            m_CurrentSchedule = null;
            if (m_ScheduleList != null)
            {
                for (int i = 0; i < m_ScheduleList.Count; ++i)
                {
                    // When windows overlap, the earliest one in list order wins.
                    if (m_ScheduleList[i] != null && m_ScheduleList[i].IsInScheduleNow())
                    {
                        m_CurrentSchedule = m_ScheduleList[i];
                        break;
                    }
                }
            }
            if (m_CurrentSchedule != oldSchedule)
            {
                // Schedule changed.
                StoreSystem.Instance.IsStoreItemsDirty = true;
            }
        }
        public string GetRemainTimeString()
        {
            if (m_CurrentSchedule != null)
            {
                return m_CurrentSchedule.GetRemainTimeString();
            }
            // Without an active window, StoreSystem's fixed default string is returned.
            return StoreSystem.DEFAULT_TIME_SPAN;
        }
        #endregion
    }
    public class StoreStaminaProduct : StoreProduct
    {
        /// <summary>
        /// The first stamina product constructed becomes the default, and later instances never
        /// replace it.
        /// </summary>
        private static StoreStaminaProduct m_defaultStaminaProduct = null;

        public StoreStaminaProduct(StoreContent.StoreItem item, StoreItemSchema itemSchema)
            : base(item, itemSchema)
        {
            if (m_defaultStaminaProduct == null)
            {
                m_defaultStaminaProduct = this;
            }
        }
        public static StoreStaminaProduct DefaultProduct
        {
            get { return m_defaultStaminaProduct; }
        }

        public override void BuyProduct()
        {
            // Buys a quantity of 1, passing null as the second argument.
            StoreSystem.Instance.BuyStamina(this, null, 1);
        }
    }
    public class StoreBagProduct : StoreProduct
    {
        public StoreBagProduct(StoreContent.StoreItem item, StoreItemSchema itemSchema)
            : base(item, itemSchema)
        {
        }
        public override void BuyProduct()
        {
            StoreSystem.Instance.BuyBagSlot(this);
        }


        public override bool IsSoldOut
        {
            get
            {
                // Depends only on the bag size limit; the schedule's CanBuy flag is ignored.
                return BagSystem.Instance.BagInfoObject.IsReachedBagLimitSize;
            }
        }

        public static readonly uint BagSlotSize = 5;
    }

    public class StoreIAPProduct : StoreProduct
    {
        public string ProductID
        {
            get;
            private set;
        }
        public ProductInfo IAPProductInfo;

        public string IAPPrice
        {
            // Until IAPProductInfo is assigned, the price reads "0" and the description is empty.
            get { return IAPProductInfo == null ? "0" : IAPProductInfo.formattedPrice; }
        }
        public string IAPDescription
        {
            get { return IAPProductInfo == null ? string.Empty : IAPProductInfo.localizedDescription; }
        }
        public override bool IsValidProduct
        {
            // Even an unscheduled IAP product stays invalid until its store product info has been
            // assigned.
            get { return base.IsValidProduct && IAPProductInfo != null; }
        }

        public StoreIAPProduct(StoreContent.StoreItem item, StoreItemSchema itemSchema)
            : base(item, itemSchema)
        {
            if (item != null && item.costProduct != null)
            {
                // Only the Android identifier is read; ProductID stays null when costProduct is
                // missing.
                ProductID = item.costProduct.android;
            }
        }
        public override void BuyProduct()
        {
            StoreSystem.Instance.BuyIAPProduct(this);
        }
    }
}
