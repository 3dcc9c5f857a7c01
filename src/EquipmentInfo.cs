/*
 * Holds one piece of equipment from the bag as built from a server BagItemSchema. It records the
 * level, the maxed flag, main and sub skills made from the equipment's attribute entries, and four
 * upgrade properties with a level for each. Every stat getter starts from a zero-valued data field
 * and passes it through ApplyProperty. That method runs the main skills, then the sub skills, then
 * the upgrade properties, and each step can replace the field.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class EquipmentInfo : ItemInfo
    {
        public enum UpgradeFieldType
        {
            HP = 0,
            Attack,
            SkillPower,
            Defense,

            Count
        }
        protected List<CustomSkillInfo> m_MainSkillList = new List<CustomSkillInfo>();
        public List<CustomSkillInfo> SubSkillList = new List<CustomSkillInfo>();
        /// <summary>
        /// The four upgrade properties, in the same order as UpgradeFieldType. UpgradeFields[i]
        /// from the server sets the property at index i.
        /// </summary>
        protected PropertyInfo[] m_UpgradePropertyArray = new PropertyInfo[] {
                    new AddMaxHPProperty(),
                    new AddAttackProperty(),
                    new AddAbilityPointProperty(),
                    new AddDefenseProperty()
        };
        private int[] m_UpgradeFieldLevel = new int[(int)UpgradeFieldType.Count];

        /// <summary>
        /// The constructor argument only sets the initial capacity. It does not limit how many IDs
        /// the list can hold.
        /// </summary>
        protected List<int> m_PropertyIDList = new List<int>((int)UpgradeFieldType.Count);

        public string Class = string.Empty;

        public int Level
        {
            get;
            private set;
        }

        /// <summary>
        /// The base level plus every upgrade field level. For example, a Level of 5 with upgrade
        /// levels 2, 0, 1 and 3 gives 11.
        /// </summary>
        public int TotalLevel
        {
            get
            {
                int totalLevel = Level;
                
                for (int i = 0; i < m_UpgradeFieldLevel.Length; ++i)
                {
                    totalLevel += m_UpgradeFieldLevel[i];
                }

                return totalLevel;
            }
        }

        /// <summary>
        /// itemRankList is indexed by star minus one, so a 1-star item reads entry 0. Star must
        /// therefore be at least 1.
        /// </summary>
        public int MaxLevel
        {
            get
            {
                return ContentManager.Instance.GetConfigContent().itemRankList[m_Content.star - 1].maxItemLv;
            }
        }

        protected override void OnInitData(BagItemSchema data)
        {
            if (data == null)
            {
                return;
            }

            base.OnInitData(data);

            // Both skill lists are cleared so that reinitialising, for example after an upgrade,
            // does not keep old skills.
            m_MainSkillList.Clear();
            SubSkillList.Clear();

            Level = data.Level;
            IsMax = data.EquipmentData.IsMax;

            // The main attribute is added unless it is absent or its skill content is
            // missing.
            CustomSkillInfo mainSkillInfo = CreateCustomSkillInfo(data.EquipmentData.MainAttribute);
            if (mainSkillInfo != null)
            {
                m_MainSkillList.Add(mainSkillInfo);
            }

            // A sub attribute whose skill is flagged as a main skill goes into the main list.
            // Attributes whose skill content cannot be found are dropped.
            for (int i = 0; i < data.EquipmentData.SubAttributeList.Count; ++i)
            {
                CustomSkillInfo skillInfo = CreateCustomSkillInfo(data.EquipmentData.SubAttributeList[i]);
                if (skillInfo != null)
                {
                    if (skillInfo.IsMainSkill)
                    {
                        m_MainSkillList.Add(skillInfo);
                    }
                    else
                    {
                        SubSkillList.Add(skillInfo);
                    }
                }
            }

            // Only the first four upgrade fields are read. Any extra fields from the server are
            // ignored.
            for (int i = 0; i < data.EquipmentData.UpgradeFields.Count; ++i)
            {
                if (i < m_UpgradePropertyArray.Length)
                {
                    m_UpgradePropertyArray[i].SetValue(data.EquipmentData.UpgradeFields[i].Value);
                    m_UpgradeFieldLevel[i] = (int)data.EquipmentData.UpgradeFields[i].Level;
                }
            }

            // One skill is expected for the main attribute plus one for each sub attribute. For
            // example, 3 sub attributes should give 4 skills. A missing main attribute or missing
            // skill content makes the count fall short, and an error is logged.
            if (m_MainSkillList.Count + SubSkillList.Count != data.EquipmentData.SubAttributeList.Count + 1)
            {
                UnityEngine.Debug.LogError("Equipment skill data mismatched!!!!");
            }
        }

        private CustomSkillInfo CreateCustomSkillInfo(EquipmentAttributeSchema schema)
        {
            if (schema == null)
            {
                return null;
            }

            CustomSkillContent content = ContentManager.Instance.GetCustomSkillContent(schema.CustomSkillID);
            if (content != null)
            {
                return new CustomSkillInfo(content, schema.ParameterValue);
            }

            return null;
        }

        protected override void OnInitItemData(int contentID)
        {
            m_Content = ContentManager.Instance.GetContent<ItemContent>(contentID, (int)BaseContent.ContentType.Equipment);
        }

        public bool IsMax
        {
            get;
            private set;
        }

        public HeroInfo Owner
        {
            get;
            set;
        }

        public void ClearPropertyIDList()
        {
            if(m_PropertyIDList != null)
            {
                m_PropertyIDList.Clear();
            }
        }

        public void AddPropertyID(uint id)
        {
            if(m_PropertyIDList!=null)
            {
                m_PropertyIDList.Add((int)id);
            }
        }

        /// <summary>
        /// Returns the internal list itself, so any change a caller makes changes this equipment's
        /// ID list.
        /// </summary>
        public List<int> GetPropertIDList()
        {
            return m_PropertyIDList;
        }

        /// <summary>
        /// The field passes through every skill and property in a fixed order, and each one may
        /// return a new field object. The stat getters depend on the final result still having the
        /// type they passed in.
        /// </summary>
        public BaseDataField ApplyProperty(BaseDataField dataField)
        {
            if (m_MainSkillList != null)
            {
                for (int i = 0; i < m_MainSkillList.Count; ++i)
                {
                    dataField = m_MainSkillList[i].ApplyProperty(dataField);
                }
            }
            if (SubSkillList != null)
            {
                for (int i = 0; i < SubSkillList.Count; ++i)
                {
                    dataField = SubSkillList[i].ApplyProperty(dataField);
                }
            }
            if (m_UpgradePropertyArray != null)
            {
                for (int i = 0; i < m_UpgradePropertyArray.Length; ++i)
                {
                    dataField = m_UpgradePropertyArray[i].Apply(dataField);
                }
            }

            return dataField;
        }

        protected override string OnGetName()
        {
            BaseContent baseContent = GetBaseContent();
            return (baseContent == null) ? string.Empty : ContentLocaleTable.GetItemName(baseContent.id);
        }

        /// <summary>
        /// Each getter passes a zero-valued field of its stat's type through ApplyProperty and
        /// casts the result back to that type. A null result becomes 0.
        /// </summary>
        public int GetMaxHp()
        {
            BaseDataField dataMaxHP = ApplyProperty(new MaxHPDataField(0));
            return dataMaxHP != null ? ((MaxHPDataField)dataMaxHP).Value : 0;
        }

        public int GetSkillPower()
        {
            BaseDataField dataAbilityPoint = ApplyProperty(new AbilityPointDataField(0));
            return dataAbilityPoint != null ? ((AbilityPointDataField)dataAbilityPoint).Value : 0;
        }

        public int GetAttack()
        {
            BaseDataField dataAttack = ApplyProperty(new AttackDataField(0));
            return dataAttack != null ? ((AttackDataField) dataAttack).Value : 0;
        }

        public int GetDefense()
        {
            BaseDataField dataDefense = ApplyProperty(new DefenseDataField(0));
            return dataDefense != null ? ((DefenseDataField) dataDefense).Value : 0;
        }

        public float GetCritRate()
        {
            BaseDataField dataCriticalRate = ApplyProperty(new CriticalRateDataField(0f));
            return dataCriticalRate != null ? ((CriticalRateDataField)dataCriticalRate).Value : 0f;
        }

        public float GetCritTimes()
        {
            BaseDataField dataCriticalTimes = ApplyProperty(new CriticalDamageTimesDataField(0f));
            return dataCriticalTimes != null ? ((CriticalDamageTimesDataField)dataCriticalTimes).Value : 0f;
        }
    }
}
