/*
 * A player skill-point gauge that charges by the configured energy amount on each attack and by a
 * table-driven team-attack bonus. Hits and auto recovery do nothing. Casting is allowed only when
 * the gauge is full, and a cast subtracts the full maximum.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class EnergyPointPropertyComponent : SkillPointPropertyComponent
    {
        public override void Start()
        {
            base.Start();
        }

        public override void Attack()
        {
            this.Charge(GameConfig.Instance.Config.EnergyCharge);
        }

        public override void BeAttacked(int damage)
        {
        }

        public override void AutoRecovery()
        {
        }

        public override void TeamAttackBonus(int count)
        {
            // Counts of 0 and 1 use entry 0, and anything from 4 up uses entry 3, so the bonus
            // table needs at least four entries.
            count = Mathf.Clamp(count - 1, 0, 3);
            this.Charge(GameConfig.Instance.Config.TeamAttackBonus[count].SPBonus);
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
