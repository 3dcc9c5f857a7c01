/*
 * PlayMaker action that scrolls the store page to its gacha area index if the page exists, and
 * finishes in the same frame either way.
 */
using HutongGames.PlayMaker;
using GalriVo.Inverse;
using UnityEngine;


namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Set focus on store gacha area")]
    public class SetFocusOnGachaAction : FsmStateAction {
       
        public override void OnEnter() {
            StorePage storePage = UIPageManager.Instance.GetPage<StorePage>();
            if (storePage != null) {
                storePage.FocusToArea(storePage.GachaAreaIndex);
            }
            Finish();
        }
    }
}
