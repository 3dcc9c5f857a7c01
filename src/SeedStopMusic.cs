/*
 * PlayMaker audio action that calls AudioManager.StopMuisc once when the state is entered, then
 * finishes immediately.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategory("Audio")]
    [Tooltip("Use Seed AudioManager to Stop the music.")]
    public class SeedStopMusic : FsmStateAction
    {
        public override void Reset()
        {
  
        }

        public override void OnEnter()
        {
            AudioManager.Instance.StopMuisc();
            Finish();
        }
    }
}
