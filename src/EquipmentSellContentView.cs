/*
 * Shows a sell confirmation: a scrolling list of the equipment to be sold, a count message and the
 * total gold. Init hands the list to the scroll window, which calls SetItem for each visible row
 * to fill it. The scroll rect is made unrestricted in Awake and switched to elastic 0.1 seconds
 * after Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class EquipmentSellContentView : MonoBehaviour 
	{
		#region Public / Private Field
        [SerializeField] private Text MessageText;
        [SerializeField] private Text GoldText;
        [SerializeField] private VerticalInfiniteScrollWindow m_ScrollWindow;

        private List<EquipmentInfo> m_SellInfoList   = new List<EquipmentInfo>();
        /// <summary>
        /// Sell price per star, indexed by Star minus one, so it covers stars 1 to 25.
        /// </summary>
        private int[] m_GoldList = new int[]{20,30,40,50,60,100,110,120,130,140,200,210,220,230,240,320,330,340,350,360,460,470,480,490,500};
		#endregion Public / Private Field

        #region Monobehaviour Callbacks
        void Awake()
        {
            if (m_ScrollWindow != null && m_ScrollWindow.ScrollRect != null)
            {
                m_ScrollWindow.ScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            }
        }
        #endregion Monobehaviour Callbacks

		#region Public Void Function

        /// <summary>
        /// A null list returns early and leaves the previous list and texts as they are.
        /// </summary>
        public void Init(List<EquipmentInfo> equipmentInfoList)
        {
            if (equipmentInfoList == null)
            return;
            m_SellInfoList   = equipmentInfoList;
            if (m_ScrollWindow != null) 
            {
                m_ScrollWindow.Init(m_SellInfoList, SetItem);
            }
            if (MessageText != null) 
            {
                // The singular or plural text is chosen from the count, which is then passed as
                // the format argument.
                MessageText.text = string.Format(SSLocalization.Instance.GetString(
                        m_SellInfoList.Count == 1 ? "id_sell_one_item_content" : "id_sell_all_items_content"),
                                                 m_SellInfoList.Count);
            }
            if (GoldText != null) 
            {
                int gold = 0;
                foreach(EquipmentInfo equipment in  m_SellInfoList)
                {
                    // Star must be from 1 to 25, or the index falls outside m_GoldList and throws;
                    // for example stars 1 and 6 add 20 + 100 = 120.
                    gold += m_GoldList[equipment.Star -1];
                }
                GoldText.text = gold.ToString();
            }
            // Elastic movement is restored only after this short delay, so the list keeps the
            // unrestricted setting from Awake while it first lays out.
            StartCoroutine(WaitForPOP());
        }

        IEnumerator WaitForPOP()
        {
            yield return new WaitForSeconds(0.1f);
            if(m_ScrollWindow != null && m_ScrollWindow.ScrollRect != null){
                m_ScrollWindow.ScrollRect.movementType = ScrollRect.MovementType.Elastic;
            }
        }

        /// <summary>
        /// The row index i must be valid for m_SellInfoList; disabling the Button leaves the rows
        /// display-only.
        /// </summary>
        private void SetItem(int i, GameObject item)
        {
            if (item != null)
            {
                EquipmentItem equipItem = item.GetComponent<EquipmentItem>();
                if (equipItem != null)
                {
                    equipItem.InitEquipItem(m_SellInfoList[i]);
                }
                Button itemBtn = item.GetComponent<Button>();
                if (itemBtn != null)
                {
                    itemBtn.enabled = false;
                }
            }
        }

		#endregion Public Void Function
	}
}
