/*
 * Trigger-style skill conditions. A factory builds one from its type code, and CheckCondition
 * decides whether the trigger fires for a given character.
 */
namespace GalriVo.Inverse {
	public abstract class TriggerSkillCondition : BaseSkillCondition {
		protected TriggerSkillCondition()
			: base() {
		}

		/// <summary>
		/// Codes 2 to 6 each map to one class, and null info or any other code gives null. Unlike
		/// the buff and debuff factories, this one stores no owner.
		/// </summary>
		public static TriggerSkillCondition GetSkillConditionByInfo(CustomSkillInfo.SkillConditionInfo info) {
			if (info == null) {
				return null;
			}

			TriggerSkillCondition skillCondition = null;
			switch (info.SkillConditionType) {
				case 2:
					skillCondition = new TriggerCasterSideDeadCondition();
					break;
				case 3:
					skillCondition = new TriggerBoolCondition();
					break;
				case 4:
					skillCondition = new TriggerMonsterDefaultPatternCondition();
					break;
				case 5:
					skillCondition = new TriggerHPValueCondition();
					break;
				case 6:
					skillCondition = new TriggerOppositeSideDeadCondition();
					break;
				default:
					break;
			}

			if (skillCondition != null) {
				skillCondition.Initialize(info);
			}

			return skillCondition;
		}

		/// <summary>
		/// 触发式条件的条件检查
		/// </summary>
		/// <param name="owner">触发角色, 可能为施法方也可能为被攻击方，但绝不会是全局</param>
		/// <returns></returns>
		public virtual bool CheckCondition(CharacterComponent owner) {
			// By default the result is ParseParameter's, which is true unless a subclass overrides
			// it.
			return this.ParseParameter();
		}
	}
}
