/*
 * PlayMaker audio action that asks AudioManager to stop all sounds when the state is entered, then
 * finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategory("Audio")]
    [Tooltip("Use Seed AudioManager to Stop all playing sound.")]
    public class SeedStopAllSoundEffect : FsmStateAction
    {
        public override void OnEnter()
        {
            AudioManager.Instance.StopAllSound();
            Finish();
        }
    }
}
