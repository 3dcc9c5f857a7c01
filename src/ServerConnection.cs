/*
 * Runs one server request at a time, showing a loading screen, an FSM and message boxes.
 * CreateServerConnectionUI instantiates the prefab, records it as the single static instance,
 * parents it under a given object or MessageBoxCanvas, and subscribes to the requester's success,
 * timeout, failure and maintenance callbacks. Each callback only sends a named event to the FSM,
 * which then calls the public OnShow and Handle methods here; their box buttons answer with
 * further events such as "Yes", "No", "Exit" or "Retry". Failures store an error ID and a
 * localized message in fields that later boxes and handlers read. Callers change behaviour through
 * the public delegate fields, which are read only when each box or handler runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using GalriVo;
using GalriVo.Foundations;

namespace GalriVo.Inverse
{
    public class ServerConnection : MonoBehaviour
    {
        public PlayMakerFSM FSM;
        /// <summary>
        /// Error IDs that OnFailure compares against to pick a dedicated FSM event; they are
        /// instance fields, so they are read through an instance, unlike the static codes below.
        /// </summary>
        public readonly int INVALID_SESSION_ID = 0x100;     //256
        public readonly int DEVICE_CHANGED = 0x106;         //262
        public readonly int FAILED_TO_LOGIN = 0x103;        //259
        public readonly int NO_PLAYER_DATA_IN_DATABASE = 0x109; //265
        public readonly int FAILED_TO_RELOGIN = 0x107;      //263
        /// <summary>
        /// Static codes: 6 and 7 route to the content-version and client-version events in
        /// OnFailure, and ERR_CONTENT_WAIT_SWAP is listed in RetryableErrorCode.
        /// </summary>
        public static readonly int ERR_CONTENT_VERSION_OLD = 0x0006;
        public static readonly int ERR_CLIENT_VERSION_OLD = 0x0007;
        public static readonly int ERR_CONTENT_WAIT_SWAP = 0x0008;
        /// <summary>
        /// Shared across connections: CreateServerConnectionUI resets it to Unknown, and
        /// HandleConnectionSucceeded or HandleConnectionFailed set Success or Failed.
        /// </summary>
        public static ServerConnection.Status ConnectionStatus = ServerConnection.Status.Unknown;
        /// <summary>
        /// The two retry predicates return true to allow a retry; when no handler is assigned,
        /// CanFailedRetry and CanTimeOutRetry return false.
        /// </summary>
        public delegate bool CanConnectionFailedRetryDelegate(int errorID);
        public delegate bool CanTimeOutRetryDelegate();
        /// <summary>
        /// The option is passed by ref so the handler can rewrite heading, message and box type
        /// before they are applied to the box.
        /// </summary>
        public delegate void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref MessageBoxOption messageboxOption);
        public delegate void UpdateTimeOutMessageDelegate(ref MessageBoxOption messageboxOption);
        public delegate void ConnectionFailedDelegate(int erroID, string erroMessage);
        public delegate void ConnectionSucceededDelegate(ServerRepliedPacketGroup packetGroup);
        public delegate void ConnectionTimeOutDelegate();
        public enum Status
        {
            Success = 0x01,
            Failed = 0x02,
            Timeout = 0x03,
            Unknown = 0x4,
        }
        /// <summary>
        /// Box settings that the Update handlers may rewrite; the heading is passed to SetTitle as
        /// given, and the defaults here start as localization keys or preformatted text.
        /// </summary>
        public struct MessageBoxOption
        {
            public string heading;
            public string message;
            public MessageBoxComponent.MessageBoxType type;
        }
        public CanConnectionFailedRetryDelegate CanConnectionFailedRetryHandler;
        public CanTimeOutRetryDelegate CanTimeOutRetryHandler;
        public UpdateRetryConnectionMessageDelegate UpdateRetryConnectionMessageHandler;
        public UpdateTimeOutMessageDelegate UpdateTimeOutMessageHandler;
        public ConnectionFailedDelegate ConnectionFailedHandler;
        public ConnectionSucceededDelegate ConnectionSucceededHandler;
        public ConnectionTimeOutDelegate ConnectionTimeOutHandler;
        private ClientRequester m_Requester;
        /// <summary>
        /// Last error, written by OnFailure or HandleConnectionTimeOut and read by every error box
        /// and by HandleConnectionFailed; it stays 0 until one of them runs.
        /// </summary>
        private int m_ErrorID;
        private string m_ErrorMessage = string.Empty;
        /// <summary>
        /// Read once in Start, so it must be set before the first frame, as
        /// CreateServerConnectionUI does.
        /// </summary>
        private bool m_EnableLoadingUI = true;
        /// <summary>
        /// When true, OnShowErrorMessageBox skips the box and sends "Exit" straight to the FSM.
        /// </summary>
        public bool HideErrorMessageBox = false;
        public GameObject LoadingUI;
        private const string AppLink = "itms-apps://itunes.apple.com/my/app/stars-of-ravahla/idYOUR_APP_STORE_ID";
        /// <summary>
        /// Errors for which the retry box offers Yes/No; any other ID gets an OK-only box from
        /// GivenMessageBoxType.
        /// </summary>
        private int[] RetryableErrorCode = new int[]{0,
            ClientRequester.REQUEST_ERROR_ON_CONNECTION,
            ClientRequester.REQUEST_ERROR_ON_SERVER_REPLY,
            ClientRequester.REQUEST_ERROR_ON_TIMEOUT,
            ClientRequester.REQUEST_ERROR_ON_EMPTY_REPLY,
            ERR_CONTENT_WAIT_SWAP,
            259,    //ERR_FAILED_TO_LOGIN
            260     //ERR_FAILED_TO_SESSION_OVERTIME
        };
        /// <summary>
        /// Errors that never force a relogin; any ID outside this set, with
        /// m_ForceReloginWhenRetryFailed true, relabels buttons to relogin and makes
        /// HandleConnectionFailed send "ForceRelogin".
        /// </summary>
        private HashSet<int> NonCritialErrorCode = new HashSet<int>()
        {
             3, //ERR_UNKNOWN
             8, //ERR_TIMEOUT
             258, //ERR_INVALID_DEVICE_ID
             260, //ERR_SESSION_OVERTIME
             261, //ERR_CLIENT_VERSION
             264, //ERR_NOT_GUILD
             512, //ERR_INVALID_PLAYER_NAME
             522, //ERR_INVALID_PLAYER_MAIL
             523, //ERR_INVALID_PLAYER_TELEPHONE_NUMBER
             772, //ERR_FAILED_TO_UPDATE_DATABASE
             773, //ERR_FAILED_TO_UPDATE_PLAYERINFO
             775, //ERR_FUNC_OFF
             776, //ERR_CONTENT_BE_MODIFIED
             777, //ERR_NPC_NOT_AVAILABLE
             778, //ERR_INVALID_PREVILAGE
            2048, //ERR_ITEM_NOT_ENOUGH
            2050, //ERR_NOT_VALID_QUEST
            2052, //ERR_INVALID_FRIEND_REQUEST_TO_SENDER
            2057, //ERR_INVALID_SEND_FRIEND_REQUEST
            2058, //ERR_FRIEND_IS_BLOCKED
            2304, //ERR_GUILD_EXIST
            2305, //ERR_GUILD_NOT_EXIST
        };
        /// <summary>
        /// Reset to true for each connection created; SetForceReloginWhenRetryFailed can turn it
        /// off afterwards.
        /// </summary>
        private bool m_ForceReloginWhenRetryFailed = true;
        /// <summary>
        /// The one live connection; while it is set, CreateServerConnectionUI refuses to create
        /// another.
        /// </summary>
        private static ServerConnection m_Instance = null;
        /// <summary>
        /// is busy (showing loading UI) when connection proccess is running
        /// </summary>
        public static bool IsBusy
        {
            // True whenever a connection instance is registered, whether or not a reply is still
            // pending.
            get
            {
                return m_Instance != null;
            }
        }
        /// <summary>
        /// Create the Server Connection UI Canvas to show the both Loading UI and Error Message Box UI
        /// triggered by FSM
        /// </summary>
        /// <param name="request">request made by Client</param>
        /// <param name="addTo">if null create new from prefab and add it under MessageBoxCanvas Object in the scene else ignore prefab creation and use addTo object reference in the scene</param>
        /// <param name="enableLoadingUI">Enable Loading UI with a spinner icon</param>
        /// <returns>instance for later modification purpose, update callback listener for receiving Success, Failed and Timeout event to interact with the GameObject by FSM</returns>
        public static ServerConnection CreateServerConnectionUI(ClientRequester request, GameObject addTo = null, bool enableLoadingUI = true)
        {
            // A second connection while one exists logs both requester types, shows an error box
            // and returns null, leaving the existing connection untouched.
            if (m_Instance != null)
            {
                Debug.LogWarning(string.Format("CreateServerConnectionUI two connection, old: {0}, new: {1}",
                    m_Instance.m_Requester == null ? "null" : m_Instance.m_Requester.GetType().ToString(),
                    request == null ? "null" : request.GetType().ToString()));
                ShowTwoServerConnectionErrorMessageBox();
                return null;
            }

            // When the prefab cannot be loaded, nothing is created and the method falls through to
            // return null.
            var obj = Resources.Load(System.IO.Path.Combine(PathConfig.UI_PREFABS_PATH, "ServerConnectionUI")) as GameObject;
            if (null != obj)
            {
                var newObj = (GameObject)Instantiate(obj);
                if (null != newObj)
                {
                    m_Instance = newObj.GetComponent<ServerConnection>();
                    if (m_Instance != null)
                    {
                        m_Instance.m_EnableLoadingUI = enableLoadingUI;
                        m_Instance.m_ForceReloginWhenRetryFailed = true;

                        // In a tutorial, the FSM is switched to the tutorial template if it can be
                        // loaded; otherwise the prefab's own FSM stays in use.
                        if (m_Instance.FSM != null && UIPageManager.Instance.IsRunningTutorial)
                        {
                            FsmTemplate tutorial_template = Resources.Load<FsmTemplate>("FsmTemplates/TutorialServerConnection");
                            if(null != tutorial_template)
                            {
                                m_Instance.FSM.SetFsmTemplate(tutorial_template);
                            }
                        }

                    }
                    // Parenting with worldPositionStays false keeps the prefab's local layout;
                    // with no addTo and no MessageBoxCanvas the object stays at the scene root.
                    if (null != addTo)
                    {
                        newObj.transform.SetParent(addTo.transform, false);
                    }
                    else
                    {
                        var canvas = GameObject.Find("MessageBoxCanvas");
                        if (null != canvas)
                        {
                            newObj.transform.SetParent(canvas.transform, false);
                        }
                    }
                    // If the prefab lacks a ServerConnection component, the instantiated object is
                    // kept but the method returns null.
                    if (null != m_Instance)
                    {
                        // This only binds the requester's callbacks; the request itself is sent by
                        // a later MakeRequest call.
                        m_Instance.SendRequest(request);
                        ConnectionStatus = Status.Unknown;
                        return m_Instance;
                    }
                }
            }
            return null;
        }
        public static ServerConnection CreateServerConnectionUI(ClientRequester request, bool enableLoadingUI)
        {
            return CreateServerConnectionUI(request, null, enableLoadingUI);
        }
        /// <summary>
        /// Re-enables UI input so the box can be clicked; its OK button reloads EntryScene.
        /// </summary>
        private static void ShowTwoServerConnectionErrorMessageBox()
        {
            // enable UI Input
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("ErrorMessageBox", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR, true, null);
            if (msgBox != null)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle("id_two_server_connection_error_title");
                msgBox.SetContentText("id_two_server_connection_error_content");
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                msgBox.SetOKButtonText("id_relogin");
                msgBox.HandleOKEventDelegate = () =>
                {
                    UnityEngine.SceneManagement.SceneManager.LoadScene("EntryScene");
                };
            }
        }
        /// <summary>
        /// The loading page is registered with this component as its owner and released in
        /// OnDestroy.
        /// </summary>
        private void Start()
        {
            LoadingPage.Enable(this, m_EnableLoadingUI);
        }
        private void OnDestroy()
        {
            LoadingPage.Disable(this);
        }
        /// <summary>
        /// Callbacks are subscribed only when an FSM exists, because every callback just forwards
        /// to it, and only when the requester differs from the previous one, so passing the same
        /// requester twice does not subscribe twice.
        /// </summary>
        private void SendRequest(ClientRequester requester)
        {
            ClientRequester previousRequester = m_Requester;
            m_Requester = requester;
            if (m_Requester != null && null != FSM && previousRequester != requester)
            {
                m_Requester.OnSuccess += OnSuccess;
                m_Requester.OnTimeOut += OnTimeOut;
                m_Requester.OnFailure += OnFailure;
                m_Requester.OnMaintenance += OnMaintenance;
                StopCoroutine("WaitForReply");
            }
        }
        /// <summary>
        /// Sends the request and starts polling it; with no requester this does nothing.
        /// </summary>
        public void MakeRequest()
        {
            if (m_Requester != null)
            {
                m_Requester.MakeRequest();
                StartCoroutine(WaitForReply());
            }
        }
        /// <summary>
        /// Polls the requester once per frame until it leaves WaitingForReply; results reach this
        /// class only through the subscribed callbacks, not through this coroutine.
        /// </summary>
        private System.Collections.IEnumerator WaitForReply()
        {
            if (m_Requester != null)
            {
                while (m_Requester.WaitForReply() == ClientRequester.Status.WaitingForReply)
                {
                    yield return null;
                }
            }
        }
        /// <summary>
        /// Passes the stored error ID to the handler, so it depends on OnFailure or
        /// HandleConnectionTimeOut having run first.
        /// </summary>
        public bool CanFailedRetry()
        {
            return CanConnectionFailedRetryHandler != null && CanConnectionFailedRetryHandler(m_ErrorID);
        }
        public bool CanTimeOutRetry()
        {
            return CanTimeOutRetryHandler != null && CanTimeOutRetryHandler();
        }
        #region message_box
        /// <summary>
        /// Shows a Yes/No timeout box by default; OK is also mapped to "No", so a handler that
        /// switches the type to OK still gives the FSM a "No".
        /// </summary>
        public void OnShowTimeoutMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("TimeoutMessageBox", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR, true, null);
            if (null != msgBox)
            {
                MessageBoxOption messageBoxOption;
                messageBoxOption.heading = "id_server_connection_default_timeout_title";
                messageBoxOption.message = "id_server_connection_default_timeout_message";
                messageBoxOption.type = MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO;
                // The handler runs before any setter, so its changes to heading, message and type
                // are what the box shows.
                if (UpdateTimeOutMessageHandler != null)
                {
                    UpdateTimeOutMessageHandler(ref messageBoxOption);
                }
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(messageBoxOption.heading);
                msgBox.SetContentText(messageBoxOption.message);
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(messageBoxOption.type);
                msgBox.HandleYesEventDelegate = () =>
                {
                    if (null != FSM)
                    {
                        FSM.SendEvent("Yes");
                    }
                };
                msgBox.HandleNoEventDelegate = () =>
                {
                    if (null != FSM)
                    {
                        FSM.SendEvent("No");
                    }
                };
                msgBox.HandleOKEventDelegate = () =>
                {
                    if (null != FSM)
                    {
                        FSM.SendEvent("No");
                    }
                };
            }
        }

        /// <summary>
        /// No button handlers are assigned and the edge button is hidden, so this box sends no
        /// event back to the FSM.
        /// </summary>
        public void OnShowMaintenanceMessageBox()
        {

            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("ServerMaintenance", true, null);
            if (null != msgBox)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle("id_server_connection_maintenance_message_title");
                msgBox.SetContentText("id_server_connection_maintenance_message_content");
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_NONE);
                msgBox.SetEdgeButtonActive(false);
            }
        }

        /// <summary>
        /// The message is built from the stored error, and the box type comes from
        /// GivenMessageBoxType, e.g. 259 gives Yes/No and 775 gives OK; OK is mapped to "No" like
        /// the No button.
        /// </summary>
        public void OnShowRetryMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("RetryMessageBox", true, null);
            if (null != msgBox)
            {
                MessageBoxOption messageBoxOption;
                messageBoxOption.heading = "id_server_connection_default_retry_connection_title";
                messageBoxOption.message = GetDefaultErrorMessageContent();
                messageBoxOption.type = GivenMessageBoxType(m_ErrorID);
                if (UpdateRetryConnectionMessageHandler != null)
                {
                    UpdateRetryConnectionMessageHandler(m_ErrorID, m_ErrorMessage, ref messageBoxOption);
                }
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(messageBoxOption.heading);
                msgBox.SetContentText(messageBoxOption.message);
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(messageBoxOption.type);
                msgBox.SetYesButtonText("id_retry");

                // Same test as HandleConnectionFailed, so the No label matches what the FSM will
                // do next: relogin for critical errors, cancel otherwise.
                if (m_ForceReloginWhenRetryFailed && !NonCritialErrorCode.Contains(m_ErrorID))
                {
                    msgBox.SetNoButtonText("id_relogin");
                }
                else
                {
                    msgBox.SetNoButtonText("id_cancel");
                }
                msgBox.HandleYesEventDelegate = () =>
                {
                    if (null != FSM)
                    {
                        FSM.SendEvent("Yes");
                    }
                };
                msgBox.HandleNoEventDelegate = () =>
                {
                    if (null != FSM)
                    {
                        FSM.SendEvent("No");
                    }
                };
                msgBox.HandleOKEventDelegate = () =>
                {
                    if (null != FSM)
                    {
                        FSM.SendEvent("No");
                    }
                };
            }
        }

        /// <summary>
        /// Linear scan of RetryableErrorCode, e.g. 260 is found and yields YESNO, 512 is not and
        /// yields OK.
        /// </summary>
        public MessageBoxComponent.MessageBoxType GivenMessageBoxType(int errorCode)
        {
            for (int index = 0; index < RetryableErrorCode.Length; index++)
            {
                if (errorCode == RetryableErrorCode[index])
                {
                    return MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO;
                }
            }
            return MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK;
        }
        /// <summary>
        /// Example: with the flag true, 512 is non-critical, so ConnectionFailedHandler is called;
        /// 1000 is not in the set, so "ForceRelogin" is sent and the handler is skipped. Status
        /// becomes Failed in both cases.
        /// </summary>
        public void HandleConnectionFailed()
        {
            if (m_ForceReloginWhenRetryFailed && !NonCritialErrorCode.Contains(m_ErrorID))
            {
                FSM.SendEvent("ForceRelogin");
            }
            else if (ConnectionFailedHandler != null)
            {
                ConnectionFailedHandler(m_ErrorID, m_ErrorMessage);
            }
            ConnectionStatus = Status.Failed;
        }
        public void HandleForceRelogin()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("EntryScene");
        }
        /// <summary>
        /// Hands the requester's replied packet group to the handler; the status is set to Success
        /// even when no handler or requester is present.
        /// </summary>
        public void HandleConnectionSucceeded()
        {
            if (ConnectionSucceededHandler != null && m_Requester != null)
            {
                ConnectionSucceededHandler(m_Requester.RepliedPacketGroup);
            }
            ConnectionStatus = Status.Success;
        }
        /// <summary>
        /// Stores the timeout as the current error so a later retry or error box shows timeout text
        /// and the timeout ID.
        /// </summary>
        public void HandleConnectionTimeOut()
        {
            m_ErrorID = ClientRequester.REQUEST_ERROR_ON_TIMEOUT;
            m_ErrorMessage = SSLocalization.Instance.GetString("id_client_request_error_message_request_timeout");
        }
        #endregion
        #region request
        /// <summary>
        /// Each request callback only forwards a named event; the FSM decides which box or handler
        /// runs next.
        /// </summary>
        private void OnSuccess(ServerRepliedPacketGroup group)
        {
            if (null != FSM)
                FSM.SendEvent("Success");
        }
        private void OnMaintenance()
        {
            if (null != FSM)
                FSM.SendEvent("Maintenance");
        }
        private void OnTimeOut()
        {
            if (null != FSM)
                FSM.SendEvent("TimeOut");
        }
        /// <summary>
        /// Resolves the message in steps: an empty one becomes the key id_server_error_code_{id},
        /// then whatever is held is looked up, so a server-sent message is also treated as a key. A
        /// result that is empty or still contains the key prefix counts as not found and falls back
        /// to id_server_error_default. Example: ID 2048 with an empty message gives the key
        /// id_server_error_code_2048.
        /// </summary>
        private void OnFailure(int errorID, string errorMessage)
        {
            m_ErrorID = errorID;
            m_ErrorMessage = errorMessage;
            if (string.IsNullOrEmpty(m_ErrorMessage))
            {
                //getting multilingual string as placehodler
                m_ErrorMessage = string.Format("id_server_error_code_{0}", m_ErrorID);
            }
            m_ErrorMessage = SSLocalization.Instance.GetString(m_ErrorMessage);
            if (string.IsNullOrEmpty(m_ErrorMessage) || m_ErrorMessage.Contains("id_server_error_code_"))//not found
            {
                m_ErrorMessage = SSLocalization.Instance.GetString("id_server_error_default");
            }

            if (null != FSM)
            {
                // Specific IDs are checked before the final else, so only unlisted codes send
                // "Failure"; 259 and 265 share one event.
                if (m_ErrorID == DEVICE_CHANGED)
                {
                    FSM.SendEvent("DeviceChanged");
                }
                else if (m_ErrorID == INVALID_SESSION_ID)
                {
                    FSM.SendEvent("SessionIDError");
                }
                else if (m_ErrorID == FAILED_TO_RELOGIN)
                {
                    FSM.SendEvent("ReloginFailed");
                }
                else if (m_ErrorID == FAILED_TO_LOGIN || m_ErrorID == NO_PLAYER_DATA_IN_DATABASE)
                {
                    FSM.SendEvent("NoPlayerDBOrID&UUIDError");
                }
                else if (m_ErrorID == ERR_CONTENT_VERSION_OLD)
                {
                    FSM.SendEvent("ContentVersionOld");
                }
                else if (m_ErrorID == ERR_CLIENT_VERSION_OLD)
                {
                    FSM.SendEvent("ClientVersionOld");
                }
                else
                {
                    FSM.SendEvent("Failure");
                }
            }
        }
        #endregion
        /// <summary>
        /// When hidden, "Exit" is sent at once so the FSM moves on as if OK had been pressed.
        /// </summary>
        public void OnShowErrorMessageBox()
        {
            if (HideErrorMessageBox)
            {
                if (null != FSM)
                {
                    FSM.SendEvent("Exit");
                }
                return;
            }
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("ErrorMessageBox", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR, true, null);
            if (msgBox != null)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(GetDefaultErrorTitleContent());
                msgBox.SetContentText(GetDefaultErrorMessageContent());

                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);

                // Critical errors relabel OK to relogin; other errors keep the box's default OK
                // label. Either way, OK sends "Exit".
                if (m_ForceReloginWhenRetryFailed && !NonCritialErrorCode.Contains(m_ErrorID))
                {
                    msgBox.SetOKButtonText("id_relogin");
                }
                msgBox.HandleOKEventDelegate = () =>
                {
                    if (null != FSM)
                    {
                        FSM.SendEvent("Exit");
                    }
                };
            }
        }

        /// <summary>
        /// Resolves the stored message again but only looks it up while it still contains "id_", so
        /// text that is already localized is kept. Example: an empty message with ID 8 becomes
        /// id_server_error_code_8 and is then looked up. The box defaults to OK, and OK sends
        /// "Retry".
        /// </summary>
        public void OnShowTutorialRetryMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("RetryMessageBox", true, null);
            if (null != msgBox)
            {
                if (string.IsNullOrEmpty(m_ErrorMessage))
                {
                    //getting multilingual string as placehodler
                    m_ErrorMessage = string.Format("id_server_error_code_{0}", m_ErrorID);
                }
                if (!string.IsNullOrEmpty(m_ErrorMessage) && m_ErrorMessage.Contains("id_"))
                {
                    m_ErrorMessage = SSLocalization.Instance.GetString(m_ErrorMessage);
                }
                if (string.IsNullOrEmpty(m_ErrorMessage) || m_ErrorMessage.Contains("id_server_error_code_"))//not found
                {
                    m_ErrorMessage = SSLocalization.Instance.GetString("id_server_error_default");
                }


                MessageBoxOption messageBoxOption;
                messageBoxOption.heading = "id_server_connection_default_retry_connection_title";
                messageBoxOption.message = GetDefaultErrorMessageContent();
                messageBoxOption.type = MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK;
                // The handler receives the message resolved just above.
                if (UpdateRetryConnectionMessageHandler != null)
                {
                    UpdateRetryConnectionMessageHandler(m_ErrorID, m_ErrorMessage, ref messageBoxOption);
                }
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(messageBoxOption.heading);
                msgBox.SetContentText(messageBoxOption.message);
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(messageBoxOption.type);
                msgBox.SetOKButtonText("id_retry");
                msgBox.HandleOKEventDelegate = () =>
                {
                    if (null != FSM)
                    {
                        FSM.SendEvent("Retry");
                    }
                };
            }
        }
        private string GetDefaultErrorMessageContent()
        {
            return GetDefaultErrorMessageContent(m_ErrorID, m_ErrorMessage);
        }
        /// <summary>
        /// Fills the localized template with {0} as the message and {1} as the ID, e.g. a template
        /// "{0} ({1})" with "Timeout" and 8 gives "Timeout (8)"; an empty template yields an empty
        /// string.
        /// </summary>
        public static string GetDefaultErrorMessageContent(int id, string message)
        {
            string content = SSLocalization.Instance.GetString("id_server_connection_default_retry_connection_message");
            if (!string.IsNullOrEmpty(content))
            {
                return string.Format(content, message, id);
            }
            return string.Empty;
        }
        private string GetDefaultErrorTitleContent()
        {
            return GetDefaultErrorTitleContent(m_ErrorID);
        }
        /// <summary>
        /// Looks up id_server_error_code_title_{id}, e.g. id_server_error_code_title_262; an empty
        /// result, or one still holding the key prefix, falls back to the generic id_error title.
        /// </summary>
        public static string GetDefaultErrorTitleContent(int id)
        {
            string contentKey = string.Format("id_server_error_code_title_{0}", id);
            string content = SSLocalization.Instance.GetString(contentKey);
            if (string.IsNullOrEmpty(content) || content.Contains("id_server_error_code_title"))
            {
                content = SSLocalization.Instance.GetString("id_error");
            }
            return content;
        }
        /// <summary>
        /// OK resets player data before saving to PlayerPrefs, so the saved state follows the
        /// reset, and then loads EntryScene asynchronously.
        /// </summary>
        public void OnShowDeviceChangedMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("DeviceChanged", true, null);
            if (null != msgBox)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(GetDefaultErrorTitleContent());
                msgBox.SetContentText("id_server_error_code_262");
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                msgBox.HandleOKEventDelegate = () =>
                {
                    PlayerSystem.Instance.ResetData();
                    GameDataParser.Instance.SaveToPlayerPrefs();
                    UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("EntryScene");
                };
            }
        }

        /// <summary>
        /// Content too old: OK reloads EntryScene asynchronously.
        /// </summary>
        public void OnShowContentVersionIsOldMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("ContentVersionIsOld", true, null);
            if (null != msgBox)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(GetDefaultErrorTitleContent());
                msgBox.SetContentText("id_server_error_code_6");
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);                
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                msgBox.HandleOKEventDelegate = () =>
                {
                    UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("EntryScene");
                };
            }
        }

        /// <summary>
        /// Client too old: OK opens AppLink and then reloads EntryScene.
        /// </summary>
        public void OnShowClientVersionIsOldMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("ContentVersionIsOld", true, null);
            if (null != msgBox)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(GetDefaultErrorTitleContent());
                msgBox.SetContentText("id_server_error_code_7");
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                msgBox.HandleOKEventDelegate = () =>
                {
                    Application.OpenURL(AppLink);
                    UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("EntryScene");
                };
            }
        }

        /// <summary>
        /// Session ID error: OK reloads EntryScene asynchronously.
        /// </summary>
        public void OnShowSessionIDErrorMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("SessionIDError", true, null);
            if (null != msgBox)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(GetDefaultErrorTitleContent());
                msgBox.SetContentText("id_server_error_code_256");
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                msgBox.HandleOKEventDelegate = () =>
                {
                    UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("EntryScene");
                };
            }
        }

        /// <summary>
        /// Relogin failed: OK reloads EntryScene asynchronously.
        /// </summary>
        public void OnShowReloginFailedMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("FailedToRelogin", true, null);
            if (null != msgBox)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(GetDefaultErrorTitleContent());
                msgBox.SetContentText("id_server_error_code_263");
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                msgBox.HandleOKEventDelegate = () =>
                {
                    UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("EntryScene");
                };
            }
        }

        /// <summary>
        /// Show playerid with the reset playerdata message
        /// </summary>
        public void OnShowPlayerIDAndResetPlayerDataMessageBox()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            var msgBox = MessageBoxComponent.CreateMessageBox("FailedToRelogin", true, null);
            // Nothing is shown when PlayerInfo is null, since the text needs the player ID.
            if (null != msgBox && null != PlayerSystem.Instance.PlayerInfo)
            {
                msgBox.SetMessageBoxActive(true);
                msgBox.SetTitle(GetDefaultErrorTitleContent());
                
                var txt = SSLocalization.Instance.GetString("id_server_error_show_playerid_reset_data");
                string errorCode = string.Format("id_server_error_code_{0}", m_ErrorID); 

                // The template takes {0} as the localized text for the current error ID and {1} as
                // the player ID.
                txt = string.Format(txt, SSLocalization.Instance.GetString(errorCode), PlayerSystem.Instance.PlayerInfo.PlayerID);
                msgBox.SetContentText(txt);
                msgBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                msgBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);
                msgBox.HandleOKEventDelegate = () =>
                {
                    UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("EntryScene");
                };
            }
        }
        /// <summary>
        /// Writes the FSM's IsDestroySelf bool; this does nothing if the FSM or the variable is
        /// missing.
        /// </summary>
        public void SetDestroySelf(bool isDestroySelf)
        {
            if (FSM != null)
            {
                var fsmBool = FSM.FsmVariables.GetFsmBool("IsDestroySelf");
                if (fsmBool != null)
                {
                    fsmBool.Value = isDestroySelf;
                }
            }
        }
        /// <summary>
        /// Read by the relogin checks in the retry box, the error box and HandleConnectionFailed.
        /// </summary>
        public void SetForceReloginWhenRetryFailed(bool isForceRelogin)
        {
            m_ForceReloginWhenRetryFailed = isForceRelogin;
        }
    }
}
