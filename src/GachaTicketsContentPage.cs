/*
 * Page wrapper for the gacha ticket list: it initialises its content view after the base page
 * setup and closes itself through the back button.
 */
using System.Collections;
using GalriVo.UI;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class GachaTicketsContentPage : UIPage
    {
        [SerializeField]
        private GachaTicketsContentView m_GachaTicketsContentView;
        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if (null != m_GachaTicketsContentView)
            {
                m_GachaTicketsContentView.Init();
            }
        }

        public void OnBackButtonClick()
        {
            // Pops the top page, returning to whichever page pushed the ticket list.
            PopLastPage();
        }
    }
}
