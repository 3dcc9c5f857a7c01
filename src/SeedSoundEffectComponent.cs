/*
 * Plays an optional start sound when the object is enabled, then after the configured start length
 * starts a looping sound whose AudioSource it keeps so that it can stop it later. An ID only plays
 * when it is above zero, so the default of -1 turns a sound off. Disabling or destroying the
 * object cancels a loop that is still waiting and stops one that is playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse 
{
    public class SeedSoundEffectComponent : MonoBehaviour
    {
        public int StartSoundID { get { return m_StartSoundID; } }
        public int LoopSoundID { get { return m_LoopSoundID; } }
        [UnityEngine.SerializeField]
        private float m_StartSoundLength;
        [UnityEngine.SerializeField]
        private bool m_IsSinglePlaying;
        [UnityEngine.SerializeField]
        private float m_Volume = 1;
        [UnityEngine.SerializeField]
        private int m_StartSoundID = -1;
        [UnityEngine.SerializeField]
        private int m_LoopSoundID = -1;
        AudioSource m_LoopSoundAudioSource;
        
        void OnEnable()
        {
            if (m_StartSoundID > 0) 
            {
                AudioManager.Instance.PlaySoundByID(m_StartSoundID, m_Volume, m_IsSinglePlaying, false, null);
            }  
            if (m_LoopSoundID > 0)
            {
                StartCoroutine(PlayLoopSoundInternal());
            }
        }

        void OnDisable()
        {
            // Stopping the coroutine keeps a delayed loop from starting after the object is
            // disabled.
            StopAllCoroutines();
            StopLoopSound();
        }

        void OnDestroy()
        {
            StopAllCoroutines();
            StopLoopSound();
        }

        IEnumerator PlayLoopSoundInternal()
        {
            // WaitForSeconds counts scaled time, so a time scale of zero holds the loop back.
            yield return new WaitForSeconds(m_StartSoundLength);
            PlayLoopSound(m_LoopSoundID);
        }

        public void PlaySound(int id)
        {
            AudioManager.Instance.PlaySoundByID(id, m_Volume, m_IsSinglePlaying, false, null);
        }
        public void StopLoopSound()
        {
            if (m_LoopSoundAudioSource != null)
            {
                m_LoopSoundAudioSource.Stop();
                m_LoopSoundAudioSource = null;
            }
        }
        void PlayLoopSound(int id)
        {
            // Any earlier loop is stopped first, so at most one loop source is kept.
            StopLoopSound();
            AudioManager.Instance.PlaySoundByID(id, m_Volume, m_IsSinglePlaying, true, delegate(AudioSource source)
            {
                // The source arrives through the callback, and only then can StopLoopSound stop
                // it.
                m_LoopSoundAudioSource = source;
            });
        }
    }
}
