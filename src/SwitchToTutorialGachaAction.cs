/*
 * PlayMaker action that switches to the store page and opens the info page of the tutorial gacha
 * chosen by TutorialID. The ID is looked up through TutorialLauncher.GachaIDList and GachaSystem.
 * A missing gacha area, an index outside the list or an unknown gacha ID all leave it at the page
 * switch.
 */
using HutongGames.PlayMaker;
using GalriVo.Inverse;
using UnityEngine;


namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Switch to tutorial gacha")]
    public class SwitchToTutorialGachaAction : FsmStateAction {
        public enum GachaTutorial {
            FirstTutorialGachaID,
            SecondTutorialGachaID,
        }

        public GachaTutorial TutorialID;

        public override void OnEnter() {
            UIPageManager.Instance.SwitchPage((int)TutorialLauncher.MainMenuPages.StorePage);
            // The page switch comes first because FindObjectOfType returns only active objects.
            GachaAreaItem gachaAreaItem = Object.FindObjectOfType<GachaAreaItem>();
            if (gachaAreaItem != null) {
                int tutorialIndex = (int)TutorialID;
                if (tutorialIndex >= 0 && tutorialIndex < TutorialLauncher.GachaIDList.Count) {
                    GachaInfo gachaInfo = GachaSystem.Instance.GetGachaInfoByID(TutorialLauncher.GachaIDList[tutorialIndex]);
                    if (gachaInfo != null) {
                        gachaAreaItem.OpenGachaInfoPage(gachaInfo);
                    }
                }
            }

            Finish();
        }
    }
}
