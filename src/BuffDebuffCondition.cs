/*
 * Buff and debuff conditions that can be chained, each holding an optional sub-condition built
 * from a type code. A check passes only when this condition and every condition below it pass.
 * Update, trigger events, target changes and DeInit are passed down the chain, so callers deal
 * only with the head.
 */
namespace GalriVo.Inverse {
	public abstract class BuffDebuffCondition : BaseSkillCondition {
		protected BuffDebuffComponent m_Owner;
		protected CharacterComponent m_Target;

		protected BuffDebuffCondition m_SubCondition;

		protected BuffDebuffCondition()
			: base() {
		}

		public virtual bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner) {
			bool ret = base.Initialize(info);
			m_Owner = owner;
			return ret;
		}

		public override void DeInit() {
			base.DeInit();

			if (m_SubCondition != null) {
				m_SubCondition.DeInit();
			}
		}

		public void SetSubSkillConditionByInfo(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner) {
			m_SubCondition = GetSubSkillConditionByInfo(info, owner);
		}

		/// <summary>
		/// Codes 2 to 5 pick a sub-condition. Any other code, or null info, gives null, which
		/// leaves the parent with no sub-condition, so only its own check counts.
		/// </summary>
		public static BuffDebuffCondition GetSubSkillConditionByInfo(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner) {
			if (info == null) {
				return null;
			}

			BuffDebuffCondition subCondition = null;
			switch (info.SkillConditionType) {
				case 2:
					subCondition = new SubChanceCondition();
					break;
				case 3:
					subCondition = new SubCoolDownCondition();
					break;
				case 4:
					subCondition = new SBDSPValueCondition();
					break;
				case 5:
					subCondition = new SBDHeroTeamHPFullCondition();
					break;
				default:
					break;
			}

			if (subCondition != null) {
				subCondition.Initialize(info, owner);
			}

			return subCondition;
		}

		public virtual void Update() {
			if (m_SubCondition != null) {
				m_SubCondition.Update();
			}
		}

		/// <summary>
		/// Parameters are parsed again on every call, and the &amp;&amp; stops at the first failing
		/// link, so conditions below it are not checked.
		/// </summary>
		public bool IsFulfilled(CharacterComponent target) {
			this.ParseParameter();
			return this.IsSelfFulfilled(target) && (m_SubCondition == null || m_SubCondition.IsFulfilled(target));
		}

		public virtual void BeginCheckCondition() {
		}

		public virtual void EndCheckCondition() {
		}

		public virtual void TriggerEventHandler(int triggerCount) {
			if (m_SubCondition != null) {
				m_SubCondition.TriggerEventHandler(triggerCount);
			}
		}

		public virtual void SetTarget(CharacterComponent target) {
			this.m_Target = target;

			if (m_SubCondition != null) {
				m_SubCondition.SetTarget(target);
			}
		}

		protected abstract bool IsSelfFulfilled(CharacterComponent target);
	}
}
