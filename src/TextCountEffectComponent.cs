/*
 * Animates a counter label in steps. Each increase of Count queues the difference, and one
 * coroutine shows the queued steps in turn, replaying GamePlayTAni and waiting its length between
 * steps, then snaps the label to the final Count. Decreases only change the stored count and reach
 * the screen at the end of a run or through InitCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/TextCountEffectComponent")]
    public class TextCountEffectComponent : MonoBehaviour
    {
        public Text Text;

        private int m_Count;
        private int m_CurrentCount;
        private Queue<int> m_AnimationQueue;
        private Coroutine m_Coroutine;

        private readonly int m_AnimationHash = Animator.StringToHash("GamePlayTAni");

        public int Count
        {
            get { return m_Count; }
            set
            {
                // Example: starting from 10, setting 13 and then 15 queues 3 and 2, so the label
                // shows 13 and then 15.
                int l_DeltaCount = value - m_Count;
                m_Count = value;
                if (0 < l_DeltaCount)
                {
                    m_AnimationQueue.Enqueue(l_DeltaCount);
                    if (null == m_Coroutine && null != TextAnimator && null != Text)
                    {
                        m_Coroutine = StartCoroutine(AnimateCount());
                    }
                }
            }
        }

        private Animator TextAnimator = null;

        void Awake()
        {
            m_AnimationQueue = new Queue<int>();
            TextAnimator = GetComponent<Animator>();
        }

        void Start()
        {
        }

        public void InitCount(int newCount)
        {
            if (null != Text)
            {
                m_CurrentCount = m_Count = newCount;
                Text.text = m_CurrentCount.ToString();
            }
        }

        public IEnumerator AnimateCount()
        {
            // The wait uses the length of the state that is current when the run starts, so every
            // step in that run waits the same time.
            float duration = TextAnimator.GetCurrentAnimatorStateInfo(0).length;
            
            while (m_AnimationQueue.Count > 0)
            {
                m_CurrentCount += (m_AnimationQueue.Dequeue());
                Text.text = m_CurrentCount.ToString();
                TextAnimator.Play(m_AnimationHash, -1, 0f);
                yield return new WaitForSeconds(duration);
            }

            m_CurrentCount = m_Count;
            Text.text = m_CurrentCount.ToString();
            m_Coroutine = null;
        }
    }
}
