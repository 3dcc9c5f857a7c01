/*
 * PlayMaker audio action that passes SoundName to AudioManager.StopSoundByName when the state is
 * entered, then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategory("Audio")]
    [Tooltip("Use Seed AudioManager to Stop the sound.")]
    public class SeedStopSound : FsmStateAction
    {
        [RequiredField]
        public FsmString SoundName;

        public override void Reset()
        {

        }

        public override void OnEnter()
        {
            AudioManager.Instance.StopSoundByName(SoundName.Value);
            Finish();
        }
    }
}
