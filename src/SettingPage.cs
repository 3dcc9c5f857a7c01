/*
 * Settings page that shows the player's name and ID and offers renaming, music and sound-effect
 * toggles, and language and performance choices. The audio toggles take effect at once through
 * AudioManager. Language and performance picks are only held in m_LocalLanguageValue and
 * m_PerformanceValue until the back button is pressed. Back then compares them with the active
 * language and the stored PerformanceType preference, and asks before leaving if either differs.
 * Renaming runs through a yes/no dialog whose created callback captures the name-entry view that
 * the yes handler later reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GalriVo;
using GalriVo.Network;
using ServerSchema;

namespace GalriVo.Inverse
{
	public class SettingPage : UIPage
	{
		#region Serizable fields
		[SerializeField]
		public Text						m_PlayerNameText;
		[SerializeField]
		public Text						m_PlayerIDText;
		/// <summary>
		/// Not serialized; it is set in OnChangeNameMessageBoxCreatedCallback and stays null if the
		/// dialog content lacks the component, in which case OnNameChangeYes shows the error page.
		/// </summary>
		private PlayerChangeNameContentView m_PlayerChangeNameContentView;

		[SerializeField]
		private	FunctionBar				m_FunctionBarTemplate;
		[SerializeField]
		private Animator					m_PageInAnimator;

		[SerializeField]
		private Toggle					m_MusicSwitch;
		[SerializeField]
		private Text					m_MusicSwitchText;
		[SerializeField]
		private Image					m_MusicIcon;

		[SerializeField]
		private Toggle					m_SfxSwitch;
		[SerializeField]
		private Text					m_SfxSwitchText;
		[SerializeField]
		private Image					m_SfxIcon;

		[SerializeField]
		private GameObject				m_LanguageSelectionMark;
		[SerializeField]
		private Transform				m_EnglishFrame;
		[SerializeField]
		private Transform				m_ChineseFrame;
		[SerializeField]
		private Transform				m_JapaneseFrame;

		[SerializeField]
		private GameObject				m_PerformanceSelectionMark;
		[SerializeField]
		private Transform				m_LowFrame;
		[SerializeField]
		private Transform				m_MidFrame;
		[SerializeField]
		private Transform				m_HighFrame;

		#endregion

		#region Prviate fields
		/// <summary>
		/// The clone made from m_FunctionBarTemplate in SetFunctionBar, parented under this page.
		/// </summary>
		private FunctionBar				m_FunctionBarController;

		/// <summary>
		/// Pending language code; SetupLocalLanguage overwrites it only for "en-us", "zh-tw" or
		/// "ja-jp", so any other active language leaves it at its prior value.
		/// </summary>
		private string					m_LocalLanguageValue = "en-us";

		/// <summary>
		/// Pending performance level that SetupPerformance maps as 1 low, 2 mid and 3 high; it is
		/// written to PlayerPrefs only from the back-button dialog.
		/// </summary>
		private int						m_PerformanceValue;
		#endregion

		#region UIPage methods
		public override void InitPageContent(ArrayList pageContent)
		{
			base.InitPageContent(pageContent);

			if(m_PageInAnimator != null)
				m_PageInAnimator.Play("StaDiffReadyInfoAniTop");

			if (m_PlayerNameText != null)
				m_PlayerNameText.text = PlayerSystem.Instance.PlayerInfo.Name;
			if (m_PlayerIDText != null)
				m_PlayerIDText.text = string.Format("ID: {0}", PlayerSystem.Instance.PlayerInfo.PlayerID);

			SetupMusicSwitch();

			SetupSfxSwitch();

			SetupLocalLanguage(SSLocalization.Instance.CurrentLanguage);

			// Has to run before SetupPerformance, which places the selection mark from
			// m_PerformanceValue.
			GetPerformanceFromPlayerPrefs();

			SetupPerformance();

			SetFunctionBar();
		}

		#endregion
		#region Ptrivate Method
		#region NameChange
		public void OnNameChangeButtonClick()
		{
			// The no-callback is null, so declining simply closes the dialog; the created callback
			// captures the name-entry view before the user can confirm.
			UIUtility.ShowYesNoPage("id_change_playername_title", 
				string.Empty, 
				"PlayerChaNameContent", 
				MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, 
				OnNameChangeYes, 
				null, 
				OnChangeNameMessageBoxCreatedCallback);
		}

		/// <summary>
		/// Confirm handler: validates the typed name, then sends a change-name request with its own
		/// retry rules and handlers.
		/// </summary>
		protected void OnNameChangeYes()
		{
			if(m_PlayerChangeNameContentView != null && PlayerSystem.Instance.VerifyPlayerName(m_PlayerChangeNameContentView.NewName))
			{
				string newName = m_PlayerChangeNameContentView.NewName;
				// The name is copied into newName so the success handler applies the name that was
				// sent, even if the view changes later.
				ServerConnection  conn = ServerConnection.CreateServerConnectionUI (new RequestChangeName(m_PlayerChangeNameContentView.NewName), null, true);
				if(conn!=null)
				{
					int retryCount = 0;
					conn.SetForceReloginWhenRetryFailed (false);
					// Connection failures are retried only when the error ID is zero or negative.
					conn.CanConnectionFailedRetryHandler = (errorID) => {
						if(errorID <= 0)
							return true;
						return false;
					};
					// The counter is captured per request and incremented before the check, giving
					// true on the first two time-outs and false on the third, so at most two
					// retries.
					conn.CanTimeOutRetryHandler = () => {
						retryCount++;
						if(retryCount < 3)
							return true;
						else
							return false;
					};
					// Failure clears pending page tasks and marks the end process as done and
					// failed.
					conn.ConnectionFailedHandler = (int erroID, string erroMessage) =>
					{
						if(PageSystem != null)
							PageSystem.ClearNotProcessingTasks();
						EndProcessResult = false;
						EndProcessDone = true;
					};
					// Scans every reply packet and, for each one with the matching packet ID,
					// updates both the label and the cached PlayerInfo name.
					conn.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
					{
						if(packetGroup != null && packetGroup.ReplyPacketSchema != null)
						{
							int cnt = packetGroup.ReplyPacketSchema.ServerPackets.Count;
							for(int i = 0; i < cnt; ++i)
							{
								if(packetGroup.ReplyPacketSchema.ServerPackets[i].PacketID == 268435718u)
								{
									m_PlayerNameText.text = newName;
									if(PlayerSystem.Instance.PlayerInfo != null)
									{
										PlayerSystem.Instance.PlayerInfo.Name = newName;
									}
								}
							}
						}
					};
				}
				else
				{
					UnityEngine.Debug.LogError("RequestChangeName error");
				}
			}
			else
			{
				// Reached when the view was not captured or the name fails VerifyPlayerName; no
				// request is sent.
				UIUtility.ShowOKPage("id_error_player_name_ok_title", 
					"id_error_player_name_ok_content", 
					null, 
					MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
			}
		}

		/// <summary>
		/// Sets the simple frame, grabs PlayerChangeNameContentView from the dialog content and
		/// gives the buttons localized confirm and cancel texts.
		/// </summary>
		private void OnChangeNameMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
		{
			if(messageBoxComponent != null)
			{
				messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_SIMPLE);
				GameObject contentGameObject = messageBoxComponent.GetContentGameObject();
				if(contentGameObject != null)
				{
					m_PlayerChangeNameContentView = contentGameObject.GetComponent<PlayerChangeNameContentView>();
				}

				messageBoxComponent.SetYesButtonText(SSLocalization.Instance.GetString("id_confirm"));
				messageBoxComponent.SetNoButtonText(SSLocalization.Instance.GetString("id_cancel"));
			}
		}

		#endregion
		#region MessageBox
		/// <summary>
		/// Any pending difference in language or performance prompts the change dialog; otherwise
		/// the out-animation plays and the page pops after the default delay, which gives the
		/// animation time to run.
		/// </summary>
		private void OnBackButtonClick()
		{
			if(SSLocalization.Instance.CurrentLanguage != m_LocalLanguageValue 
				|| PlayerPrefs.GetInt("PerformanceType") != m_PerformanceValue)
			{
				UIUtility.ShowYesNoPage("id_change_setting_title", 
					"id_change_language_conten", 
					string.Empty, 
					MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, 
					OnChangeYes, 
					OnChangeNo, 
					OnSellMessageBoxCreatedCallback);
			}
			else
			{
				if(m_PageInAnimator != null)
					m_PageInAnimator.Play("StaDiffReadyInfoAniDown");

				StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
			}
		}

		/// <summary>
		/// Saves the performance level before switching language and reloading EntryScene, with the
		/// main menu set to open on its main start page.
		/// </summary>
		public void OnChangeYes()
		{
			PlayerPrefs.SetInt("PerformanceType", m_PerformanceValue);
			PlayerPrefs.Save();

			SSLocalization.Instance.CurrentLanguage = m_LocalLanguageValue;

			SceneRelayStation.Instance.MainMenuObject.StartPageObject = SceneRelayStation.MainMenu.StartPage.START_PAGE_MAIN;
			UnityEngine.SceneManagement.SceneManager.LoadScene("EntryScene");
		}

		/// <summary>
		/// Declining still saves and applies both pending values; the only difference from
		/// OnChangeYes is that it pops this page instead of reloading the scene.
		/// </summary>
		public void OnChangeNo()
		{
			PlayerPrefs.SetInt("PerformanceType", m_PerformanceValue);
			PlayerPrefs.Save();

			SSLocalization.Instance.CurrentLanguage = m_LocalLanguageValue;

			if(m_PageInAnimator != null)
				m_PageInAnimator.Play("StaDiffReadyInfoAniDown");

			StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
		}

		private void OnSellMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
		{
			if(messageBoxComponent != null)
			{
				messageBoxComponent.SetYesButtonText("id_ok");
				messageBoxComponent.SetNoButtonText("id_later");
			}
		}
		#endregion
		#region Etc
		/// <summary>
		/// Waits the given seconds, then calls the parameterless PopLastPage overload to remove the
		/// page.
		/// </summary>
		IEnumerator PopLastPage (float waitSecond)
		{
			yield return new WaitForSeconds (waitSecond);
			
			PopLastPage ();
		}
		#endregion
		#region Music/SFX
		private void SetupMusicSwitch()
		{
			if(m_MusicSwitch != null)
			{
				// The listener is added before isOn is set, so if the toggle's state changes here
				// OnMusicButtonClicked runs and re-applies the same audio state.
				m_MusicSwitch.onValueChanged.AddListener(OnMusicButtonClicked);
				m_MusicSwitch.isOn = AudioManager.Instance.MusicVolume > 0f;
				UpdateMusicUI();
			}
		}

		private void SetupSfxSwitch()
		{
			if(m_SfxSwitch != null)
			{
				// Same order as the music switch: the listener may fire while the initial state is
				// set.
				m_SfxSwitch.onValueChanged.AddListener(OnSfxButtonClicked);
				m_SfxSwitch.isOn = AudioManager.Instance.SfxVolume > 0f;
				UpdateSfxUI();
			}
		}
		#endregion

		#region Local Language
		/// <summary>
		/// Moves the shared mark under the matching frame with worldPositionStays false, so it
		/// takes the frame's local layout; an unlisted code changes neither the mark nor the
		/// pending value.
		/// </summary>
		private void SetupLocalLanguage(string currentLanguage)
		{
			switch(currentLanguage)
			{
			case "en-us":
				if(m_LanguageSelectionMark != null)
				{
					m_LanguageSelectionMark.transform.SetParent(m_EnglishFrame, false);
				}
				m_LocalLanguageValue = "en-us";
				break;
			case "zh-tw":
				if(m_LanguageSelectionMark != null)
				{
					m_LanguageSelectionMark.transform.SetParent(m_ChineseFrame, false);
				}
				m_LocalLanguageValue = "zh-tw";
				break;
			case "ja-jp":
				if(m_LanguageSelectionMark != null)
				{
					m_LanguageSelectionMark.transform.SetParent(m_JapaneseFrame, false);
				}
				m_LocalLanguageValue = "ja-jp";
				break;
			}
		}
		#endregion

		#region Performance
		private void GetPerformanceFromPlayerPrefs()
		{
			// Without a stored value the pending level falls back to 2.
			if(PlayerPrefs.HasKey("PerformanceType"))
			{
				m_PerformanceValue = PlayerPrefs.GetInt("PerformanceType");
			}
			else
			{
				m_PerformanceValue = 2;
			}
		}

		private void SetupPerformance()
		{
			// Values other than 1 to 3 leave the mark where it was.
			switch(m_PerformanceValue)
			{
			case 1:
				m_PerformanceSelectionMark.transform.SetParent(m_LowFrame, false);
				break;
			case 2:
				m_PerformanceSelectionMark.transform.SetParent(m_MidFrame, false);
				break;
			case 3:
				m_PerformanceSelectionMark.transform.SetParent(m_HighFrame, false);
				break;
			}
		}
		#endregion

		#region Interface Method
		/// <summary>
		/// The bool argument is ignored; the audio state is read back from the toggle itself.
		/// </summary>
		public void OnMusicButtonClicked(bool isClicked)
		{
			if(m_MusicSwitch != null)
			{
				AudioManager.Instance.SetMusicActive(m_MusicSwitch.isOn);
				UpdateMusicUI();
			}
		}

		public void OnSfxButtonClicked(bool isClicked)
		{
			if(m_SfxSwitch != null)
			{
				AudioManager.Instance.SetSfxActive(m_SfxSwitch.isOn);
				UpdateSfxUI();
			}
		}

		/// <summary>
		/// Only the pending value and the mark change here; the language itself is applied from the
		/// back-button dialog.
		/// </summary>
		public void OnLocalLanguageChange(string language)
		{
			if(language != m_LocalLanguageValue)
			{
				m_LocalLanguageValue = language;
				SetupLocalLanguage(m_LocalLanguageValue);
			}
		}

		/// <summary>
		/// Like the language choice, this stays pending until the back-button dialog saves it.
		/// </summary>
		public void OnPerformanceChange(int value)
		{
			if(value != m_PerformanceValue)
			{
				m_PerformanceValue = value;
				SetupPerformance();
			}
		}

		/// <summary>
		/// Label text and icon both follow the toggle's current state, picking the on or off
		/// localized string and sprite.
		/// </summary>
		protected void UpdateMusicUI()
		{
			if(m_MusicSwitchText != null)
			{
				m_MusicSwitchText.text = m_MusicSwitch.isOn ? SSLocalization.Instance.GetString("id_settingpage_musicon_text") : SSLocalization.Instance.GetString("id_settingpage_musicoff_text");
			}

			if(m_MusicIcon != null)
			{
				m_MusicIcon.sprite = m_MusicSwitch.isOn ? SpriteManager.Instance.GetSprite(SpriteManager.MusicOnSprite) : SpriteManager.Instance.GetSprite(SpriteManager.MusicOffSprite);
			}
		}

		protected void UpdateSfxUI()
		{
			if(m_SfxSwitchText != null)
			{
				m_SfxSwitchText.text = m_SfxSwitch.isOn ? SSLocalization.Instance.GetString("id_settingpage_sfxon_text") : SSLocalization.Instance.GetString("id_settingpage_sfxoff_text");
			}

			if(m_SfxIcon != null)
			{
				m_SfxIcon.sprite = m_SfxSwitch.isOn ? SpriteManager.Instance.GetSprite(SpriteManager.SfxOnSprite) : SpriteManager.Instance.GetSprite(SpriteManager.SfxOffSprite);
			}
		}
		#endregion
		#region FunctionBar
		private void SetFunctionBar()
		{
			// A new function bar is cloned on each init and parented with worldPositionStays
			// false, then scale is reset so it matches the page.
			m_FunctionBarController = Instantiate(m_FunctionBarTemplate) as FunctionBar;

			if(m_FunctionBarController != null)
			{
				m_FunctionBarController.transform.SetParent(this.transform, false);
				m_FunctionBarController.transform.localScale = Vector3.one;

				m_FunctionBarController.SetOneButtonLayout();

				//Back
				m_FunctionBarController.SetButtonByIndex(0, 
					"id_functionbar_back", 
					SpriteManager.FunctionBarBackSprite, 
					SpriteManager.FunctionBarBackGraySprite, 
					OnBackButtonClick);
			}
		}
		#endregion
		#endregion
	}
}
