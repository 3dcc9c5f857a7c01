using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The bottom bar of up to three buttons: 0 on the left (usually Back), 1 in the middle, 2 on
    /// the right. Each button shows a localized label and a sprite, grey while it is not
    /// interactable, and plays its sound before its callbacks. Callbacks add up until removed.
    /// </summary>
    public class FunctionBar : MonoBehaviour
    {
        private const int ButtonCount = 3;

        /// <summary>
        /// The bar's three buttons, serialized in the bar's view; each has an Image and a Text child,
        /// and gets a UIButtonHelper for its sound on first use.
        /// </summary>
        [SerializeField]
        private Button[] m_Buttons;

        private string[] m_SpriteNames = new string[ButtonCount];
        private string[] m_GraySpriteNames = new string[ButtonCount];

        public void SetOneButtonLayout()
        {
            SetLayout(true, false, false);
        }

        public void SetTwoButtonLayout()
        {
            SetLayout(true, true, false);
        }

        public void SetThreeButtonLayout()
        {
            SetLayout(true, true, true);
        }

        /// <summary>
        /// Only the middle button, index 1.
        /// </summary>
        public void SetCenterButtonLayout()
        {
            SetLayout(false, true, false);
        }

        public void SetButtonByIndex(int index, string textKey, string spriteName, string graySpriteName, Action callback)
        {
            if (!IsValidIndex(index))
            {
                return;
            }
            Text text = m_Buttons[index].GetComponentInChildren<Text>(true);
            if (text != null)
            {
                text.text = SSLocalization.Instance.GetString(textKey);
            }
            m_SpriteNames[index] = spriteName;
            m_GraySpriteNames[index] = graySpriteName;
            SetInteractableByIndex(index, m_Buttons[index].interactable);
            SetButtonCallbackByIndex(index, callback);
        }

        public void SetButtonCallbackByIndex(int index, Action callback)
        {
            if (IsValidIndex(index) && callback != null)
            {
                Helper(index).AddListener(callback);
            }
        }

        /// <summary>
        /// Removes every callback of the button; its sound stays.
        /// </summary>
        public void RemoveButtonCallbackByIndex(int index)
        {
            if (IsValidIndex(index))
            {
                Helper(index).RemoveAllListeners();
            }
        }

        public void SetButtonSoundByIndex(int index, int soundID)
        {
            if (IsValidIndex(index))
            {
                Helper(index).ChangeSoundID(soundID);
            }
        }

        public void SetInteractableByIndex(int index, bool interactable)
        {
            if (!IsValidIndex(index))
            {
                return;
            }
            m_Buttons[index].interactable = interactable;
            Image image = m_Buttons[index].GetComponent<Image>();
            string spriteName = interactable ? m_SpriteNames[index] : m_GraySpriteNames[index];
            if (image != null && !string.IsNullOrEmpty(spriteName))
            {
                image.sprite = SpriteManager.Instance.GetSprite(spriteName);
            }
        }

        private void SetLayout(params bool[] visible)
        {
            for (int i = 0; i < ButtonCount; ++i)
            {
                m_Buttons[i].gameObject.SetActive(visible[i]);
            }
        }

        private UIButtonHelper Helper(int index)
        {
            UIButtonHelper helper = m_Buttons[index].GetComponent<UIButtonHelper>();
            return helper != null ? helper : m_Buttons[index].gameObject.AddComponent<UIButtonHelper>();
        }

        private bool IsValidIndex(int index)
        {
            return index >= 0 && index < m_Buttons.Length && m_Buttons[index] != null;
        }
    }
}
