/*
 * A monster skill-point gauge that charges only when hit, scaled by MonsterSkillPointHurtFactor.
 * Casting is allowed once the gauge is full, and a cast spends the full maximum.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class MonsterEnergyPointPropertyComponent : SkillPointPropertyComponent
    {
        public override void Start()
        {
            base.Start();
        }

        public override void Attack()
        {
        }

        public override void BeAttacked(int damage)
        {
            // Example: damage 25 with a factor of 0.1 floors 2.5 down to 2. Every hit charges at
            // least 1, even one with zero damage.
            this.Charge(Mathf.Max(1, Mathf.FloorToInt(damage * GameConfig.Instance.Config.MonsterSkillPointHurtFactor)));
        }

        public override void AutoRecovery()
        {
        }

        public override void TeamAttackBonus(int count)
        {
        }

        protected override bool OnCheckCanCast()
        {
            if (m_CurrentValue >= m_MaxValue)
                return true;
            return false;
        }

        protected override void OnCast()
        {
            this.Charge(-m_MaxValue);
        }
    }
}
