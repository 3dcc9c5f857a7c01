/*
 * Holds a combat character's live state on top of the HPPropertyComponent fetched in Awake: HP and
 * skill-point access, damage and healing, buff/debuff tracking, attached objects and time spent
 * inside indicators. The stat getters return defaults here and subclasses override them. Current
 * values add the buff/debuff data fields, which ApplyBuffDebuffDataFields rebuilds from every
 * CharacterBuffDebuffComponent on the object. Update advances a timer for each indicator the
 * character is inside, and GetIndicatorInfo turns those timers into the count and duration written
 * into target formula parameters. OnDead strips buffs, debuffs, immunity and shields, and stops
 * buff/debuff skills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    //-------------------------------------------------
    // Character角色状态组件基类
    //-------------------------------------------------
    [RequireComponent(typeof(HPPropertyComponent))]
    public class CharacterComponent: MonoBehaviour
    {
        //------------------------------------
        public class InIndicatorInfo
        {
            /// <summary>
            /// Seconds spent inside one indicator. EnterIndicator sets this back to zero when the
            /// same indicator is entered again.
            /// </summary>
            public float Timer;

            //------------------------------------
            public InIndicatorInfo()
            {
                Timer = 0.0f;
            }

            //------------------------------------
            public void Reset()
            {
                Timer = 0.0f;
            }

            //------------------------------------
            public void Update()
            {
                // The timer advances by the buff/debuff delta time from GamePlaySettings, not by
                // the raw frame time, so indicator time follows whatever that setting reports each
                // frame.
                Timer += GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
            }
        }

        //------------------------------------
        public bool IsClone;
        [SerializeField]
        protected Image m_BuffIcon;
        [SerializeField]
        protected Image m_DebuffIcon;


        //------------------------------------
        protected HPPropertyComponent m_HPComponent;
        protected SkillPointPropertyComponent m_SkillPointComponent;

        //---------------------------------------------
        protected Dictionary<IndicatorComponent, InIndicatorInfo> m_InIndicatorMap = new Dictionary<IndicatorComponent, InIndicatorInfo>();

        //---------------------------------------------
        protected List<BuffDebuffComponent> m_BuffList;
        protected List<BuffDebuffComponent> m_DebuffList;

        /// <summary>
        /// Each field holds the summed modifier from all buffs and debuffs on the object.
        /// ApplyBuffDebuffDataFields rebuilds it from zero, and the GetCurrent getters add it on
        /// top of the unbuffed stat.
        /// </summary>
        protected MaxHPDataField m_BuffDebuffMaxHP = new MaxHPDataField(0);
        protected AttackDataField m_BuffDebuffAttack = new AttackDataField(0);
        protected DefenseDataField m_BuffDebuffDefense = new DefenseDataField(0);
        protected MaxSkillPointDataField m_BuffDebuffMaxSkillPoint = new MaxSkillPointDataField(0);
        protected HealingTimesDataField m_BuffDebuffHealingTimes = new HealingTimesDataField(0.0f); // 治疗效率
        protected DamageDownRatioDataField m_BuffDebuffDamageDownRatio = new DamageDownRatioDataField(0.0f); // 免伤率

        //---------------------------------------------
        protected bool m_IsHero;
        public virtual bool IsValid
        {
            get { return false; }
        }

        private GameObject m_CachedGameObject;
        public GameObject CachedGameObject
        {
            get
            {
                // The gameObject and transform lookups are cached on first use; a component's
                // GameObject and Transform do not change during its lifetime.
                if (null == m_CachedGameObject)
                {
                    m_CachedGameObject = gameObject;
                }
                return m_CachedGameObject;
            }
        }

        private Transform m_CachedTransform;
        public Transform CachedTransform
        {
            get
            {
                if (null == m_CachedTransform)
                {
                    m_CachedTransform = transform;
                }
                return m_CachedTransform;
            }
        }

        /// <summary>
        /// BaseHP is the subclass base value alone. MaxHP adds equipment and is at least 1, but it
        /// leaves buffs out; only GetCurrentMaxHP includes them.
        /// </summary>
        public int BaseHP
        {
            get { return GetBaseMaxHP(); }
        }

        public int MaxHP
        {
            get { return GetMaxHP(); }
        }

        public int CurrentHP
        {
            // Unlike the skill-point members, this reads the HP component without a null check and
            // relies on the lookup done in Awake.
            get { return m_HPComponent.Value; }
            set { m_HPComponent.Value = value; }
        }

        public float CurrentHPRatio
        {
            get { return m_HPComponent != null ? m_HPComponent.HPRatio : 0.0f; }
        }

        public int CurrentSkillPoint
        {
            // Skill points are optional. With no component, the getters read 0 and the setter does
            // nothing.
            get { return m_SkillPointComponent != null ? m_SkillPointComponent.Value : 0; }
            set
            {
                if (m_SkillPointComponent != null)
                {
                    m_SkillPointComponent.Value = value;
                }
            }
        }

        public float CurrentSkillPointRatio
        {
            get { return m_SkillPointComponent != null ? m_SkillPointComponent.Ratio : 0.0f; }
        }
        
        public float CurrentAttack
        {
            get { return GetCurrentAttack(); }
        }

        public float CurrentDefense
        {
            get { return GetCurrentDefense(); }
        }

        //----------------------------------------
        public bool IsHero
        {
            get { return m_IsHero; }
        }

        //----------------------------------------
        public bool IsDead
        {
            // HP at or below zero counts as dead, so damage that drives HP negative still reads as
            // dead.
            get { return m_HPComponent.Value <= 0; }
        }

        public int BuffCount
        {
            // Counts buffs only, not debuffs. It reads 0 until Start has created the list.
            get { return m_BuffList == null? 0 : m_BuffList.Count; }
        }

        #region Cached Data Fields
        protected int? m_CachedBaseMaxHP = null;
        protected int? m_CachedMaxHP = null;
        protected float? m_CachedBaseAttack = null;
        protected float? m_CachedMaxAttack = null;
        protected float? m_CachedBaseDefense = null;
        protected float? m_CachedMaxDefense = null;
        protected float? m_CachedBaseAbilityPoint = null;
        protected float? m_CachedMaxAbilityPoint = null;
        protected int? m_CachedBaseMaxSkillPoint = null;
        #endregion

        //---------------------------------------------
        //  Public Interface
        //------------------------------------
        protected virtual void Awake()
        {
            // Subclasses that override Awake must call base.Awake. Otherwise m_HPComponent stays
            // null, and CurrentHP, IsDead, OnHurt-based logic and the formula fillers cannot read
            // HP.
            m_HPComponent = CachedGameObject.GetComponent<HPPropertyComponent>();
        }

        //------------------------------------
        protected virtual void Start()
        {
            // The lists exist only from Start onward. Before that, ApplyBuffDebuff still adds the
            // component but records it in neither list.
            m_BuffList = new List<BuffDebuffComponent>();
            m_DebuffList = new List<BuffDebuffComponent>();
        }

        //------------------------------------
        protected virtual void Update()
        {
            // Every tracked indicator advances, including inactive ones. GetIndicatorInfo filters
            // by activity only when it reads the timers.
            foreach (InIndicatorInfo info in m_InIndicatorMap.Values)
            {
                info.Update();
            }
        }

        public BuffDebuffComponent ApplyBuffDebuff(bool isBuff, CustomSkillComponent.SkillType skillType)
        {
            // A new CharacterBuffDebuffComponent is added whatever the skill type. It is put in
            // the buff or debuff list only for SKILL_TYPE_BUFF_DEBUFF. TraverseBuffDebuffDataField
            // scans the object's components, not these lists, so it still reads untracked
            // components.
            BuffDebuffComponent buffDebuffComponent = gameObject.AddComponent<CharacterBuffDebuffComponent>();

            if ((buffDebuffComponent != null) && (skillType == CustomSkillComponent.SkillType.SKILL_TYPE_BUFF_DEBUFF))
            {
                if (isBuff)
                {
                    if (m_BuffList != null)
                    {
                        m_BuffList.Add(buffDebuffComponent);
                    }
                }
                else
                {
                    if (m_DebuffList != null)
                    {
                        m_DebuffList.Add(buffDebuffComponent);
                    }
                }
            }

            return buffDebuffComponent;
        }

        //------------------------------------
        public virtual void OnHurt(int amount, bool isCritical, CustomSkillComponent customSkillComponent)
        {
            // Clones take no HP change. Otherwise the amount is subtracted as given: HP 50 hit for
            // 70 writes -20 to the HP component, and IsDead then reads true.
            if (IsClone)
            {
                return;
            }

            if (null != m_HPComponent)
            {
                m_HPComponent.Value -= amount;
            }
        }

        //------------------------------------
        public virtual void OnHeal(int amount, bool isCritical, CustomSkillComponent customSkillComponent)
        {
            // Clones are skipped. Otherwise the amount is added to the current HP through the HP
            // component's setter.
            if (IsClone)
            {
                return;
            }

            if (null != m_HPComponent)
            {
                m_HPComponent.Value += amount;
            }
        }

        //------------------------------------
        public virtual void OnShieldUpdated(int amount, bool isCritical, CustomSkillComponent customSkillComponent)
        {
        }

        //------------------------------------
        /// <summary>
        /// 获得与Caster/TargetModel和大小形状一样的可添加效果的GameObject
        /// </summary>
        /// <returns></returns>
        public virtual Transform GetEffectGroupTransform()
        {
            // By default, effects attach to the character's own root. Subclasses with a separate
            // model can return another transform.
            return gameObject.transform;
        }

        public virtual Transform GetEffectRotationGroupTransform()
        {
            return gameObject.transform;
        }

        //------------------------------------
        public void OnDead()
        {
            // Teardown order: each tracked buff and debuff is told to Remove, then its list is
            // cleared. Next the immunity component is destroyed, which Unity performs at the end
            // of the frame. Then shields are dropped, and buff/debuff-type skills hide their
            // indicators and are interrupted if flagged.
            int i;

            // Remove all buffs and debuffs
            if (m_BuffList != null)
            {
                for (i = 0; i < m_BuffList.Count; ++i)
                {
                    m_BuffList[i].Remove();
                }
                m_BuffList.Clear();
            }

            if (m_DebuffList != null)
            {
                for (i = 0; i < m_DebuffList.Count; ++i)
                {
                    m_DebuffList[i].Remove();
                }
                m_DebuffList.Clear();
            }

            ImmunePropertyComponent immunePropertyComponent = GetComponent<ImmunePropertyComponent>();
            if (immunePropertyComponent != null)
            {
                Destroy(immunePropertyComponent);
            }

            ShieldPropertyComponent shieldPropertyComponent = GetComponent<ShieldPropertyComponent>();

            if (shieldPropertyComponent != null)
            {
                shieldPropertyComponent.RemoveAllShield();
            }

            // Interrupted all skill according to rule.
            CustomSkillComponent[] skillComponents = GetCustomSkillArray();

            if (skillComponents != null)
            {
                for (i = 0; i < skillComponents.Length; ++i)
                {
                    // Only buff/debuff-type skills are handled here; skills of other types are
                    // left as they are.
                    if (skillComponents[i].SkillTypeObject == CustomSkillComponent.SkillType.SKILL_TYPE_BUFF_DEBUFF)
                    {
                        skillComponents[i].HideIndicator();

                        if (skillComponents[i].IsInterruptedWhenCasterDied)
                        {
                            skillComponents[i].InterruptSkill(); ;
                        }
                    }
                }
            }
        }

        //------------------------------------
        public void ProcessAddHPValueDirectly(int value)
        {
            if (m_HPComponent != null)
            {
                // The HP component is reinitialized with current HP plus value, a lower bound of 0
                // and the buffed max HP. For example, HP 80, value 30 and current max 100 give
                // Initialize(110, 0, 100).
                m_HPComponent.Initialize(m_HPComponent.Value + value, 0, GetCurrentMaxHP());
            }
        }

        //------------------------------------
        public virtual void FillInCasterFormulaParameter(ref Formula.FormulaParameter parameter, out bool isCritical)
        {
            // No crit is rolled here: isCritical is false and the critical multiplier is 1.0. Max
            // values come from the unbuffed getters, while current attack and defense add
            // buff/debuff modifiers. For example, max attack 100 with a -30 attack debuff gives
            // CasterCurrentAttack 70.
            isCritical = false;

            parameter.CasterBaseHP = GetBaseMaxHP();
            parameter.CasterMaxHP = GetMaxHP();
            parameter.CasterCurrentHP = m_HPComponent.Value;

            parameter.CasterBaseAttack = GetBaseAttack();
            parameter.CasterMaxAttack = GetMaxAttack();
            parameter.CasterCurrentAttack = GetCurrentAttack();

            parameter.CasterBaseAbilityPoint = GetBaseAbilityPoint();
            parameter.CasterMaxAbilityPoint = GetMaxAbilityPoint();
            parameter.CasterCurrentAbilityPoint = GetCurrentAbilityPoint();

            parameter.CasterBaseDefense = GetBaseDefense();
            parameter.CasterMaxDefense = GetMaxDefense();
            parameter.CasterCurrentDefense = GetCurrentDefense();

            parameter.CasterBaseSkillPoint = GetBaseMaxSkillPoint();
            parameter.CasterMaxSkillPoint = GetMaxSkillPoint();
            parameter.CasterCurrentSkillPoint = m_SkillPointComponent.Value;

            parameter.CasterCurrentCriticalDamageTimes = 1.0f;
        }

        //------------------------------------
        public virtual void FillInTargetFormulaParameter(ref Formula.FormulaParameter parameter)
        {
            // Only the defender-side fields are filled: unbuffed max HP, buffed defense, healing
            // multiplier and the indicator exposure from GetIndicatorInfo.
            parameter.TargetMaxHP = GetMaxHP();
            parameter.TargetCurrentDefense = GetCurrentDefense();
            parameter.TargetHealingTimes = GetHealingTimes();

            int indicatorTargetCount;
            float indicatorTotalDuration;
            GetIndicatorInfo(out indicatorTargetCount, out indicatorTotalDuration);
            parameter.TargetInIndicatorCount = indicatorTargetCount;
            parameter.TargetInIndicatorTotalDuration = indicatorTotalDuration;
        }

        //------------------------------------
        public void ApplyBuffDebuffDataFields()
        {
            // Each field is zeroed before traversal so that reapplying rebuilds the sum instead of
            // adding the same buffs again.
            m_BuffDebuffMaxHP.Value = 0;
            TraverseBuffDebuffDataField(m_BuffDebuffMaxHP);

            m_BuffDebuffAttack.Value = 0;
            TraverseBuffDebuffDataField(m_BuffDebuffAttack);

            m_BuffDebuffDefense.Value = 0;
            TraverseBuffDebuffDataField(m_BuffDebuffDefense);

            m_BuffDebuffMaxSkillPoint.Value = 0;
            TraverseBuffDebuffDataField(m_BuffDebuffMaxSkillPoint);

            m_BuffDebuffHealingTimes.Value = 0.0f;
            TraverseBuffDebuffDataField(m_BuffDebuffHealingTimes);

            m_BuffDebuffDamageDownRatio.Value = 0.0f;
            TraverseBuffDebuffDataField(m_BuffDebuffDamageDownRatio);

            // Subclasses react here after every field holds its new total.
            OnApplyBuffDebuffDataFields();
        }

        //------------------------------------
        public void DelinkBuffDebuffPointer(CharacterBuffDebuffComponent buffDebuffComponent)
        {
            // Removal is tried on both lists because the caller does not say which list holds the
            // component. List.Remove does nothing when the item is absent.
            if(m_BuffList != null)
            {
                m_BuffList.Remove(buffDebuffComponent);
            }

            if (m_DebuffList != null)
            {
                m_DebuffList.Remove(buffDebuffComponent);
            }
        }

        #region Protected Interface

        protected virtual void OnApplyBuffDebuffDataFields()
        {
        }

        protected void TraverseBuffDebuffDataField(BaseDataField field)
        {
            // Only CharacterBuffDebuffComponents on this GameObject are read, in the order
            // GetComponents returns them.
            CharacterBuffDebuffComponent[] buffDebuffs = GetComponents<CharacterBuffDebuffComponent>();
            // Apply all data fields
            if (buffDebuffs != null)
            {
                for (int i = 0; i < buffDebuffs.Length; ++i)
                {
                    buffDebuffs[i].ApplyProperty(field);
                }
            }
        }
        
        protected virtual int GetBaseMaxHP()
        {
            return 0;
        }

        protected virtual int GetEquippedMaxHP()
        {
            return 0;
        }

        protected int GetMaxHP()
        {
            // The floor of 1 keeps max HP positive: base 0 plus equipment 0 gives 1, not 0.
            return Mathf.Max(1, GetBaseMaxHP() + GetEquippedMaxHP());
        }

        protected int GetCurrentMaxHP()
        {
            // Buffs can lower max HP only as far as 1. For example, base 100, equipment 20 and a
            // -150 debuff give max(1, -30) = 1.
            return Mathf.Max(1, GetBaseMaxHP() + GetEquippedMaxHP() + m_BuffDebuffMaxHP.Value);
        }

        protected virtual float GetBaseAttack()
        {
            return 0;
        }

        protected virtual float GetMaxAttack()
        {
            return 0;
        }

        protected float GetCurrentAttack()
        {
            // Attack never drops below 1. For example, max 20 with a -50 debuff gives 1.
            return Mathf.Max(1, GetMaxAttack() + m_BuffDebuffAttack.Value);
        }

        protected virtual float GetBaseDefense()
        {
            return 0;
        }

        protected virtual float GetMaxDefense()
        {
            return 0;
        }

        protected float GetCurrentDefense()
        {
            // Defense floors at 0, so a large debuff removes defense but never makes it negative.
            return Mathf.Max(0, GetMaxDefense() + m_BuffDebuffDefense.Value); ;
        }

        protected virtual float GetBaseAbilityPoint()
        {
            return 0;
        }

        protected virtual float GetMaxAbilityPoint()
        {
            return 0;
        }

        protected virtual float GetCurrentAbilityPoint()
        {
            return 0;
        }

        protected virtual int GetBaseMaxSkillPoint()
        {
            return 0;
        }

        protected virtual int GetEquippedMaxSkillPoint()
        {
            return 0;
        }

        protected int GetMaxSkillPoint()
        {
            return Mathf.Max(1, GetBaseMaxSkillPoint() + GetEquippedMaxSkillPoint());
        }

        protected int GetCurrentMaxSkillPoint()
        {
            // Adds the buff/debuff modifier to the unbuffed max, keeping the result at least 1.
            // SetSkillPointByRatio uses this value.
            return Mathf.Max(1, GetMaxSkillPoint() + m_BuffDebuffMaxSkillPoint.Value);
        }

        protected virtual float GetMaxHealingTimes()
        {
            return 1.0f;
        }

        protected float GetHealingTimes()
        {
            // The healing multiplier starts at 1.0 and floors at 0. For example, a -0.3 debuff
            // gives 0.7, and a -1.5 debuff gives 0.
            return Mathf.Max(0f, GetMaxHealingTimes() + m_BuffDebuffHealingTimes.Value);
        }

        protected virtual float GetMaxDamageDownRatio()
        {
            return 0f;
        }

        public float GetDamageDownRatio()
        {
            // Uses the buff/debuff field alone, clamped to 0..1. For example, 1.4 gives 1 and -0.2
            // gives 0.
            return Mathf.Clamp01(m_BuffDebuffDamageDownRatio.Value);
        }
        #endregion

        #region Attached Objects

        /// <summary>
        /// The dictionary is created lazily on the first AttachObject call, and it may hold null
        /// entries.
        /// </summary>
        protected Dictionary<string, AttachableComponent> m_AttachedObjects;

        //------------------------------------
        // 名字相同且之前已挂载对象时，替换并返回True
        //------------------------------------
        public bool AttachObject(string name, AttachableComponent obj)
        {
            // Returns true only when a non-null object was already under this name; that object is
            // DeInit'd and then replaced. A null entry or a new name stores obj and returns false.
            if (m_AttachedObjects == null)
            {
                m_AttachedObjects = new Dictionary<string, AttachableComponent>();
            }

            if (m_AttachedObjects.ContainsKey(name))
            {
                if (m_AttachedObjects[name] != null)
                {
                    m_AttachedObjects[name].DeInit();
                    m_AttachedObjects[name] = obj;
                    return true;
                }
                else
                {
                    m_AttachedObjects[name] = obj;
                }
            }
            else
            {
                m_AttachedObjects.Add(name, obj);
            }

            return false;
        }

        //------------------------------------
        /// <summary>
        /// 卸载时，没有挂载返回False，挂载了之后卸载，返回True
        /// </summary>
        /// <returns></returns>
        public bool DetachComponent(string name)
        {
            // Both branches remove the entry. The return value only tells whether a non-null
            // object was stored there.
            if ((m_AttachedObjects != null) && m_AttachedObjects.ContainsKey(name))
            {
                if (m_AttachedObjects[name] != null)
                {
                    m_AttachedObjects.Remove(name);
                    return true;
                }
                else
                {
                    m_AttachedObjects.Remove(name);
                }
            }

            return false;
        }

        //------------------------------------
        public bool IsObjectAttached(string name)
        {
            if (m_AttachedObjects == null)
            {
                return false;
            }

            // A name mapped to null counts as not attached.
            return m_AttachedObjects.ContainsKey(name) && (m_AttachedObjects[name] != null);
        }

        #endregion

        #region Indicator
        public void EnterIndicator(IndicatorComponent indicatorComponent)
        {
            // Entering again resets that indicator's timer rather than adding a second entry. A
            // null indicator is ignored.
            if (indicatorComponent != null)
            {
                if (m_InIndicatorMap.ContainsKey(indicatorComponent))
                {
                    m_InIndicatorMap[indicatorComponent].Reset();
                }
                else
                {
                    m_InIndicatorMap.Add(indicatorComponent, new InIndicatorInfo());
                }
            }
        }

        //------------------------------------
        public void ExitIndicator(IndicatorComponent indicatorComponent)
        {
            // Leaving drops the entry and its accumulated time, so a later EnterIndicator starts
            // again from zero.
            if (indicatorComponent != null)
            {
                if (m_InIndicatorMap.ContainsKey(indicatorComponent))
                {
                    m_InIndicatorMap.Remove(indicatorComponent);
                }
            }
        }

        //------------------------------------
        public void GetIndicatorInfo(out int count, out float totalDuration)
        {
            // Only indicators whose GameObject is active and whose timer has reached the
            // configured trigger time count. Their time past the threshold is summed. For example,
            // with a trigger time of 1.0, timers 3.0 and 0.5 give count 1 and totalDuration 2.0.
            count = 0;
            totalDuration = 0.0f;

            foreach (KeyValuePair<IndicatorComponent, InIndicatorInfo> kvp in m_InIndicatorMap)
            {
                if (kvp.Key.gameObject.activeInHierarchy)
                {
                    float duration = kvp.Value.Timer - GameConfig.Instance.Config.HeroInIndicatorTriggerTime;
                    if (duration >= 0)
                    {
                        ++count;
                        totalDuration += duration;
                    }
                }
            }
        }

        #endregion

        #region Skill Point
        //------------------------------------
        public void SetSkillPointByRatio(float ratio)
        {
            if (m_SkillPointComponent != null)
            {
                // The buffed max is used and the ratio is truncated toward zero. For example, max
                // 10 and ratio 0.55 give (int)5.5 = 5 skill points.
                int maxValue = GetCurrentMaxSkillPoint();
                m_SkillPointComponent.Initialize((int)(maxValue * ratio), 0, maxValue);
            }
        }
        #endregion

        #region Skills
        public virtual CustomSkillComponent[] GetCustomSkillArray()
        {
            // Returns an empty array by default, so OnDead interrupts nothing unless a subclass
            // supplies its skills.
            return new CustomSkillComponent[]{};
        }
        #endregion
    }
}
