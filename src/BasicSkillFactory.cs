/*
 * Turns a BasicSkillInfo into a live component on the given skill object by building a type name
 * from its command and adding that type through reflection.
 */
using UnityEngine;
using System;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Builds a skill component from its command name by reflection. For example, the command
	/// "BSHeal" maps to GalriVo.Inverse.BSHealComponent.
	/// </summary>
	public class BasicSkillFactory
	{
        public static BasicSkillComponent CreateBasicSkill(GameObject customSkill, BasicSkillInfo basicSkillInfo)
        {
            BasicSkillComponent result = null;

            if (basicSkillInfo != null && !string.IsNullOrEmpty(basicSkillInfo.Command))
            {
                // Type.GetType with a name that has no assembly qualifier searches only the
                // calling assembly and mscorlib, so the component class must be defined in this
                // assembly.
                Type t = Type.GetType(string.Format("GalriVo.Inverse.{0}Component", basicSkillInfo.Command));
                if (t != null)
                {
                    // If the added type is not a BasicSkillComponent, the cast yields null and
                    // Initialize is skipped.
                    result = customSkill.AddComponent(t) as BasicSkillComponent;
                    if (result != null)
                    {
                        result.Initialize(basicSkillInfo);
                    }
                }
                else
                {
                    Debug.LogError(string.Format("Create basic skill component failed!!! Name: {0}", basicSkillInfo.Command));
                }
            }

            return result;
        }
	}
}
