/*
 * Draws one indicator value: SetImage swaps the fill sprite, SetValue sets the fill and the label,
 * and each step skips any part left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The bar an IndicatorPropertyComponent draws on: a filled image and an optional label.
    /// </summary>
    public class IndicatorBarComponent : MonoBehaviour
    {
        [SerializeField]
        private Image m_FillImage = null;
        [SerializeField]
        private Text m_Text = null;

        public void SetImage(Sprite sprite)
        {
            if (m_FillImage != null)
            {
                m_FillImage.sprite = sprite;
            }
        }

        public void SetValue(float ratio, string text)
        {
            if (m_FillImage != null)
            {
                // Out-of-range ratios are clamped, so 1.3 draws a full bar and -0.2 an empty one.
                m_FillImage.fillAmount = Mathf.Clamp01(ratio);
            }
            if (m_Text != null)
            {
                m_Text.text = text;
            }
        }
    }
}
