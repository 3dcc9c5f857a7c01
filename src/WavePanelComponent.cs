/*
 * Plays the wave announcement. PlayAnimation activates the wave object and shows either the boss
 * or the general wave effect, based on the LevelComponent's IsBossWave. It restarts the matching
 * panel animation, writes the current and total wave counts into the numerator and denominator
 * texts, then restarts the wave object's own animation. Nothing happens unless both the level
 * component and the wave object are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/WavePanelComponent")]
    public class WavePanelComponent : MonoBehaviour
    {
        #region Field Attributes
        [SerializeField]
        protected LevelComponent m_LevelComponent;

        [SerializeField]
        protected GameObject m_WaveObject = null;

        protected Animator m_Animator = null;

        [SerializeField]
        private Text m_NumeratorText = null;
        [SerializeField]
        private Text m_DenominatorText = null;

        [SerializeField]
        private GameObject m_BossWaveEffect = null;
        [SerializeField]
        private GameObject m_GeneralWaveEffect = null;

        [SerializeField]
        private Animator m_BossAnimator = null;
        [SerializeField]
        private Animator m_GeneralWaveAnimator = null;

        private readonly string m_AnimationName = "UIWavePanelAni";
        private readonly string m_PanelAnimationName = "WavePanelRBAni";
        #endregion
        #region Public Members
        public void Start()
        {
            if (null != m_WaveObject)
            {
                // The animator is fetched in Start, so a PlayAnimation call before Start skips the
                // wave animation but still sets the effects and texts.
                m_Animator = m_WaveObject.GetComponent<Animator>();
            }
        }

        public void PlayAnimation()
        {
            if (null != m_LevelComponent && null != m_WaveObject)
            {
                m_WaveObject.SetActive(true);
                bool isBossWave = m_LevelComponent.IsBossWave;

                if (null != m_BossWaveEffect)
                {
                    m_BossWaveEffect.SetActive(isBossWave);
                }

                if (isBossWave && null != m_BossAnimator)
                {
                    // The boss and general animators play the same state name from time 0, so each
                    // controller needs a WavePanelRBAni state.
                    m_BossAnimator.Play(m_PanelAnimationName, 0, 0.0f);
                }

                if (null != m_GeneralWaveEffect)
                {
                    m_GeneralWaveEffect.SetActive(!isBossWave);
                }

                if (!isBossWave && null != m_GeneralWaveAnimator)
                {
                    m_GeneralWaveAnimator.Play(m_PanelAnimationName, 0, 0.0f);
                }

                if (null != m_NumeratorText)
                {
                    m_NumeratorText.text = m_LevelComponent.CurrentWaveIndex.ToString();
                }

                if (null != m_DenominatorText)
                {
                    m_DenominatorText.text = m_LevelComponent.TotalWaveCount.ToString();
                }

                // This plays last, after the texts are set, on layer 0 from normalized time 0, so
                // a repeated call restarts the animation from the beginning.
                if (null != m_Animator)
                {
                    m_Animator.Play(m_AnimationName, 0, 0.0f);
                }
            }
        }
        #endregion
    }
}
