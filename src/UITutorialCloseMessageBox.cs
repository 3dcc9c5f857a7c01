using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

using HutongGames.PlayMaker;

namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Close Tutorial UI MessageBox")]
    public class UITutorialCloseMessageBox : FsmStateAction {
        private TutorialOKPage m_ok_page;

        public override void OnEnter() {
            m_ok_page = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_ok_page != null) {
                m_ok_page.HidePage();
            } else {
                Finish();
            }
        }

        public override void OnUpdate() {
            if (m_ok_page == null) {
                Finish();
            }
        }
    }
}
