/*
 * Runs one configured skill for a caster. SetupSkill copies the skill data, maps its target code
 * and builds the trigger condition, the cast-type handler and the basic skills; LateSetupSkill
 * then sets up the handler's indicator. In battle, CheckTriggerCondition, PrepareCast,
 * ShowIndicator and Cast go through the cast-type handler. ApplyBasicSkills and RemoveBasicSkills
 * fill formula parameters from the caster, combo, equipment and target and then run a range of
 * basic skills on that target. The buffs, debuffs and registered cast effects the skill spawns are
 * tracked, so InterruptSkill can tear them down on destroy and, when the data asks for it, on a
 * phase switch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class CustomSkillComponent : MonoBehaviour
	{
		/// <summary>
		/// These are flag values, so Both passes a bitwise AND test against either side, which is
		/// how IsTargetHeroSide and IsTargetMonsterSide use them.
		/// </summary>
		[FlagsAttribute]
		public enum TargetType
		{
			None = 0,		// None
			CasterSide = 1,	// Same group as caster
			AnotherSide = 2,// Different group from caster
			Both = CasterSide | AnotherSide,
		}
		public enum SkillType
		{
			GeneralSkill,
			EquipmentSkill,
			LeaderSkill,
			NormalAttackSkill,
			DeathSkill,
			SKILL_TYPE_BUFF_DEBUFF,
		}
		public enum CasterType
		{
			None,
			Hero,
			Monster,
		}

		/// <summary>
		/// Skill data is set by SetupSkill. While it is null, every property below falls back to a
		/// default: 0, null, empty, false, or 1 for PatternTimeScale.
		/// </summary>
		protected CustomSkillInfo m_CustomSkillInfo;

		public CharacterComponent Caster;
		public CasterType CasterTypeObject;
        public TargetType TargetTypeObject = TargetType.AnotherSide;
        public TriggerSkillCondition TriggerCondition;
		public BaseCastTypeComponent CastTypeHandler;
		public SkillType SkillTypeObject;

        /// <summary>
        /// These are the buffs and debuffs this skill created, kept so RemoveAllBuffDebuff can
        /// remove each one when the skill is interrupted.
        /// </summary>
        protected List<BuffDebuffComponent> m_SpawnedBuffDebuff = new List<BuffDebuffComponent>();
        /// <summary>
        /// Effects are added through RegisterCastEffect without duplicates; RemoveAllCastEffect
        /// deinitializes them on interrupt.
        /// </summary>
        protected List<SkillBaseComponent> m_SpawnedCastEffect = new List<SkillBaseComponent>();
		private List<BasicSkillComponent> m_BasicSkillList = new List<BasicSkillComponent>();

        // For indicator
		protected bool m_IsShowingIndicator;
		/// <summary>
		/// Seconds since the indicator was shown, or -1 while it is hidden; for monster casters
		/// Update turns it into a progress fraction.
		/// </summary>
		protected float m_IndicatorTimer = -1f;

        private bool m_PhaseSwitching = false;

		/// <summary>
		/// LateUpdate sets this back to true, so CalculateCastTypeParameter does its work at most
		/// once per frame, on the first call after that.
		/// </summary>
		private bool m_IsCastTypeParameterDirty = true;

		public int ID
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.ID : 0; }
		}

		public string Name
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.LocalizedName : null; }
		}

		public string Description
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.Description : string.Empty; }
		}

		public string IconName
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.IconName : string.Empty; }
		}

		public float ATB
		{
			get { return (m_CustomSkillInfo != null)? m_CustomSkillInfo.ATB : 0f; }
		}

		public float CastingTime
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.CastingTime : 0f; }
		}

		public float AttackTime
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.AttackTime : 0f; }
		}

		public string CastAnimationName
		{
			get { return (m_CustomSkillInfo == null) ? null : m_CustomSkillInfo.CastAnimationName; }
		}

		public bool IsPlayCastAnimation
		{
			get { return (m_CustomSkillInfo != null) && m_CustomSkillInfo.IsPlayCastAnimation; }
		}

		public string AttackAnimationName
		{
			get { return (m_CustomSkillInfo == null) ? null : m_CustomSkillInfo.AttackAnimationName; }
		}

		public bool IsPlayAttackAnimation
		{
			get { return (m_CustomSkillInfo != null) && m_CustomSkillInfo.IsPlayAttackAnimation; }
		}

		public CustomSkillInfo.PatternInfo PatternInfo
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.Pattern : null; }
		}

		public int BasicSkillCount
		{
			get { return (m_BasicSkillList != null) ? m_BasicSkillList.Count : 0; }
		}

		public bool IsPowerful
		{
			get { return (m_CustomSkillInfo != null) && m_CustomSkillInfo.IsPowerful; }
		}

		public float PatternTimeScale
		{
			get { return (m_CustomSkillInfo == null) ? 1f : m_CustomSkillInfo.PatternTimeScale; }
		}

		public string CastTypeCommand
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.CastTypeCommand : string.Empty; }
		}

		public List<string> CastTypeParameterList
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.CastTypeParameterList : null; }
		}

		public string ObjectPrefabName
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.ObjectPrefabName : string.Empty; }
		}

		public string IndicatorPrefabName
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.IndicatorPrefabName : string.Empty; }
		}

		public List<CustomSkillInfo.SkillBehaviorType> SkillBehaviorList
		{
			get { return (m_CustomSkillInfo != null) ? m_CustomSkillInfo.SkillBehaviorList : null; }
		}

        /// <summary>
        /// A death skill can be cast with any caster state, even with no caster; every other skill
        /// type needs a caster that is not dead.
        /// </summary>
        public bool CanCast
		{
			get
			{
				return ((SkillTypeObject == SkillType.DeathSkill) || (Caster != null && Caster.IsDead == false));
			}
		}

		// Use this for initialization
		private void Start()
		{
		}

		// Update is called once per frame
		private void Update()
		{
			// Only for monster skill indicator
			if (CasterTypeObject == CasterType.Monster && m_IsShowingIndicator)
			{
				// Progress is measured against the monster's own CastingTime, not the skill's.
				// With 2 seconds of casting and 0.5 seconds elapsed, the indicator gets 0.25.
				// Casting times at or below 0.001 are skipped, so the division never uses a
				// near-zero duration.
				MonsterComponent attacker = Caster.GetComponent<MonsterComponent>();
				if (attacker != null && attacker.CastingTime > 0.001f)
				{
					m_IndicatorTimer += GamePlaySettings.Instance.GetSkillDeltaTime();
					float progress = m_IndicatorTimer / attacker.CastingTime;
					UpdateIndicator(progress);
				}
			}
		}

		#region const & destroy
		private void OnDestroy()
		{
			// Destroying the component interrupts the handler, removes the tracked buffs and
			// debuffs and deinitializes the registered cast effects.
			InterruptSkill();
		}
		#endregion

		#region For Setup
		// setup skill, including caster info, skill info
		public bool SetupSkill(CharacterComponent caster, CustomSkillInfo skillInfo)
		{
			// The caster is stored even when skillInfo is null and the method returns false. A
			// caster that is neither a hero nor a monster leaves CasterTypeObject unchanged.
			Caster = caster;
            if (Caster != null)
            {
			    if (Caster is HeroComponent)
			    {
				    CasterTypeObject = CasterType.Hero;
			    }
			    else if (Caster is MonsterComponent)
			    {
				    CasterTypeObject = CasterType.Monster;
			    }
			}

			if (skillInfo != null)
			{
				m_CustomSkillInfo = skillInfo;

				// The data's target code maps 0 to Both and 3 to None; other codes are cast
				// directly, so 1 becomes CasterSide and 2 becomes AnotherSide.
				if (m_CustomSkillInfo.TargetType == 0)
				{
					TargetTypeObject = TargetType.Both;
				}
				else if (m_CustomSkillInfo.TargetType == 3)
				{
					TargetTypeObject = TargetType.None;
				}
				else
				{
					TargetTypeObject = (TargetType)m_CustomSkillInfo.TargetType;
				}
				TriggerCondition = TriggerSkillCondition.GetSkillConditionByInfo(m_CustomSkillInfo.TriggerCondition);

				CastTypeHandler = CastTypeFactory.CreateCastType(this);

				// Basic skills are built only when the data has no property list. Factory results
				// that are null are skipped, so the indices ApplyBasicSkills uses count only the
				// skills actually created.
				if (m_CustomSkillInfo.PropertyInfoList == null)
				{
					if (m_CustomSkillInfo.BasicSkillInfoList != null)
					{
						foreach (BasicSkillInfo skillInfoClass in m_CustomSkillInfo.BasicSkillInfoList)
						{
							BasicSkillComponent basicSkillComponent = BasicSkillFactory.CreateBasicSkill(this.gameObject, skillInfoClass);
							if (basicSkillComponent != null)
							{
								m_BasicSkillList.Add(basicSkillComponent);
							}
						}
					}
					else
					{
						Debug.LogError(string.Format("No basic skill...Custom skill id: {0}",m_CustomSkillInfo.ID));
					}
				}

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Call this after SetupSkill, once CastTypeHandler exists. Hero skills are prepared here
		/// straight away; other casters are not prepared here.
		/// </summary>
		public void LateSetupSkill()
		{
			if (CastTypeHandler != null)
            {
                CastTypeHandler.SetupIndicator();

				if (CasterTypeObject == CasterType.Hero)
				{
					CastTypeHandler.PrepareCast();
				}
            }
		}
		#endregion

        #region protected helper functions
        // Validate character
		protected bool ValidateCharacter(CharacterComponent character_component)
		{
			// A null character counts as valid, so casts with no caster or no target still pass
			// ValidateCast.
			if (character_component == null || character_component.IsValid)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		protected bool ValidateCast(CharacterComponent target)
		{
			return (ValidateCharacter(Caster) && ValidateCharacter(target));
		}
		#endregion

        #region basic skill functions
		public void ApplyBasicSkills(CharacterComponent target, int start_index, int end_index, BuffDebuffComponent fromBuff = null)
		{
			if (ValidateCast(target) && m_CustomSkillInfo != null)
			{
				// Only a dead hero target is rejected; null targets, dead monsters and living
				// characters all go on.
				if (target == null || !target.IsHero || !target.IsDead)
				{
					bool isCrt = false;
					Formula.FormulaParameter parameters = new Formula.FormulaParameter();

					// Caster need to be not null because of global skill
					if (Caster != null)
					{
						// The caster fills in its attack values and reports whether this
						// application is a critical hit; that flag is passed to every basic skill
						// below.
						Caster.FillInCasterFormulaParameter(ref parameters, out isCrt);

						// Handle normal attack break condition
						if (isCrt && (SkillTypeObject == SkillType.NormalAttackSkill))
						{
							HeroComponent hero = Caster as HeroComponent;
							if (hero != null)
							{
								hero.HandleNormalAttackCritical();
							}
						}
					}

					// Fill in Combo times
					parameters.ComboTimes = ComboManager.Instance.GetAttackRate(ComboManager.Instance.CurrentComboCount);

					// Fill in equipment value
					parameters.EquipmentValue = m_CustomSkillInfo.EquipmentValue;

					// For monster resist skill(ID = 101004)
					if (target != null)
					{
						target.FillInTargetFormulaParameter(ref parameters);
					}

					// For tutorial level only
					if(TutorialLauncher.IsTutorial(LevelSystem.Instance.LevelID))
					{
						parameters.TutorialFactor = TutorialLauncher.TutorialFactor;
					}
					else
					{
						parameters.TutorialFactor = 1;
					}

					// apply combo effect on parameters
					m_CustomSkillInfo.CalculateBasicSkillParameter(parameters);

					// The range is clamped to the list. With three basic skills, indices -2 to 10
					// run 0 through 2; with none, e_index is -1 and the loop does not run.
					int s_index = Mathf.Max(start_index, 0);
					int e_index = Mathf.Min(end_index, m_BasicSkillList.Count - 1);
					for (int i = s_index; i <= e_index; ++i)
					{
						m_BasicSkillList[i].Apply(this, target, isCrt, fromBuff);
					}

					if (string.IsNullOrEmpty(m_CustomSkillInfo.BasicSkillPrefabName) == false && target != null)
					{
						Transform t = BattleEffectManager.GetEffectRotationTransform(target);
						BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_CustomSkillInfo.BasicSkillPrefabName,
							target.transform.position, true, t);
					}
				}
			}
		}

		/// <summary>
		/// Applies every basic skill. With an empty list the range is 0 to -1, so no basic skill
		/// runs, but the parameters are still filled and the hit effect can still spawn.
		/// </summary>
		public void ApplyBasicSkills(CharacterComponent target, BuffDebuffComponent fromBuff = null)
		{
			ApplyBasicSkills(target, 0, (m_BasicSkillList.Count - 1), fromBuff);
		}

		/// <summary>
		/// Unlike applying, removal skips the dead-hero check and the formula parameters; it clamps
		/// the index range the same way.
		/// </summary>
		public void RemoveBasicSkills(CharacterComponent target, int start_index, int end_index, BuffDebuffComponent fromBuff = null)
		{
			if (ValidateCast(target) && m_CustomSkillInfo != null)
			{
				int s_index = Mathf.Max(start_index, 0);
				int e_index = Mathf.Min(end_index, m_BasicSkillList.Count - 1);
				for (int i = s_index; i <= e_index; ++i)
				{
					m_BasicSkillList[i].Remove(this, target, fromBuff);
				}
			}
		}

		public void RemoveBasicSkills(CharacterComponent target, BuffDebuffComponent fromBuff = null)
		{
			RemoveBasicSkills(target, 0, (m_BasicSkillList.Count - 1), fromBuff);
		}
		#endregion

        #region cast handler

		/// <summary>
		/// Walks up the inheritance chain and returns true if any ancestor's name contains
		/// BaseSkillCastComponent. The type itself is not checked, and reaching a null base type
		/// returns false.
		/// </summary>
		protected bool IsBaseSkillCastComponent(Type systemType)
		{
			if (systemType.BaseType != null)
			{
				if (systemType.BaseType.Name.Contains("BaseSkillCastComponent"))
				{
					return true;
				}
				else
				{
					return IsBaseSkillCastComponent(systemType.BaseType);
				}
			}
			else
			{
				return false;
			}
		}

		public bool CheckTriggerCondition()
		{
			// Without a cast-type handler the skill never triggers; without a condition it always
			// triggers. Cast-type parameters are refreshed before the condition is checked.
			if (CastTypeHandler == null)
			{
				return false;
			}

            if (TriggerCondition != null)
            {
                CalculateCastTypeParameter();
                return TriggerCondition.CheckCondition(Caster);
            }
            else
            {
                return true;
            }
		}
		
		// Calls this function to prepare skill instance.
		public bool PrepareCast()
		{
			if (CastTypeHandler != null)
			{
				return CastTypeHandler.PrepareCast();
			}

			return false;
		}

		public void ShowIndicator()
		{
			if (CastTypeHandler != null)
			{
				// Only for monster skill indicator
				if (CasterTypeObject == CasterType.Monster && CastingTime < 0.001f)
				{
					return;
				}
				m_IsShowingIndicator = true;
				m_IndicatorTimer = 0f;
				CastTypeHandler.ShowIndicator();
			}
		}

		public void HideIndicator()
		{
			if (CastTypeHandler != null)
			{
				// Update stops advancing the timer once the flag is false, and the timer goes back
				// to -1, its hidden value.
				m_IsShowingIndicator = false;
				m_IndicatorTimer = -1f;
				CastTypeHandler.HideIndicator();
			}
		}

		private void UpdateIndicator(float progress)
		{
			if (CastTypeHandler != null)
			{
				CastTypeHandler.UpdateIndicator(progress);
			}
		}

		public void Cast()
		{
			// The cast effect spawns at the caster only when the handler reports a successful cast
			// and a prefab name is set.
			if (CastTypeHandler != null && CastTypeHandler.Cast())
			{
				if (string.IsNullOrEmpty(m_CustomSkillInfo.SkillCastPrefabName)==false && Caster != null)
				{
					Transform t = BattleEffectManager.GetEffectRotationTransform(Caster);
					BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_CustomSkillInfo.SkillCastPrefabName,
                        Caster.transform.position, true, t);
				}
			}
		}
		#endregion

        #region buff & debuff
		public bool IsBuffDebuff()
		{
			return (m_CustomSkillInfo != null) && m_CustomSkillInfo.IsBuffDebuff;
		}

		/// <summary>
		/// Attaches a location buff to any game object. Only the caster is validated, because there
		/// is no character target.
		/// </summary>
		public BuffDebuffComponent ApplyBuffDebuffOnObject(GameObject target, bool destroyGameObject)
        {
            BuffDebuffComponent buffDebuff = null;
            if (target != null && ValidateCast(null))
			{
				buffDebuff = target.AddComponent<LocationBuffDebuffComponent>();
				if (buffDebuff != null)
				{
					buffDebuff.Initialize(this, destroyGameObject);

                    m_SpawnedBuffDebuff.Add(buffDebuff);
				}
			}
			return buffDebuff;
		}

		public BuffDebuffComponent ApplyBuffDebuffOnCharacter(CharacterComponent target, bool destroyGameObject)
        {
            BuffDebuffComponent buffDebuff = null;
            // Dead or invalid targets are skipped. The character builds the buff from the IsBuff
            // flag and the skill type and may return null, in which case nothing is tracked.
            if (target != null && ValidateCast(target) && target.IsDead == false && m_CustomSkillInfo != null)
			{
				buffDebuff = target.ApplyBuffDebuff(m_CustomSkillInfo.IsBuff, SkillTypeObject);
				if (buffDebuff != null)
				{
					buffDebuff.Initialize(this, destroyGameObject);

                    m_SpawnedBuffDebuff.Add(buffDebuff);
				}
			}
			return buffDebuff;
		}

        public bool IsInterruptedWhenCasterDied
		{
			get { return (m_CustomSkillInfo != null) && m_CustomSkillInfo.InterruptWhenCasterDied; }
		}

		public bool IsInterruptedWhenPhaseChanged
		{
			get	{ return (m_CustomSkillInfo != null) && m_CustomSkillInfo.InterruptWhenPhaseChanged; }
		}

		/// <summary>
		/// Setting this to true hides the indicator and interrupts the skill if its data says so;
		/// setting it to false only records the value.
		/// </summary>
		public bool PhaseSwitching
        {
            get { return m_PhaseSwitching; }
            set
            {
                m_PhaseSwitching = value;
                if (value)
                {
                    HideIndicator();
                    if (IsInterruptedWhenPhaseChanged)
                    {
                        InterruptSkill();
                    }
                }
            }
        }

        /// <summary>
        /// True when the skill's own settings call for an interrupt right now, either because the
        /// caster died or because a phase switch is under way.
        /// </summary>
        public bool ShouldInterrupted
        {
            get
            {
                if (IsInterruptedWhenCasterDied && Caster != null && Caster.IsDead)
                {
                    return true;
                }
                if (IsInterruptedWhenPhaseChanged && m_PhaseSwitching)
                {
                    return true;
                }
                return false;
            }
        }

		// Interrupt buff and casting
		public void InterruptSkill()
		{
			// Interrupt skill casting
			if (CastTypeHandler != null)
			{
				CastTypeHandler.Interrupt();
			}

			// Interrupt skill buff
			RemoveAllBuffDebuff();

            // Remove spawned skill effect
            RemoveAllCastEffect();
		}

		/// <summary>
		/// Stops tracking a buff without removing it from its target, so a later interrupt does not
		/// remove it a second time.
		/// </summary>
		public void RemoveBuffDebuff(BuffDebuffComponent buff)
		{
			m_SpawnedBuffDebuff.Remove(buff);
		}

		private void RemoveAllBuffDebuff()
		{
			// Null entries are skipped. The list is cleared afterwards, so each tracked buff is
			// removed only once per interrupt.
			for (int i = 0; i < m_SpawnedBuffDebuff.Count; ++i)
			{
				if (m_SpawnedBuffDebuff[i] != null)
				{
					m_SpawnedBuffDebuff[i].Remove();
				}
			}
			m_SpawnedBuffDebuff.Clear();
		}
        #endregion

		#region Cast effect
		public void RegisterCastEffect(SkillBaseComponent obj)
		{
			if (!m_SpawnedCastEffect.Contains(obj))
			{
				m_SpawnedCastEffect.Add(obj);
			}
		}

		public void UnregisterCastEffect(SkillBaseComponent obj)
		{
			if (m_SpawnedCastEffect.Contains(obj))
			{
				m_SpawnedCastEffect.Remove(obj);
			}
		}

		/// <summary>
		/// True when the skill reaches heroes: a hero caster aiming at its own side, or a monster
		/// caster aiming at the other side. A monster caster with Both is true here and also in
		/// IsTargetMonsterSide.
		/// </summary>
		public bool IsTargetHeroSide
		{
			get
			{
				return (((TargetTypeObject & TargetType.CasterSide) != 0 && CasterTypeObject == CasterType.Hero) ||
					// For monster type skill
					((TargetTypeObject & TargetType.AnotherSide) != 0 && CasterTypeObject == CasterType.Monster));
			}
		}

		public bool IsTargetMonsterSide
		{
			get
			{
				return (((TargetTypeObject & TargetType.CasterSide) != 0 && CasterTypeObject == CasterType.Monster)  ||
					// For hero type skill
					((TargetTypeObject & TargetType.AnotherSide) != 0 && CasterTypeObject == CasterType.Hero));
			}
		}

		/// <summary>
		/// Resolves a game object to a character. Hero cells are checked first when heroes can be
		/// targeted, then monsters; an object that matches neither allowed side gives null.
		/// </summary>
		public CharacterComponent GetTarget(GameObject target)
		{
			if (target != null)
			{
				if (IsTargetHeroSide)
				{
					HeroCellComponent heroCell = target.GetComponent<HeroCellComponent>();
					if (heroCell != null)
					{
						return heroCell.HeroComponent;
					}
				}
				if (IsTargetMonsterSide)
				{
					MonsterComponent monster = target.GetComponent<MonsterComponent>();
					if (monster != null)
					{
						return monster;
					}
				}
			}
			return null;
		}

		private void RemoveAllCastEffect()
		{
			// Walks from the end so the loop stays valid if DeInit unregisters the effect from
			// this list.
			for (int i = m_SpawnedCastEffect.Count - 1; i >= 0; --i)
			{
                m_SpawnedCastEffect[i].DeInit();
			}
		}
		#endregion

        #region for buff & debuff data
		/// <summary>
		/// Requires SetupSkill to have set the skill data. A sub-condition is attached only when
		/// the start condition was built and the sub-condition type is above 0.
		/// </summary>
		public StartBuffDebuffCondition CreateStartBuffDebuffCondition(BuffDebuffComponent owner)
		{
			if (m_CustomSkillInfo.IsBuffDebuff)
			{
				StartBuffDebuffCondition condition = StartBuffDebuffCondition.GetSkillConditionByInfo(m_CustomSkillInfo.StartBuffDebuffCondition,
					owner);
				if (condition != null && m_CustomSkillInfo.StartBuffDebuffCondition.SubCondition != null &&
					m_CustomSkillInfo.StartBuffDebuffCondition.SubCondition.SkillConditionType > 0)
				{
					condition.SetSubSkillConditionByInfo(m_CustomSkillInfo.StartBuffDebuffCondition.SubCondition, owner);
				}
				return condition;
			}

			return null;
		}

		public EndBuffDebuffCondition CreateEndBuffDebuffCondition(BuffDebuffComponent owner)
		{
			if (m_CustomSkillInfo.IsBuffDebuff)
			{
				return EndBuffDebuffCondition.GetSkillConditionByInfo(m_CustomSkillInfo.EndBuffDebuffCondition,
					owner);
			}

			return null;
		}

		/// <summary>
		/// The dirty flag is cleared here and set again in LateUpdate. Unlike ApplyBasicSkills,
		/// this uses no target and no tutorial factor, and it ignores the critical result.
		/// </summary>
		public void CalculateCastTypeParameter()
		{
			if (ValidateCast(null) && m_CustomSkillInfo != null && m_IsCastTypeParameterDirty)
			{
				bool isCrt = false;
				Formula.FormulaParameter parameters = new Formula.FormulaParameter();

				if (Caster != null)
				{
					Caster.FillInCasterFormulaParameter(ref parameters, out isCrt);
				}

				// Fill in Combo times
				parameters.ComboTimes = ComboManager.Instance.GetAttackRate(ComboManager.Instance.CurrentComboCount);

				// Fill in equipment value
				parameters.EquipmentValue = m_CustomSkillInfo.EquipmentValue;

				// apply combo effect on parameters
				m_CustomSkillInfo.CalculateCastTypeParameter(parameters);
				m_IsCastTypeParameterDirty = false;
			}
		}
		#endregion

		private void LateUpdate()
		{
			m_IsCastTypeParameterDirty = true;
		}
	}
}
