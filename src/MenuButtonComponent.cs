/*
 * Opens the in-game menu as a yes/no message box, pausing play and hiding the effect camera while
 * it is shown. "No" leaves the level and "Yes" continues. Both clear the showing flag and resume
 * play, and only continuing restores the effect camera. A pause analytics event is sent on every
 * click, whether or not a box was set up.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class MenuButtonComponent : MonoBehaviour
    {
        public void OnMenuButtonClicked()
        {

            LevelControlComponent.ActiveEffectCamera(false); // hide snap shot before showing panel

            MessageBoxComponent temp = MessageBoxComponent.CreateMessageBox("MenuMessageBox", true, null);

            // The flag stops a second click from configuring the box and pausing again while it is
            // open. Such clicks still request the box and still hide the camera.
            if (null != temp && false == m_IsShowingMenuMessageBox)
            {
                m_IsShowingMenuMessageBox = true;

                temp.SetMessageBoxActive(true);
                GamePlaySettings.Instance.Pause();
                temp.SetTitle("id_menu");
                temp.SetContentText(string.Empty, new string[0]);
                temp.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
                temp.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO);
                temp.SetContentByName(PathConfig.GAMEPLAY_PREFABS_PATH, "MenuContent");
                temp.SetNoButtonText("id_quit");
                temp.SetYesButtonText("id_continue_battle");
                temp.HandleNoEventDelegate = delegate ()
                {
                    LevelControlComponent.OnLeaveLevel();

                    m_IsShowingMenuMessageBox = false;

                    GamePlaySettings.Instance.Resume();
                };
                temp.HandleYesEventDelegate = delegate ()
                {
                    m_IsShowingMenuMessageBox = false;

                    GamePlaySettings.Instance.Resume();

                    LevelControlComponent.ActiveEffectCamera(true); // recover snap shot if not quit level
                };
            }

            AnalyticsManager.SendActionEvent(AnalyticsManager.ActionPausedEventName);
        }

        private bool m_IsShowingMenuMessageBox = false;
    }
}
