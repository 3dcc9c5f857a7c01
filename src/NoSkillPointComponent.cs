/*
 * A skill-point gauge that never holds points: ProcessSetValue discards new values,
 * ProcessGetValue returns 0, every charge source does nothing and OnCheckCanCast always refuses.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class NoSkillPointComponent : SkillPointPropertyComponent
    {
        protected override void ProcessSetValue(int newValue)
        {
        }

        public override void Attack()
        {
        }

        public override void BeAttacked(int damage)
        {
        }

        public override void AutoRecovery()
        {
        }

        public override void TeamAttackBonus(int count)
        {
        }

        protected override bool OnCheckCanCast()
        {
            return false;
        }

        protected override void OnCast()
        {
        }

        protected override int ProcessGetValue()
        {
            return 0;
        }
    }
}
