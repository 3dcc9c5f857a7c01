/*
 * Shows a combo count on a serialized UI Text, and does nothing when no Text is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ComboBreakComponent : MonoBehaviour {
        [SerializeField]
        private Text m_TextComponent;

        public void SetComboText(string comboCount)
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = comboCount;
            }
        }
    }
}
