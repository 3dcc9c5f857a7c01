/*
 * Drives a settings screen where a server type and a patch type are picked from toggle groups
 * before the game starts. Start restores the saved selection key from PlayerPrefs and wires each
 * toggle to a handler. It turns on the toggles whose list index matches the current config and
 * enables the start button only for a usable selection. Changing server type re-enables only the
 * patch toggles the config reports for that server, with Release preselected. OnStartClicked
 * writes the chosen indices back to ServerIPConfig, copies the resulting addresses into the client
 * and saves the key. It then applies the reset, clear and skip-tutorial toggles and hands control
 * to the flow machine.
 */
namespace GalriVo.Inverse
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Entry scene settings.
	/// </summary>
	public class EntrySceneSettings : MonoBehaviour
	{
		public static readonly string SELECTED_OPTION = "SelectedOption";

		// 各个选项卡
		public List<Toggle> ServerTypeList;
		public List<Toggle> PatchTypeList;
		public Toggle ResetAccount;
		public Toggle SkipTutorial;
		public Toggle ClearContentData;
		public PlayMakerFSM FlowFSM;
		public Button StartButton;

		private void Start() {

			bool t_HasSelected = true;
			if( PlayerPrefs.HasKey (EntrySceneSettings.SELECTED_OPTION) ) {
				ServerIPConfig.CurrentKey = PlayerPrefs.GetString( EntrySceneSettings.SELECTED_OPTION );
			}

			bool isReady = false;
			// server type
			if( null != ServerTypeList ) {
				Toggle t_OnToggle = null;
				for( int i = 0; i < ServerTypeList.Count; i++ )
				{
					Toggle t_Toggle = ServerTypeList[i];
					t_Toggle.onValueChanged.AddListener( ServerTypeHandler );

					// A toggle's position in the list is used as the enum value, so index 2 means
					// ServerType value 2, and the list order must follow the enum order.
					if( i == (int)ServerIPConfig.Instance.CurrentServerType )
					{
						t_OnToggle = t_Toggle;
					}
				}

				if( null != t_OnToggle )
				{
					t_OnToggle.isOn = true;
					// Patch toggles are configured for this server before the patch loop below,
					// which checks their interactable state.
					UpdatePatchVersionToggle( ServerIPConfig.Instance.CurrentServerType );
					isReady = true;
				}
			}

			// patch version
			if( null != PatchTypeList ) {
				Toggle t_OnToggle = null;
				for( int i = 0; i < PatchTypeList.Count; i++ )
				{
					Toggle t_Toggle = PatchTypeList[i];
					t_Toggle.onValueChanged.AddListener( PatchTypeHandler );

					if( i == (int)ServerIPConfig.Instance.CurrentPatchType )
					{
						t_OnToggle = t_Toggle;
					}
				}

				if( null != t_OnToggle && t_OnToggle.interactable ) {
					t_OnToggle.isOn = true;
					isReady &= t_HasSelected;
				}
			}

			// start button
			StartButton.interactable = isReady;
		}

		private void ServerTypeHandler( bool isOn )
		{
			if( null != ServerTypeList ) {
				// update patch version button status
				int t_OnIndex = ServerTypeList.FindIndex( (toggle) => { return toggle.isOn; } );
				if( t_OnIndex >= 0 ) {
					UpdatePatchVersionToggle( (ServerIPConfig.ServerType)t_OnIndex );
				}
				else {
					// With no server selected, every patch toggle is switched off and locked.
					ResetPatchVersionToggle();
				}
			}
		}

		private void PatchTypeHandler( bool isOn ) {
			if( null != StartButton ) {
				// Start is allowed only while some patch toggle is both on and interactable.
				StartButton.interactable = null != PatchTypeList.Find ( ( each ) => { return each.interactable && each.isOn; } );
			}
		}

		private void UpdatePatchVersionToggle( ServerIPConfig.ServerType serverType )
		{
			System.Collections.IEnumerator t_PacthType = System.Enum.GetValues( typeof( ServerIPConfig.PatchType ) ).GetEnumerator();
			while( t_PacthType.MoveNext() ) {
				ServerIPConfig.PatchType patchType = (ServerIPConfig.PatchType)t_PacthType.Current;
				// Patch types the config does not pair with this server are disabled and
				// unchecked. Available ones are checked only if they are Release, so a server
				// offering Release and one other type ends with just Release on.
				SetupPatchVersionStatus(patchType, ServerIPConfig.Instance.Contains( serverType, patchType ), patchType == ServerIPConfig.PatchType.Release );
			}

			StartButton.interactable = null != PatchTypeList.Find( ( each ) => { return each.interactable && each.isOn; } );
		}

		private void ResetPatchVersionToggle() {
			foreach( Toggle patchToggle in PatchTypeList ) {
				patchToggle.isOn = false;
				patchToggle.interactable = false;
			}
		}

		private void SetupPatchVersionStatus( ServerIPConfig.PatchType type, bool enabled, bool selected )
		{
			// Enum values past the end of the list are ignored, so the list may hold fewer toggles
			// than the enum has values.
			if( null != PatchTypeList && (int)type < PatchTypeList.Count ) {
				Toggle t_Toggle = PatchTypeList[(int)type];
				if( t_Toggle != null ) {
					t_Toggle.interactable = enabled;
					t_Toggle.isOn = enabled == false ? false : selected;
				}
			}
		}

		private bool IsValidSettings()
		{
			if( null != PatchTypeList ) {
				// Valid means at least one patch toggle can still be used; whether one is on is
				// not checked here.
				var on_toggle = PatchTypeList.Find( ( each ) => { return each.IsInteractable (); } );
				return ( null != on_toggle );
			}

			return false;
		}

		public void OnStartClicked()
		{
			if( IsValidSettings() && null != ServerTypeList ) {

				// The index of the toggle that is on is cast straight to the enum, the same index
				// mapping Start uses.
				ServerIPConfig.Instance.CurrentServerType = (ServerIPConfig.ServerType)ServerTypeList.FindIndex( ( each ) => { return each.isOn; } );

				ServerIPConfig.Instance.CurrentPatchType = (ServerIPConfig.PatchType)PatchTypeList.FindIndex( ( each ) => { return each.isOn; } );
				SetupGameIPs();
				// Saved so that the next Start can restore ServerIPConfig.CurrentKey.
				PlayerPrefs.SetString( EntrySceneSettings.SELECTED_OPTION, ServerIPConfig.CurrentKey );
				GameDataParser.Instance.LoadPlayerPreferanceByServerType();

				if( null != ResetAccount && ResetAccount.isOn ) {
					GameDataParser.Instance.DeleteData();
				}

				if( ClearContentData != null && ClearContentData.isOn ) {
					ContentHelper.ClearPatchContent();
				}

				if( null != FlowFSM ) {
					if( null != SkipTutorial && SkipTutorial.isOn ) {
						TutorialLauncher.IsSkipTutorial = true;
						HutongGames.PlayMaker.FsmBool t_SkipTutorialVar = FlowFSM.FsmVariables.GetFsmBool("SkipTutorial");
						if( null != t_SkipTutorialVar ) {
							t_SkipTutorialVar.Value = true;
						}
					}
					FlowFSM.SendEvent("Yes");
				}

				// If no saved data loads for the chosen server, player data is reset.
				if( !GameDataParser.Instance.LoadFromPlayerPrefs() ) {
					PlayerSystem.Instance.ResetData();
				}

				// The settings object hides itself once control has been handed on.
				gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// Copies the current server's names and addresses into the static fields that the request
		/// and content code read, so CurrentServerType must be set before calling it.
		/// </summary>
		public static void SetupGameIPs()
		{
			Announcement.SetupServer(ServerIPConfig.Instance.CurrentServerType);
			
			ClientRequester.SERVICE_SERVER_NAME = ServerIPConfig.GameServerName;
			ClientRequester.SERVICE_SERVER_IP = ServerIPConfig.GameServerIP;
			ClientRequester.SERVICE_LOGIN_IP = ServerIPConfig.GameServerIP;

			ContentManager.SERVER_HOST = ServerIPConfig.EditorServerIP;
			ContentManager.PATCH_VERSION = ServerIPConfig.PatchVersion;
		}
	}
}
