/*
 * Fetches one patch resource and saves it locally. Go first skips the download when a local copy
 * at the document path or the system path already matches the expected MD5. Otherwise it sends a
 * request with a 30-second timeout and no retries, and Done verifies the size and MD5 before
 * saving. The manager polls IsDone and the failure flags to decide the outcome.
 */
using UnityEngine;
using System.IO;

namespace GalriVo.Inverse
{
	public class ContentResDownloader
	{		
		protected PatchInfo.PatchResource	m_Resource;		
		protected SimpleWWW	www;
		
		protected bool		m_IsFailSave;
		protected bool		m_IsFailVerify;
		protected bool		m_IsDone;
		
		public ContentResDownloader( PatchInfo.PatchResource resource )
		{
			m_Resource	= resource;
		}
		
		public void Go()
		{
			// The flags are reset here rather than in the constructor, so they describe the latest
			// Go.
			m_IsFailSave	= false;
			m_IsFailVerify	= false;
			m_IsDone		= false;

			string		documentPath		= ContentHelper.GetDocumentPath(m_Resource.contentID, m_Resource.contentType, m_Resource.resourceName );

			// A match ends the job with both failure flags false, so the manager counts it as a
			// success.
			if( ContentHelper.GetMD5( documentPath ) == m_Resource.md5 ){
				m_IsDone	= true;
				return;
			}
			string		systemPath			= ContentHelper.GetSystemPath(m_Resource.contentID, m_Resource.contentType, m_Resource.resourceName );
			if( ContentHelper.GetMD5( systemPath ) == m_Resource.md5 ){
				m_IsDone	= true;
				return;
			}

			PatchContent		patchContent	= ContentManager.Instance.GetPatchContent( m_Resource.contentID, m_Resource.contentType );
			// Version 0 is sent when the content manager has no patch content for this id and
			// type.
			int	patchContentVersion	= 0;
			if( patchContent != null ){
				patchContentVersion		= patchContent.version;
			}
			
			string		url	= string.Format("{0}Request.php?id={1}&type={2}&version={3}&file={4}&loc={5}", ContentManager.SERVER_HOST, m_Resource.contentID, m_Resource.contentType, patchContentVersion, m_Resource.resourceName, ContentHelper.GetLocaleID());
			
			www	= SimpleWWW.Create(url);
            www.notifyComplete	+= Done;
            www.timeout			= 30.0f;
            www.retryCount		= 0;
			www.allowEmpty		= true;
			www.Go();
		}
		
		/// <summary>
		/// Completion callback of the request. IsDone stays false until it runs, so the job stays
		/// in the manager's running list in the meantime.
		/// </summary>
		public void Done(WWW www)
		{
			if(www != null)
			{
				// The bytes must match both the expected size and the MD5. A verified payload can
				// still fail to save, and that sets only the save flag.
				if( ContentHelper.Verify( www.bytes, m_Resource.size, m_Resource.md5 ) ){
					m_IsFailSave	= !ContentHelper.SaveContentRes( m_Resource.contentID, m_Resource.contentType, m_Resource.resourceName, www.bytes, string.Empty );
				}
				else{
					Debug.Log( string.Format( "Verify Fail : {0}", www.url ) );
					m_IsFailVerify	= true;
				}
			}
			else {
				m_IsFailVerify 	= true;
			}
			// A failed verify or a null response ends the job with IsFailVerify set, so the
			// caller can see the failure once IsDone is true.
			m_IsDone	= true;
		}
		
		public bool IsDone()
		{
			return m_IsDone;
		}
		public bool IsFailSave()
		{
			return m_IsFailSave;
		}
		public bool IsFailVerify()
		{
			return m_IsFailVerify;
		}
		public int GetContentID()
		{
			return m_Resource.contentID;
		}
		public int GetContentType()
		{
			return m_Resource.contentType;
		}
		public string GetResourceName()
		{
			return m_Resource.resourceName;
		}
	}
}
