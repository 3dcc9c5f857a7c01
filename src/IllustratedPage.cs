/*
 * Page that lists collection groups in a vertical infinite scroll window and switches between hero
 * groups and equipment groups. InitPageContent plays the entry animation, sets SetItem as the row
 * callback, loads the list and builds a one-button back bar. m_ListType decides which ID list
 * feeds the window and also which list SetItem indexes, so the two always read the same source.
 * Switching lists or returning to the page reloads from the top.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class IllustratedPage : UIPage
    {
        public enum ListType
        {
            Hero,
            Equipment
        }

        [SerializeField]
        private VerticalInfiniteScrollWindow m_ScrollWindow;

        [SerializeField]
        private Transform m_DisplayLight;

        [SerializeField]
        private Transform m_DisplayHeroButton;

        [SerializeField]
        private Transform m_DisplayEuipmentButton;

        /// <summary>
        /// Every fresh page instance starts on the hero list.
        /// </summary>
        private ListType m_ListType = ListType.Hero;

        [SerializeField]
        private Animator m_PageInAnimator;

        [SerializeField]
        private FunctionBar m_FunctionBarTemplate;
        private FunctionBar m_FunctionBarController;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            if (m_PageInAnimator != null)
            {
                this.m_PageInAnimator.Play("StaDiffReadyInfoAniTop");
            }

            // Must be set before UpdateIllustratedList, so that rows the window builds from the
            // new data are filled through SetItem.
            this.m_ScrollWindow.OnItemUpdate = this.SetItem;

            this.UpdateIllustratedList();

            SetFunctionBar();
        }

        private void UpdateIllustratedList()
        {
            if (m_ScrollWindow != null)
            {
                // Scrolls back to the first row before new data is loaded, so a shorter list is
                // not shown at a stale offset.
                this.m_ScrollWindow.GoToItem(0);
                switch (m_ListType)
                {
                    case ListType.Hero:
                        {
                            this.m_ScrollWindow.UpdateData(CollectionSystem.Instance.GetAllHeroCollectionGroups());
                            if (m_DisplayLight != null && m_DisplayHeroButton != null)
                            {
                                // Moves the highlight under the chosen button while keeping its
                                // local layout. As the first sibling, it draws behind the button's
                                // other children.
                                m_DisplayLight.SetParent(m_DisplayHeroButton, false);
                                m_DisplayLight.SetAsFirstSibling();
                            }
                            break;
                        }
                    case ListType.Equipment:
                        {
                            this.m_ScrollWindow.UpdateData(CollectionSystem.Instance.GetAllItemCollectionGroups());
                            if (m_DisplayLight != null && m_DisplayEuipmentButton != null)
                            {
                                m_DisplayLight.SetParent(m_DisplayEuipmentButton, false);
                                m_DisplayLight.SetAsFirstSibling();
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// index is the row's position in the window. The whole ID list is fetched again for each
        /// row, and the group is then looked up by that ID.
        /// </summary>
        private void SetItem(int index, GameObject item)
        {
            switch (m_ListType)
            {
                case ListType.Hero:
                    {
                        item.GetComponent<IllustratedItem>().InitItem(CollectionSystem.Instance.GetCollectionGroupByID(CollectionSystem.Instance.GetAllHeroCollectionGroups()[index]));
                        break;
                    }
                case ListType.Equipment:
                    {
                        item.GetComponent<IllustratedItem>().InitItem(CollectionSystem.Instance.GetCollectionGroupByID(CollectionSystem.Instance.GetAllItemCollectionGroups()[index]));
                        break;
                    }
            }
        }

        /// <summary>
        /// 0 selects Hero and 1 selects Equipment. Any other value matches no switch case, so only
        /// the scroll reset happens and rows are left unfilled.
        /// </summary>
        public void OnDisplayButtonClick(int type)
        {
            m_ListType = (ListType)type;
            UpdateIllustratedList();
        }

        /// <summary>
        /// Reloads the list when the page becomes active again, so claim states reflect any changes
        /// made elsewhere.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();
            UpdateIllustratedList();
        }

        private void SetFunctionBar()
        {
            // Builds a new bar from the template on each call. SetFunctionBar is called only from
            // InitPageContent.
            m_FunctionBarController = UnityEngine.Object.Instantiate<FunctionBar>(m_FunctionBarTemplate);
            if (m_FunctionBarController != null)
            {
                m_FunctionBarController.transform.SetParent(transform, false);
                m_FunctionBarController.transform.localScale = Vector3.one;
                m_FunctionBarController.SetOneButtonLayout();
                m_FunctionBarController.SetButtonByIndex(0, "id_functionbar_back", SpriteManager.FunctionBarBackSprite, SpriteManager.FunctionBarBackGraySprite, OnBackButtonClick);
            }
        }

        private void OnBackButtonClick()
        {
            if (this.m_PageInAnimator != null)
            {
                this.m_PageInAnimator.Play("StaDiffReadyInfoAniDown");
            }

            // Popping waits UIPageSystem.DefaultPopPageDelayTime, which gives the down animation
            // time to play before the page is removed.
            StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
        }

        /// <summary>
        /// This coroutine overload only adds the delay. It then calls the parameterless PopLastPage
        /// inherited from the page base.
        /// </summary>
        IEnumerator PopLastPage(float waitSecond)
        {
            yield return new WaitForSeconds(waitSecond);
            PopLastPage();
        }
    }
}
