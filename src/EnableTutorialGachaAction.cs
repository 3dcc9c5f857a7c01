/*
 * PlayMaker action that, when enabled, unlocks every tutorial gacha, hides all event gachas and
 * trims the active regular gachas to a limit before refreshing the gacha menu. When disabled, it
 * only passes false to ShowTutorialGacha. The limit comes from the store content's
 * tutorialGachaQty, or stays at 9 if there is no store content. The action finishes in OnEnter
 * even when no gacha area is found or TutorialID falls outside TutorialLauncher.GachaIDList.
 */
using HutongGames.PlayMaker;
using GalriVo.Inverse;
using System.Collections.Generic;
using UnityEngine;


namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Enable tutorial gacha")]
    public class EnableTutorialGachaAction : FsmStateAction {
        public enum GachaTutorial {
            FirstTutorialGachaID,
            SecondTutorialGachaID,
        }

        public GachaTutorial TutorialID;
        public FsmBool IsEnabled;
        /// <summary>
        /// Cap on active regular gachas, overwritten on each entry whenever store content is
        /// available.
        /// </summary>
        private int m_MaxEnabledGacha = 9;      

        public override void OnEnter() {
            StoreContent storeContent = ContentManager.Instance.GetStoreContent();
            if (storeContent != null) {
                m_MaxEnabledGacha = storeContent.tutorialGachaQty;
            }

            GachaAreaItem gachaAreaItem = Object.FindObjectOfType<GachaAreaItem>();
            if (gachaAreaItem != null && IsEnabled != null) {
                if (IsEnabled.Value) {
                    int tutorialIndex = (int)TutorialID;
                    // An index outside GachaIDList skips every change in the enabled branch, so
                    // only Finish runs.
                    if (tutorialIndex >= 0 && tutorialIndex < TutorialLauncher.GachaIDList.Count) {
                        for (int i = 0; i < TutorialLauncher.GachaIDList.Count; i++) {
                            gachaAreaItem.EnableGacha(TutorialLauncher.GachaIDList[i], IsEnabled.Value);
                        }

                        //just make sure this gacha is can be clicked.
                        gachaAreaItem.EnableGacha(TutorialLauncher.GachaIDList[tutorialIndex], IsEnabled.Value);

                        List<GachaItem> eventGachaList = gachaAreaItem.EventGachaItemList;
                        if (eventGachaList != null) {
                            for (int i = 0; i < eventGachaList.Count; i++) {
                                eventGachaList[i].gameObject.SetActive(false);
                            }
                        }

                        //we should count the number of active object and compare to our max enabled gacha
                        List<GachaItem> regularGachaList = gachaAreaItem.RegularGachaItemList;
                        if (regularGachaList != null) {
                            int totalEnabledGacha = 0;
                            for (int i = 0; i < regularGachaList.Count; i++) {
                                if (regularGachaList[i].gameObject.activeSelf) {
                                    totalEnabledGacha += 1;
                                }

                                // The item that pushes the count past the cap is hidden, and so is
                                // every item after it. With a cap of 2 and four active items, the
                                // third and fourth are deactivated.
                                if (totalEnabledGacha > m_MaxEnabledGacha) {
                                    regularGachaList[i].gameObject.SetActive(false);
                                }
                            }
                        }

                        gachaAreaItem.UpdateGachaMenu();
                    }
                } else {
                    gachaAreaItem.ShowTutorialGacha(IsEnabled.Value);
                }
            }
            Finish();
        }
    }
}
