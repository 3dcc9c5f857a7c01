/*
 * Adds a click sound to the Button on the same object and gives code a way to add click handlers
 * that keeps that sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(Button))]
    public class UIButtonHelper : MonoBehaviour
    {
        [SerializeField]
        private int m_SoundID = 1001;

        private Button m_CachedButton;

        private Button m_Button
        {
            get
            {
                if (m_CachedButton == null)
                {
                    m_CachedButton = GetComponent<Button>();
                }

                return m_CachedButton;
            }
        }

        /// <summary>
        /// Sound IDs of zero or below fall back to 1001 before the sound listener is added.
        /// </summary>
        void Start()
        {
            m_CachedButton = GetComponent<Button>();

            if (m_SoundID <= 0)
            {
                m_SoundID = 1001;
            }

            AddListener(PlaySound);
        }

        public void AddListener(System.Action handler)
        {
            if (m_Button != null)
            {
                // Each handler is wrapped in a new lambda, so it cannot be removed on its own;
                // only RemoveAllListeners takes it off.
                m_Button.onClick.AddListener(() => { handler(); });
            }
        }

        public void RemoveAllListeners()
        {
            if (m_Button != null)
            {
                // Only runtime listeners are removed, and PlaySound is added back so the click
                // sound survives.
                m_Button.onClick.RemoveAllListeners();
                m_Button.onClick.AddListener(PlaySound);
            }
        }

        public void ChangeSoundID(int id)
        {
            if (id > 0)
            {
                m_SoundID = id;
            }
        }

        private void PlaySound()
        {
            if (m_SoundID > 0)
            {
                AudioManager.Instance.PlaySoundByID(m_SoundID);
            }
        }
    }
}
