/*
 * Builds a scrolling list of the player's gacha tickets from the bag data, keeping entries with a
 * positive quantity sorted by ID. Init fills the list and passes it with SetItem to the scroll
 * window, which calls SetItem to bind a row to the entry at its index. With no tickets, the empty
 * text shows instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class GachaTicketsContentView : MonoBehaviour
    {
        [SerializeField]
        VerticalInfiniteScrollWindow m_ScrollWindow;

        [SerializeField]
        Text m_EmptyText;

        [SerializeField]
        RewardItemDetail m_RewardItemDetail;

        /// <summary>
        /// Filtered, ID-sorted copy of the bag's tickets; SetItem indexes into it, so Init must
        /// fill it first.
        /// </summary>
        List<GachaTicketInfo> m_GachaTicketInfoList = new List<GachaTicketInfo>();

        public void Init()
        {
            m_GachaTicketInfoList.Clear();
            if (BagSystem.Instance.BagInfoObject != null && BagSystem.Instance.BagInfoObject.GachaTicketList != null)
            {
                foreach (GachaTicketInfo gachaticket in BagSystem.Instance.BagInfoObject.GachaTicketList)
                {
                    if (gachaticket.Qty > 0)
                    {
                        m_GachaTicketInfoList.Add(gachaticket);
                    }
                }
            }

            bool hasTicket = m_GachaTicketInfoList.Count > 0;
            if (hasTicket)
            {
                //Sort by id
                m_GachaTicketInfoList.Sort((GachaTicketInfo x, GachaTicketInfo y) => {
                    return x.ID.CompareTo(y.ID);
                });

                if (m_ScrollWindow != null)
                    m_ScrollWindow.Init(m_GachaTicketInfoList, SetItem);
            }

            if (m_EmptyText != null)
                m_EmptyText.gameObject.SetActive(!hasTicket);
        }

        public void SetItem(int index, GameObject item)
        {
            var giteminfo = item.GetComponent<GachaTicketItem>();
            // Out-of-range indices are skipped, so such a row keeps its previous contents.
            if (giteminfo != null && index >= 0 && index < m_GachaTicketInfoList.Count)
            {
                giteminfo.initItem(m_GachaTicketInfoList[index]);
                if (m_RewardItemDetail != null)
                    giteminfo.ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
            }
        }

    }
}
