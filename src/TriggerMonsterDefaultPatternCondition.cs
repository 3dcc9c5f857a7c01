/*
 * A trigger condition that passes, after the base checks, only for monsters whose
 * CanCastDefaultPatternSkill flag is set.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class TriggerMonsterDefaultPatternCondition : TriggerSkillCondition
	{
		/// <summary>
		/// Checks the condition.
		/// </summary>
		public override bool CheckCondition(CharacterComponent owner)
		{
			if (!base.CheckCondition(owner))
			{
				return false;
			}
			
			if (owner != null)
			{
				// Owners that are not a MonsterComponent fail.
				MonsterComponent monster = owner as MonsterComponent;
				if (monster != null)
				{
					return monster.CanCastDefaultPatternSkill;
				}
			}
			
			return false;		
		}
	}
}
