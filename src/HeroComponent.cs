using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A hero on a wheel cell, set up from a team member: stats come from the member's class,
    /// level and equipment. It holds the hero's skills: the normal attack, fired by the wheel's
    /// sectors through ComboManager and by conditional attacks, the active skill, fired by a double
    /// click and paid for with skill points, and the leader and equipment skills cast at the start.
    /// </summary>
    public class HeroComponent : CharacterComponent
    {
        public enum TriggerableCommand
        {
            DirectAttack,
        }

        /// <summary>
        /// Name prefix of the wheel's hero cells, followed by the cell index.
        /// </summary>
        public static readonly string Prefix = "HeroCell_";

        /// <summary>
        /// Pause between the attacks of one conditional attack.
        /// </summary>
        private const float m_ConditionalAttackInterval = 0.2f;

        public event Action<CharacterComponent> TriggerActiveSkillHandler;
        public event Action<CharacterComponent> NormalAttackCriticalHandler;

        /// <summary>
        /// Active skills cast in this level.
        /// </summary>
        public int ActiveSkillCounter;
        /// <summary>
        /// The lowest HP this level, in percent of max HP.
        /// </summary>
        public float LowestHPPercentage = 100f;

        private TeamInfo.MemberInfo m_MemberInfo;
        private GameObject m_SkillList;
        private CustomSkillComponent m_NormalAttackSkill;
        private CustomSkillComponent m_ActiveSkill;
        private CustomSkillComponent m_FallbackActiveSkill;
        private CustomSkillComponent m_LeaderSkill;
        private readonly List<CustomSkillComponent> m_EquipmentSkills = new List<CustomSkillComponent>();
        private bool m_IsDeadHandled;

        public TeamInfo.MemberInfo MemberInfo
        {
            get { return m_MemberInfo; }
        }

        public ulong GUID
        {
            get { return m_MemberInfo != null ? m_MemberInfo.GUID : 0; }
        }

        public string Name
        {
            get { return (m_MemberInfo != null && m_MemberInfo.Info != null) ? m_MemberInfo.Info.Name : string.Empty; }
        }

        public override bool IsValid
        {
            get { return m_MemberInfo != null; }
        }

        public float CurrentAbilityPoint
        {
            get { return GetCurrentAbilityPoint(); }
        }

        public HandleHeroCellRotateComponent HandleHeroCellRotateComponentObject
        {
            get { return GetComponentInParent<HandleHeroCellRotateComponent>(); }
        }

        protected override void Awake()
        {
            base.Awake();
            m_IsHero = true;
        }

        /// <summary>
        /// Sets the hero up from a member, with full HP, no skill points and new skills. Null
        /// clears the hero, which then counts as no hero at all.
        /// </summary>
        public void SetupHero(TeamInfo.MemberInfo memberInfo)
        {
            m_MemberInfo = memberInfo;
            ClearSkills();
            if (memberInfo == null)
            {
                return;
            }

            if (m_SkillPointComponent == null)
            {
                HeroClassInfo classInfo = memberInfo.CurrentClassInfo;
                m_SkillPointComponent = SkillPointPropertyFactory.CreateSkillPointPropertyComponent(CachedGameObject, classInfo != null ? classInfo.SkillPointType : 0);
            }
            ResetData();

            m_NormalAttackSkill = CreateSkill(memberInfo.Info != null ? memberInfo.Info.NormalSkillInfo : null, CustomSkillComponent.SkillType.NormalAttackSkill);
            m_ActiveSkill = CreateSkill(memberInfo.ActiveSkillInfo, CustomSkillComponent.SkillType.GeneralSkill);
            m_FallbackActiveSkill = CreateSkill(memberInfo.FallbackActiveSkillInfo, CustomSkillComponent.SkillType.GeneralSkill);
            m_LeaderSkill = CreateSkill(memberInfo.LeaderSkillInfo, CustomSkillComponent.SkillType.LeaderSkill);
            foreach (CustomSkillInfo info in memberInfo.GetAllEquipmentSkillList())
            {
                m_EquipmentSkills.Add(CreateSkill(info, CustomSkillComponent.SkillType.EquipmentSkill));
            }
        }

        /// <summary>
        /// Brings the hero back to the start of the battle: full HP and no skill points. A dead
        /// hero is revived by it.
        /// </summary>
        public void ResetData()
        {
            if (m_MemberInfo == null)
            {
                return;
            }
            m_IsDeadHandled = false;
            int maxHP = GetCurrentMaxHP();
            m_HPComponent.Initialize(maxHP, 0, maxHP);
            if (m_SkillPointComponent != null)
            {
                m_SkillPointComponent.Initialize(0, 0, GetCurrentMaxSkillPoint());
            }
        }

        public void LateSetupSkill()
        {
            foreach (CustomSkillComponent skill in GetCustomSkillArray())
            {
                skill.LateSetupSkill();
            }
        }

        public void CastLeaderSkill()
        {
            CastSkill(m_LeaderSkill);
        }

        public void CastEquipmentSkillList()
        {
            m_EquipmentSkills.ForEach(CastSkill);
        }

        public void SetCurrentSkillPhaseFlag(bool isPhaseSwitching)
        {
            foreach (CustomSkillComponent skill in GetCustomSkillArray())
            {
                skill.PhaseSwitching = isPhaseSwitching;
            }
        }

        /// <summary>
        /// Whether the active skill may be cast now; checkSkillPoint also asks for a full gauge.
        /// </summary>
        public bool CanTriggerActiveSkill(bool checkSkillPoint)
        {
            GamePlaySettings settings = GamePlaySettings.Instance;
            if (IsDead || m_ActiveSkill == null || settings.IsGameOver || !settings.IsTeamSkillEnabled)
            {
                return false;
            }
            if (!settings.CanHeroUseAbilityInMostCondition && (settings.IsGamePaused || settings.IsWaitPlayerFirstInput))
            {
                return false;
            }
            return !checkSkillPoint || (m_SkillPointComponent != null && m_SkillPointComponent.CanCast());
        }

        /// <summary>
        /// Casts the active skill, or its fallback when the skill's condition fails. A player's cast
        /// (isManual) spends the skill points; one made by another skill is free.
        /// </summary>
        public void TriggerActiveSkill(bool isManual)
        {
            if (!CanTriggerActiveSkill(isManual))
            {
                return;
            }
            if (isManual)
            {
                m_SkillPointComponent.Cast();
            }

            CustomSkillComponent skill = m_ActiveSkill;
            if (m_FallbackActiveSkill != null && !skill.CheckTriggerCondition())
            {
                skill = m_FallbackActiveSkill;
            }
            CastSkill(skill);

            ActiveSkillCounter++;
            AnalyticsManager.Instance.OnHeroUseSkill(Name);
            if (TriggerActiveSkillHandler != null)
            {
                TriggerActiveSkillHandler(this);
            }
        }

        public void ShowActiveSkillIndicator(bool isShow)
        {
            if (m_ActiveSkill == null)
            {
                return;
            }
            if (isShow)
            {
                m_ActiveSkill.PrepareCast();
                m_ActiveSkill.ShowIndicator();
            }
            else
            {
                m_ActiveSkill.HideIndicator();
            }
        }

        /// <summary>
        /// The hero's part of a sector attack: a normal attack and the team attack's skill points,
        /// which grow with the number of heroes attacking together.
        /// </summary>
        public void DirectAttack(int mutualAttackCount)
        {
            NormalAttack(false);
            if (m_SkillPointComponent != null)
            {
                m_SkillPointComponent.TeamAttackBonus(mutualAttackCount);
            }
        }

        /// <summary>
        /// Attacks count times after delayTime seconds, e.g. as a counter-attack; each attack may
        /// also charge skill points.
        /// </summary>
        public void TriggerConditionalAttack(int count, bool isAddSkillPoint, float delayTime)
        {
            if (count > 0 && !IsDead)
            {
                StartCoroutine(ConditionalAttackRoutine(count, isAddSkillPoint, delayTime));
            }
        }

        public void HandleNormalAttackCritical()
        {
            if (NormalAttackCriticalHandler != null)
            {
                NormalAttackCriticalHandler(this);
            }
        }

        public override void OnHurt(int amount, bool isCritical, CustomSkillComponent customSkillComponent)
        {
            base.OnHurt(amount, isCritical, customSkillComponent);
            if (amount > 0 && m_SkillPointComponent != null)
            {
                m_SkillPointComponent.BeAttacked(amount);
            }
            LowestHPPercentage = Mathf.Min(LowestHPPercentage, CurrentHPRatio * 100f);

            if (IsDead && !m_IsDeadHandled && IsValid)
            {
                m_IsDeadHandled = true;
                OnDead();
                AnalyticsManager.Instance.OnHeroDead(Name);
            }
        }

        /// <summary>
        /// A hit is critical with the class's rate plus the equipment's, and then deals the
        /// class's plus the equipment's critical damage times.
        /// </summary>
        public override void FillInCasterFormulaParameter(ref Formula.FormulaParameter parameter, out bool isCritical)
        {
            base.FillInCasterFormulaParameter(ref parameter, out isCritical);
            if (m_MemberInfo != null)
            {
                isCritical = UnityEngine.Random.Range(0f, 1f) < m_MemberInfo.CriticalRate + m_MemberInfo.EquippedCriticalRate;
                if (isCritical)
                {
                    parameter.CasterCurrentCriticalDamageTimes = m_MemberInfo.CriticalDamageTimes + m_MemberInfo.EquippedCriticalDamageTimes;
                }
            }
        }

        public override CustomSkillComponent[] GetCustomSkillArray()
        {
            return m_SkillList != null ? m_SkillList.GetComponentsInChildren<CustomSkillComponent>(true) : base.GetCustomSkillArray();
        }

        #region Stats
        protected override int GetBaseMaxHP()
        {
            return m_MemberInfo != null ? m_MemberInfo.HP : 0;
        }

        protected override int GetEquippedMaxHP()
        {
            return m_MemberInfo != null ? m_MemberInfo.EquippedHP : 0;
        }

        protected override float GetBaseAttack()
        {
            return m_MemberInfo != null ? m_MemberInfo.Attack : 0;
        }

        protected override float GetMaxAttack()
        {
            return m_MemberInfo != null ? m_MemberInfo.Attack + m_MemberInfo.EquippedAttack : 0;
        }

        protected override float GetBaseDefense()
        {
            return m_MemberInfo != null ? m_MemberInfo.Defense : 0;
        }

        protected override float GetMaxDefense()
        {
            return m_MemberInfo != null ? m_MemberInfo.Defense + m_MemberInfo.EquippedDefense : 0;
        }

        protected override float GetBaseAbilityPoint()
        {
            return m_MemberInfo != null ? m_MemberInfo.AbilityPoint : 0;
        }

        protected override float GetMaxAbilityPoint()
        {
            return m_MemberInfo != null ? m_MemberInfo.AbilityPoint + m_MemberInfo.EquippedAbilityPoint : 0;
        }

        protected override float GetCurrentAbilityPoint()
        {
            return GetMaxAbilityPoint();
        }

        protected override int GetBaseMaxSkillPoint()
        {
            return m_MemberInfo != null ? m_MemberInfo.MaxSkillPoint : 0;
        }

        protected override int GetEquippedMaxSkillPoint()
        {
            return m_MemberInfo != null ? m_MemberInfo.EquippedSkillPoint : 0;
        }

        protected override float GetMaxHealingTimes()
        {
            return 1f + (m_MemberInfo != null ? m_MemberInfo.EquippedHealingTimes : 0f);
        }
        #endregion

        private void NormalAttack(bool isAddSkillPoint)
        {
            if (IsDead)
            {
                return;
            }
            CastSkill(m_NormalAttackSkill);
            if (isAddSkillPoint && m_SkillPointComponent != null)
            {
                m_SkillPointComponent.Attack();
            }
        }

        private IEnumerator ConditionalAttackRoutine(int count, bool isAddSkillPoint, float delayTime)
        {
            float wait = delayTime;
            for (int i = 0; i < count; ++i)
            {
                while (wait > 0f)
                {
                    yield return null;
                    wait -= GamePlaySettings.Instance.GetSkillDeltaTime();
                }
                NormalAttack(isAddSkillPoint);
                wait = m_ConditionalAttackInterval;
            }
        }

        private static void CastSkill(CustomSkillComponent skill)
        {
            if (skill != null)
            {
                skill.Cast();
            }
        }

        /// <summary>
        /// Each skill lives on its own object under the hero's SkillList.
        /// </summary>
        private CustomSkillComponent CreateSkill(CustomSkillInfo info, CustomSkillComponent.SkillType skillType)
        {
            if (info == null)
            {
                return null;
            }
            if (m_SkillList == null)
            {
                m_SkillList = new GameObject("SkillList");
                m_SkillList.transform.SetParent(CachedTransform, false);
            }
            GameObject skillObject = new GameObject(skillType.ToString());
            skillObject.transform.SetParent(m_SkillList.transform, false);
            CustomSkillComponent skill = skillObject.AddComponent<CustomSkillComponent>();
            skill.SetupSkill(this, info);
            skill.SkillTypeObject = skillType;
            return skill;
        }

        private void ClearSkills()
        {
            if (m_SkillList != null)
            {
                Destroy(m_SkillList);
                m_SkillList = null;
            }
            m_NormalAttackSkill = m_ActiveSkill = m_FallbackActiveSkill = m_LeaderSkill = null;
            m_EquipmentSkills.Clear();
        }
    }
}
