/*
 * Shows one owned gacha ticket with its icon and an "x" quantity. A button click reports the gacha
 * ticket item type and the ticket's ID to a single click handler.
 */
using System;
using GalriVo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class GachaTicketItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Text m_Quantity;
        [SerializeField]
        private Button m_ItemButton;

        public event Action<int, int> ItemClickHandler;

        /// <summary>
        /// Clears both the event's subscribers and the button's listeners so a reused item never
        /// reports clicks to an old owner; callers must subscribe after calling this.
        /// </summary>
        public void initItem(GachaTicketInfo info)
        {
            ItemClickHandler = null;
            // The icon comes from the ticket's content entry; when none is found the previous icon
            // remains.
            StoreContent.GachaTicket content = BagSystem.Instance.GetGachaTicketContent(info.ID);
            if (null != content)
            {
                SetIcon(content.imageID);
            }

            SetQuantity(info.Qty);

            if (null != m_ItemButton)
            {
                m_ItemButton.onClick.RemoveAllListeners();
                m_ItemButton.onClick.AddListener(() =>
                {
                    if (null != ItemClickHandler)
                    {
                        ItemClickHandler((int)ItemIndexes.GACHATICKET, info.ID);
                    }
                });
            }
        }

        public void SetIcon(int imageID)
        {
            if (null != m_Icon)
            {
                ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(imageID), m_Icon);
            }
        }

        public void SetQuantity(int quantity)
        {
            if (null != m_Quantity)
            {
                // For example, a quantity of 5 is shown as x5.
                m_Quantity.text = "x" + quantity;
            }
        }
    }
}
