/*
 * Builds one store area card: it sets the area title, creates a StoreItem for each product under a
 * grid, sizes a background to fit the grid, and can show one shared countdown for the whole area.
 * Init copies the area's product list and remain-time flag, then UpdateStoreItems runs the
 * schedule check before creating any item, because that check decides whether each item shows its
 * own timer or the shared time group shows one. Update then refreshes the shared countdown every
 * frame from the reference product picked by the check. MinHeight is rewritten after the layout
 * rebuild so a parent can read the final card height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class StoreAreaItem : MonoBehaviour
    {
        [SerializeField]
        private Text m_AreaName;
        [SerializeField]
        private GameObject m_StoreItemGridLayout;
        [SerializeField]
        private GameObject m_StoreAreaItemBG;
        [SerializeField]
        private StoreItem m_StoreItemTemplate;
        [SerializeField]
        private GameObject m_TimeGroup;
        [SerializeField]
        private Text m_RemainTimeText;
        /// <summary>
        /// Starts true and only CheckAllProductSchedule clears it, so when remain time is hidden
        /// the check never runs and the flag stays true.
        /// </summary>
        private bool m_IsAllProductSameDueDate = true;
        private bool m_IsRemainTextVisible;
        /// <summary>
        /// First valid scheduled product found by CheckAllProductSchedule; stays null when no
        /// product qualifies, which keeps Update from writing the shared countdown.
        /// </summary>
        private StoreProduct m_ReferenceProduct;

        private List<StoreProduct> m_StoreItemList;

        /// <summary>
        /// Default of 220 until UpdateStoreItems replaces it with the grid height plus 120.
        /// </summary>
        public float MinHeight = 220;

        /// <summary>
        /// Returns true only when at least one StoreItem accepted its product; a null area or zero
        /// accepted items returns false so the caller can destroy this card.
        /// </summary>
        public bool Init(StoreArea product)
        {
            if (product != null)
            {
                if (m_AreaName != null)
                {
                    m_AreaName.text = product.AreaName;
                }

                m_StoreItemList = product.Items;
                m_IsRemainTextVisible = product.IsRemainTimeVisible;
                int validItemCount = UpdateStoreItems();
                if (validItemCount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns how many items were parented into the grid, or 0 when the template or grid is
        /// missing.
        /// </summary>
        private int UpdateStoreItems()
        {
            int itemCount = 0;

            if (m_StoreItemTemplate != null && m_StoreItemGridLayout != null)
            {
                if (m_IsRemainTextVisible)
                {
                    // Must run before the loop, since the per-item timer flag passed to each item
                    // depends on its result.
                    CheckAllProductSchedule();
                }
                for (int i = 0; i < m_StoreItemList.Count; ++i)
                {
                    StoreItem item = Instantiate(m_StoreItemTemplate);
                    if (item != null)
                    {
                        // Items show their own timers only when remain time is visible and the due
                        // dates differ; for example visible true and same due date true gives
                        // items false while the time group below turns on.
                        if (item.Init(m_StoreItemList[i], m_IsRemainTextVisible && !m_IsAllProductSameDueDate))
                        {
                            item.transform.SetParent(m_StoreItemGridLayout.transform, false);
                            itemCount++;
                        }
                        else
                        {
                            // A rejected instance (null or invalid product) is destroyed so it is
                            // neither counted nor left loose in the scene.
                            Destroy(item.gameObject);
                        }
                    }
                }

                if (m_StoreAreaItemBG != null)
                {
                    RectTransform layoutRectTransform = m_StoreItemGridLayout.GetComponent<RectTransform>();
                    RectTransform bgRectTransform = m_StoreAreaItemBG.GetComponent<RectTransform>();
                    if (layoutRectTransform != null && bgRectTransform != null)
                    {
                        // Forces the layout pass now so sizeDelta.y already includes the children
                        // added above rather than last frame's size.
                        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutRectTransform);
                        // Background height is the grid height plus 120; a grid of 300 gives 420,
                        // and the same value becomes MinHeight.
                        bgRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, layoutRectTransform.sizeDelta.y + 120);
                        MinHeight = layoutRectTransform.sizeDelta.y + 120;
                    }
                }

                if (m_TimeGroup != null)
                {
                    m_TimeGroup.SetActive(m_IsRemainTextVisible && m_IsAllProductSameDueDate);
                }
            }

            return itemCount;
        }
        /// <summary>
        /// Rewrites the shared countdown every frame, but only while the products share a due date
        /// and a reference product exists.
        /// </summary>
        private void Update()
        {
            if (m_IsAllProductSameDueDate && m_ReferenceProduct != null && m_RemainTimeText != null)
            {
                m_RemainTimeText.text = m_ReferenceProduct.GetRemainTimeString();
            }
        }
        /// <summary>
        /// Walks products in order: the first unscheduled one clears the flag and stops, invalid
        /// ones are skipped, the first valid one becomes the reference, and every later valid one
        /// must format the same remaining-time string or the flag is cleared. Equality is tested on
        /// the formatted text, so two due dates that print alike count as the same.
        /// </summary>
        private void CheckAllProductSchedule()
        {
            string remainTime = string.Empty;

            for (int i = 0; i < m_StoreItemList.Count; ++i)
            {
                StoreProduct product = m_StoreItemList[i];

                // One of the product is not scheduled
                if (!product.IsScheduled)
                {
                    m_IsAllProductSameDueDate = false;
                    break;
                }
                // Skip for expired item
                if (!product.IsValidProduct)
                {
                    continue;
                }
                // Check if schedule is the same
                if (string.IsNullOrEmpty(remainTime))
                {
                    // If the reference's string is empty, remainTime stays empty and the next
                    // valid product is taken as reference instead.
                    remainTime = product.GetRemainTimeString();
                    m_ReferenceProduct = product;
                }
                else
                {
                    if (remainTime != product.GetRemainTimeString())
                    {
                        m_IsAllProductSameDueDate = false;
                        break;
                    }
                }
            }
        }
    }
}
