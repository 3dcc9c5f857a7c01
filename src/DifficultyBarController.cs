/*
 * Drives a difficulty slider. InitDifficultyBar shows one number object per available level, sets
 * the slider range to 1..level and sizes the bar's width to match. ChangeLevel reads the slider,
 * truncates the value to an int, switches particle effects by band and raises
 * OnValueChangeHandler. The pointer handlers shrink the knob image while it is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace GalriVo.Inverse
{
    public class DifficultyBarController : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {
        [SerializeField]
        private RectTransform m_NumberTarget;

        [SerializeField]
        private Image LevelPoint;

        [SerializeField]
        private Slider SliderBar;

        [SerializeField]
        private List<GameObject> m_DifficultyNumber = new List<GameObject>();

        [SerializeField]
        private ParticleSystem m_LowParticle;

        [SerializeField]
        private ParticleSystem m_MiddleParticle;

        [SerializeField]
        private ParticleSystem m_HighParticle;

        /// <summary>
        /// Holds the last value read from the slider. It keeps its old value if no slider is
        /// assigned.
        /// </summary>
        private float Difficulty = 1.0f;

        /// <summary>
        /// Receives the truncated slider value each time ChangeLevel runs.
        /// </summary>
        public event Action<int> OnValueChangeHandler;

        public void InitDifficultyBar(int level)
        {
            for (int i=0;i<m_DifficultyNumber.Count;i++)
            {
                if (CommonUtility.CheckListItemValid(m_DifficultyNumber, i))
                {
                    // Number objects at index level and above are hidden. For example, with level
                    // 3 only indexes 0 to 2 stay visible.
                    m_DifficultyNumber[i].SetActive(i < level);
                }
            }

            if (SliderBar != null)
            {
                SliderBar.maxValue = level;
                SliderBar.value = 1;
            }

            if (m_NumberTarget != null)
            {
                var rectTransform = gameObject.GetComponent<RectTransform>();
                // Width allows 50 units per level, 15 between neighbours, plus 62. For level 3
                // that is 150 + 30 + 62 = 242. The bar's own RectTransform is resized.
                rectTransform.sizeDelta = new Vector2(50 * level + 15 *(level - 1) +62 , rectTransform.sizeDelta.y);
            }
        }

        public void ChangeLevel()
        {
            if (SliderBar != null)
            {
                // The float value is cast to int below, so a value such as 4.7 becomes 4.
                Difficulty = SliderBar.value;
            }

            SetParticle((int)Difficulty);
            if (OnValueChangeHandler != null)
            {
                OnValueChangeHandler((int)Difficulty);
            }
        }

        public void PlayChangeValueSound()
        {
            AudioManager.Instance.PlaySoundByID(1054, 1.0f, false, false, null);
        }
        public void SetParticle(int level)
        {
            // If any of the three particle systems is missing, nothing is played or stopped.
            if (m_LowParticle == null || m_MiddleParticle == null || m_HighParticle == null)
                return;

            // Bands: 3–4 low, 5–6 middle, 7–9 high. Levels 1–2 and anything above 9 stop all
            // three.
            if (level>2 && level <= 4)
            {
                m_LowParticle.Play(true);
                m_MiddleParticle.Stop(true);
                m_HighParticle.Stop(true);
            }
            else if(level > 4 && level<= 6)
            {
                m_LowParticle.Stop(true);
                m_MiddleParticle.Play(true);
                m_HighParticle.Stop(true);
            }
            else if(level >6 && level<=9)
            {
                m_LowParticle.Stop(true);
                m_MiddleParticle.Stop(true);
                m_HighParticle.Play(true);
            }
            else
            {
                m_LowParticle.Stop(true);
                m_MiddleParticle.Stop(true);
                m_HighParticle.Stop(true);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (LevelPoint != null)
            {
                // Shrinks the knob to 90% while pressed. OnPointerUp restores full size.
                LevelPoint.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (LevelPoint != null)
            {
                LevelPoint.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
