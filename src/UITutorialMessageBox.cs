/*
 * PlayMaker action that shows a tutorial OK box and keeps its state active until the player
 * accepts it. OnEnter clears the flags. OnUpdate waits one frame and until every page system is
 * idle, then either fills an open TutorialOKPage or asks UIUtility to show one. Separately, once
 * the page exists, it draws the optional highlight mask and either moves the frame over
 * OffsetDuration or makes the box ready at once. After that, OnPageOK sends YesEvent, records
 * analytics, and Quit clears the mask, passes the FSM to the page and finishes.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategory("UI")]
    [Tooltip("Display Tutorial UI MessageBox")]
    public class UITutorialMessageBox : FsmStateAction
    {
        public FsmString MessageTitle;
        public FsmString MessageText;
        public FsmBool IsDisplayMascot;
        public FsmBool IsDisplayMask;
        /// <summary>
        /// Only MESSAGE_BOX_TYPE_OK has a case in OnUpdate, so any other type creates no box.
        /// </summary>
        public MessageBoxComponent.MessageBoxType BoxType = MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK;
        public FsmVector2 MessageBoxPosition;
        public FsmVector2 MascotPosition;
        public FsmVector2 MascotScale;
        public FsmEvent YesEvent;
        public FsmEvent NoEvent;

        /// <summary>
        /// The frame moves by MessageBoxOffset over OffsetDuration seconds. A duration of 0 or less
        /// skips the move.
        /// </summary>
        public FsmVector2 MessageBoxOffset;
        public FsmFloat OffsetDuration;

        public FsmBool IsHighlight;
        public float MaskBaseAlpha;
        public FsmVector2 HighlightCenter;
        public FsmVector2 HighlightRadius;

        public FsmBool ActiveBlockRaycast;
        public FsmGameObject BlockRaycastObject;

        private bool IsMessgeBoxCreated = false;
        private TutorialOKPage m_OKPage = null;

        private bool m_WaitOneFrame = false;
        private bool m_IsInteractable = false;

        private bool m_IsAnimationFinishedRegisted = false;

        public override void Reset()
        {
            MaskBaseAlpha = 0.5f;
            MascotScale = Vector2.one;
        }

        /// <summary>
        /// All four flags are cleared here because the same action instance runs again each time
        /// its state is entered.
        /// </summary>
        public override void OnEnter()
        {
            m_WaitOneFrame = false;
            IsMessgeBoxCreated = false;
            m_IsInteractable = false;
            m_IsAnimationFinishedRegisted = false;
        }

        public override void OnUpdate()
        {
            // Creation waits until m_WaitOneFrame is true and UIPageManager reports every page
            // system idle. On the entering frame nothing is created, so the earliest creation is
            // on the second update.
            if (IsMessgeBoxCreated == false && m_WaitOneFrame == true &&
                UIPageManager.Instance.IsAllPageSystemIdle())
            {
                switch (BoxType)
                {
                    case MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK:
                        {
                            // An open TutorialOKPage is reused by changing its content. Otherwise
                            // ShowTutorialOKPage opens one, and its return value decides whether
                            // creation counts as done.
                            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
                            if (m_OKPage != null)
                            {
                                m_OKPage.ChangePageContent(MessageText.Value, OnPageOK, 
                                    IsDisplayMascot.Value, MessageBoxPosition.Value,
                                    MascotPosition.Value, MascotScale.Value, IsDisplayMask.Value);
                                IsMessgeBoxCreated = true;
                            }
                            else
                            {
                                IsMessgeBoxCreated = UIUtility.ShowTutorialOKPage(MessageTitle.Value,
                                    MessageText.Value, OnPageOK, IsDisplayMascot.Value,
                                    MessageBoxPosition.Value, MascotPosition.Value, MascotScale.Value,
                                    IsDisplayMask.Value);
                            }
                        }
                        break;
                }
            }

            if (m_IsAnimationFinishedRegisted == false)
            {
                // With OffsetDuration 0.5, the frame slides by MessageBoxOffset over half a
                // second, and interaction waits for the callback. With 0, the handler runs
                // directly in this update. Either branch retries each update until GetPage finds
                // the page.
                if (OffsetDuration.Value > 0f)
                {
                    m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
                    if (m_OKPage != null)
                    {
                        m_IsAnimationFinishedRegisted = true;
                        ShowHighlight();
                        m_OKPage.MoveTutorialFrame(MessageBoxOffset.Value, OffsetDuration.Value, AnimationFinishedHandler);
                    }
                }
                else
                {
                    m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
                    if (m_OKPage != null)
                    {
                        m_IsAnimationFinishedRegisted = true;
                        ShowHighlight();
                        AnimationFinishedHandler();
                    }
                }
            }

            m_WaitOneFrame = true;
        }

        private void ShowHighlight()
        {
            // The mask is set up only when highlighting is on and the page has an active
            // CustomMask child. It is given the centre and first radius from the fields, and the
            // second radius is set to zero.
            if (IsHighlight.Value && m_OKPage != null)
            {
                CustomMask tCustomMask = m_OKPage.GetComponentInChildren<CustomMask>(false);
                if (tCustomMask != null)
                {
                    tCustomMask.enabled = true;
                    tCustomMask.Type = CustomMask.MaskType.Free;
                    tCustomMask.AutoCalculateRadius = false;
                    tCustomMask.BaseAlpha = MaskBaseAlpha;
                    tCustomMask.Center01 = HighlightCenter.Value;
                    tCustomMask.Radius01 = HighlightRadius.Value;
                    tCustomMask.Radius02 = Vector2.zero;
                    tCustomMask.AlwaysUpdate = true;
                    tCustomMask.Render();
                }
            }
        }

        private void AnimationFinishedHandler()
        {
            m_IsInteractable = true;

            EnableBlockRayCast(false);
        }

        private void OnPageOK()
        {
            // Accepts that arrive before AnimationFinishedHandler has run are dropped, and the box
            // stays open.
            if (m_IsInteractable == false)
                return;

            if (ActiveBlockRaycast != null && ActiveBlockRaycast.Value == true)
            {
                EnableBlockRayCast(true);
            }

            if (YesEvent != null)
            {
                Fsm.Event(YesEvent);
            }

            // The message text also serves as the name passed to GetTutorialTypeByName for the
            // Accept analytics event.
            if (!MessageText.IsNone)
            {
                AnalyticsManager.SendTutorialSelectionEvent(UITutorialAnalytics.GetTutorialTypeByName(MessageText.Value), "Accept");
            }

            Quit();
        }

        private void OnPageNO()
        {
            if (m_IsInteractable == false)
                return;

            if (ActiveBlockRaycast != null && ActiveBlockRaycast.Value == true)
            {
                EnableBlockRayCast(true);
            }

            if (NoEvent != null)
            {
                Fsm.Event(NoEvent);
            }

            if (!MessageText.IsNone)
            {
                AnalyticsManager.SendTutorialSelectionEvent(UITutorialAnalytics.GetTutorialTypeByName(MessageText.Value), "Skip");
            }

            Quit();
        }

        private void EnableBlockRayCast(bool enable)
        {
            if (BlockRaycastObject != null && BlockRaycastObject.Value != null)
            {
                BlockRaycastObject.Value.SetActive(enable);
            }
        }

        private void Quit()
        {
            // Quit looks up the page again instead of using m_OKPage. It clears and disables the
            // mask, then calls CheckAction with this FSM before finishing.
            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_OKPage != null)
            {
                CustomMask tCustomMask = m_OKPage.GetComponentInChildren<CustomMask>(false);
                if (tCustomMask != null)
                {
                    tCustomMask.Radius01 = Vector2.zero;
                    tCustomMask.enabled = false;
                }
                m_OKPage.CheckAction(this.Fsm);
            }
            
            Finish();
        }
    }
}
