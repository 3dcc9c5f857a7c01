using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A value kept between a minimum and a maximum and shown on an indicator bar. Writes go
    /// through ProcessSetValue, which clamps and redraws the bar; reads go through ProcessGetValue.
    /// </summary>
    public abstract class IndicatorPropertyComponent<T> : MonoBehaviour
    {
        [SerializeField]
        protected T m_CurrentValue;
        [SerializeField]
        protected T m_MaxValue;
        [SerializeField]
        protected T m_MinValue;
        [SerializeField]
        protected IndicatorBarComponent m_AssignedIndicatorComponent;

        public IndicatorBarComponent IndicatorComponent
        {
            get { return m_AssignedIndicatorComponent; }
        }

        public T Value
        {
            get { return ProcessGetValue(); }
            set { ProcessSetValue(value); }
        }

        public T Max
        {
            get { return m_MaxValue; }
        }

        public T Min
        {
            get { return m_MinValue; }
        }

        public abstract float Ratio { get; }

        public abstract bool IsFull { get; }

        /// <summary>
        /// An unassigned indicator is looked up among the children, inactive ones included.
        /// </summary>
        public virtual void Start()
        {
            if (m_AssignedIndicatorComponent == null)
            {
                m_AssignedIndicatorComponent = GetComponentInChildren<IndicatorBarComponent>(true);
            }
            OnAttachIndicatorComponent();
        }

        /// <summary>
        /// Called once the indicator is known; the bar is drawn for the current value.
        /// </summary>
        public virtual void OnAttachIndicatorComponent()
        {
            UpdateIndicator();
        }

        /// <summary>
        /// Sets the range first, then the value, which is clamped into it.
        /// </summary>
        public void Initialize(T value, T minValue, T maxValue)
        {
            m_MinValue = minValue;
            m_MaxValue = maxValue;
            ProcessSetValue(value);
        }

        public void UpdateIndicator()
        {
            if (m_AssignedIndicatorComponent != null)
            {
                m_AssignedIndicatorComponent.SetValue(Ratio, TextOutput());
            }
        }

        protected virtual T ProcessGetValue()
        {
            return m_CurrentValue;
        }

        protected virtual void ProcessSetValue(T newValue)
        {
            m_CurrentValue = Clamp(newValue, m_MinValue, m_MaxValue);
            UpdateIndicator();
        }

        protected abstract T Clamp(T currentValue, T minValue, T maxValue);

        protected abstract T Substract(T left, T right);

        protected virtual string TextOutput()
        {
            return m_CurrentValue.ToString();
        }
    }
}
