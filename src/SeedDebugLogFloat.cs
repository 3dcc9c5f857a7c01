/*
 * PlayMaker debug action with a float variable and a description. It calls DoDebugLog on entering
 * the state and, when everyFrame is set, again on every update.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
	[ActionCategory(ActionCategory.Debug)]
	[Tooltip("Logs the value of a Float Variable.")]
	public class SeedDebugLogFloat : FsmStateAction
	{
        [UIHint(UIHint.Variable)]
        [Tooltip("Prints the value of a Float variable in the PlayMaker log window.")]
        public FsmFloat floatVariable;

	    public FsmString description;

        public bool everyFrame;

        public override void Reset()
        {
            description = null;
            floatVariable = null;
        }

        public override void OnEnter()
        {
            DoDebugLog();

            // Without everyFrame, the action finishes right after the first call, so OnUpdate
            // never runs.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoDebugLog();
        }

        void DoDebugLog()
        {
            
        }
    }
}
