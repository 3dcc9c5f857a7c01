/*
 * Info page that reads a store item ID from its first page content element, looks the item up in
 * ContentManager and passes its item list and showDetail flag to the content view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class StoreItemInfoPage : UIPage
    {
        [SerializeField]
        private StoreItemsContentView m_StoreItemsContentManager;

        private StoreContent.StoreItem m_StoreItem;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            if(pageContent != null && pageContent.Count > 0)
            {
                // Cast to int to match the StoreItemID that StoreItem's info button pushes; with
                // no content m_StoreItem is left as it was.
                m_StoreItem = ContentManager.Instance.GetStoreItem((int)pageContent[0]);
            }
            InitStoreLayout();
        }

        public void OnBackButtonClick()
        {
            PopLastPage();
        }

        private void InitStoreLayout()
        {
            if (m_StoreItemsContentManager != null && m_StoreItem != null)
            {
                m_StoreItemsContentManager.Init(m_StoreItem.items, m_StoreItem.showDetail);
            }
        }
    }
}
