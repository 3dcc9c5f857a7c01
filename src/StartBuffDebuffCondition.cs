/*
 * Factory for the top-level buff and debuff conditions. It maps a SkillConditionType code to a new
 * condition, initializes that condition with the info and owner, and returns it.
 */
namespace GalriVo.Inverse {
	public abstract class StartBuffDebuffCondition : BuffDebuffCondition {
		protected StartBuffDebuffCondition() : base() {
		}

		/// <summary>
		/// Codes 2 to 20 each map to one class, and null info or any other code gives null. These
		/// codes are separate from the sub-condition codes: SBDSPValueCondition is 8 here but 4
		/// there, and SBDHeroTeamHPFullCondition is 18 here but 5 there.
		/// </summary>
		public static StartBuffDebuffCondition GetSkillConditionByInfo(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner) {
			if (info == null) {
				return null;
			}
			StartBuffDebuffCondition skillCondition = null;
			/* 角色的触发式 Buff/DeBuff 的条件外发 */
			switch (info.SkillConditionType) {
				case 2:
					skillCondition = new SBDIntevalCondition();
					break;
				case 3:
					skillCondition = new SBDOnceOnLoad();
					break;
				case 4:
					skillCondition = new SBDPhaseChangeCondition();
					break;
				case 5:
					skillCondition = new SBDTargetOnBlueSectorCondition();
					break;
				case 6:
					skillCondition = new SBDBossStageCondition();
					break;
				case 7:
					skillCondition = new SBDOnHPChangedCondition();
					break;
				case 8:
					skillCondition = new SBDSPValueCondition();
					break;
				case 9:
					skillCondition = new SBDOverHealCondition();
					break;
				case 10:
					skillCondition = new SBDHeroUseActiveSkillCondition();
					break;
				case 11:
					skillCondition = new SBDCasterBeAttackedCondition();
					break;
				case 12:
					skillCondition = new SBDNextToCasterCondition();
					break;
				case 13:
					skillCondition = new SBDMutualAttackCondition();
					break;
				case 14:
					skillCondition = new SBDInIndicatorCondition();
					break;
				case 15:
					skillCondition = new SBDNormalAttackCriticalCondition();
					break;
				case 16:
					skillCondition = new SBDHasBuffCondition();
					break;
				case 17:
					skillCondition = new SBDHPValueCondition();
					break;
				case 18:
					skillCondition = new SBDHeroTeamHPFullCondition();
					break;
				case 19:
					skillCondition = new SBDBeAttackStateCondition();
					break;
				case 20:
					skillCondition = new SBDGameplayTimeCondition();
					break;
				default:
					break;
			}

			// Initialization happens before the return, so callers get a condition that already
			// holds its info and owner.
			if (skillCondition != null) {
				skillCondition.Initialize(info, owner);
			}

			return skillCondition;
		}
	}
}
