/*
 * Recycles a Spine effect when its animation state raises Complete. It uses the SkeletonAnimation
 * on this object or, failing that, on its first active child.
 */
using UnityEngine;
using Spine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/RecyclableSpineComponent")]
    public class RecyclableSpineComponent : RecyclableObjectComponent
    {
        private Spine.Unity.SkeletonAnimation m_Animation;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Animation = GetComponent<Spine.Unity.SkeletonAnimation>();
            if (null == m_Animation)
            {
                m_Animation = GetComponentInChildren<Spine.Unity.SkeletonAnimation>(false);
            }

            if (null == m_Animation)
            {
                Recycle();
            }
            else
            {
                // The skeleton is reinitialized with overwrite on every spawn before the Complete
                // handler is attached.
                m_Animation.Initialize(true);
                m_Animation.state.Complete += OnComplete;
            }
        }

        void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            // Unsubscribing first means only the first completion triggers a recycle. On a looping
            // track that is the end of the first loop.
            m_Animation.state.Complete -= OnComplete;

            Recycle();
        }
    }
}
