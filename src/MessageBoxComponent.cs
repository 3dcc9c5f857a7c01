/*
 * Drives one pop-up message box prefab. The static CreateMessageBox loads and instantiates the
 * prefab from Resources, parents it under a canvas and returns its component; the caller then sets
 * the frame, button layout, texts and callbacks through the setters. Start plays an alert sound
 * chosen by AlertType, so that field must be set in the same frame as creation to take effect.
 * Visibility is the active state of the touch panel: each button handler hides it, runs the
 * matching delegate and then destroys the object when auto-destroy is on. In the always-display
 * mode, Update toggles that same panel on a timer instead of waiting for input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

namespace GalriVo.Inverse
{
    /// <summary>
    /// MessageBox art component
    /// </summary>
    [AddComponentMenu("Inverse/UI/MessageBoxComponent")]
    public class MessageBoxComponent : MonoBehaviour
    {
        // Panel for touch event; indicate whether the MessageBox is displaying or not
        [SerializeField]
        protected GameObject m_TouchPanel = null;
        // Panel for layout background image and color
        [SerializeField]
        protected Image m_MessageEdgeImage = null;
        // Layout panel including content, title, button/icons and decoration
        [SerializeField]
        protected GameObject m_LayoutPanel = null;
        // Background of layout
        [SerializeField]
        protected GameObject m_LayoutBackground = null;
        // Content panel below title
        [SerializeField]
        protected GameObject m_ContentPanel = null;
        // Content text in the middle
        [SerializeField]
        protected Text m_ContentText = null;
        // Title panel on the top left which contains title text and title background
        [SerializeField]
        protected GameObject m_TitleObject = null;
        // Title text string
        [SerializeField]
        protected Text m_TitleText = null;
		// OK button
		[SerializeField]
		protected Button m_OKButton = null;
        // Yes button
        [SerializeField]
        protected Button m_YesButton = null;
        // No button
        [SerializeField]
        protected Button m_NoButton = null;
        // Edge button
        [SerializeField]
        protected Button m_EdgeButton = null;
        // Yes icon button
        [SerializeField]
        protected Button m_YesIconButton = null;
        // No icon button
        [SerializeField]
        protected Button m_NoIconButton = null;
        // Left icon button
        [SerializeField]
        protected Button m_LeftIconButton = null;
        // Middle icon button
        [SerializeField]
        protected Button m_MiddleIconButton = null;
        // Right icon button
        [SerializeField]
        protected Button m_RightIconButton = null;
        // Circle decoration at the bottom
        [SerializeField]
        protected GameObject m_CircleDecoration = null;
        // Tutorial panel for tutorial message box
        [SerializeField]
        protected GameObject m_TutorialPanel = null;
        // Tutorial title text
        [SerializeField]
        protected Text m_TutorialTitleText = null;
        // Tutorial content text
        [SerializeField]
        protected Text m_TutorialContentText = null;
        // Tutorial next object
        [SerializeField]
        protected GameObject m_TutorialNextObject = null;
        // Whether displays text word by word
        public bool IsDisplayWordByWord = false;
        public int DisplayWordsPerSecond = 5;
        // Whether display always
        public bool IsAlwaysDisplay = false;
        // Time counter
        protected float m_NextTriggeredTime = 0;
        // Two colors of frame type
        public Color SimpleFrameColor = Color.white;
        /// <summary>
        /// Only the tutorial frame uses SimpleFrameColor for the edge image; the simple, general,
        /// larger and super-larger frames all use GeneralFrameColor.
        /// </summary>
        public Color GeneralFrameColor = Color.black;
		// Heights for diff frame type
		protected static int m_ShorterLayoutHeight = 400;
		/// <summary>
		/// SetFrameType applies these heights through SetLayoutHeight: 400 for tutorial and simple,
		/// 484 for general, 640 for larger and 1000 for super-larger. They are static, so changing
		/// one affects every message box instance.
		/// </summary>
		protected static int m_DefaultLayoutHeight = 484;
		protected static int m_LargerLayoutHeight = 640;
		protected static int m_SuperLargerLayoutHeight = 1000;
        // Stay time for display
        [SerializeField]
        protected float m_DisplayTime = 3.0f;
        // Interval time for display
        [SerializeField]
        protected float m_DisplayInterval = 5.0f;
        // Whether to auto-destroy after the user response
        [SerializeField]
        protected bool m_IsAutoDestroyed = true;
        // Displayed content
        protected string m_Content = string.Empty;

        // Callback event for Yes button
        public delegate void HandleYesEvent();
        /// <summary>
        /// OnYesEvent invokes this after the panel is hidden and before any auto-destroy, so the
        /// handler can still read this component. OnCloseEvent never falls back to it.
        /// </summary>
        public HandleYesEvent HandleYesEventDelegate = null;
		// Callback event for No button
		public delegate void HandleNoEvent();
		/// <summary>
		/// OnNoEvent calls this, and OnCloseEvent also calls it when no close handler is set.
		/// </summary>
		public HandleNoEvent HandleNoEventDelegate = null;
		// Callback event for OK button
		public delegate void HandleOKEvent();
		/// <summary>
		/// OnOKEvent calls this. OnCloseEvent falls back to it only when both the close and no
		/// handlers are null.
		/// </summary>
		public HandleOKEvent HandleOKEventDelegate = null;
        // Callback event for Close button
        public delegate void HandleCloseEvent();
        /// <summary>
        /// This takes priority in OnCloseEvent; when it is null, the close event goes to the no
        /// handler, then to the OK handler.
        /// </summary>
        public HandleCloseEvent HandleCloseEventDelegate = null;
        // Callback event for Left icon button
        public delegate void HandleLeftButtonEvent();
        /// <summary>
        /// Each of the three icon-button handlers has its own delegate with no fallback. A null
        /// delegate just means the button hides the box and, with auto-destroy on, destroys it.
        /// </summary>
        public HandleLeftButtonEvent HandleLeftButtonEventDelegate = null;
        // Callback event for Middle icon button
        public delegate void HandleMiddleButtonEvent();
        public HandleMiddleButtonEvent HandleMiddleButtonEventDelegate = null;
        // Callback event for Right icon button
        public delegate void HandleRightButtonEvent();
        public HandleRightButtonEvent HandleRightButtonEventDelegate = null;

        // Button text
        [SerializeField]
        protected Text m_OKButtonText = null;
        [SerializeField]
        protected Text m_YesButtonText = null;
        [SerializeField]
        protected Text m_NoButtonText = null;
        /// <summary>
        /// These are the icon-variant Yes/No labels. SetYesButtonText and SetNoButtonText write
        /// here instead of the plain labels when ButtonType is BUTTON_TYPE_ICON.
        /// </summary>
        [SerializeField]
        protected Text m_YesIconButtonText = null;
        [SerializeField]
        protected Text m_NoIconButtonText = null;
        [SerializeField]
        protected Text m_YesIconAmountText = null;
        [SerializeField]
        protected Text m_LeftIconButtonText = null;
        [SerializeField]
        protected Text m_MiddleIconButtonText = null;
        [SerializeField]
        protected Text m_RightIconButtonText = null;
        [SerializeField]
        protected Text m_MiddleIconAmountText = null;
        [SerializeField]
        protected Text m_RightIconAmountText = null;

        // Button icons
        [SerializeField]
        protected GameObject m_YesIconButtonIconDummy = null;
        [SerializeField]
        protected GameObject m_MiddleIconButtonIconDummy = null;
        [SerializeField]
        protected GameObject m_RightIconButtonIconDummy = null;
        /// <summary>
        /// This list is indexed by the MessageButtonIconType value. SetButtonIconByType moves its
        /// entries under a button's dummy rather than copying them.
        /// </summary>
        [SerializeField]
        protected GameObject[] m_IconButtonIconList = null;

        /// <summary>
        /// The content object of message box
        /// </summary>
        protected GameObject m_ContentObject = null;

        /// <summary>
        /// The message box alert type
        /// </summary>
        public MessageAlertType AlertType = MessageAlertType.MESSAGE_BOX_ALERT_UNSET;

        /// <summary>
        /// The message box alert sound effect table
        /// </summary>
        public enum MessageAlertType
        {
            /// <summary>
            /// UNSET makes Start play no sound. GENERAL, and any value without its own case, plays
            /// the general sound.
            /// </summary>
            MESSAGE_BOX_ALERT_UNSET,
            MESSAGE_BOX_ALERT_GENERAL,
            MESSAGE_BOX_ALERT_QUESTION,
            MESSAGE_BOX_ALERT_ERROR,
            MESSAGE_BOX_ALERT_REWARD,
        }

        /// <summary>
        /// The message box frame type
        /// </summary>
        public enum FrameType
        {
            /// <summary>
            /// Tutorial hides the main layout and shows the tutorial panel. The other four use the
            /// same layout and differ only in the height SetFrameType gives them.
            /// </summary>
            FRAME_TYPE_TUTORIAL,
            FRAME_TYPE_SIMPLE,
            FRAME_TYPE_GENERAL,
            FRAME_TYPE_LARGER,
            FRAME_TYPE_SUPERLARGER,
        }

        /// <summary>
        /// The message box type
        /// </summary>
        public enum MessageBoxType
        {
            /// <summary>
            /// NONE shows no buttons but enables the edge button component and the tutorial next
            /// object. NONE_DISPLAY_ALWAYS also shows no buttons and hands visibility to the Update
            /// timer.
            /// </summary>
            MESSAGE_BOX_TYPE_NONE,
            MESSAGE_BOX_TYPE_YESNO,
            MESSAGE_BOX_TYPE_OK,
            /// <summary>
            /// THREE_BUTTONS uses the left, middle and right icon buttons whatever ButtonType is.
            /// </summary>
            MESSAGE_BOX_TYPE_THREE_BUTTONS,
            MESSAGE_BOX_TYPE_NONE_DISPLAY_ALWAYS,
        }

        /// <summary>
        /// The button icon type; the value is the index into the icon list.
        /// </summary>
        public enum MessageButtonIconType
        {
            /// <summary>
            /// Values run from 0 to 4 and are used directly as indices into m_IconButtonIconList,
            /// so reordering either one changes which icon appears; for example,
            /// BUTTON_ICON_TYPE_GOLD picks element 1.
            /// </summary>
            BUTTON_ICON_TYPE_CRYSTAL,
            BUTTON_ICON_TYPE_GOLD,
            BUTTON_ICON_TYPE_STAMINA_PACKAGE,
            BUTTON_ICON_TYPE_ADVERTISEMENT,
            BUTTON_ICON_TYPE_IAP,
        }

        /// <summary>
        /// The button type
        /// </summary>
        public enum MessageButtonType
        {
            /// <summary>
            /// Chooses between the plain Yes/No buttons and their icon variants. Set it before
            /// SetMessageBoxType, SetYesButtonText, SetNoButtonText and the icon setters, because
            /// each of them reads it at call time.
            /// </summary>
            BUTTON_TYPE_TEXT,
            BUTTON_TYPE_ICON,
        }

        /// <summary>
        /// The frame type object
        /// </summary>
        protected FrameType m_FrameTypeObject = FrameType.FRAME_TYPE_GENERAL;
        /// <summary>
        /// The message box type object
        /// </summary>
        protected MessageBoxType m_MessageBoxTypeObject = MessageBoxType.MESSAGE_BOX_TYPE_YESNO;
        /// <summary>
        /// The button type
        /// </summary>
        public MessageButtonType ButtonType = MessageButtonType.BUTTON_TYPE_TEXT;

        /// <summary>
        /// SetOKButtonText puts this sprite on the OK button image when the key passed is exactly
        /// id_close.
        /// </summary>
        [SerializeField]
        private Sprite m_CloseButtonSprite;
        [SerializeField]
        private Image m_OKButtonImage;

        private void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            // Start runs once, before this object's first Update. An AlertType assigned right
            // after CreateMessageBox in the same frame is therefore the one that picks the sound.
            switch (AlertType)
            {
                case MessageAlertType.MESSAGE_BOX_ALERT_UNSET:
                    break;
                case MessageAlertType.MESSAGE_BOX_ALERT_QUESTION:
                    AudioManager.Instance.PlaySoundByID(1018, 1.0f); // Tap_Yes for _Question
                    break;
                case MessageAlertType.MESSAGE_BOX_ALERT_ERROR:
                    AudioManager.Instance.PlaySoundByID(1019, 1.0f); // Tap_Yes for _Error
                    break;
                case MessageAlertType.MESSAGE_BOX_ALERT_REWARD:
                    AudioManager.Instance.PlaySoundByID(1058, 1.0f); // Update_020 for _Reward
                    break;
                case MessageAlertType.MESSAGE_BOX_ALERT_GENERAL:
                default:
                    AudioManager.Instance.PlaySoundByID(1017, 1.0f); // Tap_Yes for _General
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Acts only in always-display mode. The condition is evaluated as (m_NextTriggeredTime
            // <= Time.time) == true, so it fires on the first frame at or after the scheduled
            // time, and each new deadline is measured from that frame time. Example with the
            // defaults (show 3 s, interval 5 s), starting visible at t=0: hidden at 3, shown at 8,
            // hidden at 11, an 8-second cycle.
            if (IsAlwaysDisplay == true
                && m_NextTriggeredTime <= Time.time == true)
            {
                if (GetMessageBoxActive() == true)
                {
                    SetMessageBoxActive(false);
                    // Waiting for next display
                    m_NextTriggeredTime = Time.time + m_DisplayInterval;
                }
                else
                {
                    SetMessageBoxActive(true);
                    // Staying for current display time
                    m_NextTriggeredTime = Time.time + m_DisplayTime;
                }
            }
        }

        /// <summary>
        /// Loads the MessageBox prefab from the gameplay prefab folder in Resources, names the
        /// instance, and applies the auto-destroy flag and the parent. It sets AlertType to general
        /// and returns null when the instance or its MessageBoxComponent is missing.
        /// </summary>
        public static MessageBoxComponent CreateMessageBox(
            string name,
            bool isAutoDestroyed = true,
            GameObject parent = null
        )
        {
            GameObject _messageBoxObject
                = Instantiate(
                    Resources.Load(
                      Path.Combine(
                          PathConfig.GAMEPLAY_PREFABS_PATH
                          , "MessageBox"
                          )
                      ) as GameObject
                  );
            if (_messageBoxObject != null)
            {
                _messageBoxObject.name = name;
                MessageBoxComponent _messageBoxComponent = _messageBoxObject.GetComponent<MessageBoxComponent>();
                if (_messageBoxComponent != null)
                {
                   _messageBoxComponent.m_IsAutoDestroyed = isAutoDestroyed;
                    // Parenting happens here, so the box sits under a canvas before the caller
                    // configures it. With a null parent, SetParent looks up the object named
                    // MessageBoxCanvas.
                    _messageBoxComponent.SetParent(parent);

                    // This overwrites any AlertType serialized on the prefab; the overload below
                    // replaces it again before Start reads it.
                    _messageBoxComponent.AlertType = MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL;

                    return _messageBoxComponent;
				}
			}
            return null;
		}

        /// <summary>
        /// Same as the basic overload but with an explicit alert type, which selects the sound
        /// Start plays.
        /// </summary>
        public static MessageBoxComponent CreateMessageBox(
            string name
            , MessageAlertType AlertType
            , bool isAutoDestroyed = true
            , GameObject parent = null
        )
        {
            MessageBoxComponent _messageBoxComponent
                = MessageBoxComponent.CreateMessageBox(name
                    , isAutoDestroyed
                    , parent);
            if (_messageBoxComponent != null)
            {
                _messageBoxComponent.AlertType = AlertType;
            }

            return _messageBoxComponent;
        }

        /// <summary>
        /// The order is hide, then call back, then destroy. Destroy is deferred to the end of the
        /// frame, so the handler can still use this component, and a handler that shows the box
        /// again does not keep an auto-destroyed box alive.
        /// </summary>
        public void OnYesEvent() {
            SetMessageBoxActive(false);

            if (HandleYesEventDelegate != null)
            {
                HandleYesEventDelegate.Invoke();
            }
            if (m_IsAutoDestroyed == true)
            {
                Destroy(gameObject);
            }
        }
		
        /// <summary>
        /// Same sequence as OnYesEvent, using the no delegate.
        /// </summary>
        public void OnNoEvent() {
            SetMessageBoxActive(false);

            if (HandleNoEventDelegate != null)
            {
                HandleNoEventDelegate();
            }
            if (m_IsAutoDestroyed == true)
            {
                Destroy(gameObject);
            }
		}
		
		public void OnOKEvent() {
            SetMessageBoxActive(false);

            if (HandleOKEventDelegate != null) {
				HandleOKEventDelegate();
			}
            if (m_IsAutoDestroyed == true)
            {
                Destroy(gameObject);
            }
		}

        /// <summary>
        /// Runs at most one delegate: close, else no, else OK. Unlike the other handlers it uses
        /// DestroyImmediate, so with auto-destroy on the object is removed before this method
        /// returns instead of at the end of the frame.
        /// </summary>
        public void OnCloseEvent()
        {
            SetMessageBoxActive(false);

            if (HandleCloseEventDelegate != null)
            {
                HandleCloseEventDelegate();
            }
            else if (HandleNoEventDelegate != null) {
                HandleNoEventDelegate();
            }
            else if (HandleOKEventDelegate != null) {
                HandleOKEventDelegate();
            }
            if (m_IsAutoDestroyed == true)
            {
                DestroyImmediate(gameObject);
            }
        }

        /// <summary>
        /// The left, middle and right handlers follow the same hide, callback, destroy order, with
        /// no fallback between delegates.
        /// </summary>
        public void OnLeftButtonEvent()
        {
            SetMessageBoxActive(false);

            if (HandleLeftButtonEventDelegate != null)
            {
                HandleLeftButtonEventDelegate();
            }
            if (m_IsAutoDestroyed == true)
            {
                Destroy(gameObject);
            }
        }

        public void OnMiddleButtonEvent()
        {
            SetMessageBoxActive(false);

            if (HandleMiddleButtonEventDelegate != null)
            {
                HandleMiddleButtonEventDelegate();
            }
            if (m_IsAutoDestroyed == true)
            {
                Destroy(gameObject);
            }
        }

        public void OnRightButtonEvent()
        {
            SetMessageBoxActive(false);

            if (HandleRightButtonEventDelegate != null)
            {
                HandleRightButtonEventDelegate();
            }
            if (m_IsAutoDestroyed == true)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Visibility is the touch panel's own activeSelf, so a box whose parent is inactive can
        /// still report true. Without a touch panel it reports false.
        /// </summary>
        public bool GetMessageBoxActive()
        {
            if (m_TouchPanel != null)
            {
                return m_TouchPanel.activeSelf;
            }

            return false;
        }
        /// <summary>
        /// Toggles only the touch panel object and does nothing when that panel is not assigned.
        /// </summary>
        public void SetMessageBoxActive(bool isActive)
        {
            if (m_TouchPanel != null)
            {
                m_TouchPanel.SetActive(isActive);
            }
        }

        /// <summary>
        /// The parent is the given object, otherwise an active object named MessageBoxCanvas found
        /// by GameObject.Find. If neither exists, the error is logged and the box keeps its current
        /// parent. worldPositionStays false keeps the prefab's local layout, and the scale is then
        /// reset to one.
        /// </summary>
        public void SetParent(GameObject parent = null)
        {
            if (parent == null)
            {
                parent = GameObject.Find("MessageBoxCanvas");
            }

            if (parent == null)
            {
                Debug.LogError("MessageBox parent does not exist!");
            }
            else
            {
                this.gameObject.transform.SetParent(parent.transform, false);
                this.gameObject.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// The text is treated as a localization key and shown as-is when no entry exists. The
        /// title object is hidden when the passed key is null or empty; this is judged on the key,
        /// not on the localized result.
        /// </summary>
        public void SetTitle(string text)
        {
            if (m_TitleText != null)
            {
                string localized_text;
                if (SSLocalization.Instance.TryGetString(text, out localized_text) == false)
                {
                    localized_text = text;
                }
                m_TitleText.text = localized_text;
                if (m_TitleObject != null)
                {
                    m_TitleObject.SetActive(string.IsNullOrEmpty(text) == false);
				}
			}
		}
		
        /// <summary>
        /// Looks up the key, falls back to the raw text, then fills the {0}, {1} placeholders from
        /// strings with string.Format. For example, the text Lost {0} of {1} with "2" and "5" shows
        /// Lost 2 of 5. A placeholder index beyond the arguments, or a stray brace, makes
        /// string.Format throw FormatException.
        /// </summary>
        public void SetContentText(string text, params string[] strings)
        {
            if (m_ContentText != null)
            {
                string localized_text;
                if (SSLocalization.Instance.TryGetString(text, out localized_text) == false)
                {
                    localized_text = text;
                }
                m_ContentText.text = string.Format(localized_text, strings);
            }
        }

        /// <summary>
        /// Tutorial texts are written verbatim, with no localization lookup, unlike SetTitle and
        /// SetContentText.
        /// </summary>
        public void SetTutorialTitleText(string text)
        {
            if (m_TutorialTitleText != null)
            {
                m_TutorialTitleText.text = text;
            }
        }
        public void SetTutorialContentText(string text)
        {
            if (m_TutorialContentText != null)
            {
                m_TutorialContentText.text = text;
            }
        }

        /// <summary>
        /// Applies nothing, including m_FrameTypeObject, unless all five required references are
        /// set. The tutorial case only swaps panels, text settings and colour; it leaves the circle
        /// decoration and title text as the previous frame type left them.
        /// </summary>
        public void SetFrameType(FrameType type)
        {
            if (m_LayoutPanel != null
                && m_TutorialPanel != null
                && m_CircleDecoration != null
                && m_TitleText != null
                && m_ContentText != null
                )
            {
                switch (type)
                {
                    case FrameType.FRAME_TYPE_TUTORIAL:
                        SetLayoutHeight(m_ShorterLayoutHeight);
                        m_LayoutPanel.SetActive(false);
                        m_TutorialPanel.SetActive(true);
                        if (m_TutorialContentText != null)
					    {
						    m_TutorialContentText.enabled = true;
                            m_TutorialContentText.alignment = TextAnchor.MiddleLeft;
                        }
                        if (m_MessageEdgeImage != null)
                        {
                            m_MessageEdgeImage.color = SimpleFrameColor;
                        }
                        break;
                    case FrameType.FRAME_TYPE_SIMPLE:
                        SetLayoutHeight(m_ShorterLayoutHeight);
                        m_LayoutPanel.SetActive(true);
                        m_TutorialPanel.SetActive(false);
                        m_CircleDecoration.SetActive(true);
                        m_TitleText.enabled = true;
                        m_ContentText.enabled = true;
                        m_ContentText.alignment = TextAnchor.MiddleCenter;
                        if (m_MessageEdgeImage != null)
                        {
                            m_MessageEdgeImage.color = GeneralFrameColor;
                        }
                        break;
                    case FrameType.FRAME_TYPE_GENERAL:
                        SetLayoutHeight(m_DefaultLayoutHeight);
                        m_LayoutPanel.SetActive(true);
                        m_TutorialPanel.SetActive(false);
                        m_CircleDecoration.SetActive(true);
                        m_TitleText.enabled = true;
                        m_ContentText.enabled = true;
                        m_ContentText.alignment = TextAnchor.MiddleCenter;
                        if (m_MessageEdgeImage != null)
                        {
                            m_MessageEdgeImage.color = GeneralFrameColor;
                        }
                        break;
                    case FrameType.FRAME_TYPE_LARGER:
                        SetLayoutHeight(m_LargerLayoutHeight);
                        m_LayoutPanel.SetActive(true);
                        m_TutorialPanel.SetActive(false);
                        m_CircleDecoration.SetActive(true);
                        m_TitleText.enabled = true;
                        m_ContentText.enabled = true;
                        m_ContentText.alignment = TextAnchor.MiddleCenter;
                        if (m_MessageEdgeImage != null)
                        {
                            m_MessageEdgeImage.color = GeneralFrameColor;
                        }
                        break;
                    case FrameType.FRAME_TYPE_SUPERLARGER:
                        SetLayoutHeight(m_SuperLargerLayoutHeight);
                        m_LayoutPanel.SetActive(true);
                        m_TutorialPanel.SetActive(false);
                        m_CircleDecoration.SetActive(true);
                        m_TitleText.enabled = true;
                        m_ContentText.enabled = true;
                        m_ContentText.alignment = TextAnchor.MiddleCenter;
                        if (m_MessageEdgeImage != null)
                        {
                            m_MessageEdgeImage.color = GeneralFrameColor;
                        }
                        break;
                    default:
                        break;
                }
                m_FrameTypeObject = type;
            }
        }

        /// <summary>
        /// Needs all ten button and tutorial references, otherwise the call does nothing.
        /// ResetButton runs first, hiding every button and restoring default labels, so custom
        /// button texts must be set after this call or they are overwritten.
        /// </summary>
        public void SetMessageBoxType(MessageBoxType type)
        {
            if (m_OKButton != null
                && m_YesButton != null
                && m_NoButton != null
                && m_EdgeButton != null
                && m_TutorialNextObject != null
                && m_YesIconButton != null
                && m_NoIconButton != null
                && m_LeftIconButton != null
                && m_MiddleIconButton != null
                && m_RightIconButton != null
                )
            {
                ResetButton();
                switch (type)
                {
                    // Every type except the always-display one clears IsAlwaysDisplay. That stops
                    // the Update timer and leaves the touch panel in whatever state it was in.
                    case MessageBoxType.MESSAGE_BOX_TYPE_NONE:
                        m_EdgeButton.enabled = true;
                        m_TutorialNextObject.SetActive(true);
                        IsAlwaysDisplay = false;
                        break;
                    case MessageBoxType.MESSAGE_BOX_TYPE_YESNO:
                        // The text and icon Yes/No pairs are mutually exclusive, chosen by
                        // ButtonType at this moment; changing ButtonType later does not toggle
                        // them again.
                        m_YesButton.gameObject.SetActive(ButtonType == MessageButtonType.BUTTON_TYPE_TEXT);
                        m_NoButton.gameObject.SetActive(ButtonType == MessageButtonType.BUTTON_TYPE_TEXT);

                        m_YesIconButton.gameObject.SetActive(ButtonType == MessageButtonType.BUTTON_TYPE_ICON);
                        m_NoIconButton.gameObject.SetActive(ButtonType == MessageButtonType.BUTTON_TYPE_ICON);

                        m_EdgeButton.enabled = false;
                        m_TutorialNextObject.SetActive(false);
                        IsAlwaysDisplay = false;
                        break;
					case MessageBoxType.MESSAGE_BOX_TYPE_OK:
						m_OKButton.gameObject.SetActive(true);
                        m_EdgeButton.enabled = false;
                        m_TutorialNextObject.SetActive(false);
                        IsAlwaysDisplay = false;
                        break;
                    case MessageBoxType.MESSAGE_BOX_TYPE_THREE_BUTTONS:
                        m_LeftIconButton.gameObject.SetActive(true);
                        m_MiddleIconButton.gameObject.SetActive(true);
                        m_RightIconButton.gameObject.SetActive(true);

                        m_EdgeButton.enabled = false;
                        m_TutorialNextObject.SetActive(false);
                        IsAlwaysDisplay = false;
                        break;
                    // Starts the Update cycle, with the first toggle (a hide) due m_DisplayTime
                    // seconds from now. SetDisplayTime must come before this to change that first
                    // period, while the interval is read at each hide.
                    case MessageBoxType.MESSAGE_BOX_TYPE_NONE_DISPLAY_ALWAYS:
                        m_EdgeButton.enabled = false;
                        m_TutorialNextObject.SetActive(false);
                        IsAlwaysDisplay = true;
                        m_NextTriggeredTime = Time.time + m_DisplayTime;
                        break;
                    default:
                        break;
                }
                m_MessageBoxTypeObject = type;
            }
        }

        /// <summary>
        /// The amount texts are written verbatim, without localization.
        /// </summary>
        public void SetYesButtonAmountText(string text)
        {
            if (m_YesIconAmountText != null)
            {
                m_YesIconAmountText.text = text;
            }
        }
        public void SetMiddleIconButtonAmountText(string text)
        {
            if (m_MiddleIconAmountText != null)
            {
                m_MiddleIconAmountText.text = text;
            }
        }
        public void SetRightIconButtonAmountText(string text)
        {
            if (m_RightIconAmountText != null)
            {
                m_RightIconAmountText.text = text;
            }
        }

        /// <summary>
        /// These only take effect when ButtonType is BUTTON_TYPE_ICON; see SetButtonIconByType.
        /// </summary>
        public void SetYesButtonIconType(MessageButtonIconType type)
        {
            SetButtonIconByType(m_YesIconButtonIconDummy, type);
        }
        public void SetMiddleButtonIconType(MessageButtonIconType type)
        {
            SetButtonIconByType(m_MiddleIconButtonIconDummy, type);
        }
        public void SetRightButtonIconType(MessageButtonIconType type)
        {
            SetButtonIconByType(m_RightIconButtonIconDummy, type);
        }

        /// <summary>
        /// Sets the button icon by the type. The user can copy and modify this function for more icons
        /// </summary>
        /// <param name="dummy">Dummy.</param>
        /// <param name="type">Type.</param>
        private void SetButtonIconByType(GameObject dummy, MessageButtonIconType type)
        {
            // Requires a dummy, an icon list and icon mode. An index outside the list, or a null
            // entry, is ignored.
            if (dummy != null
                && m_IconButtonIconList != null
                && ButtonType == MessageButtonType.BUTTON_TYPE_ICON
                )
            {
                int _iconIndex = (int)type;
                if (_iconIndex >= 0
                    && _iconIndex < m_IconButtonIconList.Length
                    )
                {
                    if (m_IconButtonIconList[_iconIndex] != null)
                    {
                        GameObject _iconButtonIconObject = m_IconButtonIconList[_iconIndex];
                        // The list entry itself is reparented, not copied, so an icon type given
                        // to two buttons ends up only under the last one. An icon already under
                        // the dummy is neither removed nor hidden. With worldPositionStays false
                        // and a zero local position, the icon sits on the dummy's pivot.
                        _iconButtonIconObject.transform.SetParent(dummy.transform, false);
                        _iconButtonIconObject.transform.localPosition = Vector3.zero;
                        _iconButtonIconObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the layout panel in its parent's local space; the tutorial panel has its own
        /// setter below.
        /// </summary>
        public void SetPanelPosition(Vector3 position)
        {
            if (m_LayoutPanel != null)
            {
                m_LayoutPanel.transform.localPosition = position;
            }
        }

        public void SetTutorialPanelPosition(Vector3 position)
        {
            if (m_TutorialPanel != null)
            {
                m_TutorialPanel.transform.localPosition = position;
            }
        }

        /// <summary>
        /// Update and SetMessageBoxType read these values. A new display time takes effect from the
        /// next scheduled switch, not the one already pending.
        /// </summary>
        public void SetDisplayTime(float displayTime)
        {
            this.m_DisplayTime = displayTime;
        }
        public void SetDisplayInterval(float displayInterval)
        {
            this.m_DisplayInterval = displayInterval;
        }

        /// <summary>
        /// The key id_close also swaps the OK button sprite to the close sprite before the label is
        /// localized; any other key leaves the current sprite as it is.
        /// </summary>
        public void SetOKButtonText(string text)
        {
            if (m_OKButtonText != null)
            {
                if (text == "id_close" && m_OKButtonImage != null)
                    m_OKButtonImage.sprite = m_CloseButtonSprite;

                SetButtonText(m_OKButtonText, text);
            }
        }

        /// <summary>
        /// Writes to the icon-button label in icon mode and to the plain label otherwise, so
        /// ButtonType must be set first.
        /// </summary>
        public void SetYesButtonText(string text)
        {
            Text buttonText = m_YesButtonText;
            if (ButtonType == MessageButtonType.BUTTON_TYPE_ICON)
            {
                buttonText = m_YesIconButtonText;
            }
            SetButtonText(buttonText, text);
        }
        public void SetNoButtonText(string text)
        {
            Text buttonText = m_NoButtonText;
            if (ButtonType == MessageButtonType.BUTTON_TYPE_ICON)
            {
                buttonText = m_NoIconButtonText;
            }

            SetButtonText(buttonText, text);
        }
        public void SetLeftIconButtonText(string text)
        {
            SetButtonText(m_LeftIconButtonText, text);
        }
        public void SetMiddleIconButtonText(string text)
        {
            SetButtonText(m_MiddleIconButtonText, text);
        }
        public void SetRightIconButtonText(string text)
        {
            SetButtonText(m_RightIconButtonText, text);
        }

        /// <summary>
        /// Shared localization step: the text is a key, and the raw string is shown when lookup
        /// fails. A null textObject makes the call do nothing.
        /// </summary>
        private void SetButtonText(Text textObject, string text)
        {
            if (textObject != null)
            {
                string localized_text;
                if (SSLocalization.Instance.TryGetString(text, out localized_text) == false)
                {
                    localized_text = text;
                }
                textObject.text = localized_text;
            }
        }

        /// <summary>
        /// Hides or shows only the layout background, leaving the panel content and buttons in
        /// place.
        /// </summary>
        public void SetBackGroundActive(bool active)
        {
            if (m_LayoutBackground != null)
            {
                m_LayoutBackground.SetActive(active);
            }
        }

        public GameObject GetContentGameObject()
        {
            return m_ContentObject;
        }
        /// <summary>
        /// Both parts must be non-empty; they are joined with Path.Combine into a Resources path. A
        /// missing resource gives a null prefab, which SetContentByPrefab treats as nothing to do,
        /// returning the current content object.
        /// </summary>
        public GameObject SetContentByName(string contentPath, string contentName)
        {
            if (!string.IsNullOrEmpty(contentPath) && !string.IsNullOrEmpty(contentName))
            {
                return SetContentByPrefab(Resources.Load(Path.Combine(contentPath, contentName)) as GameObject);
            }

            return null;
        }
        /// <summary>
        /// Clears every child of the content panel, then instantiates the prefab under it with
        /// worldPositionStays false, keeping its local layout. Destroy is deferred, so the old
        /// children still exist until the end of the frame alongside the new one; that deferral
        /// also lets the loop remove children while iterating the transform. When the panel or
        /// prefab is null, nothing changes and the previous content object, possibly null, is
        /// returned.
        /// </summary>
        public GameObject SetContentByPrefab(GameObject prefab)
        {
            if (m_ContentPanel != null && prefab != null)
            {
                foreach (Transform child in m_ContentPanel.transform)
                {
                    Destroy(child.gameObject);
                }
                m_ContentObject = (GameObject)Instantiate(prefab);
                if (m_ContentObject != null)
                {
                    m_ContentObject.transform.SetParent(m_ContentPanel.transform, false);
                }

                return m_ContentObject;
            }

            return m_ContentObject;
        }

        /// <summary>
        /// Keeps the current rect width and writes the height into sizeDelta. sizeDelta equals the
        /// rect size only when the panel's anchors coincide; with stretched anchors the values act
        /// as offsets instead. Example: a 900-wide panel given 484 gets sizeDelta (900, 484).
        /// </summary>
        public void SetLayoutHeight(int height) {
            if (m_LayoutPanel != null) {
                var RT = m_LayoutPanel.GetComponent<RectTransform>();
                if (RT != null) {
                    RT.sizeDelta = new Vector2(RT.rect.width, height);
                }
            }
        }

        /// <summary>
        /// Enables or disables the Button component, not its GameObject, so the edge object stays
        /// visible while it stops taking clicks.
        /// </summary>
        public void SetEdgeButtonActive(bool active)
        {
            if (m_EdgeButton != null)
            {
                m_EdgeButton.enabled = active;
            }
        }

        /// <summary>
        /// Assumes the button references are set, which SetMessageBoxType checks before calling it.
        /// Each label goes back to a default key, and the left, middle and right icon buttons get
        /// id_cancel, id_ok and id_yes.
        /// </summary>
        protected void ResetButton()
        {
			m_OKButton.gameObject.SetActive(false);
            m_YesButton.gameObject.SetActive(false);
            m_NoButton.gameObject.SetActive(false);

            m_YesIconButton.gameObject.SetActive(false);
            m_NoIconButton.gameObject.SetActive(false);
            m_LeftIconButton.gameObject.SetActive(false);
            m_MiddleIconButton.gameObject.SetActive(false);
            m_RightIconButton.gameObject.SetActive(false);

			// Reset for reusing SetOKButtonText
			SetOKButtonText("id_ok");
			// Reset yes/no text only for confirm purpose
			SetYesButtonText("id_yes");
            SetNoButtonText("id_no");
            //Another confirm on icon button usage
            SetLeftIconButtonText("id_cancel");
            SetMiddleIconButtonText("id_ok");
            SetRightIconButtonText("id_yes");
        }

        /// <summary>
        /// Affects only the plain-text Yes button; the Yes icon button's interactable state is left
        /// as is.
        /// </summary>
        public void EnableYesButton(bool enable)
        {
            if (m_YesButton != null)
            {
                m_YesButton.interactable = enable;
            }
        }
    }
}
