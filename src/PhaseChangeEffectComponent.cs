/*
 * Shows the monster-phase or hero-phase entry effect when PhaseManager moves to its idle state,
 * choosing by the next state it reports. A new state change cancels any pending effect coroutine.
 * The new coroutine waits until the current monster team reports every monster ready to enter
 * before it does anything.
 */
using System.Collections;
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/PhaseChangeEffectComponent")]
    public class PhaseChangeEffectComponent : MonoBehaviour
    {
        public GameObject EnterMonsterPhaseEffect;
        public GameObject EnterHeroPhaseEffect;

        void Start()
        {
            PhaseManager.Instance.StateChangedHandler += OnStateChanged;
        }

        private void OnStateChanged(PhaseManager.State state)
        {
            StopAllCoroutines();

            StartCoroutine(PlayPhaseChangeEffect(state));
        }

        IEnumerator PlayPhaseChangeEffect(PhaseManager.State state)
        {
            while (!MonsterTeamComponent.Current.IsAllMonsterReadyForEnter)
            {
                yield return null;
            }

            if (state == PhaseManager.State.IdleState)
            {
                if (null != EnterMonsterPhaseEffect)
                {
                    // Turning the object off and then on means an effect already showing is
                    // switched off and on again rather than left as it was.
                    EnterMonsterPhaseEffect.SetActive(false);
                    EnterMonsterPhaseEffect.SetActive(PhaseManager.State.MonsterPhaseState == PhaseManager.Instance.NextState);
                }

                if (null != EnterHeroPhaseEffect)
                {
                    EnterHeroPhaseEffect.SetActive(false);
                    EnterHeroPhaseEffect.SetActive(PhaseManager.State.HeroPhaseState == PhaseManager.Instance.NextState);
                }
            }
        }
    }
}
