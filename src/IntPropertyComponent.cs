/*
 * Integer specialisation of the indicator gauge: clamping uses Mathf.Clamp, the ratio is computed
 * in floating point between min and max, and the text shows the raw current and maximum values.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class IntPropertyComponent : IndicatorPropertyComponent<int>
    {
        protected override int Clamp(int currentValue, int minValue, int maxValue)
        {
            return Mathf.Clamp(currentValue, minValue, maxValue);
        }

        protected override int Substract(int left, int right)
        {
            return left - right;
        }

        public override float Ratio
        {
            get
            {
                if (this.m_MaxValue - this.m_MinValue > 0)
                    return (float)(this.m_CurrentValue - this.m_MinValue) / (float)(this.m_MaxValue - this.m_MinValue);
                return 0.0f;
            }
        }

        public override bool IsFull
        {
            get
            {
                return (this.m_CurrentValue >= this.m_MaxValue);
            }
        }

        protected override string TextOutput()
        {
            return string.Format("{0} / {1}", m_CurrentValue, m_MaxValue);
        }
    }
}
