/*
 * Keeps only the current item of a FixedItemPosition scroll view audible. At start it adds a
 * SeedSoundEffectGroupComponent with sound disabled to each child of the content rect. It then
 * enables sound on whichever item the scroll view reports as current, switching whenever the index
 * event fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(FixedItemPosition))]
    public class FixedItemScrollViewExclusiveSoundComponent : MonoBehaviour
    {
        private FixedItemPosition m_ScrollView;
        private List<SeedSoundEffectGroupComponent> m_SoundComponents;
        private int m_LastIndex = 0;

        void Start()
        {
            m_ScrollView = GetComponent<FixedItemPosition>();
            if(m_ScrollView != null)
            {
                m_ScrollView.OnUpdateItemIndexEvent += OnUpdateItemIndexHandler;

                //Init sound components
                int childCount = m_ScrollView.ContentRect.childCount;
                m_SoundComponents = new List<SeedSoundEffectGroupComponent>(childCount);
                for (var i = 0; i < childCount; i++)
                {
                    Transform childTransform = (Transform)m_ScrollView.ContentRect.GetChild(i);
                    SeedSoundEffectGroupComponent soundComponent = childTransform.gameObject.AddComponent<SeedSoundEffectGroupComponent>();
                    soundComponent.DisableSound();
                    m_SoundComponents.Add(soundComponent);
                }

                // Syncs with the index already shown, before any scroll event arrives.
                OnUpdateItemIndexHandler(m_ScrollView.CurrentItemIndex);
            }
        }

        /// <summary>
        /// Unsubscribes so the scroll view stops calling into a destroyed component.
        /// </summary>
        void OnDestroy()
        {
            if (m_ScrollView != null)
            {
                m_ScrollView.OnUpdateItemIndexEvent -= OnUpdateItemIndexHandler;
            }
        }

        /// <summary>
        /// Out-of-range indexes are ignored. The previous item is disabled before the new one is
        /// enabled, so reporting the same index disables it and then enables it again.
        /// </summary>
        void OnUpdateItemIndexHandler(int index)
        {
            if (m_SoundComponents != null && 
                index >= 0 && 
                index < m_SoundComponents.Count)
            {
                m_SoundComponents[m_LastIndex].DisableSound();
                m_SoundComponents[index].EnableSound();
                m_LastIndex = index;
            }
        }
    }
}
