/*
 * PlayMaker action that waits until the main menu slider shows only the chosen page. OnEnter finds
 * the MainPagesTab and its SendSlideMessage and works out the indices of the neighbouring pages.
 * OnUpdate finishes once the target page is active and each neighbour is either inactive or
 * absent.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategoryAttribute("UI")]
    [Tooltip("Wait until main page switched")]
    public class WaitUntilMainPageSwitched : FsmStateAction
    {
        [RequiredField]
        public TutorialLauncher.MainMenuPages PageIndex;
        public FsmEvent FinishedEvent;

        private SendSlideMessage m_SendSlideMessage;
        private int m_PageIndex;
        private int m_PreviousPageIndex;
        private int m_NextPageIndex;

        public override void OnEnter()
        {
            MainPagesTab tMainPagesTab = GameObject.FindObjectOfType<MainPagesTab>();
            if(tMainPagesTab != null)
            {
                m_SendSlideMessage = tMainPagesTab.MapSlider.GetComponent<SendSlideMessage>();
                m_PageIndex = (int)PageIndex;
                // The neighbours are the enum positions on either side of the target. For the
                // first page, the previous index is -1. For the last page, the next index is set
                // to -1 below. A value of -1 means there is no neighbour to check.
                m_PreviousPageIndex = m_PageIndex - 1;
                m_NextPageIndex = m_PageIndex + 1;
                if(m_NextPageIndex >= Enum.GetNames(typeof(TutorialLauncher.MainMenuPages)).Length)
                {
                    m_NextPageIndex = -1;
                }
                // The action keeps waiting only when a SendSlideMessage was found. Otherwise it
                // sends FinishedEvent immediately.
                if(m_SendSlideMessage != null)
                {
                    return;
                }
            }
            ExitState();
        }

        private void TargetPositionChangeFinishedHandler()
        {
            ExitState();
        }

        public override void OnUpdate()
        {
            // The target page must be active. Each neighbour either has index -1 or its page
            // object must be inactive before the event fires.
            if(m_SendSlideMessage != null && m_SendSlideMessage.PageList[m_PageIndex].activeSelf)
            {
                if (m_PreviousPageIndex < 0 || m_SendSlideMessage.PageList[m_PreviousPageIndex].activeSelf == false)
                {
                    if (m_NextPageIndex < 0 || m_SendSlideMessage.PageList[m_NextPageIndex].activeSelf == false)
                    {
                        ExitState();
                    }
                }
            }
        }

        private void ExitState()
        {
            if (FinishedEvent != null)
            {
                Fsm.Event(FinishedEvent);
            }
            Finish();
        }
    }
}
