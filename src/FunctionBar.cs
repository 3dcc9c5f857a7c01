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

        [SerializeField]
        private Button[] m_Buttons;

        private string[] m_SpriteNames = new string[ButtonCount];
        private string[] m_GraySpriteNames = new string[ButtonCount];

        /// <summary>
        /// The bar's buttons; a bar built without them makes its own, each a Button with an Image,
        /// a Text child, and a UIButtonHelper for its sound added on first use.
        /// </summary>
        private Button[] Buttons
        {
            get
            {
                if (m_Buttons == null || m_Buttons.Length < ButtonCount)
                {
                    m_Buttons = new Button[ButtonCount];
                    for (int i = 0; i < ButtonCount; ++i)
                    {
                        GameObject buttonObject = new GameObject("Button" + i);
                        buttonObject.transform.SetParent(transform, false);
                        buttonObject.AddComponent<Image>();
                        m_Buttons[i] = buttonObject.AddComponent<Button>();
                        GameObject textObject = new GameObject("Text");
                        textObject.transform.SetParent(buttonObject.transform, false);
                        textObject.AddComponent<Text>();
                    }
                }
                return m_Buttons;
            }
        }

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
            Text text = Buttons[index].GetComponentInChildren<Text>(true);
            if (text != null)
            {
                text.text = SSLocalization.Instance.GetString(textKey);
            }
            m_SpriteNames[index] = spriteName;
            m_GraySpriteNames[index] = graySpriteName;
            SetInteractableByIndex(index, Buttons[index].interactable);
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
            Buttons[index].interactable = interactable;
            Image image = Buttons[index].GetComponent<Image>();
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
                Buttons[i].gameObject.SetActive(visible[i]);
            }
        }

        private UIButtonHelper Helper(int index)
        {
            UIButtonHelper helper = Buttons[index].GetComponent<UIButtonHelper>();
            return helper != null ? helper : Buttons[index].gameObject.AddComponent<UIButtonHelper>();
        }

        private bool IsValidIndex(int index)
        {
            return index >= 0 && index < Buttons.Length && Buttons[index] != null;
        }
    }
}
