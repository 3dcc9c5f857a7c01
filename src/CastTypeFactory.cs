using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Builds the cast type component a skill names by reflection, as BasicSkillFactory does for
    /// basic skills. For example, the command "CTDirectAttack" maps to
    /// GalriVo.Inverse.CTDirectAttackComponent, added to the skill's object.
    /// </summary>
    public class CastTypeFactory
    {
        public static BaseCastTypeComponent CreateCastType(CustomSkillComponent customSkill)
        {
            BaseCastTypeComponent result = null;

            if (customSkill != null && !string.IsNullOrEmpty(customSkill.CastTypeCommand))
            {
                Type t = Type.GetType(string.Format("GalriVo.Inverse.{0}Component", customSkill.CastTypeCommand));
                if (t != null)
                {
                    result = customSkill.gameObject.AddComponent(t) as BaseCastTypeComponent;
                    if (result != null)
                    {
                        result.OnSetupCastType(customSkill);
                    }
                }
                else
                {
                    Debug.LogError(string.Format("Create cast type component failed!!! Name: {0}", customSkill.CastTypeCommand));
                }
            }

            // A skill without a cast type gets null and never casts.
            return result;
        }
    }
}
