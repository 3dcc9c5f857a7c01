/*
 * PlayMaker action that sets the active map page's fixed item position to MapIndex, does nothing
 * when no map page is active, and then finishes immediately.
 */
using HutongGames.PlayMaker;
using GalriVo.Inverse;
using UnityEngine;


namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Switch map")]
    public class SwitchMapAction : FsmStateAction {

        public FsmInt MapIndex;

        public override void OnEnter() {
            MapPage mapPage = UIPageManager.Instance.GetActivePage<MapPage>();
            if (mapPage != null && mapPage.m_FixedItemPosition != null) {
                mapPage.m_FixedItemPosition.CurrentItemIndex = MapIndex.Value;
            }
            Finish();
        }
    }
}
