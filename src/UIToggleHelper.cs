/*
 * Plays a sound whenever the attached Toggle changes value and lets other code add its own
 * handlers to the same event. Start caches the Toggle, resets a non-positive sound id to 1001 and
 * registers PlaySound. RemoveAllListeners registers PlaySound again after clearing, so the sound
 * stays attached through a reset.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(Toggle))]
    public class UIToggleHelper : MonoBehaviour
    {
        private Toggle m_CachedToggle;
        [SerializeField]
        private int m_SoundID = 1001;

        /// <summary>
        /// Fetches on demand so AddListener and RemoveAllListeners work if called before Start has
        /// cached the Toggle.
        /// </summary>
        private Toggle m_Toggle
        {
            get
            {
                if (m_CachedToggle == null)
                {
                    m_CachedToggle = GetComponent<Toggle>();
                }
                return m_CachedToggle;
            }
        }

        void Start()
        {
            m_CachedToggle = GetComponent<Toggle>();

            if (m_SoundID <= 0)
            {
                m_SoundID = 1001;
            }

            AddListener(PlaySound);
        }

        public void AddListener(Action<bool> handler)
        {
            if (m_Toggle != null)
            {
                // Each call adds a new wrapper lambda, so a handler cannot be removed on its own;
                // only RemoveAllListeners detaches it.
                m_Toggle.onValueChanged.AddListener((value) =>
                {
                    handler(value);
                });
            }
        }

        public void RemoveAllListeners()
        {
            if (m_Toggle != null)
            {
                m_Toggle.onValueChanged.RemoveAllListeners();
                m_Toggle.onValueChanged.AddListener(PlaySound);
            }
        }

        void PlaySound(bool value)
        {
            if (m_SoundID > 0)
            {
                AudioManager.Instance.PlaySoundByID(m_SoundID, 1f, false, false, null);
            }
        }
    }
}
