/*
 * Adds a skill point component to owner by type: 0 gives NoSkillPointComponent and 1 gives
 * EnergyPointPropertyComponent. Any other type or a null owner returns null.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class SkillPointPropertyFactory
	{
		public static SkillPointPropertyComponent CreateSkillPointPropertyComponent(GameObject owner, int skillPointType)
		{
			SkillPointPropertyComponent component = null;
			if(owner != null)
			{
				switch(skillPointType)
				{
				case 0:
					{
						component = owner.AddComponent<NoSkillPointComponent>();
					}
					break;
				case 1:
					{
						component = owner.AddComponent<EnergyPointPropertyComponent>();
					}
					break;
				}
			}
			return component;
		}
	}
}
