/*
 * A float gauge that grows each frame by the monster ATB delta time and shows either a normal or a
 * powerful sprite on its assigned indicator. When powerful mode is on, an effect object appears
 * once the gauge ratio reaches 5%. While it is shown, the effect slides sideways along the
 * indicator image by the image width times the ratio. CanPerformAction reports whether the gauge
 * is full, and SetRatio and Reset write the value directly.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class ATBPropertyComponent : FloatPropertyComponent
    {
        [SerializeField]
        private Sprite m_NormalSprite = null;
        [SerializeField]
        private Sprite m_PowerfulSprite = null;
        [SerializeField]
        private GameObject m_PowerfulEffect = null;
        /// <summary>
        /// Captured in Start. Update adds the moving x offset to this base position, so it must be
        /// read before Update first moves the effect.
        /// </summary>
        private Vector3 m_PowerfulEffectOriginalPosition;
        private bool m_ShowPowerfulEffect;
        /// <summary>
        /// Below this ratio a hidden effect stays hidden. Update never hides an effect that is
        /// already active, even if the ratio falls back below this value.
        /// </summary>
        private const float m_MinPowerfulEffectRatio = 0.05f;

        private RectTransform m_ImageRectTransform;

        public override void Start()
        {
            base.Start();

            if (m_PowerfulEffect != null)
            {
                m_PowerfulEffectOriginalPosition = m_PowerfulEffect.transform.localPosition;
            }

            // The width of this RectTransform sets how far the effect travels in Update.
            m_ImageRectTransform = this.IndicatorComponent.gameObject.GetComponent<RectTransform>();
        }

        void Update()
        {
            float deltaTime = GamePlaySettings.Instance.GetMonsterATBDeltaTime();
            this.Value += deltaTime;

            if (m_PowerfulEffect != null && m_ShowPowerfulEffect && this.IndicatorComponent != null)
            {
                if (!m_PowerfulEffect.activeSelf && this.Ratio >= m_MinPowerfulEffectRatio)
                {
                    m_PowerfulEffect.SetActive(true);
                }

                if (m_PowerfulEffect.activeSelf && m_ImageRectTransform != null)
                {
                    // Example: an image 200 wide at ratio 0.5 places the effect 100 units right of
                    // its original x. The y is kept and z is forced to 0.
                    var ratio = m_ImageRectTransform.rect.width * this.Ratio;
                    m_PowerfulEffect.transform.localPosition = new Vector3(m_PowerfulEffectOriginalPosition.x + ratio,
                        m_PowerfulEffectOriginalPosition.y, 0);
                }
            }
        }

        public void SetRatio(float ratio)
        {
            ratio = Mathf.Clamp(ratio, 0.0f, 1.0f);
            // Out-of-range ratios are clamped first. For example, 0.25 with a maximum of 8 sets
            // Value to 2, and 1.7 sets the full maximum.
            this.Value = ratio * this.m_MaxValue;
        }

        public void Reset()
        {
            this.Value = 0;
        }

        public bool CanPerformAction()
        {
            // Reads the raw current field rather than the Value property.
            return this.m_CurrentValue >= this.m_MaxValue;
        }

        public void SetEffect(bool isPowerful)
        {
            if (this.m_AssignedIndicatorComponent != null)
                this.m_AssignedIndicatorComponent.SetImage((!isPowerful) ? m_NormalSprite : m_PowerfulSprite);

            this.m_ShowPowerfulEffect = isPowerful;
            // Turning powerful mode off hides the effect at once. Turning it on leaves activation
            // to the ratio check in Update.
            if (!m_ShowPowerfulEffect && m_PowerfulEffect != null)
            {
                m_PowerfulEffect.SetActive(false);
            }
        }

        public override void OnAttachIndicatorComponent()
        {
            base.OnAttachIndicatorComponent();
            // With no indicator left, the effect is hidden because it has no image to follow.
            if (m_PowerfulEffect != null && this.IndicatorComponent == null)
                m_PowerfulEffect.SetActive(false);
        }
    }
}
