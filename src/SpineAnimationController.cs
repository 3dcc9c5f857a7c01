/*
 * Wraps the SkeletonAnimation on the same object. PlayAnimation maps a logical name to a Spine
 * clip, sets looping and records the follow-up. OnComplete, hooked to Spine's Complete event, then
 * raises the move or bounding-box events and plays that follow-up. Until skill names are set,
 * "Cast" and "Attack" play clips of those exact names.
 */
using System;
using UnityEngine;
using Spine.Unity;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Plays a monster's Spine animations by name. "Cast" and "Attack" stand for the animations
    /// of the current skill; "idle" and "Cast" loop, and any other animation returns to idle when
    /// it completes. A "Move" animation raises the move events around it.
    /// </summary>
    public class SpineAnimationController : MonoBehaviour
    {
        public const string IdleAnimation = "idle";
        public const string CastAnimation = "Cast";
        public const string AttackAnimation = "Attack";
        public const string MoveAnimation = "Move";
        public const string DieAnimation = "Die";

        public float CastingAnimationMixDuration = 0.2f;

        public event Action MoveStartEventHandler;
        public event Action MoveEndEventHandler;
        public event Action ResetBoundingBoxHandler;

        private SkeletonAnimation m_SkeletonAnimation;
        private string m_SkillCastAnimation;
        private string m_SkillAttackAnimation;
        private string m_CurrentAnimation;
        private string m_NextAnimation;

        private SkeletonAnimation SkeletonAnimation
        {
            get
            {
                // The component is looked up lazily and subscribed to Complete only in this
                // branch, so the handler is attached exactly once per cached component. A missing
                // component is retried on every access.
                if (m_SkeletonAnimation == null)
                {
                    m_SkeletonAnimation = GetComponent<SkeletonAnimation>();
                    if (m_SkeletonAnimation != null)
                    {
                        m_SkeletonAnimation.state.Complete += OnComplete;
                    }
                }
                return m_SkeletonAnimation;
            }
        }

        public Color SkeletonColor
        {
            get
            {
                var animation = SkeletonAnimation;
                return animation != null ? new Color(animation.skeleton.R, animation.skeleton.G, animation.skeleton.B, animation.skeleton.A) : Color.white;
            }
            set
            {
                var animation = SkeletonAnimation;
                if (animation != null)
                {
                    animation.skeleton.R = value.r;
                    animation.skeleton.G = value.g;
                    animation.skeleton.B = value.b;
                    animation.skeleton.A = value.a;
                }
            }
        }

        public void SetSkillCastAnimation(string animationName)
        {
            m_SkillCastAnimation = animationName;
        }

        public void SetSkillAttackAnimation(string animationName)
        {
            m_SkillAttackAnimation = animationName;
        }

        public void PlayAnimation(string animationName)
        {
            var animation = SkeletonAnimation;
            if (animation == null || string.IsNullOrEmpty(animationName))
            {
                return;
            }

            string spineName = animationName;
            // Only the two logical names are remapped, and only when a skill name is set. For
            // example, with a cast name of "Skill01_Cast", PlayAnimation("Cast") plays
            // "Skill01_Cast", while m_CurrentAnimation still records "Cast".
            if (animationName == CastAnimation && !string.IsNullOrEmpty(m_SkillCastAnimation))
            {
                spineName = m_SkillCastAnimation;
            }
            else if (animationName == AttackAnimation && !string.IsNullOrEmpty(m_SkillAttackAnimation))
            {
                spineName = m_SkillAttackAnimation;
            }

            // MoveStart fires before the clip is switched, so listeners run while the previous
            // animation is still set.
            if (animationName == MoveAnimation && MoveStartEventHandler != null)
            {
                MoveStartEventHandler();
            }

            // Looping is decided by the logical name, not the mapped clip, so a skill's cast clip
            // loops whatever its Spine name is.
            bool loop = animationName == IdleAnimation || animationName == CastAnimation;
            m_CurrentAnimation = animationName;
            // The dead stay on their last frame; everything else that ends goes back to idle.
            m_NextAnimation = (loop || animationName == DieAnimation) ? null : IdleAnimation;
            animation.loop = loop;
            animation.AnimationName = spineName;
        }

        public void ClearAnimationQueue()
        {
            m_NextAnimation = null;
            m_CurrentAnimation = null;
            // Clearing the queued name first stops a pending return to idle from a Complete event
            // that arrives later.
            if (SkeletonAnimation != null)
            {
                SkeletonAnimation.AnimationName = null;
            }
        }

        void OnDestroy()
        {
            // Uses the field, not the property, so destruction never triggers a lookup and only
            // removes a subscription that was actually made.
            if (m_SkeletonAnimation != null)
            {
                m_SkeletonAnimation.state.Complete -= OnComplete;
            }
        }

        /// <summary>
        /// Spine raises Complete at the end of every pass, looping ones included. Idle and Cast
        /// leave m_NextAnimation null, so their passes queue nothing.
        /// </summary>
        void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            if (m_CurrentAnimation == MoveAnimation)
            {
                if (MoveEndEventHandler != null)
                {
                    MoveEndEventHandler();
                }
            }
            else if (m_NextAnimation != null && ResetBoundingBoxHandler != null)
            {
                ResetBoundingBoxHandler();
            }

            if (m_NextAnimation != null)
            {
                // Idle queues nothing further, so the chain stops after one step. A finished Move
                // also returns to idle here, after MoveEnd has fired.
                PlayAnimation(m_NextAnimation);
            }
        }
    }
}
