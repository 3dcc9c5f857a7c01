/*
 * PlayMaker action that plays a named clip through AudioManager, either as music or as a sound,
 * and keeps the returned AudioSource. When a FinishedEvent is set, it checks that source each
 * frame and sends the event once the clip stops playing.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategory("Audio")]
    [Tooltip("Use Seed AudioManager to Play the Audio Clip.")]
    public class SeedPlayAudio : FsmStateAction
    {
        [HasFloatSlider(0, 1)]
        [Tooltip("Set the volume.")]
        public FsmFloat Volume;
        [Tooltip("The audio name of the AudioClip that is going to play.")]
        public FsmString AudioName;
        [Tooltip("Play as Music.")]
        public FsmBool IsMusic;
        [Tooltip("Is the audio looped.")]
        public FsmBool IsLoop;
        [Tooltip("Set the delay time before start to play. Less than 0 means no delay. (Only for music)")]
        public FsmFloat Delay;
        [Tooltip("Event to send when the AudioClip finishes playing.")]
        public FsmEvent FinishedEvent;

        /// <summary>
        /// The source handed back by AudioManager. When it is null, OnUpdate finishes without
        /// sending any event.
        /// </summary>
        protected AudioSource AudioSourceObject = null;

        public override void Reset()
        {
            Volume = 1f;
            AudioName = string.Empty;
            IsMusic = false;
            FinishedEvent = null;
        }

        public override void OnEnter()
        {
            // An empty AudioName skips both play calls.
            if (!string.IsNullOrEmpty(AudioName.Value))
            {
                if (IsMusic.Value)
                {
                    AudioSourceObject = AudioManager.Instance.PlayMusic(AudioName.Value, Volume.Value, false, Delay.Value, IsLoop.Value);
                }
                else
                {
                    AudioSourceObject = AudioManager.Instance.PlaySound(AudioName.Value, Volume.Value, false, Delay.Value);
                    // For sounds, looping is switched on here on the returned source instead of
                    // being passed to PlaySound.
                    if (IsLoop.Value && AudioSourceObject != null)
                    {
                        AudioSourceObject.loop = true;
                    }
                }
            }
            
            // The action ends at once if there is no event to send, no clip name or no source.
            // Otherwise it stays active so OnUpdate can watch the source.
            if (FinishedEvent == null || string.IsNullOrEmpty(AudioName.Value) || AudioSourceObject == null)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (AudioSourceObject == null)
            {
                Finish();
                return;
            }

            // A two-second clip that does not loop keeps isPlaying true for about two seconds,
            // then FinishedEvent fires. A looping source stays playing, so this branch is reached
            // only after it is stopped.
            if (!AudioSourceObject.isPlaying)
            {
                Fsm.Event(FinishedEvent);
                Finish();
            }
        }
    }
}
