/*
 * Runs the title screen shown after loading. It fades in once the game may start, passes the
 * start, back and policy actions on, and hosts the change-device dialog. InitPageContent finds the
 * LoadingFlowControl PlayMaker machine and sends it "Done". The start button later sends "Start",
 * and a successful device change sends "Login". Most actions run only while
 * Announcement.AnnouncementCount is zero. The change-device dialog's text events keep Yes enabled
 * only for a 9-character player ID with an 8-character code. Yes resets player data and sends the
 * request with failure and success handlers.
 */
namespace GalriVo.Inverse
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections;
    using System.Collections.Generic;
    using GalriVo;


	/// <summary>
	/// 游戏入口界面
	/// </summary>
    public class InverseEntryPage : UIPage
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance can start the game.
		/// 判断是否可以开始游戏;一旦判定，触发界面动画更新
        /// </summary>
        /// <value><c>true</c> if this instance can start the game; otherwise, <c>false</c>.</value>
        public bool CanStartTheGame {
            get { 
                return m_CanStartTheGame; 
            }
            set {
                // Every set, even to the same value, restarts the fade-in, and for players without
                // saved info it also logs the patch-finished onboarding event.
                m_CanStartTheGame = value;
                FadeInInformationUI();

                if( !LoginManager.Instance.HasPlayerInfo ) {
                    AnalyticsManager.SendOnboardingEvent(AnalyticsManager.OnboardingPatchFinished);
                }
            }
        }

		/// <summary>
		/// G8009:控制TAP就开始的可见性
		/// </summary>
		/// <value><c>true</c> if show tap to start; otherwise, <c>false</c>.</value>
        public bool ShowTapToStart {
            set {
                if (null != TapToStartImage) {
                    // A missing tap-to-start image is ignored.
                    TapToStartImage.SetActive(value);
                }
            }
        }

		// --------------------- ini fsm 参相关

		public GameObject TapToStartImage;

		/// <summary>
		/// Read when the fade starts to decide whether tap-to-start is shown.
		/// </summary>
		private bool m_CanStartTheGame = false;

		// share the ui prefab between Entry Page and Setting Page, this variable is message box opened in last page, do not use it as the message is cached.
		private ChangeDeviceContentComponent m_ChangeDeviceContentComponent = null;

		// share the message box prefab between Entry Page and Setting Page, this variable is message box opened in last page, do not use it as the message is cached.
		private MessageBoxComponent m_ChangeDeviceMessageBox = null;

		// 流程控制
        protected PlayMakerFSM m_FlowControlFMS = null;

		// 渐进动画因子
		[SerializeField]
		protected float FadeInStartGameUITime = 1.0f;

		/// <summary>
		/// Exact lengths the change-device player ID and code must have before Yes is enabled or
		/// the request is sent.
		/// </summary>
		private const int m_PlayerIDLength = 9;
		private const int m_InheritCodeLength = 8;

		// ------------------- ini fsm 相关 end ---- //

		public override void InitPageContent (ArrayList pageContent)
		{
			base.InitPageContent (pageContent);
            // Tap-to-start stays hidden until CanStartTheGame has been set true.
            ShowTapToStart = m_CanStartTheGame;

			// 绑定ini_flow_fsm:flow_title 状态到 的OnEnter，以便播放动画完成后，发送下一个状态
			GameObject t_LoadingFlowControlGameObj = GameObject.Find("LoadingFlowControl");
			if( null != t_LoadingFlowControlGameObj )
			{
				m_FlowControlFMS = t_LoadingFlowControlGameObj.GetComponent<PlayMakerFSM>();
				if( null != m_FlowControlFMS )
				{
					// 这里设置Event类型：等于Playmaker的Event,设置层次：Global
					m_FlowControlFMS.SendEvent( "Done" );
				}
			}
		}

        /// <summary>
        /// On the start button clicked.
        /// </summary>
		public void OnStartButtonClicked(){

			// 触发ini_fsm的start状态，事件类型是playmaker的Event类型
			if( m_FlowControlFMS != null ) 
			{
				// While announcements are open the tap does not advance the flow, though the login
				// flag below is still set.
				if( Announcement.AnnouncementCount == 0 ) {
					m_FlowControlFMS.SendEvent( "Start" );

					if( !LoginManager.Instance.HasPlayerInfo ) {
						AnalyticsManager.SendOnboardingEvent(AnalyticsManager.OnboardingStartButtonTapped);
					}
				}

				BonusSystem.Instance.IsLogin = true;
			}
		}

        /// <summary>
        /// Shows the policy page.
        /// </summary>
		public void ShowPolicyPage(){
			if( Announcement.AnnouncementCount == 0 ) {
				string url_policy = string.Empty;
				// A missing or empty localized URL skips opening the browser but still counts the
				// policy tap.
				SSLocalization.Instance.TryGetString("id_policy_url", out url_policy);
				if(!string.IsNullOrEmpty(url_policy)) {
					Application.OpenURL(url_policy);
				}
				AnalyticsManager.Instance.OnAnalyticsCounterUpdate(AnalyticsManager.AnalyticsCounterType.Policy);
			}
		}

        /// <summary>
        /// switch devices
        /// </summary>
        public void ChangeDevice()
        {
			if( Announcement.AnnouncementCount == 0 ) {
				// The dialog shows the ChangeDeviceContent content. Its Yes goes to
				// OnChangeDeviceYes, and its creation callback binds the input fields.
				UIUtility.ShowYesNoPage("id_entry_page_change_device_confirm_yes_no_title"
					, String.Empty
					, "ChangeDeviceContent"
					, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION
					, this.OnChangeDeviceYes
					, null
					, this.OnMessageBoxCreatedCallback);
			}
        }

        /// <summary>
        ///  On player ID changed
        /// </summary>
        /// <param name="newValue">New value.</param>
        protected void OnChangeDevicePlayerIDChanged(string newValue)
        {
            // Checks the new ID together with the code the content component already holds. A
            // 9-character ID with an 8-character code enables Yes, while an 8-character ID or an
            // empty code disables it.
            if (this.m_ChangeDeviceContentComponent != null && String.IsNullOrEmpty(newValue) == false && String.IsNullOrEmpty(this.m_ChangeDeviceContentComponent.Code) == false && newValue.Length == Inverse.InverseEntryPage.m_PlayerIDLength && this.m_ChangeDeviceContentComponent.Code.Length == Inverse.InverseEntryPage.m_InheritCodeLength)
            {
                this.m_ChangeDeviceMessageBox.EnableYesButton(true);
            }
            else
            {
                this.m_ChangeDeviceMessageBox.EnableYesButton(false);
            }
        }

		/// <summary>
		/// On the change device code changed.
		/// </summary>
		/// <param name="newValue">New value.</param>
        protected void OnChangeDeviceCodeChanged(string newValue)
        {
            // Mirrors the player ID check, taking the new code and the stored player ID.
            if (m_ChangeDeviceContentComponent != null && String.IsNullOrEmpty(m_ChangeDeviceContentComponent.PlayerID) == false && String.IsNullOrEmpty(newValue) == false && m_ChangeDeviceContentComponent.PlayerID.Length == Inverse.InverseEntryPage.m_PlayerIDLength && newValue.Length == Inverse.InverseEntryPage.m_InheritCodeLength)
            {
                this.m_ChangeDeviceMessageBox.EnableYesButton(true);
            }
            else
            {
                this.m_ChangeDeviceMessageBox.EnableYesButton(false);
            }
        }

		/// <summary>
		/// when "yes" clicked
		/// </summary>
		protected void OnChangeDeviceYes()
        {
            if (this.m_ChangeDeviceContentComponent != null)
            {
                // Repeats the length checks, so an incomplete entry does nothing even if Yes is
                // pressed.
                if ((String.IsNullOrEmpty(this.m_ChangeDeviceContentComponent.PlayerID) == true || String.IsNullOrEmpty(this.m_ChangeDeviceContentComponent.Code) == true || m_ChangeDeviceContentComponent.PlayerID.Length != Inverse.InverseEntryPage.m_PlayerIDLength || this.m_ChangeDeviceContentComponent.Code.Length != Inverse.InverseEntryPage.m_InheritCodeLength))
                {
                    return;
                }
                // Local player data is cleared and the requested ID recorded before the request
                // goes out.
                PlayerSystem.Instance.ResetData();
                PlayerSystem.Instance.ChangeDevicePlayerID = this.m_ChangeDeviceContentComponent.PlayerID;
                // The code is sent upper-cased, so ab12cd34 goes out as AB12CD34.
                ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestChangeDevice(this.m_ChangeDeviceContentComponent.PlayerID, this.m_ChangeDeviceContentComponent.Code.ToUpper()), null, true);
                if (null != serverConnection)
                {
                    serverConnection.SetForceReloginWhenRetryFailed(false);
                    // Connection failures are not retried, while timeouts are.
                    serverConnection.CanConnectionFailedRetryHandler = delegate(int errorID)
                    {
                        return false;
                    };
                    serverConnection.CanTimeOutRetryHandler = delegate()
                    {
                        return true;
                    };
                    // On failure the recorded ID is cleared, queued page tasks that have not
                    // started are dropped, and the page's end-process flags report failure.
                    serverConnection.ConnectionFailedHandler = delegate(int erroID, string erroMessage)
                    {
                        PlayerSystem.Instance.ChangeDevicePlayerID = string.Empty;
                        if (null != PageSystem)
                        {
                            PageSystem.ClearNotProcessingTasks();
                        }
                        this.EndProcessResult = false;
                        this.EndProcessDone = true;
                    };
                    serverConnection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
                    {
                        // Only a reply carrying a non-empty private code counts as success; any
                        // other reply ends here with no further action.
                        if (packetGroup.Contains<ReplyDevicePrivateCodePacket>() == true)
                        {
                            ReplyDevicePrivateCodePacket replyDevicePrivateCodePacket = packetGroup.ReplyPacket<ReplyDevicePrivateCodePacket>();
                            if (replyDevicePrivateCodePacket != null && replyDevicePrivateCodePacket.Data != null && String.IsNullOrEmpty(replyDevicePrivateCodePacket.Data.PrivateCode) == false)
                            {
                                AnalyticsManager.SendDidChangeDeviceEvent();
                                TutorialLauncher.MarkMainTutorialFinished();
                                BagSystem.Instance.ResetItemIsNewState();
                                SSLocalization.Instance.CurrentLanguage = SSLocalization.Instance.GetLocale();
                                // The login event is sent from a coroutine so the loading page is
                                // shown for a frame before the flow moves on.
                                StartCoroutine(SendFSMLoginEvent());
                                AnalyticsManager.SendActionEvent(AnalyticsManager.ActionDeviceChangeEventName);
                            }
                        }
                    };
                }
                else
                {
                    Debug.LogError("RequestChangeDeviceCode error");
                }
            }
        }
        
		private IEnumerator SendFSMLoginEvent()
        {
            // This page owns the loading overlay for the one-frame wait and releases it after
            // sending the event.
            LoadingPage.Enable(this, true);
            yield return null;
            if (this.m_FlowControlFMS != null)
            {
                this.m_FlowControlFMS.SendEvent("Login");
            }
            LoadingPage.Disable(this);
        }

        /// <summary>
        /// create MessageBoxComponent
        /// </summary>
        /// <param name="messageBoxComponent">Message box component.</param>
        protected void OnMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            if (null != messageBoxComponent)
            {
                messageBoxComponent.SetLayoutHeight(0x258);
                messageBoxComponent.SetYesButtonText("id_confirm");
                messageBoxComponent.SetNoButtonText("id_cancel");
                GameObject contentGameObject = messageBoxComponent.GetContentGameObject();
                if (null != contentGameObject)
                {
                    // Binding the field events here makes the enabling checks above run as the
                    // player types.
                    this.m_ChangeDeviceContentComponent = contentGameObject.GetComponent<ChangeDeviceContentComponent>();
                    this.m_ChangeDeviceContentComponent.OnPlayerIDChangeEvent += this.OnChangeDevicePlayerIDChanged;
                    this.m_ChangeDeviceContentComponent.OnCodeChangeEvent += this.OnChangeDeviceCodeChanged;
                }
                this.m_ChangeDeviceMessageBox = messageBoxComponent;
                // Running the ID check with an empty value opens the dialog with Yes disabled.
                this.OnChangeDevicePlayerIDChanged(String.Empty);
            }
        }

        private void PreloadMapItems(int index) {
		}

		/// <summary>
		/// G8003:Flows the title state: start the fade in animation
		/// </summary>
		public void FadeInInformationUI() {
			// Each call starts a new fade coroutine from alpha zero.
			StartCoroutine( FadeInAnimation(FadeInStartGameUITime) );
        }

		private IEnumerator FadeInAnimation(float duration) {
			// Without a CanvasGroup no fade happens and tap-to-start is not updated here.
			CanvasGroup group = GetComponent<CanvasGroup>();
			if( null != group ) {
				group.alpha = 0.0f;
				// The end time is absolute, and alpha is the elapsed fraction. With a 1 second
				// duration and 0.25 seconds left, alpha is 0.75.
				float animation_time = duration + Time.time;
                ShowTapToStart = m_CanStartTheGame;
				while(Time.time < animation_time) {
					group.alpha = 1.0f-(animation_time-Time.time)/duration;
					yield return new WaitForEndOfFrame();
				}
				// The loop can end just short of the target, so full opacity is set explicitly.
				group.alpha = 1.0f;
			}
		}

		/// <summary>
		/// Callbacks when the Back key on Windows phone or Android is clicked
		/// </summary>
		public override void OnBackKeyClicked ()
		{
			// The back key here offers to quit rather than returning to an earlier page.
			BackKeyHandlerComponent.ShowQuitMessageBox();
		}
    }
}
