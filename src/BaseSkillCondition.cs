/*
 * Root of the skill conditions: Initialize stores the condition info for subclasses and returns
 * true, DeInit does nothing, and ParseParameter succeeds unless overridden.
 */
using GalriVo;

namespace GalriVo.Inverse {
	public abstract class BaseSkillCondition {
		protected CustomSkillInfo.SkillConditionInfo m_SkillConditionInfo;

		protected BaseSkillCondition() {
		}

		public virtual bool Initialize(CustomSkillInfo.SkillConditionInfo info) {
			m_SkillConditionInfo = info;
			return true;
		}

		public virtual void DeInit() {
		}

		protected virtual bool ParseParameter() {
			return true;
		}
	}
}
