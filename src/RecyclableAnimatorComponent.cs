/*
 * Returns an Animator-driven effect to the pool once its current animation has played through.
 * OnInitialize, called by the pool on each spawn, caches the first active Animator on this object
 * or its children. It then starts a coroutine that checks every frame until layer 0's current
 * state reaches normalizedTime 1, and then recycles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/RecyclableAnimatorComponent")]
    public class RecyclableAnimatorComponent : RecyclableObjectComponent
    {
        protected Animator m_Animator;
        protected string m_ControllerName;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Animator = GetComponentInChildren<Animator>(false);

            if (m_Animator != null && m_Animator.runtimeAnimatorController != null)
            {
                m_ControllerName = m_Animator.runtimeAnimatorController.name; 
            }
            StartCoroutine(WaitForTerminate());
        }

        /// <summary>
        /// Counts as finished at once when there is no Animator or controller, so such an object is
        /// recycled straight away on spawn.
        /// </summary>
        bool IsFinished()
        {
            if( null != m_Animator && !string.IsNullOrEmpty(m_ControllerName) )
            {
                // A looping state's normalizedTime keeps rising past 1, so it also ends the wait
                // after one cycle.
                if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                {
                    return false;
                }
            }

            return true;
        }

        IEnumerator WaitForTerminate()
        {
            while (!IsFinished())
            {
                yield return null;
            }

            Recycle();
        }
    }
}
