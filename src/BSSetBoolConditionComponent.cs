/*
 * A basic skill that writes one named boolean into SkillBoolConditionManager and ignores the
 * target, the critical flag and the source buff.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BSSetBoolConditionComponent : BasicSkillComponent
    {
        protected string m_Key;
        protected bool m_Value;
       
        public BSSetBoolConditionComponent()
        {
        }

        public override void ParseParameters()
        {
            if (m_BasicSkillInfo != null && m_BasicSkillInfo.ParameterList != null)
            {
                m_ParameterParser.Parameters = m_BasicSkillInfo.ParameterList.ToArray();
                m_Key = m_ParameterParser.GetString(0);
                // Parameter 0 is the key and parameter 1 is the value to store.
                m_Value = m_ParameterParser.GetBool(1);
            }
        }

        protected override void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            // A null or empty key, including the case where no parameters were parsed, writes
            // nothing.
            if (!string.IsNullOrEmpty(m_Key))
            {
                SkillBoolConditionManager.SetCondition(m_Key, m_Value);
            }
        }
    }

}
