using HutongGames.PlayMaker;
using GalriVo.Inverse;
using UnityEngine;

namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Set ui tutorial state as complete")]
    public class UITutorialComplete : FsmStateAction {
        public FsmBool IsMainFlow;

        //the key below is posted to analytics server to keep track when the player finish a certain tutorial.
        public FsmString Key;
        public FsmBool IsResetGacha;

        public override void OnEnter() {

            // When the walkthrough is skipped, neither progress nor analytics is recorded, but the
            // action still finishes.
            if (!TutorialLauncher.IsSkipTutorial) {

                if (IsMainFlow != null && IsMainFlow.Value) {
                    //we should reset gacha data when we finished this gacha.
                    if (IsResetGacha.Value) {
                        OpenGachaChestPage openGachaChestPage = Object.FindObjectOfType<OpenGachaChestPage>();
                        if (openGachaChestPage != null) {
                            openGachaChestPage.ResetGachaInfo();
                        }
                    }

                    // The step is advanced before StartTutorial, so the next run starts at the
                    // following step.
                    TutorialLauncher.UpdateTutorialStep();
                    TutorialLauncher.StartTutorial();
                }

                // A Key left unset (IsNone) sends no analytics event.
                if (!Key.IsNone) {
                    AnalyticsManager.Instance.OnFinishedTutorial(Key.Value);
                }
            }

            Finish();
        }
    }
}
