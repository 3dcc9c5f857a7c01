/*
 * A bag screen that shows the player's consumable items and gacha tickets in one scrolling list,
 * with a filter for each category. When the page opens, it copies the non-empty items from
 * BagSystem into three lists sorted by ID. Each time the filter changes, those lists are turned
 * into a list of RewardItem entries. The scroll window then fills each visible cell through
 * InitItem, using an index into that list. The page's own function bar has a back button that
 * plays an exit animation and closes the page after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

namespace GalriVo.Inverse
{
    public class BagPackPage : UIPage
    {
        public enum FilterType
        {
            All = 0,
            Consumptive,
            GachaTicket
        }

        [SerializeField] private FunctionBar m_FunctionBarTemplate;
        [SerializeField] private VerticalInfiniteScrollWindow m_ScrollWindow;
        [SerializeField] private Text m_FilterText;
        [SerializeField] private GameObject m_Sequence;
        [SerializeField] private Animator  m_PageInAnimator;
        [SerializeField] private RewardItemDetail m_RewardItemDetail;
        [SerializeField] private Transform m_FilterLight;
        [SerializeField] private Transform m_FilterAllTransform;
        [SerializeField] private Transform m_FilterConsumptiveItemTransform;
        [SerializeField] private Transform m_FilterGachaTicketTransform;

        /// <summary>
        /// Indexed by the FilterType value, so the array has three entries in enum order. A new
        /// filter needs both a new enum member and a new key here.
        /// </summary>
        private string[] m_FilterString = new string[(int)FilterType.GachaTicket + 1] 
        {
            "id_bagpack_all",
            "id_bagpack_consumptiveItem",
            "id_bagpack_gachaticket",
        };
        /// <summary>
        /// These three lists are filled once, when the page opens, and hold references to the bag's
        /// item objects. Which items appear is fixed at that point. Consumable quantities, however,
        /// are read from those shared objects each time the list is rebuilt.
        /// </summary>
        private List<ConsumptiveItemInfo> m_ExperiencePackageList = new List<ConsumptiveItemInfo>();
        private List<ConsumptiveItemInfo> m_StaminaPackageList = new List<ConsumptiveItemInfo>();
        private List<GachaTicketInfo> m_GachaTicketList = new List<GachaTicketInfo>();
        /// <summary>
        /// The rows the scroll window shows for the current filter. InitItem reads from it by
        /// index, so it must not change between UpdateData and the cell callbacks.
        /// </summary>
        private List<RewardItem> m_ItemList = new List<RewardItem>();
        
        private FilterType m_FilterType;

        private FunctionBar m_FunctionBarController;
        
        /// <summary>
        /// Set OnItemUpdate before the first FilterList call. The scroll window needs the callback
        /// in place when UpdateData asks it to build cells.
        /// </summary>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if (m_PageInAnimator != null)
            {
                m_PageInAnimator.Play("StaDiffReadyInfoAniTop");
            }

            SetFunctionBar();

            // Entries with zero quantity are left out, so used-up items never get a row.
            foreach (ConsumptiveItemInfo item in BagSystem.Instance.BagInfoObject.ExperiencePackageList)
            {
                if (item.Quantity != 0)
                {
                    m_ExperiencePackageList.Add(item);
                }
            }

            // The sort by ID keeps the row order stable no matter what order the bag stores its
            // items in.
            m_ExperiencePackageList.Sort(delegate(ConsumptiveItemInfo x, ConsumptiveItemInfo y) { return x.ID.CompareTo(y.ID); });

            foreach (ConsumptiveItemInfo item in BagSystem.Instance.BagInfoObject.StaminaPackageList)
            {
                if (item.Quantity != 0)
                {
                    m_StaminaPackageList.Add(item);
                }
            }

            m_StaminaPackageList.Sort(delegate(ConsumptiveItemInfo x, ConsumptiveItemInfo y) { return x.ID.CompareTo(y.ID); });

            foreach (GachaTicketInfo item in BagSystem.Instance.BagInfoObject.GachaTicketList)
            {
                if (item.Qty != 0)
                {
                    m_GachaTicketList.Add(item);
                }
            }

            m_GachaTicketList.Sort(delegate(GachaTicketInfo x, GachaTicketInfo y) { return x.ID.CompareTo(y.ID); });
            
            m_ScrollWindow.OnItemUpdate = InitItem;

            FilterList((int)FilterType.All);
        }

        private void UpdatePage()
        {
            // Rebuilds the rows from scratch, in a fixed order: stamina packs, then experience
            // packs, then gacha tickets. For example, with 2 stamina packs, 1 experience pack and
            // 3 tickets, All gives 6 rows and Consumptive gives the first 3.
            m_ItemList.Clear();

            if (m_FilterType == FilterType.All || m_FilterType ==  FilterType.Consumptive)
            {
                for (int i = 0; i < m_StaminaPackageList.Count; i++)
                {
                    RewardItem rewardItem = new RewardItem();
                    rewardItem.type = (int)BaseContent.ContentType.ConsumableItemStamina;
                    rewardItem.id = m_StaminaPackageList[i].ID;
                    rewardItem.qty = m_StaminaPackageList[i].Quantity;
                    m_ItemList.Add(rewardItem);
                }

                for (int i = 0; i < m_ExperiencePackageList.Count; i++)
                {
                    RewardItem rewardItem = new RewardItem();
                    rewardItem.type = (int)BaseContent.ContentType.ConsumableItemExp;
                    rewardItem.id = m_ExperiencePackageList[i].ID;
                    rewardItem.qty = m_ExperiencePackageList[i].Quantity;
                    m_ItemList.Add(rewardItem);
                }
            }

            if (m_FilterType == FilterType.All || m_FilterType == FilterType.GachaTicket)
            {
                for (int i = 0; i < m_GachaTicketList.Count; i++)
                {
                    RewardItem rewardItem = new RewardItem();
                    rewardItem.type = (int)BaseContent.ContentType.GachaTicket;
                    rewardItem.id = m_GachaTicketList[i].ID;
                    rewardItem.qty = m_GachaTicketList[i].Qty;
                    m_ItemList.Add(rewardItem);
                }
            }

            // Moves the highlight under the chosen filter button. SetParent with
            // worldPositionStays false keeps its local layout. SetAsFirstSibling makes it draw
            // behind the button's other children.
            switch (m_FilterType)
            {
            case FilterType.All:
                m_FilterLight.SetParent(m_FilterAllTransform, false);
                m_FilterLight.SetAsFirstSibling();
                break;

            case FilterType.Consumptive:
                m_FilterLight.SetParent(m_FilterConsumptiveItemTransform, false);
                m_FilterLight.SetAsFirstSibling();
                break;

            case FilterType.GachaTicket:
                m_FilterLight.SetParent(m_FilterGachaTicketTransform, false);
                m_FilterLight.SetAsFirstSibling();
                break;
            }

            // The scroll goes back to the first row before the new data arrives. Without this, a
            // shorter filtered list could leave the view past its end.
            m_ScrollWindow.GoToItem(0);
            m_ScrollWindow.UpdateData(m_ItemList);
        }
        
        /// <summary>
        /// The scroll window calls this for each cell it shows. The index points into m_ItemList,
        /// and the cell's StoreRewardItem component shows that entry.
        /// </summary>
        private void InitItem(int index, GameObject gameObject)
        {
            StoreRewardItem storeRewardItem = gameObject.GetComponent<StoreRewardItem>();
            storeRewardItem.Init(m_ItemList[index], true);
            if (m_RewardItemDetail != null)
            {
                // Init above clears ItemClickHandler, so a reused cell holds the detail handler
                // once.
                storeRewardItem.ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
            }
        }
        
        /// <summary>
        /// The type comes from the filter buttons as an int and must be 0, 1 or 2. It both picks
        /// the FilterType and indexes m_FilterString, so any other value would throw before the
        /// page is updated.
        /// </summary>
        public void FilterList(int type)
        {
            m_FilterType = (FilterType)type;
            m_FilterText.text = SSLocalization.Instance.GetString(m_FilterString[type]);
            UpdatePage();
        }
        
        /// <summary>
        /// The exit animation runs first. The pop is delayed by
        /// UIPageSystem.DefaultPopPageDelayTime so the animation has time to play.
        /// </summary>
        private void OnBackButtonClick()
        {
            if (m_PageInAnimator != null)
            {
                m_PageInAnimator.Play("StaDiffReadyInfoAniDown");
            }

            StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
        }
        
        /// <summary>
        /// A coroutine overload that waits the given number of seconds and then calls the
        /// parameterless PopLastPage to close the page.
        /// </summary>
        private IEnumerator PopLastPage(float waitSecond)
        {
            yield return new WaitForSeconds(waitSecond);
            PopLastPage();
        }

        private void SetFunctionBar()
        {
            // Each page opening makes its own copy of the function bar template.
            m_FunctionBarController = (FunctionBar)Instantiate(m_FunctionBarTemplate);
            if (m_FunctionBarController != null)
            {
                // Passing false to SetParent keeps the bar's local layout instead of its world
                // position. The scale is then reset to one so the parent's scale does not shrink
                // or stretch it.
                m_FunctionBarController.transform.SetParent(transform, false);
                m_FunctionBarController.transform.localScale = Vector3.one;
                m_FunctionBarController.SetOneButtonLayout();
                m_FunctionBarController.SetButtonByIndex(0,
                                                         "id_functionbar_back",
                                                         SpriteManager.FunctionBarBackSprite,
                                                         SpriteManager.FunctionBarBackGraySprite,
                                                         OnBackButtonClick);
            }
        }
        
        /// <summary>
        /// Shows or hides the optional sequence object. Does nothing if it is not assigned.
        /// </summary>
        public void SetSequenceActive(bool active)
        {
            if (m_Sequence != null)
            {
                m_Sequence.SetActive(active);
            }
        }
    }
}
