/*
 * Drives a phase meter built on FloatPropertyComponent, which Start initializes with 100, 0 and
 * 100. On each PhaseManager change to idle, it enables the enemy-turn or hero-turn gradient by the
 * next state and refills the value to m_MaxValue. DecreaseValue lowers Value between refills.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class PhaseMeterPropertyComponent : FloatPropertyComponent
    {
        [SerializeField]
        private UiEffect.GradientColor EnemyTurnColor;

        [SerializeField]
        private UiEffect.GradientColor HeroTurnColor;

        private static readonly int m_StateSwitchMaxValue = 100;

        public override void Start()
        {
            base.Start();
            Initialize(m_StateSwitchMaxValue, 0.0f, m_StateSwitchMaxValue);
            PhaseManager.Instance.StateChangedHandler += OnStateChanged;
        }

        private void OnStateChanged(PhaseManager.State state)
        {
            if ( state == PhaseManager.State.IdleState)
            {
                // If the next state is neither phase, both gradients keep their earlier enabled
                // state, but the meter still refills.
                if(PhaseManager.State.MonsterPhaseState == PhaseManager.Instance.NextState)
                {
                    EnemyTurnColor.enabled = true;
                    HeroTurnColor.enabled = false;
                }
                else if (PhaseManager.State.HeroPhaseState == PhaseManager.Instance.NextState)
                {
                    EnemyTurnColor.enabled = false;
                    HeroTurnColor.enabled = true;
                }

                ProcessSetValue( m_MaxValue);
            }
        }

        public void DecreaseValue(float amount)
        {
			Value -= amount;
        }
    }
}
