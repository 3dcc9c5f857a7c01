using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Shows the icon of the skill a monster is about to cast; an empty name hides it.
    /// </summary>
    public class ShowMonsterSkillIconComponent : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon = null;

        public void UpdateSkillIcon(string iconName)
        {
            if (m_Icon != null)
            {
                m_Icon.sprite = string.IsNullOrEmpty(iconName) ? null : SpriteManager.Instance.GetSprite(iconName);
                m_Icon.enabled = m_Icon.sprite != null;
            }
        }
    }
}
