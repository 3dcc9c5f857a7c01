/*
 * Loads content resources on demand, caches them by key and runs at most QUEUE_LIMIT loaders at a
 * time. Load resolves a key and answers at once from the cache, or with null when the content
 * manager has no patch entry. Otherwise it attaches the handler to a matching pending loader or
 * queues a new loader at the front, so the latest request runs first. Update, called each frame,
 * collects finished loaders, caches and registers their data, calls their handlers, starts waiting
 * loaders, and reports progress and completion. Release drops cached entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

using SimpleJSON;
using SerializableDynamicObject;

using System.Text.RegularExpressions;
using GalriVo.PublishingConfiguration;

namespace GalriVo.Inverse
{

	public class ContentResLoadManager : MonoBehaviour
	{
		public delegate void		handleComplete(bool hasError);
		public delegate void		handleProgress(int loaded, int total);

		private static ContentResLoadManager	m_Instance;

		/// <summary>
		/// At most five loaders run at once; the rest wait in the linked list.
		/// </summary>
		public static readonly int	QUEUE_LIMIT		= 5;
		
		/// <summary>
		/// A linked list, so a pending loader can be moved to the front when it is requested again.
		/// </summary>
		protected LinkedList<ContentResLoader>	m_WaitLoadList				= new LinkedList<ContentResLoader>();
		protected List<ContentResLoader>	m_ExecLoadList			= new List<ContentResLoader>();
		/// <summary>
		/// Finished resources keyed by resource key; entries stay until Release removes them.
		/// </summary>
		protected Dictionary<string, ContentResource>		m_ContentResourceMap	= new Dictionary<string, ContentResource>();

		protected bool						m_HasError;
		/// <summary>
		/// Number of loaders queued since the last completion, used as the progress total.
		/// </summary>
		protected int						m_TotalProgressCount;
		
		public ContentResLoadManager()
		{
		}
		
		public event handleComplete		notifyComplete;
		public event handleProgress		notifyProgress;
		
		public static ContentResLoadManager Instance
		{
			get {
				if( null == m_Instance ){
					m_Instance = (ContentResLoadManager)GameObject.FindObjectOfType(typeof(ContentResLoadManager));
				}
				if( null == m_Instance ){
					var obj	= new GameObject( "ContentResLoadManager" );
					m_Instance		= obj.AddComponent<ContentResLoadManager>();
					
					DontDestroyOnLoad(m_Instance);
				}
				return m_Instance;
			}
		}
		
		public void LoadImage( string resourceKey, Image image, System.Action<Image> handler = null )
		{
			if( string.IsNullOrEmpty(resourceKey) ){
				return;
			}
			// Keys have the form id##type##name, so "12##3##icon" gives id 12, type 3 and name
			// "icon". Segments after the third are ignored, and keys that fail to parse return
			// without calling back.
			string[] slice = Regex.Split (resourceKey, "##");
			if( slice.Length < 3 ){
				return;
			}
			int contentID		= 0;
			if( !int.TryParse( slice[0], out contentID ) ){
				return;
			}
			int contentType		= 0;
			if( !int.TryParse( slice[1], out contentType ) ){
				return;
			}
			string resourceName	= slice[2];
			LoadImage( contentID, contentType, resourceName, image, handler );
		}
		public void LoadImage( int contentID, int contentType, string resourceName, Image image, System.Action<Image> handler = null )
		{
			ImageHandler	imageHandler	= null;			
			if( image != null ){
				// The Image is hidden until its sprite arrives, and the callback shows it again.
				image.enabled	= false;
				imageHandler	= new ImageHandler();
				imageHandler.image		= image;
				imageHandler.handler	= handler;
			}
			
			if( imageHandler != null )
			{
				Load(contentID, contentType, resourceName, delegate(ContentResource resource, object source) { ImageHandler itemHandler = source as ImageHandler;
					// Also covers a request replaced by a later load into the same Image, because
					// Load sets the earlier request's image field to null.
					if( itemHandler == null || resource == null || itemHandler.image == null ){
						return;
					}
					itemHandler.image.enabled	= true;
					itemHandler.image.sprite	= resource.CreateSprite();
					if( itemHandler.handler != null ){
						itemHandler.handler(itemHandler.image);
					}}, imageHandler);
			}
			else {
				// Without an Image the resource is still loaded and cached, but no callback runs.
				Load( contentID, contentType, resourceName );
            }
		}
		protected void LoadImageComplete( ContentResource resource, object source )
		{
		}
		
		public void Load( string resourceKey, System.Action<ContentResource, object> handleLoadComplete, object source )
		{
			MessageHandler<ContentResource>	handler	= null;
			if( handleLoadComplete != null ){
				handler = new MessageHandler<ContentResource>(handleLoadComplete, source);
			}
			Load(resourceKey, handler);
		}
		public void Load( string resourceKey, System.Action<ContentResource> handleLoadComplete = null )
		{
			MessageHandler<ContentResource>	handler	= null;
			if( handleLoadComplete != null ){
				handler = new MessageHandler<ContentResource>(handleLoadComplete);
			}
			Load(resourceKey, handler);			
		}
		public void Load( string resourceKey, MessageHandler<ContentResource>	handler ){
			if( string.IsNullOrEmpty(resourceKey) ){
				return;
			}
			string[] slice = Regex.Split (resourceKey, "##");
			if( slice.Length < 3 ){
				return;
			}
			int contentID		= 0;
			if( !int.TryParse( slice[0], out contentID ) ){
				return;
			}
			int contentType		= 0;
			if( !int.TryParse( slice[1], out contentType ) ){
				return;
			}
			string resourceName	= slice[2];
			Load( contentID, contentType, resourceName, handler );
			
			
		}


		public void Load( int contentID, int contentType, string resourceName, System.Action<ContentResource, object> handleLoadComplete, object source )
		{
			MessageHandler<ContentResource>	handler	= null;
			if( handleLoadComplete != null ){
				handler = new MessageHandler<ContentResource>(handleLoadComplete, source);
			}
			Load(contentID, contentType, resourceName, handler);
		}
		public void Load( int contentID, int contentType, string resourceName, System.Action<ContentResource> handleLoadComplete = null )
		{
			MessageHandler<ContentResource>	handler	= null;
			if( handleLoadComplete != null ){
				handler = new MessageHandler<ContentResource>(handleLoadComplete);
			}
			Load(contentID, contentType, resourceName, handler);
		}
		
		public void Load( int contentID, int contentType, string resourceName, MessageHandler<ContentResource> handler )
		{
			// The name is converted to its platform form first, so cache keys and loader matching
			// both use the converted name.
			resourceName						= ContentHelper.ConvertPlatformResourceName(resourceName);
			if( handler != null ){
				ImageHandler	imageHandler	= null;
				// When the request targets an Image, earlier pending requests for the same Image
				// are detached by setting their image to null, so only the latest load sets the
				// sprite. The loop walks a snapshot of both lists.
				if( handler.getParam() != null && handler.getParam() is ImageHandler ){
					imageHandler			= (ImageHandler)handler.getParam();
                }
				if( imageHandler != null ) {
					List<ContentResLoader>	tmpLoadList						= new List<ContentResLoader>();					
					foreach( ContentResLoader loader in m_WaitLoadList ){
						tmpLoadList.Add(loader);
					}
					foreach( ContentResLoader loader in m_ExecLoadList ){
						tmpLoadList.Add(loader);
					}
					foreach( ContentResLoader loader in tmpLoadList ){
						List<MessageHandler<ContentResource>> 	handlerList	= loader.GethandleLoadCompleteList();
						for( int i=0; i<handlerList.Count; i++){
							ImageHandler				itemImageHandler	= handlerList[i].getParam() as ImageHandler;
							if( itemImageHandler	!= null && itemImageHandler.image	== imageHandler.image ){
								itemImageHandler.image	= null;
							}
						}
					}
				}
			}
			
			PatchContent.PatchContentResource	patchContentResoruce	= ContentManager.Instance.GetPatchResource( contentID, contentType, resourceName );
			// With no patch entry, a handler gets null at once; a request with no handler goes on
			// to the cache and queue steps.
			if( patchContentResoruce == null && handler != null ){
				handler.Notify(null);	
				return;
			}
			
			string		resourceKey	= ContentHelper.GetResourceKey(contentID, contentType, resourceName);
			
			// Cache hits are delivered synchronously, before Load returns.
			if( m_ContentResourceMap.ContainsKey( resourceKey ) && handler != null ){
				handler.Notify( m_ContentResourceMap[resourceKey] );
				return;
			}
			
			// A repeated request joins the pending loader and moves it to the front, so resources
			// requested most recently start first.
			foreach( ContentResLoader loader in m_WaitLoadList ){
				if( loader.GetContentID() == contentID && loader.GetContentType() == contentType && loader.GetResourceName() == resourceName ) {
					loader.AddHandleLoadComplete( handler );					
					m_WaitLoadList.Remove(loader);
					m_WaitLoadList.AddFirst(loader);
					return;
				}
			}
			// A loader that is already running only gains another handler; it is not restarted.
			foreach( ContentResLoader loader in m_ExecLoadList ){
				if( loader.GetContentID() == contentID && loader.GetContentType() == contentType && loader.GetResourceName() == resourceName ) {
					loader.AddHandleLoadComplete( handler );
					return;
				}
			}				

			ContentResLoader	newLoader		= new ContentResLoader( contentID, contentType, resourceName, handler );
			
			m_WaitLoadList.AddFirst(newLoader);
			// Each new loader raises the progress total by one.
			m_TotalProgressCount++;
		}
		
		/// <summary>
		/// Wraps the keys in a multi-resource loader; the handler receives one list once every
		/// result has arrived.
		/// </summary>
		public void Load( ResourceDef[] resources, System.Action<List<ContentResource>> handleLoadComplete )
		{
			ContentMultiResLoader	multiLoader	= new ContentMultiResLoader();
			foreach( ResourceDef resource in resources ){
				multiLoader.Add(resource.ResourceKey);
			}
			multiLoader.Go(handleLoadComplete);			
		}
		
		public void Load( ResourceDef[] resources, System.Action<List<ContentResource>, object> handleLoadComplete, object source=null )
		{
			ContentMultiResLoader	multiLoader	= new ContentMultiResLoader();
			foreach( ResourceDef resource in resources ){
				multiLoader.Add(resource.ResourceKey);
			}
			multiLoader.Go(handleLoadComplete, source);			
		}		

		
		
		public void Release( string key )
		{
			// Spine keys are mapped to their resource name through the content manager before the
			// cache lookup.
			if (key.IndexOf( "SPINE@" )>=0) {
				int id = ContentManager.Instance.GetIDFromSpineName( key );
				key = ContentManager.Instance.GetSpineResourceName( id );
			}
			if( m_ContentResourceMap.ContainsKey(key) ){
				m_ContentResourceMap[key].Release();
				
				m_ContentResourceMap.Remove(key);
				string[] slice = Regex.Split(key, "##");
				if( slice.Length >= 3 ){
					// When the name contains "df.", the id and type are parsed from the key and
					// the content manager's entry is removed as well.
					if( slice[2].IndexOf("df.") >= 0 ){
						int	contentID		= int.Parse( slice[0] );
						int	contentType		= int.Parse( slice[1] );
						ContentManager.Instance.RemoveContent( contentID, contentType );
					}
                }
			}
		}
		public void Release( int contentID, int contentType )
		{
			PatchContent patchContent	= ContentManager.Instance.GetPatchContent( contentID, contentType );
			if( patchContent != null ){
				// Releases every resource listed in the patch content for this id and type;
				// content the manager does not know changes nothing.
				foreach( var resource in patchContent.resources ){
					Release( contentID, contentType, resource.resourceName );
				}	
			}
		}
		public void Release( int contentID, int contentType, string resourceName )
		{
			resourceName				= ContentHelper.ConvertPlatformResourceName(resourceName);
			string		resourceKey	= ContentHelper.GetResourceKey(contentID, contentType, resourceName );
			Release( resourceKey );
		}
		
		
		public ContentResource GetContentResource( int contentID, int contentType, string resourceName )
		{
			string		resourceKey	= ContentHelper.GetResourceKey(contentID, contentType, resourceName);
			return GetContentResource( resourceKey );
		}
		public ContentResource GetContentResource( string key )
		{
			// Keys that do not contain the platform string are converted first, to match the names
			// that Load stores.
			if( key.IndexOf(ContentHelper.GetPlatform()) < 0 ){
				key = ContentHelper.ConvertPlatformResourceName( key );
			}
			if( m_ContentResourceMap.ContainsKey( key ) ){
				return m_ContentResourceMap[key];
			}
			return null;
		}
		
		
		public bool IsExists( int id, int type, string resourceName )
		{
			return IsExists( ContentHelper.GetResourceKey(id, type, resourceName) );
		}
		/// <summary>
		/// Looks up the key exactly as given, without the platform conversion that
		/// GetContentResource applies.
		/// </summary>
		public bool IsExists( string resourceName )
		{
			if( m_ContentResourceMap.ContainsKey( resourceName ) ){
				return true;
			}
			return false;
		}
		
		public void Start()
		{			
		}
		
		public void Update()
		{
			bool	hasDone	= false;
			for( int i=0; i<m_ExecLoadList.Count; )
			{
				// The index advances only when nothing is removed, so no finished loader is
				// skipped.
				if( m_ExecLoadList[i].IsDone() )
				{
					hasDone	= true;
					// A missing resource is recorded as needing a patch and marks this batch as
					// failed. Its handlers are still called below with whatever GetResource
					// returns.
					if( m_ExecLoadList[i].IsNotExists()){
						ContentManager.Instance.AddNeedPatchResource( m_ExecLoadList[i].GetContentID(), m_ExecLoadList[i].GetContentType(), m_ExecLoadList[i].GetResourceName() );
                        m_HasError = true;
					}
										
					ContentResource	resource	= m_ExecLoadList[i].GetResource();
					if( resource != null ){
						string	resourceKey	= resource.GetResourceKey();
						// The first resource cached under a key is the one kept.
						if( !m_ContentResourceMap.ContainsKey( resourceKey ) ){
							m_ContentResourceMap[resourceKey]	= resource;
						}
						if( resource.IsByteData ) {
							object rawContent	= resource.GetData<object>( string.Empty );							
							if( rawContent != null ){
								// The data object's baseContent property, read by reflection,
								// supplies the id and type under which the whole object is
								// registered with the content manager.
								BaseContent	baseContent	= (BaseContent)rawContent.GetType().GetProperty("baseContent").GetValue(rawContent, null);
								if( baseContent != null ){
									ContentManager.Instance.AddContent( baseContent.id, (int)baseContent.type, rawContent );
								}
							}
                        }
					}
					// Handlers run after the resource is cached, so a handler that calls Load for
					// the same key gets a synchronous cache hit.
					m_ExecLoadList[i].NotifyLoadComplete();
					m_ExecLoadList[i].Release();
					m_ExecLoadList.RemoveAt(i);
				}
				else{
					i++;
				}
			}
			if( hasDone ){
				NotifyProgress();
			}
			// The total counts every queued loader and never falls below the wait-list size, so
			// progress counts stay within one batch until completion resets them.
			if( m_TotalProgressCount < m_WaitLoadList.Count ){
				m_TotalProgressCount	= m_WaitLoadList.Count;			
			}
			while( true )
			{
				if( m_WaitLoadList.Count == 0 ){
					break;
				}
				if( m_ExecLoadList.Count >= QUEUE_LIMIT  ){
					break;
				}
							

				// Loaders are taken from the front, so the newest or most recently requested ones
				// start first.
				ContentResLoader	loader	= m_WaitLoadList.First.Value;				
				m_WaitLoadList.RemoveFirst();
				
				loader.Go();
				m_ExecLoadList.Add( loader );
			}
			// While idle this condition holds every frame. Subscribers are removed after the first
			// call, so each subscription fires once, and the counters are reset for the next
			// batch.
			if( m_WaitLoadList.Count == 0 && m_ExecLoadList.Count == 0 ){		
				NotifyComplete();	
				notifyProgress		= null;
				notifyComplete		= null;				
				m_TotalProgressCount	= 0;
				m_HasError				= false;
			}
		}
		
		/// <summary>
		/// Pending and running loaders are released and dropped; the cache and the progress total
		/// are left unchanged.
		/// </summary>
		public void RemoveAll() {
			foreach( ContentResLoader loader in m_WaitLoadList ){
				loader.Release();
            }
			m_WaitLoadList.Clear();
			
			foreach( ContentResLoader loader in m_ExecLoadList ){
				loader.Release();
			}
			m_ExecLoadList.Clear();
		}
		
		public bool IsLoading()
		{
			if( m_WaitLoadList.Count > 0 || m_ExecLoadList.Count > 0 	){
				return true;
			}
			return false;
		}
		
		protected void NotifyProgress()
		{
			int	loaded	= m_WaitLoadList.Count + m_ExecLoadList.Count;
			// With a total of 8, 2 waiting and 3 running, handlers receive 3 of 8.
			int	finish	= m_TotalProgressCount - loaded;
			if( notifyProgress != null ){
				notifyProgress( finish, m_TotalProgressCount );
			}
		}
		
		protected void NotifyComplete()
		{
			if( notifyComplete != null ){
				notifyComplete( m_HasError );
			}
			
			notifyProgress		= null;
			notifyComplete		= null;	
		}
	}
}
