/*
 * Builds a monster's skills as CustomSkillComponents and picks which one the monster uses next.
 * SetupSkill creates or reuses a "SkillList" holder object, adds a skill component for the default
 * skill and for each normal, special and death skill info on the MonsterComponent, and
 * LateSetupSkill then finishes each one and moves the holder to the monster. GetNextSkill chooses
 * CurrentSkillComponent for each turn: a chain of special skills when skill points allow,
 * otherwise the next normal skill in turn, or the default skill outside the monster phase. The
 * timing and animation properties are derived from the current skill, and UpdateCurrentSkill sends
 * its icon, ATB effect and animation names to the other components. SetupSkill has to run before
 * GetNextSkill, since no skill is chosen while the holder does not exist.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// monster skill pool
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/MonsterSkillPoolComponent")]
    public class MonsterSkillPoolComponent: MonoBehaviour
	{
		/// <summary>
		/// Show monster skill icon component
        /// </summary>
        [SerializeField]
		private ShowMonsterSkillIconComponent m_ShowMonsterSkillIconComponent = null;
		/// <summary>
		/// Control Monster atb property component
        /// </summary>
        [SerializeField]
        private ATBPropertyComponent m_ATBPropertyComponent = null;

        /// <summary>
        /// Set by GetNextSkill or SetCurrentSkillByIndex; while it is null, every timing property
        /// returns 0 and no skill is cast.
        /// </summary>
        public CustomSkillComponent CurrentSkillComponent = null;

        /// <summary>
            /// if it had get skill in enemy state
            /// </summary>
        public bool HasGetSkillInThisEnemyPhase = false;

		/// <summary>
		/// Holder object that carries every CustomSkillComponent built by SetupSkill; it is created
		/// once by Init and destroyed in OnDestroy.
		/// </summary>
		private GameObject m_SkillList = null;
        /// <summary>
        /// True while a chain of special skills is under way, so that GetNextSkill moves on to the
        /// next special skill without checking or spending skill points again.
        /// </summary>
        private bool m_IsCastingSpecialSkill = false;

        /// <summary>
			/// pattern attack animation time	
            /// </summary>
        protected const float m_PatternAttackAnimationDuration = 0.45f;

        /// <summary>
            /// attack animation time
            /// </summary>
        protected const float m_AttackAnimaitonDuration = 0.3f;

        /// <summary>
        /// Position of the next normal skill to use; it wraps back to 0 after the last one.
        /// </summary>
        private int m_CurrentNormalSkillIndex = 0;
        /// <summary>
        /// Position of the next special skill in the current chain; it is reset to 0 whenever a
        /// normal or default skill is chosen.
        /// </summary>
        private int m_CurrentSpecialSkillIndex = 0;
        private MonsterComponent m_MonsterComponent = null;
        /// <summary>
        /// Used outside the monster phase and as the fallback whenever no other skill could be
        /// chosen.
        /// </summary>
        private CustomSkillComponent m_DefaultSkillComponent = null;
        private List<CustomSkillComponent> m_NormalSkillComponentList = new List<CustomSkillComponent>();
        private List<CustomSkillComponent> m_SpecialSkillComponentList = new List<CustomSkillComponent>();
        private List<CustomSkillComponent> m_DeathSkillComponentList = new List<CustomSkillComponent>();
        /// <summary>
        /// Fetched in Init together with m_MonsterComponent; GetNextSkill calls CanCast and Cast on
        /// it.
        /// </summary>
        private SkillPointPropertyComponent m_SkillPointComponent = null;

        public float CurrentATB
        {
            get
            {
                if(null != CurrentSkillComponent)
                {
                    // A skill with pattern data has its ATB scaled by PatternTimeScale and clamped
                    // so that it is never negative.
                    if(CurrentSkillComponent.PatternInfo != null && CurrentSkillComponent.PatternInfo.PatternDataList.Count > 0)
                    {
                        return Mathf.Max(0.0f, CurrentSkillComponent.ATB * CurrentSkillComponent.PatternTimeScale);
                    }
                    else
                    {
                        return CurrentSkillComponent.ATB;
                    }
                }
                return 0.0f;
            }
        }

        public float CurrentCastingTime
        {
            get
            {
                if(null != CurrentSkillComponent)
                {
                    if(CurrentSkillComponent.PatternInfo != null && CurrentSkillComponent.PatternInfo.PatternDataList.Count > 0)
                    {
                        // Pattern skills scale the casting time, subtract the pattern attack
                        // animation time and keep at least 0.5: CastingTime 2 at scale 0.5 gives
                        // 1.0 - 0.45 = 0.55, while CastingTime 1 at scale 0.5 gives 0.05, which is
                        // raised to 0.5.
                        return Mathf.Max(0.5f, CurrentSkillComponent.CastingTime * CurrentSkillComponent.PatternTimeScale - m_PatternAttackAnimationDuration);
                    }
                    else
                    {
                        // Without a pattern there is no clamp, so a CastingTime of 0.2 gives -0.1;
                        // that negative value makes the casting and attack animation properties
                        // return false.
                        return CurrentSkillComponent.CastingTime - m_AttackAnimaitonDuration;
                    }
                }
                return 0.0f;
            }
        }

        public float CurrentAttackTime
        {
            get
            {
                if(null != CurrentSkillComponent)
                {
                    if(CurrentSkillComponent.PatternInfo != null && CurrentSkillComponent.PatternInfo.PatternDataList.Count > 0)
                    {
                        // Pattern skills scale the attack time and keep at least 0.5; skills
                        // without a pattern return AttackTime as it is.
                        return Mathf.Max(0.5f, CurrentSkillComponent.AttackTime * CurrentSkillComponent.PatternTimeScale);
                    }
                    else
                    {
                        return CurrentSkillComponent.AttackTime;
                    }
                }
                return 0.0f;
            }
        }
        public float AttackAnimaitonDuration
        {
            get
            {
                if(null != CurrentSkillComponent)
                {
                    if(CurrentSkillComponent.PatternInfo != null && CurrentSkillComponent.PatternInfo.PatternDataList.Count > 0)
                    {
                        return m_AttackAnimaitonDuration;
                    }
                    else
                    {
                        // When a skill without a pattern has a casting time shorter than the 0.3
                        // attack animation, the whole casting time is used instead, so a
                        // CastingTime of 0.2 gives 0.2 rather than 0.3.
                        if(CurrentCastingTime < 0.0f)
                        {
                            return CurrentSkillComponent.CastingTime;
                        }
                    }
                }
                return m_AttackAnimaitonDuration;
            }
        }
        public bool IsPlayIdleAnimation
        {
            get
            {
                // The idle animation plays only while the current skill has ATB left; with no
                // current skill, ATB is 0 and no idle animation plays.
                return CurrentATB > 0.0f;
            }
        }
        public bool IsPlayCastingAnimation
        {
            get
            {
                // Needs a current skill, a casting time that is not negative and the skill's own
                // cast animation flag; the attack animation property below uses the same casting
                // time test.
                return null != CurrentSkillComponent && CurrentCastingTime >= 0.0f && CurrentSkillComponent.IsPlayCastAnimation;
            }
        }
        public bool IsPlayAttackAnimation
        {
            get
            {
                return null != CurrentSkillComponent && CurrentCastingTime >= 0.0f && CurrentSkillComponent.IsPlayAttackAnimation;
            }
        }
        public float RandomStartTime
        {
            get
            {
                return 0.0f;
            }
        }
        public void TriggerCurrentSkill()
        {
            if(null != CurrentSkillComponent)
            {
                CurrentSkillComponent.Cast();
            }
        }
        public bool PrepareSkillCast()
        {
            // Returns false when there is no current skill; otherwise it returns the skill's own
            // PrepareCast result.
            return CurrentSkillComponent != null && CurrentSkillComponent.PrepareCast();
        }

        public void ShowSkillIndicator()
        {
            // The indicator appears only after the monster's casting animation mix time;
            // InterruptSkills stops this coroutine if the indicator is still waiting.
            StartCoroutine(ShowIndicator());
        }
        public void InterruptSkills()
        {
            // Stops every coroutine on this component, which cancels any skill indicator still
            // waiting to appear.
            StopAllCoroutines();
        }
        protected System.Collections.IEnumerator ShowIndicator()
        {
            if(CurrentSkillComponent != null && m_MonsterComponent != null)
            {
                // The skill is captured before the wait, so the indicator belongs to the skill
                // that was current when the coroutine started, even if GetNextSkill picks another
                // one during the wait.
                var current_skill_component = CurrentSkillComponent;
                yield return new WaitForSeconds(m_MonsterComponent.CastingAnimationMixDuration);
                // Unity's null check on a component is also true for one destroyed during the
                // wait, so a skill removed in the meantime shows no indicator.
                if(current_skill_component != null)
                {
                    current_skill_component.ShowIndicator();
                }
            }
        }
        public bool IsShowCastEffect
        {
            get
            {
                return false;
            }
        }	
        void Start ()
        {
        }

        void OnDestroy()
        {
            if(null != m_SkillList)
            {
                // The lists are emptied and the skill objects under the holder destroyed before
                // the holder itself is destroyed.
                ClearSkillList();
                 GameObject.Destroy(m_SkillList);
            }
        }

        private void Init()
        {
            // Each setup starts with no current skill and no special chain under way; the holder
            // object is created only on the first call and reused after that.
            CurrentSkillComponent = null;
            m_IsCastingSpecialSkill = false;
            if(m_SkillList == null)
            {
                m_SkillList = new GameObject("SkillList");
                if(m_SkillList != null)
                {
                        // The holder is placed under the battle manager's monster skill list with
                        // worldPositionStays set to false; LateSetupSkill later moves it to the
                        // monster's position.
                        m_SkillList.transform.SetParent(BattleEffectManager.Instance.GetMonsterSkillList(), false);
                }
            }
            if(null == m_MonsterComponent)
            {
                // The MonsterComponent is looked up on this same object only once, and the skill
                // point component is taken from that MonsterComponent.
                m_MonsterComponent = gameObject.GetComponent<MonsterComponent>();
                m_SkillPointComponent = m_MonsterComponent.GetComponent<SkillPointPropertyComponent>();
            }
        }
        private void ClearSkillList()
        {
            // The lists are emptied before they are rebuilt, so a repeated SetupSkill does not
            // keep entries from an earlier setup.
            m_NormalSkillComponentList.Clear();
            m_SpecialSkillComponentList.Clear();
            m_DeathSkillComponentList.Clear();
            if(null != m_SkillList)
            {
                foreach(Transform skillTransform in m_SkillList.transform)
                {
                    GameObject.Destroy(skillTransform.gameObject);
                }
            }
        }
        public bool SetupSkill()
        {
            Init();
            ClearSkillList();
            if(null != m_SkillList && null != m_MonsterComponent)
            {
                if(m_MonsterComponent.DefaultSkillInfo != null)
                {
                    // Each skill becomes its own CustomSkillComponent on the shared holder object
                    // instead of a child object of its own.
                    m_DefaultSkillComponent = m_SkillList.AddComponent<CustomSkillComponent>();
                    if(null != m_DefaultSkillComponent)
                    {
                        m_DefaultSkillComponent.SetupSkill(m_MonsterComponent, m_MonsterComponent.DefaultSkillInfo);
                    }
                }
                if(m_MonsterComponent.NormalSkillInfoList != null)
                {
                    for(int i = 0; i < m_MonsterComponent.NormalSkillInfoList.Count; ++i)
                    {
                        var skillComponent = m_SkillList.AddComponent<CustomSkillComponent>();
                        if(null != skillComponent)
                        {
                            skillComponent.SetupSkill(m_MonsterComponent, m_MonsterComponent.NormalSkillInfoList[i]);
                            m_NormalSkillComponentList.Add(skillComponent);
                        }
                    }
                }
                if(m_MonsterComponent.SpecialSkillInfoList != null)
                {
                    for(int i = 0; i < m_MonsterComponent.SpecialSkillInfoList.Count; ++i)
                    {
                        var special_skill_component = m_SkillList.AddComponent<CustomSkillComponent>();
                        if(null != special_skill_component)
                        {
                            special_skill_component.SetupSkill(m_MonsterComponent, m_MonsterComponent.SpecialSkillInfoList[i]);
                            m_SpecialSkillComponentList.Add(special_skill_component);
                        }
                    }
                }
                if(m_MonsterComponent.DeathSkillInfoList != null)
                {
                    for(int i = 0; i < m_MonsterComponent.DeathSkillInfoList.Count; ++i)
                    {
                        var skillComponent = m_SkillList.AddComponent<CustomSkillComponent>();
                        if(null != skillComponent)
                        {
                            skillComponent.SetupSkill(m_MonsterComponent, m_MonsterComponent.DeathSkillInfoList[i]);
                            // Death skills are marked as DeathSkill after their setup; the
                            // default, normal and special skills keep the type that SetupSkill
                            // gives them.
                            skillComponent.SkillTypeObject = CustomSkillComponent.SkillType.DeathSkill;
                            m_DeathSkillComponentList.Add(skillComponent);
                        }
                    }
                }
            }
            return CurrentSkillComponent != null;
        }
        /// <summary>
        /// Runs after SetupSkill, calling LateSetupSkill on every skill built there: the default
        /// skill first, then the normal, special and death skills.
        /// </summary>
        public void LateSetupSkill()
        {
            if(m_DefaultSkillComponent != null)
            {
                m_DefaultSkillComponent.LateSetupSkill();
            }
            if(m_NormalSkillComponentList != null)
            {
                for(int i = 0; i < m_NormalSkillComponentList.Count; ++i)
                {
                    m_NormalSkillComponentList[i].LateSetupSkill();
                }
            }
            if(m_SpecialSkillComponentList != null)
            {
                for(int i = 0; i < m_SpecialSkillComponentList.Count; ++i)
                {
                    m_SpecialSkillComponentList[i].LateSetupSkill();
                }
            }
            if(m_DeathSkillComponentList != null)
            {
                for(int i = 0; i < m_DeathSkillComponentList.Count; ++i)
                {
                    m_DeathSkillComponentList[i].LateSetupSkill();
                }
            }

            if(m_SkillList != null && m_MonsterComponent != null)
            {
                // Moves the holder to the monster's position once every skill has finished its
                // late setup.
                m_SkillList.transform.position = m_MonsterComponent.transform.position;
            }
        }

        public void GetNextSkill()
        {
            // The current skill is cleared first, so it stays null if the holder was never created
            // by SetupSkill.
            CurrentSkillComponent = null;
            if(null != m_SkillList)
            {
                if(null == m_MonsterComponent)
                {
                    m_MonsterComponent = gameObject.GetComponent<MonsterComponent>();
                }
                // Choosing by phase needs a default skill and at least one normal skill; otherwise
                // this step is skipped and the fallback below uses the default skill.
                if(null != m_MonsterComponent && null != m_DefaultSkillComponent && m_NormalSkillComponentList.Count > 0)
                {
                    if(PhaseManager.Instance.IsMonsterPhaseState)
                    {
                        // A special skill is used when a chain is already under way, or when skill
                        // points allow a cast and no skill has been taken yet in this enemy phase,
                        // and only while the index is still inside the list. With two special
                        // skills, the first call spends points and takes index 0, the second
                        // continues the chain with index 1, and the third finds index 2 out of
                        // range, takes a normal skill and resets the chain.
                        if((m_IsCastingSpecialSkill || (m_SkillPointComponent.CanCast() && !HasGetSkillInThisEnemyPhase))
                            && m_SpecialSkillComponentList != null && m_SpecialSkillComponentList.Count > 0 && m_CurrentSpecialSkillIndex < m_SpecialSkillComponentList.Count)
                        {
                            if(!m_IsCastingSpecialSkill)
                            {
                                // Skill points are spent only at the start of a chain, not for
                                // each special skill in it.
                                m_SkillPointComponent.Cast();
                            }
                            CurrentSkillComponent = m_SpecialSkillComponentList[m_CurrentSpecialSkillIndex];
                            UpdateCurrentSpecialSkillIndex();
                        }
                        else
                        {
                            CurrentSkillComponent = m_NormalSkillComponentList[m_CurrentNormalSkillIndex];
                            UpdateCurrentNormalSkillIndex();
                            // Taking a normal skill ends any special chain, so the next chain
                            // starts again from the first special skill.
                            ResetSpecialSkillData();
                        }
                    }
                    else
                    {
                        CurrentSkillComponent = m_DefaultSkillComponent;
                        ResetSpecialSkillData();
                    }
                }
                if(CurrentSkillComponent == null && m_DefaultSkillComponent != null)
                {
                    CurrentSkillComponent = m_DefaultSkillComponent;
                    ResetSpecialSkillData();
                }
                UpdateCurrentSkill();
            }
            // Set even when no skill was chosen; this class never sets it back to false, so that
            // is left to whatever code reads it.
            HasGetSkillInThisEnemyPhase = true;
        }
        private void UpdateCurrentSpecialSkillIndex()
        {
            m_IsCastingSpecialSkill = true;
            m_CurrentSpecialSkillIndex++;
        }
        private void ResetSpecialSkillData()
        {
            m_CurrentSpecialSkillIndex = 0;
            m_IsCastingSpecialSkill = false;
        }
        private void UpdateCurrentNormalSkillIndex()
        {
            m_CurrentNormalSkillIndex++;
            if(m_NormalSkillComponentList != null && m_CurrentNormalSkillIndex >= m_NormalSkillComponentList.Count)
            {
                m_CurrentNormalSkillIndex = 0;
            }
        }
        /// <summary>
        /// Returns the position of the current skill in the normal list; a null current skill or a
        /// default, special or death skill also gives 0, which looks the same as the first normal
        /// skill.
        /// </summary>
        public int GetCurrentSkillIndex()
        {
            if(CurrentSkillComponent != null)
            {
                for(int i = 0; i < m_NormalSkillComponentList.Count; ++i)
                {
                    if(CurrentSkillComponent == m_NormalSkillComponentList[i])
                    {
                        return i;
                    }
                }
            }
            return 0;
        }
        public void SetCurrentSkillByIndex(int index)
        {
            // An index outside the normal list leaves the current skill unchanged, but the icon,
            // effect and animations are still refreshed below.
            if(m_SkillList != null && index >= 0 && index < m_NormalSkillComponentList.Count)
            {
                CurrentSkillComponent = m_NormalSkillComponentList[index];
            }
            UpdateCurrentSkill();
        }
        /// <summary>
        /// Sends the current skill's icon name, its IsPowerful flag and its cast and attack
        /// animation names to the components that display them; nothing is sent while no skill is
        /// current.
        /// </summary>
        public void UpdateCurrentSkill()
        {
            if(null != CurrentSkillComponent)
            {
                if(m_ShowMonsterSkillIconComponent != null)
                {
                    m_ShowMonsterSkillIconComponent.UpdateSkillIcon(CurrentSkillComponent.IconName);
                }
                if(m_ATBPropertyComponent != null)
                {
                    m_ATBPropertyComponent.SetEffect(CurrentSkillComponent.IsPowerful);
                }
                if(m_MonsterComponent != null)
                {
                    m_MonsterComponent.SetSkillCastAnimation(CurrentSkillComponent.CastAnimationName);
                    m_MonsterComponent.SetSkillAttackAnimation(CurrentSkillComponent.AttackAnimationName);
                }
            }
        }
        /// <summary>
        /// Each death skill is prepared and then cast right away, whatever PrepareCast returns.
        /// </summary>
        public void CastDeadthSkillList()
        {
            for(int i = 0; i < m_DeathSkillComponentList.Count; ++i)
            {
                if(m_DeathSkillComponentList[i] != null)
                {
                    m_DeathSkillComponentList[i].PrepareCast();
                    m_DeathSkillComponentList[i].Cast();
                }
            }
        }
        public Transform GetSkillListObject()
        {
            // Returns null until SetupSkill has created the holder object.
            return (m_SkillList == null) ? null : m_SkillList.transform;
        }
    }
}
