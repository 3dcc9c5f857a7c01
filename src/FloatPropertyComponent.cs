/*
 * Float specialisation of the indicator gauge: values are clamped with Mathf.Clamp, the ratio is
 * measured between min and max, and the text output rounds both numbers up.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class FloatPropertyComponent : IndicatorPropertyComponent<float>
    {
        protected override float Clamp(float currentValue, float minValue, float maxValue)
        {
            return Mathf.Clamp(currentValue, minValue, maxValue);
        }

        protected override float Substract(float left, float right)
        {
            return left - right;
        }

        public override float Ratio
        {
            get
            {
                // An empty or inverted range gives 0 instead of a division by zero or a negative
                // span.
                if (this.m_MaxValue - this.m_MinValue > 0)
                    return (this.m_CurrentValue - this.m_MinValue) / (this.m_MaxValue - this.m_MinValue);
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
            // Ceiling rounding means a value of 2.1 out of 10 displays as "3 / 10".
            return string.Format("{0} / {1}", Mathf.CeilToInt(m_CurrentValue), Mathf.CeilToInt(m_MaxValue));
        }
    }
}
