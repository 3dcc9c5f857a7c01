namespace GalriVo.Inverse
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using System.Collections;
	
	/// <summary>
	/// Resyncs server time when the app resumes, and shows a relogin message once the daily relogin
	/// time has passed.
	/// </summary>
	public class SyncServerTime : MonoBehaviour 
	{
		#region Members
		private RequestSyncTime m_Requester;
		private bool m_IsRequesting;
		private bool m_IsShowingMessageBox;
		#endregion

		#region properties
		public static SyncServerTime Current;
		#endregion

		#region Mono
		private void Awake()
		{
			Current = this;
		}
		// Use this for initialization
		private void Start()
		{
			m_Requester = new RequestSyncTime();
			m_Requester.OnSuccess += OnSuccess;
			m_Requester.OnTimeOut += OnTimeOut;
			m_Requester.OnFailure += OnFailure;
			m_Requester.OnMaintenance += OnMaintenance;
		}
		
		private void Update()
		{
			// The flag stops the message from reopening every frame. It is never cleared here, and
			// OK reloads the entry scene.
			if (!m_IsShowingMessageBox && ServerTimeSystem.IsDayPassed)
			{
				m_IsShowingMessageBox = true;
				UIUtility.ShowOKPage("id_relogin_title", "id_relogin_content", OnOK, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
			}
		}

		// NOTE - this function will be called when user isn't playing game
		public void OnApplicationPause(bool pauseState)
		{
			// Only sending the http requesting when resume
			if (pauseState == false)
			{
				RequestSyncServerTime();
			}
		}
		#endregion

		#region Method
		public void RequestSyncServerTime()
		{
			// Ignores the call while a request is in flight. The flag clears only in the success,
			// maintenance, timeout or failure callbacks.
			if (!m_IsRequesting && m_Requester != null)
			{
				// Abort all requests
				StopAllCoroutines();
				
				m_IsRequesting = true;
				// Raise the request - through http
				m_Requester.MakeRequest();
				// Waiting for response
				StartCoroutine(WaitForReply());
			}
		}
		
		private IEnumerator WaitForReply()
		{
			if (m_Requester != null)
			{
				// Polls once per frame. Stamina is updated after the wait ends, whatever the final
				// status was.
				while (m_Requester.WaitForReply() == ClientRequester.Status.WaitingForReply)
				{
					yield return null;
				}
				
				// NOTE - server is the boss of time. So, once sync server time. update stamina.
				PlayerSystem.Instance.UpdateCurrentStamina();
			}
		}
		
		private void OnSuccess(ServerRepliedPacketGroup group)
		{
			m_IsRequesting = false;
		}
		
		private void OnMaintenance()
		{
			m_IsRequesting = false;
		}
		
		private void OnTimeOut()
		{
			m_IsRequesting = false;
		}
		
		private void OnFailure(int errorID, string errorMessage)
		{
			m_IsRequesting = false;
		}

		private void OnOK()
		{
			SceneManager.LoadScene("EntryScene");
		}
		#endregion
	}
}
