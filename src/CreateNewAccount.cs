/*
 * Lets a new player enter a name and creates the account. Start looks up the PlayMaker machine on
 * the LoadingFlowControl object and sends an onboarding analytics event if the player has no info
 * yet. CreateAccount picks the name, validates it, creates the account and sends "Create" to that
 * machine. The back key sends "BackKey" to the same machine.
 */
namespace GalriVo.Inverse
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;

	/// <summary>
	/// CreateNewAccount , the first page of In-game page to fill player name
	/// </summary>
	public class CreateNewAccount : UIPage {

		[SerializeField]
		private InputField m_InputFieldText;


		// 用来参照ini_flow_fsm
		private PlayMakerFSM m_FlowControlFSM;

		/// <summary>
		/// start
		/// </summary>
		override protected void Start(){

			// The flow machine is optional: if the object or component is missing,
			// m_FlowControlFSM stays null and the flow events below are not sent.
			GameObject t_LoadingFlowControlObj = GameObject.Find("LoadingFlowControl");
			if( null != t_LoadingFlowControlObj )
			{
				m_FlowControlFSM = t_LoadingFlowControlObj.GetComponent<PlayMakerFSM>();
			}

			if( !LoginManager.Instance.HasPlayerInfo ) {
				AnalyticsManager.SendOnboardingEvent(AnalyticsManager.OnboardingSeenStory);
			}
		}

		/// <summary>
		/// create a player start his journey
		/// </summary>
		public void CreateAccount(){
			if( null != m_InputFieldText ) {
				// An empty or null field falls back to the localized default name before
				// validation.
				string t_PlayerName = !String.IsNullOrEmpty(m_InputFieldText.text) ? m_InputFieldText.text : SSLocalization.Instance.GetString( "id_default_player_name" );
	            if (PlayerSystem.Instance.VerifyPlayerName(t_PlayerName)) {
	                LoginManager.Instance.CreateNewAccount(t_PlayerName);

	                if( null != m_FlowControlFSM )
					{
						m_FlowControlFSM.SendEvent( "Create" );
					}
	            }
	            else
	            {
	                // A rejected name shows an error box and leaves this page in place for another
	                // try.
	                UIUtility.ShowOKPage( 
						"id_error_player_name_ok_title", 
						"id_error_player_name_ok_content", 
						null, 
						MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR );
	            }
			}
		}

		/// <summary>
		/// Callbacks when the Back key on Windows phone or Android is clicked
		/// </summary>
		public override void OnBackKeyClicked ()
		{
			base.OnBackKeyClicked ();

			if( null != m_FlowControlFSM )
			{
				m_FlowControlFSM.SendEvent( "BackKey" );
			}
		}

		private System.Collections.IEnumerator SetFocus() {
			while (EventSystem.current == null || !EventSystem.current.enabled) {
				yield return null;
			}

			if (m_InputFieldText != null) {
				m_InputFieldText.Select();
				m_InputFieldText.ActivateInputField();
			}
		}
	}
}
