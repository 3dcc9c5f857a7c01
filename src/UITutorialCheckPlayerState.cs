/*
 * PlayMaker action that checks the bag for enough gold and crystal, and for every listed item of a
 * single ItemType. It then fires Success or Failed and finishes in the same frame.
 */
using HutongGames.PlayMaker;
using GalriVo.Inverse;
using UnityEngine;

namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Check Inverse Player States")]
    public class UITutorialCheckPlayerState : FsmStateAction {
        public FsmInt RequiredGold;
        public FsmInt RequiredCrystal;
        public BagInfo.BagItemType ItemType;
        public FsmInt[] RequiredBagItemIDList;
        public FsmEvent Success;
        public FsmEvent Failed;

        public override void OnEnter() {
            bool isSufficient = true;
            // Each check is ANDed in, so a single shortfall fails the whole test. A negative
            // requirement cast to uint wraps to a huge value: -1 becomes 4294967295.
            isSufficient &= BagSystem.Instance.BagInfoObject.Gold >= (uint)RequiredGold.Value;
            isSufficient &= BagSystem.Instance.BagInfoObject.Crystal >= (uint)RequiredCrystal.Value;

            if (RequiredBagItemIDList != null) {
                for (int i = 0; i < RequiredBagItemIDList.Length; i++) {
                    // IDs of zero or less are skipped.
                    if (RequiredBagItemIDList[i].Value > 0) {
                        isSufficient &= BagSystem.Instance.BagInfoObject.IsItemExisted(ItemType, (uint)RequiredBagItemIDList[i].Value);
                    }
                }
            }

            if (isSufficient) {
                if (Success != null) {
                    Fsm.Event(Success);
                }
            } else {
                if (Failed != null) {
                    Fsm.Event(Failed);
                }
            }

            Finish();
        }
    }
}
