/*
 * Applies content and styling to a damage-number label: text, color, font size, outline color, and
 * a top and bottom gradient, each on an inspector-assigned UI component. Each setter does nothing
 * when its target is not assigned, so a prefab may leave out the outline or the gradient.
 */
using UnityEngine;
using UnityEngine.UI;
using UiEffect;

namespace GalriVo.Inverse
{
    public class DamageTextComponent : MonoBehaviour
    {
        [SerializeField]
        private Text m_DamageText;
        [SerializeField]
        private Outline m_Outline;
        [SerializeField]
        private GradientColor m_GradientColor;

        public void SetText(string text)
        {
            if (null != m_DamageText)
            {
                m_DamageText.text = text;
            }
        }

        public void SetTextColor(Color color)
        {
            if (null != m_DamageText)
            {
                m_DamageText.color = color;
            }
        }

        public void SetTextFontSize(int fontSize)
        {
            if (null != m_DamageText)
            {
                m_DamageText.fontSize = fontSize;
            }
        }

        public void SetOutlineColor(Color color)
        {
            if (null != m_Outline)
            {
                m_Outline.effectColor = color;
            }
        }

        /// <summary>
        /// Both gradient ends are written in the same call, so callers always supply the pair
        /// together.
        /// </summary>
        public void SetGradientColor(Color colorTop, Color colorBottom)
        {
            if (null != m_GradientColor)
            {
                m_GradientColor.colorTop = colorTop;
                m_GradientColor.colorBottom = colorBottom;
            }
        }
    }
}
