/*
 * Small data-driven skill effects: each class reads its settings by index from the skill info's
 * parameter list in ParseParameters and acts on a target in OnApply. The effects add a timed
 * property to a buff, grant skill points, make a hero fire its active skill or extra normal
 * attacks, or deal damage through ApplyDamage. ParseParameters must run before OnApply, since the
 * fields it fills otherwise stay at their defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSAddBuffPropertyComponent : BasicSkillComponent
    {
        /// <summary>
        /// Holds every property this component has created, so OnRemove can take all of them back
        /// out of the parent buff.
        /// </summary>
        private List<PropertyInfo> m_PropertyList = new List<PropertyInfo>();
        private Type m_PropertyType;
        private string m_Value;
        private float m_Duration;

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                string t = m_ParameterParser.GetString(0);
                if (!string.IsNullOrEmpty(t))
                {
                    // Builds a namespace-qualified type name from the first parameter, so "Stun"
                    // gives GalriVo.Inverse.StunProperty; Type.GetType returns null when no such
                    // type is found, and OnApply then does nothing.
                    m_PropertyType = Type.GetType(string.Format("GalriVo.Inverse.{0}Property", t));
                }
                m_Value = m_ParameterParser.GetString(1);
                m_Duration = m_ParameterParser.GetFloat(2);
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target, bool isCritical, BuffDebuffComponent fromBuff)
        {
            CharacterBuffDebuffComponent parent = fromBuff as CharacterBuffDebuffComponent;
            // Only buffs of the character buff type can hold properties; any other fromBuff is
            // skipped.
            if (!target.IsDead && parent != null && m_PropertyList != null && m_PropertyType != null)
            {
                // The type is created by reflection through its parameterless constructor; a type
                // that is not a PropertyInfo gives null from the as cast.
                PropertyInfo info = Activator.CreateInstance(m_PropertyType) as PropertyInfo;
                if (info != null)
                {
                    // Each instance takes its localization ID, percentage flag and value string
                    // from the skill info, and is then added to the buff for m_Duration under the
                    // skill's effect name.
                    info.SetLocalizationID(m_BasicSkillInfo.LocalizationID);
                    info.IsPercentage = m_BasicSkillInfo.IsPercentage;
                    info.ParseParameter(m_Value);
                    parent.AddProperty(info, m_BasicSkillInfo.EffectName, m_Duration);
                    m_PropertyList.Add(info);
                }
            }
        }

        protected override void OnRemove(CustomSkillComponent customSkillComponent, CharacterComponent target, BuffDebuffComponent fromBuff)
        {
            base.OnRemove(customSkillComponent, target, fromBuff);
            CharacterBuffDebuffComponent parent = fromBuff as CharacterBuffDebuffComponent;
            if (parent != null && m_PropertyList != null) parent.RemovePropertyList(m_PropertyList);
        }
    }

    public class BSAddSPComponent : BasicSkillComponent
    {
        private int m_AddSPAmount;

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                // Floored and kept at 1 or more: 2.7 grants 2 points, and 0.4 still grants 1.
                m_AddSPAmount = Mathf.Max(1, Mathf.FloorToInt(m_ParameterParser.GetFloat(0)));
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target, bool isCritical, BuffDebuffComponent fromBuff)
        {
            if (target != null && !target.IsDead)
            {
                target.CurrentSkillPoint += m_AddSPAmount;
                // The effect is spawned at the target only when the skill info names one.
                if (m_BasicSkillInfo != null && !string.IsNullOrEmpty(m_BasicSkillInfo.EffectName)) 
                    BattleEffectManager.Instance.SpawnAutoRecycledEffect(m_BasicSkillInfo.EffectName, target.transform.position, true, BattleEffectManager.GetEffectRotationTransform(target));
            }
        }
    }

    public class BSCastHeroActiveSkillComponent : BasicSkillComponent
    {
        public override void ParseParameters() {}

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target, bool isCritical, BuffDebuffComponent fromBuff)
        {
            // Does nothing for non-hero or dead targets.
            HeroComponent hero = target as HeroComponent;
            if (hero != null && !hero.IsDead)
            {
                hero.TriggerActiveSkill(false);
            }
        }
    }

    public class BSCastHeroNormalAttackComponent : BasicSkillComponent
    {
        private int m_Count;
        private bool m_IsAddSkillPoint;
        private float m_DelayTime;

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                // The parameters are the attack count, whether those attacks add skill points, and
                // a delay, all passed straight to TriggerConditionalAttack.
                m_Count = m_ParameterParser.GetInt(0);
                m_IsAddSkillPoint = m_ParameterParser.GetBool(1);
                m_DelayTime = m_ParameterParser.GetFloat(2);
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target, bool isCritical, BuffDebuffComponent fromBuff)
        {
            HeroComponent hero = target as HeroComponent;
            if (hero != null && !hero.IsDead)
            {
                hero.TriggerConditionalAttack(m_Count, m_IsAddSkillPoint, m_DelayTime);
            }
        }
    }

    public class BSDamageComponent : BasicSkillComponent
    {
        private float m_Damage;
        private bool m_ForceDamage;

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                m_Damage = m_ParameterParser.GetFloat(0);
                // The second parameter selects ForceApply, which ignores defense, shields and the
                // critical flag, instead of the normal Apply path.
                m_ForceDamage = m_ParameterParser.GetBool(1);
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target, bool isCritical, BuffDebuffComponent fromBuff)
        {
            // Null or dead targets take no damage and add nothing to the combo.
            if (target != null && !target.IsDead)
            {
                if (m_ForceDamage)
                    ApplyDamage.ForceApply(customSkillComponent, target, m_Damage);
                else
                    ApplyDamage.Apply(customSkillComponent, target, isCritical, m_Damage);
            }
        }
    }
}
