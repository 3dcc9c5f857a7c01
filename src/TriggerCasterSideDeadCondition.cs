/*
 * A trigger condition that passes when at least one member of the owner's own team is dead. Hero
 * owners check the hero team, and any other owner checks the monster team.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Condition for TriggerCasterSideDeadCondition.
	/// </summary>
	public class TriggerCasterSideDeadCondition : TriggerSkillCondition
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
				if (owner.IsHero)
				{
					return HeroTeamComponent.Current.DeadHeroCount > 0;
				}
				else
				{
					return MonsterTeamComponent.Current.GetDeadMonsterCount() > 0;
				}
			}
			
			// A null owner fails.
			return false;
		}
	}
}
