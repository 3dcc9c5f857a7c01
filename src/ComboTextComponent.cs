/*
 * Puts the combo-number sprite that SpriteManager gives for a count on the attached Image. It
 * fires the Animator's "Changed" trigger only when the sprite really changes and the animator is
 * in Idle, so repeating a count does not restart the effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(Image))]
    public class ComboTextComponent : MonoBehaviour
    {
        private Text m_TextComponent;
        private Image m_ImageComponent;
        private Animator m_Animator;

        void Awake()
        {
            m_TextComponent = GetComponent<Text>();
            m_ImageComponent = GetComponent<Image>();
            m_Animator = GetComponent<Animator>();
        }

        public void SetText(int n)
        {
            if (null != m_ImageComponent)
            {
                Sprite sprite = SpriteManager.Instance.GetComboNumberSprite(n);
                if (m_ImageComponent.sprite != sprite)
                {
                    m_ImageComponent.sprite = sprite;

                    if (null != m_Animator)
                    {
                        // Firing only from Idle stops changes that arrive during the change
                        // animation from leaving an extra trigger pending.
                        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                        {
                            m_Animator.SetTrigger("Changed");
                        }
                    }
                }
            }
        }
    }
}
