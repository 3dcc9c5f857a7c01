/*
 * Store main page that fills a vertical layout with one StoreAreaSelector per StoreSystem area,
 * records the list positions of the gacha, stamina, gold and crystal areas, sizes the content, and
 * can scroll to a chosen area. InitStoreLayout rebuilds only when StoreSystem.IsStoreItemsDirty is
 * set and clears the flag afterwards. Awake sets the flag so the first call builds the list.
 * Rebuilds are tried from InitPageContent, OnEnable, ReActivePage and whenever the map slider
 * moves to another page. Update reports the notification effect as shown while this page is
 * current.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class StorePage : UIPage
    {
        [SerializeField]
        private ScrollRect m_ScrollRect;
        [SerializeField]
        private VerticalLayoutGroup m_VerticalLayoutGroup;
        [SerializeField]
        private StoreAreaSelector m_StoreAreaSelectorTemplate;
        [SerializeField]
        private FixedItemPosition m_MapSlider;

        /// <summary>
        /// Position among the built children, or -1 when no built area matched; FocusToArea takes
        /// these values.
        /// </summary>
        public int GachaAreaIndex { get; private set; }
        public int StaminaAreaIndex { get; private set; }
        public int GoldAreaIndex { get; private set; }
        public int CrystalAreaIndex { get; private set; }

        private void Awake()
        {
            StoreSystem.Instance.IsStoreItemsDirty = true;
        }

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            InitStoreLayout();

            if (m_MapSlider != null)
            {
                // After this, moving the slider to any other page tries a rebuild, which still
                // happens only when the dirty flag is set.
                m_MapSlider.OnUpdateItemIndexEvent += OnChangePage;
            }
        }

        private void OnChangePage(int newIndex)
        {
            if(newIndex != (int)TutorialLauncher.MainMenuPages.StorePage)
            {
                InitStoreLayout();
            }
        }

        private void OnEnable()
        {
            InitStoreLayout();
        }

        private void Update()
        {
            if (StoreSystem.Instance.ShouldShowNotificationEffect 
                && UIPageManager.Instance.IsCurrentPage(null, TutorialLauncher.MainMenuPages.StorePage))
            {
                StoreSystem.Instance.UpdateNotificationEffectShownTime();
            }
        }

        public override void ReActivePage()
        {
            base.ReActivePage();
            InitStoreLayout();
        }

        private void InitStoreLayout()
        {
            if (!StoreSystem.Instance.IsStoreItemsDirty)
            {
                return;
            }

            if (m_VerticalLayoutGroup != null && m_StoreAreaSelectorTemplate != null)
            {
                int childCount = m_VerticalLayoutGroup.transform.childCount;
                if (childCount > 0)
                {
                    // Children are detached before Destroy because Destroy takes effect later;
                    // detaching drops them from childCount at once so they do not mix with the new
                    // rows.
                    for (int i = childCount - 1; i >= 0; i--)
                    {
                        Transform item = m_VerticalLayoutGroup.transform.GetChild(i);
                        item.SetParent(null);
                        Destroy(item.gameObject);
                    }
                }
                float layoutHeight = 0;
                GachaAreaIndex = -1;
                StaminaAreaIndex = -1;
                GoldAreaIndex = -1;
                CrystalAreaIndex = -1;
                // Counts only areas that built, so recorded indexes match child positions; if the
                // first area fails and the second is gacha, GachaAreaIndex is 0.
                int itemCount = 0;

                for (int storeIndex = 0; storeIndex < StoreSystem.Instance.StoreAreas.Count; ++storeIndex)
                {
                    StoreAreaSelector item = Instantiate(m_StoreAreaSelectorTemplate);
                    if (item != null)
                    {
                        if (item.Init(StoreSystem.Instance.StoreAreas[storeIndex]))
                        {
                            item.transform.SetParent(m_VerticalLayoutGroup.transform, false);
                            LayoutElement layoutElement = item.GetComponent<LayoutElement>();
                            if(layoutElement != null)
                            {
                                // Each built row adds its minHeight plus spacing; rows of 420 and
                                // 300 with spacing 10 give 740 before padding.
                                layoutHeight += layoutElement.minHeight + m_VerticalLayoutGroup.spacing;
                            }
                            if (StoreSystem.Instance.StoreAreas[storeIndex].AreaType == StoreAreaType.Gacha)
                            {
                                GachaAreaIndex = itemCount;
                            }
                            // These ID checks are independent, so one area can set more than one
                            // index.
                            if (StoreSystem.Instance.StoreAreas[storeIndex].ID == StoreSystem.Instance.StaminaAreaID)
                            {
                                StaminaAreaIndex = itemCount;
                            }
                            if (StoreSystem.Instance.StoreAreas[storeIndex].ID == StoreSystem.Instance.GoldAreaID)
                            {
                                GoldAreaIndex = itemCount;
                            }
                            if (StoreSystem.Instance.StoreAreas[storeIndex].ID == StoreSystem.Instance.CrystalAreaID)
                            {
                                CrystalAreaIndex = itemCount;
                            }
                            itemCount++;
                        }
                        else
                        {
                            Destroy(item.gameObject);
                        }
                    }
                }

                layoutHeight += m_VerticalLayoutGroup.padding.top + m_VerticalLayoutGroup.padding.bottom;
                RectTransform layoutRectTransform = m_VerticalLayoutGroup.GetComponent<RectTransform>();
                if (layoutRectTransform != null)
                {
                    layoutRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, layoutHeight);
                }
            }

            // Cleared even when the layout group or template is missing and nothing was built.
            StoreSystem.Instance.IsStoreItemsDirty = false;
        }

        /// <summary>
        /// Scrolls so the top of the child at index lines up with the top of the view; out-of-range
        /// indexes do nothing.
        /// </summary>
        public void FocusToArea(int index)
        {
            if (m_VerticalLayoutGroup == null || index < 0 || index >= m_VerticalLayoutGroup.transform.childCount)
            {
                return;
            }

            Transform child = m_VerticalLayoutGroup.transform.GetChild(index);
            RectTransform childRectTransform = child.GetComponent<RectTransform>();
            RectTransform contentRectTransform = m_VerticalLayoutGroup.GetComponent<RectTransform>();
            RectTransform viewRectTransform = m_ScrollRect.GetComponent<RectTransform>();

            float contentHeight = contentRectTransform.rect.height;
            float viewHeight = viewRectTransform.rect.height;

            // Do nothing if the content smaller than content view
            if (contentHeight < viewHeight)
            {
                // Content shorter than the view cannot scroll.
                return;
            }

            // For a child anchored at the top (anchorMax.y 1), this is the height of its top edge
            // above the content's bottom.
            float childHeight = childRectTransform.anchorMax.y * contentHeight + childRectTransform.anchoredPosition.y + childRectTransform.sizeDelta.y * childRectTransform.pivot.y;
            // Position 1 is the top; content 2000, view 800 and a child whose top is 600 down
            // gives (1400 - 800) / 1200 = 0.5.
            float verticalNormalizedPosition = (childHeight - viewHeight) / (contentHeight - viewHeight);
            verticalNormalizedPosition = Mathf.Clamp(verticalNormalizedPosition, 0.0f, 1.0f);
            m_ScrollRect.verticalNormalizedPosition = verticalNormalizedPosition;
        }
    }
}
