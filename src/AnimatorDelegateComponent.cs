/*
 * Bridges Animator animation events to game code. A pause event freezes the assigned Animator by
 * setting its speed to zero, then calls the paused delegate. A finish event calls the finished
 * delegate. A sound event plays the clip named by the event's string parameter, using its float
 * parameter as the volume.
 */
using UnityEngine;

using SampleClassLibrary;

namespace GalriVo.Inverse
{
    //******************************************************************
    // 动画代理适配类
    //******************************************************************
    public class AnimatorDelegateComponent : MonoBehaviour
    {
        public delegate void AnimationPausedEventDelegate();
        public delegate void AnimationFinishedEventDelegate();

        [SerializeField]
        protected Animator m_Animator;

        //------------------------------------
        public AnimationPausedEventDelegate AnimationPausedEventHandler;

        //------------------------------------
        public AnimationFinishedEventDelegate AnimationFinishedEventHandler;

        //------------------------------------
        /// <summary>
        /// 监听动画暂停事件
        /// </summary>
        public void OnAnimationPauseEvent()
        {
            if (m_Animator != null)
            {
                // Speed stays at zero after this call. Whoever handles the pause has to set it
                // back for the animation to move again.
                m_Animator.speed = 0;
            }

            if (AnimationPausedEventHandler != null)
            {
                AnimationPausedEventHandler();
            }
        }

        //------------------------------------
        /// <summary>
        /// 监听动画播完事件
        /// </summary>
        public void OnAnimationFinisheEvent()
        {
            if (AnimationFinishedEventHandler != null)
            {
                AnimationFinishedEventHandler();
            }
        }

        //------------------------------------
        public void OnAnimationTriggerSfx(AnimationEvent animationEvent)
        {
            string sfxName = animationEvent.stringParameter;
			float volume = animationEvent.floatParameter;

            // A missing or empty name skips playback, so the float parameter is then ignored.
            if (!string.IsNullOrEmpty(sfxName))
            {
				AudioManager.Instance.PlaySound(sfxName, volume);
            }
        }
    }
}
