/*
 * Loads one resource file asynchronously, trying the document path first and then the system path.
 * It reports a ContentResource, or null when neither yields data, through notifyDone. Subscribers
 * must attach before Start, and the event is cleared after it fires, so each loader reports once.
 */
using System.IO;

namespace GalriVo.Inverse
{
	public class SimpleResLoader
	{
		public delegate void handleDone(ContentResource resource);

		protected int id;
		protected int type;
		protected string resource = string.Empty;
		
		public event handleDone notifyDone;
		
		// Constructors
		public SimpleResLoader(int id, int type, string resource = "df.pb")
		{
			this.id = id;
			this.type = type;
			this.resource = resource;
		}
		
		// Loads this instance.
		public void Start()
		{
			LoadFromDocument();
		}
	
		// Loads from the document.
		protected void LoadFromDocument()
		{
			string path = ContentHelper.GetDocumentPath( id, type, resource );
			if( ContentHelper.IsFileExists( path ) )
			{
				SimpleWWW www = SimpleWWW.Create(path);
				www.notifyComplete += this.LoadFromDocumentDone;
				www.allowEmpty = true;
				// Each attempt waits up to 30 seconds, and retryCount 1 allows a single request.
				www.timeout = 30f;
				www.retryCount = 1;
				www.Go();
			}
			else
			{
				LoadFromSystem();
			}
		}
		
		// Loads from the document done.
		protected void LoadFromDocumentDone(UnityEngine.WWW www)
		{
			// A null result means the download failed or timed out, so the system path is tried
			// next.
			if( www != null )
			{
				Notify( www );
			}
			else
			{
				LoadFromSystem();
			}
		}
		
		// Loads from the resources.
		protected void LoadFromSystem()
		{
			string path = ContentHelper.GetSystemPath( id, type, resource );
			if( ContentHelper.IsFileExists( path ) )
			{
				SimpleWWW www = SimpleWWW.Create(path);
				www.notifyComplete += this.LoadFromSystemDone;
				www.allowEmpty = true;
				www.timeout = 30f;
				www.retryCount = 1;
				www.Go();
			}
			else
			{
				Notify();
			}
		}
		
		// Loads from the resources done.
		protected void LoadFromSystemDone(UnityEngine.WWW www)
		{
			// There is no further fallback here: a null www makes Notify report a null resource.
			Notify( www );
		}
		
		// Notifies.
		protected void Notify( UnityEngine.WWW www = null )
		{
			ContentResource contentResource = null;
			if( www != null )
			{
				contentResource = new ContentResource(id, type, resource);
				contentResource.Create(www);
			}
			
			if( notifyDone != null )
				notifyDone( contentResource );
			// Cleared so that a later Notify call reaches no subscriber.
			notifyDone = null;
		}
	}
}
