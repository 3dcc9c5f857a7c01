/*
 * Builds a runtime description of one custom skill by combining a CustomSkillContent entry with
 * the CustomSkillData that ContentManager holds for the same ID, copying timings, prefab names,
 * trigger conditions, pattern notes, behaviour scripts and basic skills into plain fields. When
 * the skill counts as a standing property skill, the constructor also turns the basic skills that
 * carry the property command into PropertyInfo objects through reflection. ApplyProperty later
 * runs those objects over a BaseDataField in list order. The two Calculate methods forward a
 * FormulaParameter to the retained CustomSkillData instance, which stays shared between all calls
 * on this object.
 */
using static GalriVo.Inverse.Formula;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 技能信息
    /// </summary>
    public class CustomSkillInfo
    {
        #region 成员变量

        /// <summary>
        /// 技能ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 技能ATB消耗
        /// </summary>
        public float ATB;

        /// <summary>
        /// 技能前摇时间
        /// </summary>
        public float CastingTime;

        /// <summary>
        /// 技能攻击时间
        /// </summary>
        public float AttackTime;
        
        /// <summary>
        /// 技能名称(非本地化)
        /// </summary>
        public string DefaultName;

        /// <summary>
        /// 技能本地化名
        /// </summary>
        public string LocalizedName;

        /// <summary>
        /// 技能 Icon名称
        /// </summary>
        public string IconName = string.Empty;

        /// <summary>
        /// 是否为转化为 Buff/Debuff 的技能
        /// </summary>
        public bool IsBuffDebuff;

        /// <summary>
        /// 是否为正面 Buff/Debuff
        /// </summary>
        public bool IsBuff;

        /// <summary>
        /// 持续施放类型ID
        /// </summary>
        public int CastType;

        /// <summary>
        /// 持续施放类型命令
        /// </summary>
        public string CastTypeCommand;

        /// <summary>
        /// 能量范围
        /// </summary>
        public PatternInfo Pattern;

        /// <summary>
        /// 触发条件
        /// </summary>
        public SkillConditionInfo TriggerCondition;
        
        /// <summary>
        /// Buff/Debuff 生效触发条件
        /// </summary>
        public SkillConditionInfo StartBuffDebuffCondition;

        /// <summary>
        /// Buff/Debuff 完成触发条件
        /// </summary>
        public SkillConditionInfo EndBuffDebuffCondition;
        
        /// <summary>
        /// 触发失败替换技能
        /// </summary>
        public int TriggerFailedSkillID;

        /// <summary>
        /// 覆盖Buff两个
        /// </summary>
        public int OverridedBuffEffectID;

        /// <summary>
        /// 目标选择类型
        /// </summary>
        public int TargetType;

        /// <summary>
        /// 施放动作名称
        /// </summary>
        public string CastAnimationName;

        /// <summary>
        /// 攻击动作名称
        /// </summary>
        public string AttackAnimationName;

        /// <summary>
        /// 是否为奥义技
        /// </summary>
        public bool IsPowerful;

        /// <summary>
        /// 施放者结束时是否打断技能
        /// </summary>
        public bool InterruptWhenCasterDied = true;

        /// <summary>
        /// 施放者切换转身时是否打断技能
        /// </summary>
        public bool InterruptWhenPhaseChanged = true;
        
        /// <summary>
        /// 是否撒放施放动画
        /// </summary>
        public bool IsPlayCastAnimation = true;

        /// <summary>
        /// 是否播放攻击动画
        /// </summary>
        public bool IsPlayAttackAnimation = true;

        /// <summary>
        /// 范围技能能量条时间缩放系数
        /// </summary>
        public float PatternTimeScale = 1.0f;

        /// <summary>
        /// 技能表现预设名
        /// </summary>
        public string ObjectPrefabName;

        /// <summary>
        /// 技能指示器名称
        /// </summary>
        public string IndicatorPrefabName;

        /// <summary>
        /// 装备技能额外值
        /// </summary>
        public float EquipmentValue;

        /// <summary>
        /// 基础技能
        /// </summary>
        public List<BasicSkillInfo> BasicSkillInfoList;

        /// <summary>
        /// 技能预设名
        /// </summary>
        public string SkillCastPrefabName;

        /// <summary>
        /// 基础技能预设
        /// </summary>
        public string BasicSkillPrefabName;

        /// <summary>
        /// 行为脚本列表
        /// </summary>
        public List<SkillBehaviorType> SkillBehaviorList;

        /// <summary>
        /// 属性能力列表
        /// </summary>
        public List<PropertyInfo> PropertyInfoList;

        /// <summary>
        /// 技能属性标记
        /// </summary>
        protected readonly string PROPERTY_SKILL = "BSAddBuffProperty";

        /// <summary>
        /// 自定义技能数据
        /// </summary>
        private CustomSkillData m_CustomSkillData;

        #endregion

        #region 构造函数
        /// <summary>
        /// 构建技能信息
        /// </summary>
        /// <param name="customSkillContent">技能content</param>
        /// <param name="equipmentValue">装备附加值</param>
        public CustomSkillInfo(CustomSkillContent customSkillContent, float equipmentValue = 0)
        {
            // Stored before anything else because GeneratePropertyInfo, called at the end of the
            // constructor, copies it into the FormulaParameter it evaluates.
            this.EquipmentValue = equipmentValue;

            // With a null content every field keeps its default and PropertyInfoList stays null,
            // since GeneratePropertyInfo is not reached.
            if (customSkillContent != null)
            {
                // The data is looked up by the content's base ID, so the content entry and the
                // data entry are matched through the same ID.
                m_CustomSkillData = ContentManager.Instance.GetCustomSkillData(customSkillContent.baseContent.id);

                // Every field below is filled only when the data entry exists, including those
                // read from customSkillContent.
                if (m_CustomSkillData != null)
                {
                    // 预先计算参数
                    m_CustomSkillData.CalculateWithoutParameters();

                    // 基础数据
                    this.ID = customSkillContent.baseContent.id;
                    // ATB comes from the data table while the two timings below come from the
                    // content entry.
                    this.ATB = m_CustomSkillData.atb;
                    this.CastingTime = customSkillContent.castTime;
                    this.AttackTime = customSkillContent.attackTime;
                    this.DefaultName = customSkillContent.baseContent.name;
                    // Starts as the non-localized name; nothing in this constructor localizes it.
                    this.LocalizedName = this.DefaultName;
                    this.IconName = ContentManager.Instance.GetImageName(m_CustomSkillData.imageID);
                    this.IsBuffDebuff = m_CustomSkillData.castToBuff;
                    this.IsBuff = m_CustomSkillData.isBuff;

                    this.ObjectPrefabName = customSkillContent.objectPrefab;
                    this.IndicatorPrefabName = customSkillContent.indicatorPrefab;
                    this.BasicSkillPrefabName = customSkillContent.basicSkillPrefab;
                    this.SkillCastPrefabName = customSkillContent.skillPrefab;

                    // 施放类型
                    this.CastType = m_CustomSkillData.castType;
                    // Resolved once here; an unknown cast type yields an empty command string.
                    this.CastTypeCommand = this.GetCastTypeCommand(this.CastType);

                    // 范围技能信息
                    if (m_CustomSkillData.pattern != null)
                    {
                        // Pattern and the three condition fields stay null when the data has no
                        // matching entry; m_IsProperty treats a null condition the same as its
                        // neutral type.
                        this.Pattern = new PatternInfo(m_CustomSkillData.pattern);
                    }

                    // 触发条件信息
                    if (m_CustomSkillData.activeTrigger != null)
                    {
                        this.TriggerCondition = new SkillConditionInfo(m_CustomSkillData.activeTrigger);
                    }

                    // Buff/Debuff 触发条件信息
                    if (m_CustomSkillData.buffActiveTrigger != null)
                    {
                        // Only the start condition can receive a sub-condition; the active and end
                        // conditions never get one here.
                        this.StartBuffDebuffCondition = new SkillConditionInfo(m_CustomSkillData.buffActiveTrigger);
                        if (customSkillContent.buffSubActiveTrigger != null && this.StartBuffDebuffCondition != null)
                        {
                            this.StartBuffDebuffCondition.SetSubConditionInfo(m_CustomSkillData.buffSubActiveTrigger);
                        }
                    }

                    if (m_CustomSkillData.buffFinishTrigger != null)
                    {
                        this.EndBuffDebuffCondition = new SkillConditionInfo(m_CustomSkillData.buffFinishTrigger);
                    }

                    // 失败替换技能信息
                    this.TriggerFailedSkillID = customSkillContent.activeTriggerFailSkill;

                    // 覆盖BUFFID信息
                    if (m_CustomSkillData.buffEffect != null)
                    {
                        // Stays 0 when the data has no buff effect.
                        this.OverridedBuffEffectID = m_CustomSkillData.buffEffect.id;
                    }

                    // 策划给的结束行为标记
                    this.InterruptWhenCasterDied = customSkillContent.interruptWhenCasterDied;

                    // 战斗状态改变是否打断(只施放,buff不会变)
                    this.InterruptWhenPhaseChanged = customSkillContent.interruptWhenPhaseChanged;

                    this.TargetType = customSkillContent.targetType;

                    // 表现List
                    if (customSkillContent.skillPrefabList != null && customSkillContent.skillPrefabList.Count > 0)
                    {
                        // Created only for a non-empty prefab list, so SkillBehaviorList is null
                        // rather than empty when there are no behaviours.
                        this.SkillBehaviorList = new List<SkillBehaviorType>();
                        for (int i = 0; i < customSkillContent.skillPrefabList.Count; ++i)
                        {
                            SkillBehaviorType skillType = new SkillBehaviorType();
                            skillType.PrefabName = customSkillContent.skillPrefabList[i].prefab;
                            // The content's script number becomes BehaviorID, which BehaviorName
                            // turns into a component name through GetBehaviorCompnentNameByID.
                            skillType.BehaviorID = customSkillContent.skillPrefabList[i].script;
                            // The parameters are copied into a new list, so later edits to the
                            // behaviour's list do not touch the content entry.
                            skillType.ParameterList = new List<string>(customSkillContent.skillPrefabList[i].parameters);
                            this.SkillBehaviorList.Add(skillType);
                        }
                    }

                    // 基础技能
                    if (m_CustomSkillData.basicSkillList != null)
                    {
                        // Unlike the behaviour list, this list is created whenever the data list
                        // exists, even when that list is empty.
                        this.BasicSkillInfoList = new List<BasicSkillInfo>();
                        for (int i = 0; i < m_CustomSkillData.basicSkillList.Count; ++i)
                        {
                            BasicSkillInfo basicSkillInfo = new BasicSkillInfo(m_CustomSkillData.basicSkillList[i]);
                            this.BasicSkillInfoList.Add(basicSkillInfo);
                        }
                    }
                }
                else
                {
                    // A missing data entry is only logged; every field except EquipmentValue keeps
                    // its default.
                    UnityEngine.Debug.LogError(string.Format("Can not find custom skill id: {0}", customSkillContent.baseContent.id));
                }

                // Runs even when the data lookup failed: then all conditions are null,
                // m_IsProperty is true, and PropertyInfoList ends up an empty list instead of
                // null.
                this.GeneratePropertyInfo();
            }
        }

        #endregion

        #region 技能属性
        /// <summary>
        /// 技能介绍
        /// </summary>
        public string Description
        {
            get
            {
                // Looked up from the locale table by ID on every read rather than cached.
                return ContentLocaleTable.GetSkillDesc(this.ID);
            }
        }

        /// <summary>
        /// 索敌命令参数
        /// </summary>
        public List<string> CastTypeParameterList
        {
            get
            {
                // Returns the list held by the data, not a copy; null when no data was found.
                return m_CustomSkillData != null ? m_CustomSkillData.castParameters : null;
            }
        }

        /// <summary>
        /// 是否拥有增加MaxHP/Attack/Defense属性
        /// </summary>
        public bool IsMainSkill
        {
            get
            {
                // True as soon as any property is one of the four listed types; a null or empty
                // PropertyInfoList, or one holding only other property types, gives false.
                bool isMainSkill = false;
                if (this.PropertyInfoList != null)
                {
                    for (int i = 0; i < this.PropertyInfoList.Count; ++i)
                    {
                        PropertyInfo property = this.PropertyInfoList[i];
                        if (property is AddMaxHPProperty || property is AddAttackProperty || property is AddDefenseProperty || property is AddAbilityPointProperty)
                        {
                            isMainSkill = true;
                            break;
                        }
                    }
                }
                return isMainSkill;
            }
        }

        /// <summary>
        /// 是否为持续属性性技能
        /// </summary>
        protected bool m_IsProperty
        {
            get
            {
                // A skill is a standing property only when all three conditions are absent or
                // neutral: no active trigger or type None, no buff start trigger or type 已命中, and
                // no buff end trigger or type None. Example: a skill with an active trigger of any
                // type other than None returns false even when it has no buff triggers at all.
                if (this.TriggerCondition == null || (this.TriggerCondition != null && this.TriggerCondition.SkillConditionType == (int)SkillConditionType.None))
                {
                    if (this.StartBuffDebuffCondition == null || (this.StartBuffDebuffCondition != null && this.StartBuffDebuffCondition.SkillConditionType == (int)SkillConditionType.已命中))
                    {
                        if (this.EndBuffDebuffCondition == null || (this.EndBuffDebuffCondition != null && this.EndBuffDebuffCondition.SkillConditionType == (int)SkillConditionType.None))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }
        #endregion

        #region 技能处理函数
        /// <summary>
        /// 持续属性加成计算
        /// </summary>
        /// <param name="dataField">数据字段</param>
        /// <returns>基础数据字段</returns>
        public BaseDataField ApplyProperty(BaseDataField dataField)
        {
            // Each property receives the result of the previous one, so the order follows the
            // basic skill order from the table and can change the outcome; with no properties the
            // input comes back unchanged.
            if (this.PropertyInfoList != null)
            {
                for (int i = 0; i < this.PropertyInfoList.Count; ++i)
                {
                    dataField = this.PropertyInfoList[i].Apply(dataField);
                }
            }

            return dataField;
        }

        /// <summary>
        /// 计算基础参数的公共参数
        /// </summary>
        /// <param name="parameter">公共参数</param>
        public void CalculateBasicSkillParameter(FormulaParameter parameter)
        {
            if (m_CustomSkillData != null)
            {
                // Forwards to the retained data object; nothing happens when no data was found.
                m_CustomSkillData.Calculate(parameter);
            }
        }

        /// <summary>
        /// 计算索敌相关的公共参数
        /// </summary>
        /// <param name="parameter">公共参数</param>
        public void CalculateCastTypeParameter(FormulaParameter parameter)
        {
            if (m_CustomSkillData != null)
            {
                // Same null guard as above, but forwards to CalculateSkillParameters instead of
                // Calculate.
                m_CustomSkillData.CalculateSkillParameters(parameter);
            }
        }
        #endregion

        #region 负责方法
        /// <summary>
        /// 获取技能施放类型命令
        /// </summary>
        /// <param name="castType">施放类型ID</param>
        /// <returns>施放类型命令</returns>
        protected string GetCastTypeCommand(int castType)
        {
            // Returns the cast type's command, or an empty string when ContentManager has no cast
            // type for the ID.
            BasicSkillContent.CastType skillCastType = ContentManager.Instance.GetCastType(castType);
            if (skillCastType != null)
            {
                return skillCastType.command;
            }

            return string.Empty;
        }

        /// <summary>
        /// 生成属性列表
        /// </summary>
        protected void GeneratePropertyInfo()
        {
            // Non-property skills leave PropertyInfoList null, which ApplyProperty and IsMainSkill
            // both treat as having no properties.
            if (m_IsProperty)
            {
                this.PropertyInfoList = new List<PropertyInfo>();
                // A fresh parameter carrying only EquipmentValue is passed to the data's Calculate
                // before any basic skill parameter list is read in the loop below.
                FormulaParameter formulaParameters = new FormulaParameter();
                formulaParameters.EquipmentValue = this.EquipmentValue;
                this.CalculateBasicSkillParameter(formulaParameters);

                // The null check sits in the loop condition, so a null BasicSkillInfoList simply
                // skips the loop.
                for (int i = 0; this.BasicSkillInfoList != null && i < this.BasicSkillInfoList.Count; ++i)
                {
                    // Only basic skills whose command equals PROPERTY_SKILL and which have at
                    // least two parameters become properties; all others are ignored.
                    if (PROPERTY_SKILL.Equals(this.BasicSkillInfoList[i].Command) && this.BasicSkillInfoList[i].ParameterList.Count >= 2)
                    {
                        string[] propertyParameters = this.BasicSkillInfoList[i].ParameterList.ToArray();
                        // Index 0 holds the property name; an empty name skips the entry.
                        string propertyName = ParameterParserComponent.GetString(propertyParameters, 0);

                        if (!string.IsNullOrEmpty(propertyName))
                        {
                            // The first parameter names a class by convention; for example
                            // "AddAttack" resolves to GalriVo.Inverse.AddAttackProperty, and
                            // names that resolve to no type are skipped without notice.
                            Type type = Type.GetType(string.Format("GalriVo.Inverse.{0}Property", propertyName));
                            if (type != null)
                            {
                                // The cast yields null for a type that does not derive from
                                // PropertyInfo, and such entries are skipped as well.
                                PropertyInfo property = Activator.CreateInstance(type) as PropertyInfo;
                                if (property != null)
                                {
                                    // The localization ID and percentage flag come from the
                                    // BasicSkillInfo fields, and then the full parameter list,
                                    // name included, is handed to ParseParameters.
                                    property.SetLocalizationID(this.BasicSkillInfoList[i].LocalizationID);
                                    property.IsPercentage = this.BasicSkillInfoList[i].IsPercentage;
                                    property.ParseParameters(this.BasicSkillInfoList[i].ParameterList);
                                    this.PropertyInfoList.Add(property);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 子类型结构

        /// <summary>
        /// 技能发动条件信息
        /// </summary>
        public class SkillConditionInfo
        {
            public CustomSkillContent.SkillTrigger SkillConditionData;
            /// <summary>
            /// Set only by SetSubConditionInfo; the constructor leaves it null.
            /// </summary>
            public SkillConditionInfo SubCondition;

            /// <summary>
            /// A null trigger leaves SkillConditionData null, which makes SkillConditionType 0 and
            /// Parameters null.
            /// </summary>
            public SkillConditionInfo(CustomSkillContent.SkillTrigger skillTrigger)
            {
                if (skillTrigger != null)
                {
                    this.SkillConditionData = skillTrigger;
                }
            }

            public int SkillConditionType
            {
                get
                {
                    // Returns the raw table type; m_IsProperty compares it with SkillConditionType
                    // enum values cast to int.
                    return this.SkillConditionData == null ? 0 : this.SkillConditionData.type;
                }
            }

            public List<string> Parameters
            {
                get
                {
                    return this.SkillConditionData == null ? null : this.SkillConditionData.parameters;
                }
            }

            /// <summary>
            /// Replaces the current sub-condition only for a non-null trigger; a null trigger keeps
            /// whatever was set before.
            /// </summary>
            public void SetSubConditionInfo(CustomSkillContent.SkillTrigger skillTrigger)
            {
                if (skillTrigger != null)
                {
                    this.SubCondition = new SkillConditionInfo(skillTrigger);
                }
            }
        }

        /// <summary>
        /// 范围技能信息
        /// </summary>
        public class PatternInfo
        {
            /// <summary>
            /// 能量条持续时间
            /// </summary>
            public float Duration;

            /// <summary>
            /// 能量条节点
            /// </summary>
            public List<PatternData> PatternDataList;

            public bool IsRandomRotate;

            /// <summary>
            /// A null pattern leaves Duration 0, IsRandomRotate false and PatternDataList null.
            /// </summary>
            public PatternInfo(CustomSkillContent.Pattern pattern)
            {
                if (pattern != null)
                {
                    this.Duration = pattern.total;

                    this.IsRandomRotate = pattern.randomRotate;

                    if (pattern.data != null)
                    {
                        // Preallocated to the note count and filled in the same order as the table
                        // notes.
                        this.PatternDataList = new List<PatternData>(pattern.data.Count);
                        for (int i = 0; i < pattern.data.Count; ++i)
                        {
                            this.PatternDataList.Add(new PatternData(pattern.data[i]));
                        }
                    }
                }
            }

            public class PatternData
            {
                /// <summary>
                /// 生效时间
                /// </summary>
                public float Time;

                /// <summary>
                /// 施放器位置索引
                /// </summary>
                public int SlotIndex;

                /// <summary>
                /// 倒计时
                /// </summary>
                public float CountDown;

                /// <summary>
                /// Each note copies its time, slot and countdown; a null note leaves all three at
                /// 0.
                /// </summary>
                public PatternData(CustomSkillContent.Pattern.Note data)
                {
                    if (data != null)
                    {
                        this.Time = data.time;
                        this.SlotIndex = data.slot;
                        this.CountDown = data.countDown;
                    }
                }
            }
        }

        /// <summary>
        /// 技能行为类型
        /// </summary>
        public class SkillBehaviorType
        {
            /// <summary> 预设名称 /// </summary>
            public string PrefabName;

            /// <summary>行为脚本名/// </summary>
            public string BehaviorName
            {
                get
                {
                    // Computed from BehaviorID on every read, so changing BehaviorID changes the
                    // name.
                    return GetBehaviorCompnentNameByID(this.BehaviorID);
                }
            }

            /// <summary> 行为组件ID /// </summary>
            public int BehaviorID;

            /// <summary> 参数列表/// </summary>
            public List<string> ParameterList;

            /// <summary>
            /// Maps each listed SkillBehaviorID value to its component name string; any other ID,
            /// including an unset 0 unless it matches a case, yields an empty string.
            /// </summary>
            public static string GetBehaviorCompnentNameByID(int id)
            {
                switch (id)
                {
                    case (int)SkillBehaviorID.PeriodTriggerBehavior:
                        return "BTPeroidTrigger";
                    case (int)SkillBehaviorID.TriggerOnceBehavior:
                        return "BTTriggerOnce";
                    case (int)SkillBehaviorID.KilledTriggerBehavior:
                        return "BTKillledTrigger";
                    case (int)SkillBehaviorID.FiniteTriggerBehavior:
                        return "BTFiniteTrigger";
                    case (int)SkillBehaviorID.TwoPeriodTriggerBehavior:
                        return "BTTwoPeriodTrigger";
                    default:
                        return string.Empty;
                }
            }
        }
        #endregion
    }
}
