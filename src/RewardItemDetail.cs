/*
 * Shows a detail popup for a reward and picks the view by item type. Type 1 looks up the item
 * content and shows the bubble view. Type 5 shows the hero view from cached bag data. Any other
 * type passes its type and ID to the bubble view. Equipment has its own overload with an optional
 * lock button. Each view is loaded from Resources on first use, parented under this object, cached
 * in a field, and then re-initialized and activated on every call.
 * SetEquipmentDetailLockButtonHandler does nothing until the equipment view exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

namespace GalriVo.Inverse
{
    public class RewardItemDetail : MonoBehaviour
    {
        HeroDetailView m_HeroDetailPage = null;
        RewardItemDetailView m_RewardItemDetailPage = null;
        EquipmentDetailView m_EquipmentDetailPage = null;

        public void ShowRewardItemDetail(RewardItem item)
        {
            if (item == null)
            {
                return;
            }

            // A null item shows nothing. Otherwise this forwards to the type and ID overload.
            ShowRewardItemDetail(item.type, item.id);
        }

        public void ShowRewardItemDetail(int itemType, int itemID)
        {
            if (itemType == 1)
            {
                // If the ID has no content, nothing is shown and nothing is logged.
                ItemContent itemContent = ContentManager.Instance.GetItemContent(itemID);
                if (itemContent != null)
                {
                    ShowRewardItemDetail(itemContent);
                }
            }
            else if (itemType == 5)
            {
                HeroInfo heroInfo = BagSystem.Instance.BagInfoObject.GetCachedHeroInfoByContentID(itemID);
                HeroClassInfo heroClassInfo = null;
				if (heroInfo != null && heroInfo.ClassList != null)
				{
					// Rank is 1-based. A hero of rank 2 takes ClassList[1] as the content ID of
					// its class.
					heroClassInfo = BagSystem.Instance.BagInfoObject.GetCachedHeroClassInfoByContentID(heroInfo.ClassList[heroInfo.Rank - 1]);
				}

                if (heroInfo != null && heroClassInfo != null)
                {
                    if (m_HeroDetailPage == null)
                    {
                        m_HeroDetailPage = GameObject.Instantiate(Resources.Load<HeroDetailView>(Path.Combine(PathConfig.UI_PAGES_PATH, "HeroDetailContent")));
                        if (m_HeroDetailPage != null)
                        {
                            // Passing false keeps the prefab's local layout, so the view sits
                            // relative to this object rather than at its old world position.
                            m_HeroDetailPage.transform.SetParent(transform, false);
                        }
                    }

                    if (m_HeroDetailPage != null)
                    {
                        // The cached view is re-initialized for the new hero on every call, so one
                        // instance serves all heroes.
                        m_HeroDetailPage.InitHeroInfo(heroInfo, heroClassInfo);
                        m_HeroDetailPage.gameObject.SetActive(true);
                    }
                }
                else
                {
                    // Reached when either the hero or its class is missing from the cache. No view
                    // is shown.
                    Debug.LogError("Cannot find hero data " + itemID);
                }
            }
            else
            {
                // Covers every type other than 1 and 5. For example, type 3 with ID 42 calls
                // InitRewardItemDetail(3, 42).
                if (m_RewardItemDetailPage == null)
                {
                    m_RewardItemDetailPage = GameObject.Instantiate(Resources.Load<RewardItemDetailView>(Path.Combine(PathConfig.UI_PAGES_PATH, "BubbleBoxContent")));
                    if (m_RewardItemDetailPage != null)
                    {
                        m_RewardItemDetailPage.transform.SetParent(transform, false);
                    }
                }

                if (m_RewardItemDetailPage != null)
                {
                    m_RewardItemDetailPage.InitRewardItemDetail(itemType, itemID);
                    m_RewardItemDetailPage.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// A null equipment shows nothing. activeLockButton is passed straight to the view.
        /// </summary>
        public void ShowRewardItemDetail(EquipmentInfo equipmentInfo, bool activeLockButton = false)
        {
            if (equipmentInfo != null)
            {
                if (m_EquipmentDetailPage == null)
                {
                    m_EquipmentDetailPage = GameObject.Instantiate(Resources.Load<EquipmentDetailView>(Path.Combine(PathConfig.UI_PAGES_PATH, "EquipInfoContent")));
                    if (m_EquipmentDetailPage != null)
                    {
                        m_EquipmentDetailPage.transform.SetParent(transform, false);
                    }
                }

                if (m_EquipmentDetailPage != null)
                {
                    m_EquipmentDetailPage.InitEquipInfo(equipmentInfo, activeLockButton);
                    m_EquipmentDetailPage.gameObject.SetActive(true);
                }
            }
        }

        public void ShowRewardItemDetail(ItemContent itemContent)
        {
            if (itemContent != null)
            {
                // Shares the bubble view field with the type and ID overload, so both paths reuse
                // one instance.
                if (m_RewardItemDetailPage == null)
                {
                    m_RewardItemDetailPage = GameObject.Instantiate(Resources.Load<RewardItemDetailView>(Path.Combine(PathConfig.UI_PAGES_PATH, "BubbleBoxContent")));
                    if (m_RewardItemDetailPage != null)
                    {
                        m_RewardItemDetailPage.transform.SetParent(transform, false);
                    }
                }

                if (m_RewardItemDetailPage != null)
                {
                    m_RewardItemDetailPage.InitRewardItemDetail(itemContent);
                    m_RewardItemDetailPage.gameObject.SetActive(true);
                }
            }
        }

        public void SetEquipmentDetailLockButtonHandler(Action handler)
        {
            // Does nothing until the equipment view has been created by a first
            // ShowRewardItemDetail call for equipment.
            if (m_EquipmentDetailPage != null)
            {
                m_EquipmentDetailPage.SetLockButtonHandler(handler);
            }
        }

    }
}
