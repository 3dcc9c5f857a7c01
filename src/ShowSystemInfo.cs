/*
 * Fills an info panel once at Start. It shows the build version and, if player info exists, the
 * player's ID; the content version, build mode and server fields are cleared.
 */
namespace GalriVo.Inverse
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 显示方格子显示:版本，内容版本，build模式，服务器地址等
	/// </summary>
	public class ShowSystemInfo : MonoBehaviour {

		[SerializeField]
		protected Text m_Version;
		
		[SerializeField]
		protected Text m_ContentVersion;

		[SerializeField]
		protected Text m_PlayerID;

		[SerializeField]
		protected Text m_BuildMode;
		
		[SerializeField]
		protected Text m_ServerIP;

		private void Start()
		{
			if(null != m_Version)
			{
				m_Version.text = String.Format("build: {0}", CurrentBundleVersion.Version);
			}
			
			if(null != m_ContentVersion)
			{
				m_ContentVersion.text = String.Empty;
			}

			if( null != m_BuildMode )
			{
				m_BuildMode.text = String.Empty;
			}

			if( null != m_ServerIP )
			{
				m_ServerIP.text = String.Empty;
			}

			// Without player info the ID field is blanked rather than keeping its prefab text.
			if( null != m_PlayerID && null != PlayerSystem.Instance.PlayerInfo ) {
				m_PlayerID.text = String.Format("ID: {0}", PlayerSystem.Instance.PlayerInfo.PlayerID );			
			}
			else if( null != m_PlayerID ) {
				m_PlayerID.text = String.Empty;
			}
		}
	}
}
