/*
 * Acts each frame when the Escape key is released, which Unity also reports for the Android back
 * button. It handles the top dialog according to the loaded scene, but only while IsBackKeyEnable
 * is set, every page system is idle and no movie is playing. In the entry and main menu scenes it
 * tries the handlers in order and asks to quit when none acted. In GamePlay it closes message
 * boxes, or else acts as a press of the menu button.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// This component will handle Back Key
    /// </summary>
    public class BackKeyHandlerComponent : MonoBehaviour
    {
        /// <summary>
        /// Static, so one switch turns back-key handling off for every instance.
        /// </summary>
        public static bool IsBackKeyEnable = true;

        void Update()
        {
            if (IsBackKeyEnable && Input.GetKeyUp(KeyCode.Escape) && UIPageManager.Instance.IsAllPageSystemIdle() && !VideoPlayerController.IsMoviePlaying)
            {
                if (Application.loadedLevelName.Equals("EntryScene") || Application.loadedLevelName.Equals("MainMenu"))
                {
                    // Short-circuit order: message boxes on the canvas first, then those in the
                    // MessageBox page system. The cover and content handlers return false, so the
                    // quit box appears whenever no message box was handled.
                    if (!HandleMessageBoxCanvas() && !HandleMessageBoxLayer() && !HandleCoverLayer() && !HandleContentLayer())
                    {
                        //Pop Quit Game Message to User
                        ShowQuitMessageBox();
                    }
                }
                else if (Application.loadedLevelName.Equals("GamePlay"))
                {
                    if (!HandleMessageBoxCanvas())
                    {
                        // The button is found by name on each key press; a missing or inactive
                        // button means the key does nothing.
                        GameObject menuButton = GameObject.Find("MenuButton");
                        if (menuButton != null && menuButton.activeSelf)
                        {
                            MenuButtonComponent menuButtonComponent = menuButton.GetComponent<MenuButtonComponent>();
                            if (menuButtonComponent != null)
                            {
                                menuButtonComponent.OnMenuButtonClicked();
                            }
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// A ServerConnection under the canvas makes this report handled without closing anything,
        /// so the key is swallowed while that connection is shown. Otherwise every message box
        /// under the canvas is closed, and the result is true if at least one was.
        /// </summary>
        protected bool HandleMessageBoxCanvas()
        {
            var isHandled = false;
            var messageBoxCanvas = GameObject.Find("MessageBoxCanvas");
            if (messageBoxCanvas != null)
            {
                var serverConnection = messageBoxCanvas.GetComponentInChildren<ServerConnection>();
                if (serverConnection != null)
                {
                    return true;
                }

                foreach(var messageBoxCom in messageBoxCanvas.GetComponentsInChildren<MessageBoxComponent>())
                {
                    messageBoxCom.OnCloseEvent();
                    isHandled = true;
                }
            }

            return isHandled;
        }

        /// <summary>
        /// Applies the same closing rule to message boxes under the MessageBox page system,
        /// returning true when at least one closed.
        /// </summary>
        protected bool HandleMessageBoxLayer()
        {
            var isHandled = false;

            var messageBoxLayer = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (!isHandled && messageBoxLayer != null)
            {
                foreach (var messageBoxCom in messageBoxLayer.GetComponentsInChildren<MessageBoxComponent>())
                {
                    messageBoxCom.OnCloseEvent();
                    isHandled = true;
                }
            }
            return isHandled;
        }

        protected bool HandleCoverLayer()
        {
            return false;
        }

        protected bool HandleContentLayer()
        {            
            return false;
        }

        /// <summary>
        /// The three delegates are built on first use and kept in statics, so later calls pass the
        /// same instances. The created box gets its button text replaced by
        /// OnMessageBoxCreatedCallback.
        /// </summary>
        public static void ShowQuitMessageBox()
        {
            string title = "id_game_play_quit_game_title";
            string text = "id_quit_game_yes_no_content";
            string cachedText = string.Empty;
            int type = (int)MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION;

            if (s_HandleYesEvent == null)
            {
                s_HandleYesEvent = new MessageBoxComponent.HandleYesEvent(OnQuitGameYesClick);
            }
            MessageBoxComponent.HandleYesEvent yesEvent = s_HandleYesEvent;

            if (s_HandleNoEvent == null)
            {
                s_HandleNoEvent = new MessageBoxComponent.HandleNoEvent(OnQuitGameNoClick);
            }
            MessageBoxComponent.HandleNoEvent noEvent = s_HandleNoEvent;

            if (s_OnMessageBoxCreatedCallback == null)
            {
                s_OnMessageBoxCreatedCallback = new System.Action<MessageBoxComponent>(OnMessageBoxCreatedCallback);
            }

            UIUtility.ShowYesNoPage(title, text, cachedText, (MessageBoxComponent.MessageAlertType)type, yesEvent, noEvent, s_OnMessageBoxCreatedCallback);
        }

        /// <summary>
        /// Choosing yes quits the application.
        /// </summary>
        protected static void OnQuitGameYesClick()
        {
            Application.Quit();
        }

        protected static void OnQuitGameNoClick()
        {
        }

        protected static void OnMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            if ( messageBoxComponent != null )
            {
                messageBoxComponent.SetYesButtonText("id_android_quit");
                messageBoxComponent.SetNoButtonText("id_cancel");
            }
        }

        private static MessageBoxComponent.HandleYesEvent s_HandleYesEvent;
        private static MessageBoxComponent.HandleNoEvent s_HandleNoEvent;
        private static System.Action<MessageBoxComponent> s_OnMessageBoxCreatedCallback;
    }
}
