/*
 * Lists reward items in an infinite vertical scroll window. Init must fill m_ItemList before
 * Start, because Start hands that same list to the scroll window. Awake makes scrolling
 * unrestricted, and a coroutine switches it back to elastic 0.1 seconds after Start. SetItem is
 * the callback the scroll window uses to fill the row at a given index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class StoreItemsContentView : MonoBehaviour
    {
        [SerializeField]
        private RewardItemDetail m_RewardItemDetail;
        [SerializeField]
        private Text m_StoreText;

        public VerticalInfiniteScrollWindow m_ScrollWindow;

        private List<RewardItem> m_ItemList = new List<RewardItem>();
        private bool m_IsShowDetail;

        private void Awake()
        {
            m_ScrollWindow.ScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        }

        // Use this for initialization
        void Start()
        {
            m_ScrollWindow.Init(m_ItemList, SetItem);
            StartCoroutine(WaitForPOP());
        }

        public void Init(List<RewardItem> productList, bool isShowDetail)
        {
            // Appends rather than replaces, so each call adds to the items already listed.
            m_ItemList.AddRange(productList);
            m_IsShowDetail = isShowDetail;
        }

        public void Init(StoreProduct storeProduct)
        {
            if (storeProduct != null && m_StoreText != null)
            {
                // The localized text is used as a format string with the product title as its
                // single argument.
                string storeText = SSLocalization.Instance.GetString("id_shop_buy_product_content");
                m_StoreText.text = string.Format(storeText, storeProduct.Title);
            }
        }

        IEnumerator WaitForPOP()
        {
            yield return new WaitForSeconds(0.1f);
            m_ScrollWindow.ScrollRect.movementType = ScrollRect.MovementType.Elastic;
        }

        private void SetItem(int i, GameObject item)
        {
            // Ignores indexes outside the list and null entries, leaving that row untouched.
            if (i < 0 || i >= m_ItemList.Count || m_ItemList[i] == null)
            {
                return;
            }

            StoreRewardItem reward = item.GetComponent<StoreRewardItem>();
            if (reward != null)
            {
                reward.Init(m_ItemList[i], m_IsShowDetail);
                if (m_RewardItemDetail != null)
                {
                    // Clicking the row opens the detail panel for that reward.
                    reward.ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                }
            }
        }
    }
}
