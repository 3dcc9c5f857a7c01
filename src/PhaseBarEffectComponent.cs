/*
 * Drives the effects on a circular phase bar. A trail marker travels around the ring following
 * IndicatorImage.fillAmount, and a reminder effect appears once the phase counter runs low. Each
 * frame Update reads the current side (hero or monster) and the counter from PhaseManager, and
 * pause and game-over from GamePlaySettings. Trails are hidden while the game is over, paused, or
 * VictoryPanel is showing. A handler subscribed to PhaseManager's state changes turns the
 * reminders and trails off when the idle state is entered.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/PhaseBarEffectComponent")]
    public class PhaseBarEffectComponent : MonoBehaviour 
    {
        public PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base HeroTrailEffect;
        public PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base MonsterTrailEffect;
        public GameObject HeroReminderEffect;
        public GameObject MonsterReminderEffect;
        public GameObject VictoryPanel;
        public UnityEngine.UI.Image IndicatorImage;

        [SerializeField]
        protected float m_OffsetRadius = 8f;
        private float m_Radius;

        /// <summary>
        /// Reminders switch on when PhaseManager.Instance.CurrentValue is at or below this value.
        /// Only the idle state switches them off again.
        /// </summary>
        private const int m_ReminderThreshold = 15;

        void Start()
        {
            PhaseManager.Instance.StateChangedHandler += OnStateChanged;

            EnableTrailEffect(HeroTrailEffect, false);
            EnableTrailEffect(MonsterTrailEffect, false);

            UnityEngine.RectTransform rectTransform = gameObject.GetComponent<UnityEngine.RectTransform>();
            if( null != rectTransform )
            {
                // The marker's ring radius is half the RectTransform width minus m_OffsetRadius.
                // For example, a width of 200 gives 100 − 8 = 92. Without a RectTransform it stays
                // 0 and the marker sits at the centre.
                m_Radius = rectTransform.rect.width * 0.5f - m_OffsetRadius;
            }
        }

        /// <summary>
        /// Disabling stops emission before the object is deactivated. Enabling only activates the
        /// object and leaves Emit unchanged.
        /// </summary>
        void EnableTrailEffect(PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base effectComponent, bool enable)
        {
            if( null != effectComponent )
            {
                if( !enable )
                {
                    effectComponent.Emit = false;
                }

                effectComponent.gameObject.SetActive(enable);
            }
        }

        void OnStateChanged(PhaseManager.State state)
        {
            if( state == PhaseManager.State.IdleState )
            {
                if ( null != HeroReminderEffect )
                {
                    HeroReminderEffect.SetActive(false);
                }

                if ( null != MonsterReminderEffect )
                {
                    MonsterReminderEffect.SetActive(false);
                }

                EnableTrailEffect(HeroTrailEffect, false);
                EnableTrailEffect(MonsterTrailEffect, false);
            }
        }

        void Update()
        {
            // Hero is checked first, so at most one reminder is switched on per frame.
            if( PhaseManager.Instance.CurrentValue <= m_ReminderThreshold )
            {
                if ( PhaseManager.Instance.IsHeroPhaseState && null != HeroReminderEffect && !HeroReminderEffect.activeSelf )
                {
                    HeroReminderEffect.SetActive(true);
                }
                else if ( PhaseManager.Instance.IsMonsterPhaseState && null != MonsterReminderEffect && !MonsterReminderEffect.activeSelf )
                {
                    MonsterReminderEffect.SetActive(true);
                }
            }

            if ( ( null != VictoryPanel && VictoryPanel.activeInHierarchy ) || GamePlaySettings.Instance.IsGameOver || GamePlaySettings.Instance.IsGamePaused )
            {
                EnableTrailEffect(HeroTrailEffect, false);
                EnableTrailEffect(MonsterTrailEffect, false);
                return;
            }

            PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base indicatorEffect = null;

            if( PhaseManager.Instance.IsHeroPhaseState )
            {
                indicatorEffect = HeroTrailEffect;
            }
            else if ( PhaseManager.Instance.IsMonsterPhaseState )
            {
                indicatorEffect = MonsterTrailEffect;
            }

            if( indicatorEffect != null )
            {
                // A fill of 1 gives angle 0, to the right of centre, and the angle grows
                // counterclockwise as the fill drops. For example, a fill of 0.75 gives 90°, which
                // puts the marker at (0, m_Radius).
                float angle = 360*(1-IndicatorImage.fillAmount)*Mathf.Deg2Rad;
                indicatorEffect.transform.localPosition = new Vector3(Mathf.Cos(angle)*m_Radius, Mathf.Sin(angle)*m_Radius);

                // This runs on every frame for which Emit is still false and the game is not
                // paused.
                if( !indicatorEffect.Emit && !GamePlaySettings.Instance.IsGamePaused)
                {
                    indicatorEffect.gameObject.SetActive(true);
                    indicatorEffect.ClearSystem(true);
                }
            }
        }
    }
}
