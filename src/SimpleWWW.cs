/*
 * Wraps a Unity WWW download in a component that polls it every frame and reports the outcome once
 * through notifyComplete. It retries on error, empty data or timeout. Create attaches the
 * component to a new child of a shared root object that survives scene loads. Callers set timeout,
 * retryCount and allowEmpty, subscribe, and then call Go. Update fires the callback with the
 * finished WWW, or with null when no retry is left, and destroys the child object.
 */
using System;
using UnityEngine;

namespace GalriVo.Inverse
{
	public class SimpleWWW : MonoBehaviour  
	{
		public delegate void handleComplete( UnityEngine.WWW www );

		protected GameObject     m_GameObject;
		protected bool		     m_Initialized;
		protected bool           m_Running;
		protected UnityEngine.WWW m_WWW;
		
		public event handleComplete notifyComplete;
		
		public string url;
		public float  timeout;
		/// <summary>
		/// Real time when the current attempt began, compared against timeout in Update.
		/// </summary>
		protected float timeoutStart;
		public bool   allowEmpty;
		
		protected int currRetryCount;
		/// <summary>
		/// Total attempts allowed, the first included; 0 means no limit.
		/// </summary>
		public int retryCount;
		
		// Constructors
		private SimpleWWW()
		{
			m_Initialized = false;
			m_Running = false;
			m_WWW = null;
			notifyComplete = null;
			url = string.Empty;
			allowEmpty = false;
			retryCount = 1;
			timeout = 0f;
			currRetryCount = 0;
		}
		
		// Creates a new instance.
		public static SimpleWWW Create(string url)
		{
			string key = "SimpleWWW#Root";
			GameObject root = GameObject.Find(key);
			if( root == null )
			{
				root = new GameObject(key);
				DontDestroyOnLoad(root);
			}
			// create
			GameObject c = new GameObject();
			c.transform.parent = root.transform;
			url = ContentHelper.ToReadPath(url);

			// web url add UTC time to avoid cache
			if (url.IndexOf("http:") == 0 || url.IndexOf("https:") == 0)
			{
				var append = "_=" + (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
				if (url.IndexOf("?") >= 0)
				{
					url = url + "&" + append;
				}
				else
				{
					url = url + "?" + append;
				}
			}

			SimpleWWW inctance = c.AddComponent<SimpleWWW>();
			inctance.url = url;
			return inctance;
		}
		
		
		// Releases this instance.
		public void Release()
		{
			notifyComplete = null;
			// Errors from disposing or destroying are swallowed, so Release never throws.
			try 
			{
				if( m_WWW != null )
				{
					m_WWW.Dispose();
				}
				Destroy(this.gameObject);
			} 
			catch (Exception) 
			{
				// do nothing
			}
		}
		
		// Go this instance.
		public void Go()
		{
			// A second Go on the same instance is ignored.
			if( m_Initialized || m_Running )
				return;
			
			m_Initialized = m_Running = true;
			GoAgain(false);
		}
		
		// Return true when is network available
		protected bool IsNetworkAvailable()
		{
			// Only http and https URLs depend on reachability; local paths always count as
			// available.
			if (url.IndexOf("http:") == 0 || url.IndexOf("https:") == 0)
			{
				if (Application.internetReachability == NetworkReachability.NotReachable) {
					return false;
				}
			}
			return true;
		}

		protected bool GoAgain(bool retryMode = true)
		{			
			if (IsNetworkAvailable() && ContentHelper.IsFileExists(url))
			{
				// With retryCount 3, Go makes attempt 1 and two retries follow before 3 < 3 fails;
				// retryCount 1 leaves no retry.
				if (retryCount == 0 || currRetryCount < retryCount)
				{
					currRetryCount += 1;
					if (m_WWW != null) {
						m_WWW.Dispose();
					}
					m_WWW = new WWW(url);
					timeoutStart = Time.realtimeSinceStartup;

					if (retryMode)
					{
						// keep retry handle UI display
						if (url.IndexOf("http:") == 0 || url.IndexOf("https:") == 0)
						{
							PatchPage page = UIPageManager.Instance.GetPage<PatchPage>();
							if (page != null && page.PatchMode)
							{
								page.IncreasePatchTimeoutMessage();
							}
						}
					}

					return true;
				}
			}
			
			// Failure resets the counters and clears m_WWW, so Update reports null.
			m_WWW = null;
			currRetryCount = 1;
			retryCount = 1;
			return false;
		}

		// Update this instance.
		public void Update()
		{
			if (m_Initialized == false || m_Running == false)
				return;
			
			bool bFinished = false;
			bool bRetry = false;
			
			if( m_WWW == null )
			{
				bRetry = true;
			}
			else
			{
				if (IsNetworkAvailable() == false)
				{
					bRetry = true;
				}
				else
				{
					if( m_WWW.isDone )
					{
						if( string.IsNullOrEmpty( m_WWW.error ) )
						{
							// With allowEmpty set, a zero-byte response counts as success;
							// otherwise it is retried.
							if( allowEmpty )
							{
								bFinished = true;
							}
							else if( m_WWW.size > 0 )
							{
								bFinished = true;
							}
							else
							{
								bRetry = true;
							}
						}
						else 
						{
							bRetry = true;
						}
					}
					else if( timeout > 0f && (Time.realtimeSinceStartup - timeoutStart) >= timeout )
					{
						bRetry = true;
					}
				}
			}
			
			if( bRetry )
			{
				bool bResult = GoAgain();
				if( bResult == false )
				{
					m_WWW = null;
					bFinished = true;
				}
			}
			
			if( bFinished )
			{
				m_Running = false;
				Destroy(this.gameObject);

				// Unity's Destroy takes effect after the current frame's update, so the callback
				// still runs on a live object.
				if( notifyComplete != null )
					notifyComplete( m_WWW );
					
				m_WWW = null;
				notifyComplete = null;
				Destroy(this.gameObject);
			}
		}
	}
}
