/*
 * PlayMaker action that waits for one of three animation-finished events on an OpenGachaChestPage.
 * It then waits AdditionalWaitingTime more seconds before sending FinishedEvent and finishing.
 * OnEnter subscribes AnimationFinishedHandler to the event chosen by AnimationType. The handler
 * starts the timer and disables page buttons, OnUpdate advances the timer, and OnExit removes the
 * same subscription.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategoryAttribute("UI")]
    [Tooltip("Wait until gacha chest animaiton is finished")]
    public class WaitUntilGachaAnimationFinish : FsmStateAction
    {
        public enum GachaAnimationType
        {
            OpenChest = 0,
            Giveup,
            ShowGiveupChests,
        }

        [RequiredField]
        public GachaAnimationType AnimationType;
        [RequiredField]
        public FsmGameObject GachaInfoObject;
        public FsmFloat AdditionalWaitingTime;
        public FsmEvent FinishedEvent;

        /// <summary>
        /// The page that OnEnter subscribed to, which OnExit then unsubscribes from.
        /// </summary>
        private OpenGachaChestPage m_GachaInfo;
        private bool m_IsCounting = false;
        private float m_Timer = 0f;
        
        public override void OnEnter()
        {
            m_IsCounting = false;
            m_Timer = 0f;
            if (GachaInfoObject != null && GachaInfoObject.Value != null)
            {
                m_GachaInfo = GachaInfoObject.Value.GetComponent<OpenGachaChestPage>();
            }
            if (m_GachaInfo != null)
            {
                // Only the event that matches AnimationType gets the handler. OnExit makes the
                // same choice, so it removes that exact subscription.
                if (AnimationType == GachaAnimationType.OpenChest)
                {
                    m_GachaInfo.HandleOpenChestAnimationFinished += AnimationFinishedHandler;
                }
                else if (AnimationType == GachaAnimationType.Giveup)
                {
                    m_GachaInfo.HandleGiveupAnimationFinished += AnimationFinishedHandler;
                }
                else if (AnimationType == GachaAnimationType.ShowGiveupChests)
                {
                    m_GachaInfo.HandleShowGiveupChestsFinished += AnimationFinishedHandler;
                }
            }
            else
            {
                // When no page is available, FinishedEvent is sent immediately without any
                // waiting.
                ExitState();
            }
        }

        private void AnimationFinishedHandler()
        {
            m_IsCounting = true;
            // Page buttons are disabled as soon as the animation reports it is done, before the
            // extra wait starts.
            UIPageManager.Instance.EnalbePageButtons(false);
        }

        public override void OnUpdate()
        {
            if (m_IsCounting == true)
            {
                m_Timer += Time.deltaTime;
                // For example, AdditionalWaitingTime 1.5 at 60 frames per second exits after about
                // 90 updates. A value of 0 or less exits on the first update after the handler
                // runs.
                if (m_Timer >= AdditionalWaitingTime.Value)
                {
                    ExitState();
                }
            }
        }

        public override void OnExit()
        {
            if (m_GachaInfo != null)
            {
                if (AnimationType == GachaAnimationType.OpenChest)
                {
                    m_GachaInfo.HandleOpenChestAnimationFinished -= AnimationFinishedHandler;
                }
                else if (AnimationType == GachaAnimationType.Giveup)
                {
                    m_GachaInfo.HandleGiveupAnimationFinished -= AnimationFinishedHandler;
                }
                else if (AnimationType == GachaAnimationType.ShowGiveupChests)
                {
                    m_GachaInfo.HandleShowGiveupChestsFinished -= AnimationFinishedHandler;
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
