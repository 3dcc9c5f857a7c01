/*
 * Counts down a duration in one coroutine that adds GamePlaySettings' gameplay delta each frame,
 * writes the remaining time as [h:]mm:ss and raises OnTriggerHandler when elapsed reaches the
 * duration. Once the shown minutes are zero and the seconds are 30 or fewer, output moves from the
 * general text to the time-up text, warning and animation, and nothing in this class switches it
 * back. If GamePlaySettings reports game over, a redraw stops the routine and the warning instead.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class GameplayTimerComponent : MonoBehaviour
    {
        #region Field Attributes
        [SerializeField]
        private GameObject m_GeneralGameObject;
        [SerializeField]
        private Text m_GeneralTimerText;

        [SerializeField]
        private GameObject m_TimeUpGameObject = null;
        [SerializeField]
        private Animator m_TimeUpAnimator = null;
        [SerializeField]
        private Text m_TimeUpTimerText = null;
        [SerializeField]
        private GameObject m_TimeUpWarningGameObject = null;

        /// <summary>
        /// This is the Text each redraw writes to. It stays null until Start, so setting Duration
        /// before then resets elapsed time without drawing anything.
        /// </summary>
        private Text m_CurrentTextObject = null;

        public delegate void OnTriggerDelegator();
        /// <summary>
        /// Raised after the final redraw of a routine that runs to the end. StopTimer and the
        /// game-over stop skip it.
        /// </summary>
        public event OnTriggerDelegator OnTriggerHandler;
        #endregion

        #region Public Properties
        public float Duration
        {
            get { return m_Duration; }
            set
            {
                // Changing the duration resets the count to zero but neither starts nor stops the
                // routine. A running loop compares against the new value on its next pass.
                m_Duration = value;
                m_ElapsedTime = 0;
                UpdateUI();
            }
        }

        public float ElapsedTime
        {
            get { return m_ElapsedTime; }
        }
        #endregion

        #region Public Members
        public void StartTimer()
        {
            if (null == m_TimerRoutine && gameObject.activeInHierarchy)
            {
                m_TimerRoutine = StartCoroutine(TimerRoutine());
            }
        }

        public void StopTimer()
        {
            if (null != m_TimerRoutine)
            {
                StopCoroutine(m_TimerRoutine);
                m_TimerRoutine = null;
            }
        }

        public void ResetTimer()
        {
            m_ElapsedTime = 0;
            StartTimer();
        }

        public void StopTimerAnimation()
        {
            if (null != m_TimeUpAnimator)
            {
                m_TimeUpAnimator.StopPlayback();
            }

            if (null != m_TimeUpWarningGameObject)
            {
                m_TimeUpWarningGameObject.SetActive(false);
            }
        }
        #endregion

        #region Private Members
        void Start()
        {
            m_CurrentTextObject = m_GeneralTimerText;
        }

        IEnumerator TimerRoutine()
        {
            // Each frame redraws before it advances the time, so the first frame shows the full
            // duration. For example, a duration of 10 with a steady delta of 0.5 leaves the loop
            // after 20 frames.
            while (m_ElapsedTime < m_Duration)
            {
                UpdateUI();
                m_ElapsedTime += GamePlaySettings.Instance.GetGamePlayDeltaTime();
                yield return null;
            }


            UpdateUI();
            if (null != OnTriggerHandler)
            {
                OnTriggerHandler();
            }
            // The handle is cleared only after the handler returns, so a StartTimer call made
            // inside the handler is ignored.
            m_TimerRoutine = null;
        }

        private void UpdateUI()
        {
            if (null != m_CurrentTextObject)
            {
                if (GamePlaySettings.Instance.IsGameOver)
                {
                    StopTimerAnimation();
                    StopTimer();
                }
                else
                {
                    float time = m_ElapsedTime;
                    time = m_Duration - m_ElapsedTime;
                    // The clamp removes overshoot from the last delta: duration 90 and elapsed
                    // 90.3 give -0.3, which is shown as 0.
                    time = Mathf.Clamp(time, 0f, m_Duration);

                    TimeSpan t = TimeSpan.FromSeconds(time);

                    m_TimerStringBuilder.Length = 0;
                    m_TimerStringBuilder.Capacity = 0;

                    // Hours are written only when nonzero and without padding, while minutes and
                    // seconds always take two digits with fractions dropped. So 3725 s shows
                    // 1:02:05 and 65.7 s shows 01:05.
                    if (t.Hours > 0)
                    {
                        m_TimerStringBuilder.AppendFormat("{0}:", t.Hours);
                    }

                    if (t.Minutes > 0)
                    {
                        m_TimerStringBuilder.AppendFormat("{0:00}:", t.Minutes);
                    }
                    else
                    {
                        m_TimerStringBuilder.Append("00:");
                    }

                    if (t.Seconds > 0)
                    {
                        m_TimerStringBuilder.AppendFormat("{0:00}", t.Seconds);
                    }
                    else
                    {
                        m_TimerStringBuilder.Append("00");
                    }

                    // This looks only at the minutes and seconds components, so every redraw with
                    // under 31 s left enters the time-up display again. At 30.9 s, for example,
                    // the seconds component is 30.
                    if (t.Minutes <= 0 && t.Seconds <= 30)
                    {
                        UpdateTimeUpUI();
                    }

                    m_CurrentTextObject.text = m_TimerStringBuilder.ToString();
                }
            }
        }

        private void UpdateTimeUpUI()
        {
            if (null != m_TimeUpGameObject)
            {
                m_TimeUpGameObject.SetActive(true);
            }

            if (null != m_GeneralGameObject)
            {
                m_GeneralGameObject.SetActive(false);
            }

            if (null != m_TimeUpWarningGameObject)
            {
                m_TimeUpWarningGameObject.SetActive(true);
            }

            m_CurrentTextObject = m_TimeUpTimerText;

            if (null != m_TimeUpAnimator)
            {
                AnimatorStateInfo info = m_TimeUpAnimator.GetCurrentAnimatorStateInfo(0);
                // The clip restarts only when it is past one full pass or has not started, so
                // calling this every frame does not reset it mid-play.
                if (info.normalizedTime > 1f || m_TimeUpAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 0f)
                {
                    m_TimeUpAnimator.Play("TimerAniT");
                }
            }
        }
        #endregion

        #region Private Attributes
        private float m_ElapsedTime = 0f;
        private float m_Duration = 0f;

        private StringBuilder m_TimerStringBuilder = new StringBuilder();
        private Coroutine m_TimerRoutine;
        #endregion
    }
}
