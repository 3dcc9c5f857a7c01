/*
 * Downloads missing content resources in runs. Add records each resource once per key, with the
 * size and MD5 taken from the content manager's patch data. Go turns the recorded list into queued
 * downloaders. Update, called each frame, starts up to QUEUE_LIMIT of them, collects finished ones
 * and reports progress. When nothing remains it clears all state, reports whether any download
 * failed and drops its subscribers.
 */
using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;
using SerializableDynamicObject;

namespace GalriVo.Inverse
{
	public class ContentResDownloadManager : MonoBehaviour
	{
		public delegate void		handleComplete(bool hasError);
		public delegate void		handleProgress(int loaded, int total);

		private static ContentResDownloadManager	m_Instance;

		/// <summary>
		/// Maximum number of downloaders running at once; the rest stay in the wait queue.
		/// </summary>
		public static readonly int	QUEUE_LIMIT		= 30;
		
		/// <summary>
		/// The map rejects duplicate keys, while the list keeps insertion order for queuing and for
		/// the progress total.
		/// </summary>
		protected Dictionary<string, PatchInfo.PatchResource>	m_PatchResourceMap;
		protected List<PatchInfo.PatchResource>					m_PatchResourceList;
		
		protected Queue<ContentResDownloader>		m_WaitDownloadQueue;
		protected List<ContentResDownloader>		m_ExecDownloadList;
		
		protected bool		m_Running;
		protected bool		m_HasError;
		
		public ContentResDownloadManager()
		{
			m_Running				= false;
			
			m_PatchResourceMap		= new Dictionary<string, PatchInfo.PatchResource>();
			m_PatchResourceList		= new List<PatchInfo.PatchResource>();
			
			m_WaitDownloadQueue		= new Queue<ContentResDownloader>();
			m_ExecDownloadList		= new List<ContentResDownloader>();
		}
		
		public event handleComplete		notifyComplete;
		public event handleProgress		notifyProgress;
		
		/// <summary>
		/// Reuses an instance found in the scene if there is one; otherwise it creates a host
		/// object that is kept across scene loads.
		/// </summary>
		public static ContentResDownloadManager Instance
		{
			get {
				if( null == m_Instance ){
					m_Instance = (ContentResDownloadManager)GameObject.FindObjectOfType(typeof(ContentResDownloadManager));
				}
				if( null == m_Instance ){
					var obj	= new GameObject( "ContentResDownloadManager" );
					m_Instance		= obj.AddComponent<ContentResDownloadManager>();
					
					DontDestroyOnLoad(m_Instance);
				}
				return m_Instance;
			}
		}
		
		public void Clear()
		{
			m_PatchResourceMap.Clear();
			m_PatchResourceList.Clear();
			
			m_WaitDownloadQueue.Clear();
			m_ExecDownloadList.Clear();		
		}


		public void Add( int contentID, int contentType, string resourceName )
		{
			string resourceKey	= ContentHelper.GetResourceKey(contentID, contentType, resourceName);
			// Resources already recorded are skipped, and resources that have no patch entry in
			// the content manager are ignored without notice.
			if( m_PatchResourceMap.ContainsKey(resourceKey) ){
				return;
			}
			PatchContent.PatchContentResource resource	= ContentManager.Instance.GetPatchResource( contentID, contentType, resourceName );
			if( resource == null ){
				return;
			}
			PatchInfo.PatchResource patchResource	= new PatchInfo.PatchResource();
			patchResource.contentID		= contentID;
			patchResource.contentType	= contentType;
			patchResource.resourceName	= resourceName;
			patchResource.size			= resource.size;
			patchResource.md5			= resource.md5;
			
			Add(patchResource);
		}
		
		public void Add( PatchInfo.PatchResource patchResource )
		{
			string resourceKey	= ContentHelper.GetResourceKey(patchResource.contentID, patchResource.contentType, patchResource.resourceName);
			if( !m_PatchResourceMap.ContainsKey(resourceKey) ){
				m_PatchResourceMap[resourceKey]	= patchResource;
				m_PatchResourceList.Add(patchResource);
			}
		}
		
		public bool HasPatchFiles()
		{
			if( m_PatchResourceList.Count > 0 ){
				return true;
			}
			return false;
		}
		
		public void Go()
		{
			// Go only queues; no download starts until the next Update moves downloaders into the
			// running list.
			m_HasError	= false;
			m_Running	= true;
			foreach( PatchInfo.PatchResource patchResource in m_PatchResourceList ){
				ContentResDownloader	downloader	= new ContentResDownloader(patchResource);
				m_WaitDownloadQueue.Enqueue(downloader);
			}
			// Reports zero finished out of the full total, since every downloader is still
			// waiting.
			NotifyProgress();
		}
		
		public void Update()
		{
			// Stays idle until Go sets the flag, so Update does nothing between runs.
			if( !m_Running ){
				return;
			}
			
			bool	hasDone	= false;
			// The index advances only when nothing is removed, so removing item i does not skip
			// the next downloader.
			for( int i=0; i<m_ExecDownloadList.Count; )
			{
				if( m_ExecDownloadList[i].IsDone() ){
					hasDone	= true;
					// A save or verify failure marks the whole run as failed, but the resource stays
					// listed as needing a patch; only saved files are removed from that list.
					if( m_ExecDownloadList[i].IsFailSave() || m_ExecDownloadList[i].IsFailVerify() ){
						m_HasError	= true;
					}
					else{
						ContentManager.Instance.RemoveNeedPatchResource( m_ExecDownloadList[i].GetContentID(), m_ExecDownloadList[i].GetContentType(), m_ExecDownloadList[i].GetResourceName() );
					}
					m_ExecDownloadList.RemoveAt(i);
				}
				else{
					i++;
				}
			}
			if( hasDone ){
				NotifyProgress();
			}
			// Fills free slots in queue order; with 35 queued and 5 running, 25 start this frame.
			while( true ){
				if( m_WaitDownloadQueue.Count == 0 ){
					break;
				}				
				if( m_ExecDownloadList.Count >= QUEUE_LIMIT  ){
					break;
				}

				ContentResDownloader	downloader	= m_WaitDownloadQueue.Dequeue();
				downloader.Go();
				m_ExecDownloadList.Add( downloader );
			}
			// Clear runs before NotifyComplete, so a completion handler sees HasPatchFiles return
			// false. Subscribers are removed after the call, so each run needs new subscriptions.
			if( m_WaitDownloadQueue.Count == 0 && m_ExecDownloadList.Count == 0 ){	
				Clear();
				NotifyComplete();
				notifyProgress		= null;
				notifyComplete		= null;
				m_Running	= false;

			}
		}
		
		protected void NotifyProgress()
		{
			// The variable holds unfinished work; with 10 resources, 3 waiting and 2 running, the
			// handler receives 5 of 10.
			int	loaded	= m_WaitDownloadQueue.Count + m_ExecDownloadList.Count;
			int total	= m_PatchResourceList.Count;
			int	finish	= total - loaded;
			if( notifyProgress != null ){
				notifyProgress( finish, total );
			}
		}
		
		protected void NotifyComplete()
		{
			if( notifyComplete != null ){
				notifyComplete( m_HasError );
			}
		}

		
		
	}


	
}
