/*
 * Forwards edits from the player ID and code input fields to subscribers through two events, reads
 * the player ID and code back from separate Text labels, shows localized content text, and spawns
 * an invalid-input pop effect. Listeners are attached in Start, so edits made before Start are not
 * forwarded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ChangeDeviceContentComponent : MonoBehaviour
    {
        [SerializeField]
        protected InputField m_PlayerIDInput;

        [SerializeField]
        protected InputField m_CodeInput;

        [SerializeField]
        protected Text m_ContentText;

        [SerializeField]
        protected Text m_PlayerIDText;

        [SerializeField]
        protected Text m_CodeText;

        /// <summary>
        /// Prefab that ShowInvalidText clones; the clone, not this reference, is the object that
        /// gets parented and activated.
        /// </summary>
        [SerializeField]
        protected TextPopEffectComponent TextOut;

        TextPopEffectComponent m_TextPopEffectComponent;

        public event Action<string> OnPlayerIDChangeEvent;
        public event Action<string> OnCodeChangeEvent;

        /// <summary>
        /// Read from the display label, not the input field; empty when no label is assigned.
        /// </summary>
        public string PlayerID
        {
            get
            {
                if (null != m_PlayerIDText)
                    return m_PlayerIDText.text;
                else
                    return string.Empty;
            }
        }

        public string Code
        {
            get
            {
                if (null != m_CodeText)
                    return m_CodeText.text;
                else
                    return string.Empty;
            }
        }

        void Start()
        {
            if (null != m_PlayerIDInput)
                m_PlayerIDInput.onValueChanged.AddListener(OnPlayerIDChanged);
            if (null  != m_CodeInput)
                m_CodeInput.onValueChanged.AddListener(OnCodeChanged);
        }

        void OnPlayerIDChanged(string input)
        {
            if (null != OnPlayerIDChangeEvent)
                OnPlayerIDChangeEvent(input);
        }

        void OnCodeChanged(string input)
        {
            if (null != OnCodeChangeEvent)
                OnCodeChangeEvent(input);
        }

        /// <summary>
        /// Treats text as a localization key first; if the lookup fails the key itself is shown, so
        /// an unknown key appears as raw text.
        /// </summary>
        public void SetContentText(string text)
        {
            if (null != m_ContentText)
            {
                string localText;
                if (!SSLocalization.Instance.TryGetString(text, out localText))
                    localText = text;
                m_ContentText.text = localText;
            }
        }

        public void ShowInvalidText()
        {
            // Unity's null comparison also reports a destroyed clone as null, so a later call
            // makes a fresh one.
            if (null == m_TextPopEffectComponent)
            {
                m_TextPopEffectComponent = GameObject.Instantiate<TextPopEffectComponent>(TextOut);
                if (null != m_TextPopEffectComponent)
                {
                    // Passing false keeps the prefab's local position, rotation and scale under
                    // this object.
                    m_TextPopEffectComponent.transform.SetParent(transform, false);
                    m_TextPopEffectComponent.gameObject.SetActive(true);
                }
            }
        }
    }
}
