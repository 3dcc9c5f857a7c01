using System;
using System.IO;
using UnityEngine;
using GalriVo.Trial;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

namespace GalriVo.Inverse
{
    public class LoginManager : MonoBehaviour
    {
        private readonly string HAS_WATCHED_VIDEO = "HasWatchedVideo";
        private readonly string HAS_READ_STORY = "HasReadStory";
        
		#region Public Attributes
		[SerializeField] public PlayMakerFSM FlowControlFSM;
		#endregion

		#region Public Properties
		private static LoginManager m_Instance;
		public static LoginManager Instance {
			get { return m_Instance; }
			private set { }
		}

        // Trial Version and Full Version
        public bool IsIAPDone
        {
            get
            {
                return StoreSystem.Instance.IAPState == StoreSystem.InAPPPurchaseState.IDLE;
            }
        }

        public bool ShowEntrySettings
        {
#if DEBUG_ENTRY_SETTINGS
            get { return true; }
#else
            get { return false; }
#endif
        }

        ReplyEnterLevelSchema m_EnterLevelSchema;
        #endregion

        public bool HasWatchedVideo
        {
            get
            {
                return PlayerPrefs.HasKey(HAS_WATCHED_VIDEO);
            }
            set
            {
                if (value)
                    PlayerPrefs.SetInt(HAS_WATCHED_VIDEO, 1);
            }
        }

        public bool HasReadStory
        {
            get
            {
                return PlayerPrefs.HasKey(HAS_READ_STORY);
            }
            set
            {
                if (value)
                    PlayerPrefs.SetInt(HAS_READ_STORY, 1);
            }
        }

		#region Behaviour Events
		void Awake() {
			if(null == m_Instance) {
				m_Instance = this;
			} else {
				DestroyImmediate(gameObject);
			}
            PreloadLocalizationData();
		}

        void PreloadLocalizationData()
        {
            SimpleResLoader loader = new SimpleResLoader(1, 4, "df.pb");
            if (loader != null)
            {
                loader.notifyDone += (resource) =>
                {
                    if (resource != null)
                    {
                        LocalizationContent localizationCSV = resource.GetData<LocalizationContent>(string.Empty);
                        if (localizationCSV != null)
                        {
                            SSLocalization.Instance.Load(localizationCSV);
                        }
                    }
                    FlowControlFSM.SendEvent("Done");
                };
                loader.Start();
            }
        }

        void Start()
        {
            GameDataParser.Instance.LoadFromPlayerPrefs();
            AnalyticsManager.Instance.HandleOnboarding();
        }
        #endregion

        #region Player Info Test
        public bool HasPlayerInfo {
			get {
				return PlayerSystem.Instance.IsValid();
			}
		}

        public void ShowIAPInfoMessageBox()
        {
            if (!PlayerPrefs.HasKey("ShownIAPMessage"))
            {
                UIUtility.ShowOKPage("id_info",
                                     "id_entry_iap_message_ok",
                                     OnShownIAPMessageBox,
                                     MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
                PlayerPrefs.SetInt("ShownIAPMessage", 1);
            }
            else
            {
                OnShownIAPMessageBox();
            }
        }

        void OnShownIAPMessageBox()
        {
            FlowControlFSM.SendEvent("Done");
        }
		#endregion

        public void UpdatePlayerInfo()
        {
            GameDataParser.Instance.SaveToPlayerPrefs();
        }

        public void CreateNewAccount(string playerName)
        {
            if (!string.IsNullOrEmpty(playerName))
            {
                RequestCreateNewAccount request = new RequestCreateNewAccount(playerName);
                ServerConnection connection = ServerConnection.CreateServerConnectionUI(request, null, true);
                if (null != connection)
                {
                    connection.SetForceReloginWhenRetryFailed(false);
                    connection.CanConnectionFailedRetryHandler = (int errorID) => { return true; };
                    connection.CanTimeOutRetryHandler = () => { return true; };
                    connection.ConnectionFailedHandler = (int erroID, string erroMessage) =>
                    {
                        OnFailedToCreateAccount();
                    };
                    connection.ConnectionSucceededHandler = (ServerRepliedPacketGroup packetGroup) =>
                    {
                        if (null != packetGroup && packetGroup.Contains<LoginPacket>() && ValidatePlayerID())
                        {
                            UnitInfo.Reset();

                            packetGroup.ReplyPacket<LoginPacket>().RedirectServerIP();
                            OnYes();
                            AnalyticsManager.SendOnboardingEvent(AnalyticsManager.OnboardingGotName);
                        }
                        else
                            OnFailedToCreateAccount();
                    };
                }
                else
                    Debug.LogError("RequestCreateNewAccount error");
            }
        }

        bool ValidatePlayerID()
        {
            // check the length of UUID
            return PlayerSystem.Instance.PlayerInfo.PrivateID.Length == 36 && PlayerSystem.Instance.PlayerInfo.PlayerID.Length == 9;
        }

        public void Patch()
        {
            if (!LoginManager.Instance.HasPlayerInfo)
            {
                AnalyticsManager.SendOnboardingEvent(AnalyticsManager.OnboardingSeenLogo);
            }
            PatchPage.Run(() =>
            {
                InitLocalization();
            });
        }

        public void InitContentManager()
        {
            ContentManager.IsSkipPatchTurnedOn = true;
            PatchPage.Run(() =>
            {
                ContentManager.IsSkipPatchTurnedOn = false;
                InitLocalization();
            });
        }

        public void InitLocalization()
        {
            SSLocalization.Instance.Load();
        }

        public void VerifyIAP()
        {
            StoreSystem.Instance.InitIAP();
        }

        public void EnableVerifyIAPLoadingPage(bool enable)
        {
            if (enable)
            {
                LoadingPage.Enable(this, true);
            }
            else
            {
                LoadingPage.Disable(this);
            }
        }

        public void Login()
        {
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestLogin(), null, true);
            if (null != connection)
            {
                connection.SetForceReloginWhenRetryFailed(false);
                connection.CanConnectionFailedRetryHandler = (int errorID) => { return true; };
                connection.CanTimeOutRetryHandler = () => { return true; };
                connection.ConnectionFailedHandler = (int erroID, string erroMessage) =>
                {
                    OnNo();
                };
                connection.ConnectionSucceededHandler = (ServerRepliedPacketGroup packetGroup) =>
                {
                    if (null != packetGroup && packetGroup.Contains<LoginPacket>())
                    {
                        HasReadStory = true;
                        HasWatchedVideo = true;
                        
                        UnitInfo.Reset();

                        packetGroup.ReplyPacket<LoginPacket>().RedirectServerIP();
                        OnYes();
                        AnalyticsManager.Instance.HandleOnLaunch();
                    }
                    else
                        OnNo();
                };
            }
            else
                Debug.LogError("RequestLogin error");
        }

        void OnYes()
        {
            if (null != FlowControlFSM)
            {
                FlowControlFSM.SendEvent("Yes");
            }
            AnalyticsManager.SendLoginEvent();
        }

        void OnFailedToCreateAccount()
        {
            UIUtility.ShowOKPage("id_failed_to_create_account_ok_title",
                                 "id_failed_to_create_account_ok_content",
                                 () => { OnNo(); },
                                 MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            PlayerSystem.Instance.ResetData();
        }

        void OnNo()
        {
            if (null != FlowControlFSM)
            {
                FlowControlFSM.SendEvent("No");
            }
        }

        public int UnfinishedLevelState
        {
            get
            {
                return 0;
            }
        }

        public bool HasTutorial
        {
            get
            {
                return TutorialLauncher.HasTutorial;
            }
        }

        public bool IsReadyForTutorial
        {
            get
            {
                return TeamSystem.Instance.IsReady && ContentLoaderScheduler.Instance.TaskCount == 0;
            }
        }

        public void StartUpTutorial()
        {
            TutorialLauncher.StartTutorial();
        }

        public void StartTheGame()
        {
            SceneManager.LoadScene("MainMenu");
        }

        public GameObject PlayStory()
        {
            GameObject go = null;
            UIPageSystem system = UIPageManager.Instance.GetPageSystem("TopMost");
            if (system != null)
            {
                go = GameObject.Instantiate(Resources.Load<GameObject>(Path.Combine(PathConfig.UI_PAGES_PATH, "StoryPage")));
                if (go != null)
                {
                    go.transform.SetParent(system.transform, false);
                }
            }
            return go;
        }
        
        public void ShowAnnouncement()
        {
            Announcement.ShowAnnouncement("ANNOUNCEMENT", this.AnnoucementMainButtonClickCallBack);
            Announcement.ShowAnnouncement("MAINTENANCE", this.AnnoucementMainButtonClickCallBack);
        }

        private void AnnoucementMainButtonClickCallBack(string payload, bool success)
        {
            if(success == true && !string.IsNullOrEmpty(payload))
            {
                Application.OpenURL(payload);
            }
        }
    }
}
