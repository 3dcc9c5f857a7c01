/*
 * A trigger condition that passes when at least one member of the opposing team is dead. A hero
 * owner checks the monster team, and any other owner checks the hero team.
 */
namespace GalriVo.Inverse
{
	/// <summary>
	/// Condition for TriggerOppositeSideDeadCondition.
	/// </summary>
	public class TriggerOppositeSideDeadCondition : TriggerSkillCondition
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
					return MonsterTeamComponent.Current.GetDeadMonsterCount() > 0;
				}
				else
				{
					return HeroTeamComponent.Current.DeadHeroCount > 0;
				}
			}
			
			// A null owner fails.
			return false;
		}
	}
}
