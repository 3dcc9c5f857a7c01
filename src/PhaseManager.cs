/*
 * Runs the battle's alternation between hero and monster phases through a phase meter on the same
 * GameObject. Each frame Update drains the meter at a per-phase rate and calls ChangePhase once
 * the meter reaches its minimum. A phase change runs as a coroutine: it passes through IdleState,
 * waits for the monsters to enter and for wave setup to finish, then enters the target state. It
 * raises the pre, state-changed and post events along the way. Every start of a change first stops
 * all running coroutines, so only one transition is active at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(PhaseMeterPropertyComponent))]
    [AddComponentMenu("Inverse/GamePlay/PhaseManager")]
    public class PhaseManager : MonoBehaviour
    {
        public enum State
        {
            MonsterPhaseState = 0,
            HeroPhaseState = 1,
            IdleState = 2,
        }

        /// <summary>
        /// Assigned in Awake, so the last PhaseManager to wake is the one reachable here.
        /// </summary>
        public static PhaseManager Instance
        {
            get;
            private set;
        }

        public float HeroPhaseDecreaseAmountPerSecond;
        public float EnemyPhaseDecreaseAmountPerSecond;

        /// <summary>
        /// Multiplies the hero-phase drain. It is reset to 1 on every completed change, and
        /// SetDecreaseRatio ignores values of zero or below.
        /// </summary>
        protected float m_HeroDecreaseRatio;

        /// <summary>
        /// Starts in HeroPhaseState, so Update drains the meter before any explicit change has run.
        /// </summary>
        State m_CurrentState = State.HeroPhaseState;
        State m_NextState = State.IdleState;

        private PhaseMeterPropertyComponent m_PhaseMeterPropertyComponent;

        public bool IsMonsterPhaseState { get { return m_CurrentState == State.MonsterPhaseState; } }
        public bool IsHeroPhaseState { get { return m_CurrentState == State.HeroPhaseState; } }
        public bool IsIdleState { get { return m_CurrentState == State.IdleState; } }
        public State CurrentState { get { return m_CurrentState; } }
        public State NextState { get { return m_NextState; } }

        public float CurrentValue
        {
            get
            {
                return m_PhaseMeterPropertyComponent.Value;
            }
        }

        public bool IsFirstPhaseChange
        {
            get;
            private set;
        }

        public event Action<bool> PreChangePhaseHandler;
        public event Action<bool> PostChangePhaseHandler;
        public event Action<State> StateChangedHandler;

        void Awake()
        {
            Instance = this;
            m_PhaseMeterPropertyComponent = GetComponent<PhaseMeterPropertyComponent>();
            IsFirstPhaseChange = true;
        }

        void Update()
        {
            // The meter freezes while the hero ATB is paused, during the idle transition and while
            // no active monsters remain.
            if (!GamePlaySettings.Instance.IsHeroATBPaused && !Instance.IsIdleState && MonsterTeamComponent.Current.GetActiveMonsterCount() != 0)
            {
                float amount = 0.0f;
                if (Instance.CurrentState == State.HeroPhaseState)
                {
                    amount = this.HeroPhaseDecreaseAmountPerSecond * m_HeroDecreaseRatio;
                }
                else if (Instance.CurrentState == State.MonsterPhaseState)
                {
                    amount = this.EnemyPhaseDecreaseAmountPerSecond;
                }

                // Example: 2 per second with a ratio of 1.5 drains 3 per second, scaled each frame
                // by the phase delta time.
                m_PhaseMeterPropertyComponent.DecreaseValue(amount * GamePlaySettings.Instance.GetPhaseDeltaTime());
            }

            // This check runs even on frames where draining was skipped above.
            if (m_PhaseMeterPropertyComponent.Value <= m_PhaseMeterPropertyComponent.Min)
            {
                this.ChangePhase();
            }
        }

        IEnumerator ChangePhase(State state)
        {
            // Captured before the idle switch, so handlers learn whether the target differs from
            // the phase that was running. Switching to the same phase passes false.
            bool state_changed = m_CurrentState != state;
            WheelSectorsManager.Instance.DisableAllSectorSkills();
            //reset all monsters
            MonsterTeamComponent.Current.StopAllMonsterCurrentSkill();

            HeroTeamComponent.Current.SetAllHeroCurrentSkillPhaseFlag(true);

            if (this.PreChangePhaseHandler != null)
            {
                this.PreChangePhaseHandler(state_changed);
            }

            // IdleState stops Update from draining the meter while the transition waits.
            m_CurrentState = PhaseManager.State.IdleState;
            m_NextState = state;

            if (this.StateChangedHandler != null)
                this.StateChangedHandler(this.m_CurrentState);

            // Monster ATB stays paused from here until wave setup has finished below.
            GamePlaySettings.Instance.IsMonsterATBPaused = true;
            while (!MonsterTeamComponent.Current.IsAllMonsterEnteredScene)
                yield return null;

            ComboManager.Instance.ResetCombo(false);
            // Each new phase starts with the hero drain at its base rate.
            m_HeroDecreaseRatio = 1f;

            m_CurrentState = state;
            m_NextState = State.IdleState;

            if (this.StateChangedHandler != null)
                this.StateChangedHandler(this.m_CurrentState);

            while (GamePlaySettings.Instance.IsSetupWave)
                yield return null;

            GamePlaySettings.Instance.IsMonsterATBPaused = false;

            if (this.PostChangePhaseHandler != null)
            {
                this.PostChangePhaseHandler(state_changed);
            }

            // The flag passed tells the monsters whether the new state is the monster phase.
            MonsterTeamComponent.Current.AllMonsterGetNextSkill(m_CurrentState == State.MonsterPhaseState);

            HeroTeamComponent.Current.SetAllHeroCurrentSkillPhaseFlag(false);

            // Cleared only when a change coroutine runs to the end. A transition stopped part-way
            // leaves it set.
            IsFirstPhaseChange = false;
        }

        public void SwitchStateDirectly(State state)
        {
            // Stopping first cancels any transition in progress, so its later steps never run.
            // Passing IdleState only stops coroutines and starts none.
            base.StopAllCoroutines();
            if (state == State.HeroPhaseState)
            {
                StartCoroutine(this.ChangePhase(State.HeroPhaseState));
            }
            else if (state == State.MonsterPhaseState)
            {
                StartCoroutine(this.ChangePhase(State.MonsterPhaseState));
            }
        }

        public void ChangePhase()
        {
            base.StopAllCoroutines();
            // In IdleState neither branch matches, so the call only stops the running coroutines.
            if (IsMonsterPhaseState)
                StartCoroutine(this.ChangePhase(State.HeroPhaseState));
            else if (IsHeroPhaseState)
                StartCoroutine(this.ChangePhase(State.MonsterPhaseState));
        }

        public void Reset(bool startWithEnemyState)
        {
            // Goes through the static instance rather than through this object.
            PhaseManager.Instance.SwitchStateDirectly((startWithEnemyState == true) ? State.MonsterPhaseState : State.HeroPhaseState);
        }

        public void DecreasePhaseMeter(float amount)
        {
            // Applies the amount as given, with no per-phase rate or delta time.
            this.m_PhaseMeterPropertyComponent.DecreaseValue(amount);
        }

        public void SetDecreaseRatio(float ratio)
        {
            if (ratio > 0.0f)
            {
                m_HeroDecreaseRatio = ratio;
            }
        }
    }
}
