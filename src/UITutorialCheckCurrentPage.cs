/*
 * PlayMaker action that fires Success when the page manager reports PageIndex as the current page
 * for this owner, and Failed otherwise. An event that is unset is simply not fired.
 */
using HutongGames.PlayMaker;

namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Check to see if current page is specific page")]
    public class UITutorialCheckCurrentPage : FsmStateAction {
        [Tooltip("Repeat every frame. Useful if the variables are changing.")]
        public bool EveryFrame = false;
        public TutorialLauncher.MainMenuPages PageIndex;
        public FsmEvent Success;
        public FsmEvent Failed;

        public override void OnEnter() {
            GetFlagValue();

            // With EveryFrame, the action stays running and OnUpdate repeats the check, firing an
            // event on each frame.
            if (!EveryFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            GetFlagValue();
        }

        protected void GetFlagValue() {
            if (UIPageManager.Instance.IsCurrentPage(Owner, PageIndex)) {
                if (Success != null) {
                    Fsm.Event(Success);
                }
            } else {
                if (Failed != null) {
                    Fsm.Event(Failed);
                }
            }
        }
    }
}
