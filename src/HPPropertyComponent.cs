/*
 * An integer HP gauge whose displayed Ratio counts the shield on the same GameObject as extra
 * capacity. HPRatio ignores the shield. OnShieldUpdate only redraws the indicator, and SetRatio
 * writes the current value directly before redrawing.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class HPPropertyComponent : IntPropertyComponent
    {
        private ShieldPropertyComponent m_ShieldComponent;
        public override void Start()
        {
            base.Start();
            // Looked up once at Start, so a shield component added later is not seen by Ratio.
            m_ShieldComponent = GetComponent<ShieldPropertyComponent>();
        }

        public void OnShieldUpdate()
        {
            this.UpdateIndicator();
        }

        public override float Ratio
        {
            get
            {
                int totalHP = this.m_MaxValue;
                if (m_ShieldComponent != null)
                    totalHP += m_ShieldComponent.CurrentAmount;

                // Example with a minimum of 0: 60 of 100 HP plus a shield of 20 gives 60/120 = 0.5
                // for the bar, while HPRatio gives 0.6.
                if (totalHP - this.m_MinValue > 0)
                    return (float)(this.m_CurrentValue - this.m_MinValue) / (float)(totalHP - this.m_MinValue);
                return 0.0f;
            }
        }

        public float HPRatio
        {
            get
            {
                if (this.m_MaxValue - this.m_MinValue > 0)
                    return (float)(this.m_CurrentValue - this.m_MinValue) / (float)(this.m_MaxValue - this.m_MinValue);
                return 0.0f;
            }
        }

        public void SetRatio(float ratio)
        {
            ratio = Mathf.Clamp(ratio, 0.0f, 1.0f);
            // Rounds up, so a ratio of 0.01 of 100 becomes 1. The indicator is refreshed by hand
            // because this bypasses the Value property.
            this.m_CurrentValue = Mathf.CeilToInt(ratio * this.m_MaxValue);
            this.UpdateIndicator();
        }

        public void IncreaseHPAmountWhenHPGreaterZero(int amount)
        {
            // Has no effect at 0 or below, so this can never raise HP from zero.
            if (this.Value > 0)
            {
                this.Value += amount;
            }
        }
    }
}
