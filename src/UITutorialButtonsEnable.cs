/*
 * PlayMaker action that turns the page manager's page buttons on or off according to ButtonEnable,
 * then finishes at once.
 */
using HutongGames.PlayMaker;

namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Be able to alter buttons enable")]
    public class UITutorialButtonsEnable : FsmStateAction {
        public FsmBool ButtonEnable;

        public override void OnEnter() {

            UIPageManager.Instance.EnalbePageButtons(ButtonEnable.Value);
  
            Finish();
        }
    }
}
