/*
 * Keeps a stack of UI pages parented under this object and applies push, switch, replace, pop and
 * clear requests through a queue of UIPageTask objects. The public request methods only enqueue a
 * task, and only when the queue is empty or EnableQueuedTask is set. Update starts the head task
 * and dequeues it once it is done. PushPageObject and the Pop methods change the child objects,
 * m_stackPages and LastPage together, and LastPage is used to refuse requests for the page already
 * on top. Input through UIPageManager's UIEventSystem is switched off during a change and turned
 * back on after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class UIPageSystem : MonoBehaviour
	{		
		public static int TargetFrameRate = 60;
		public static float DefaultPopPageDelayTime = 0.2f;
		public static readonly int MainMenuStartPageIndex = 2;
		
		/// <summary>
		/// When true, request methods enqueue even while other tasks are waiting. PushMultiPages
		/// sets it for the length of its loop and clears it afterwards.
		/// </summary>
		public bool EnableQueuedTask;
		public bool StuckPage;
		public bool PlayPageAnimation;
		public bool LoadPageAsync = true;
		public UIPage DefaultPage;
		public GameObject RootPage;
		
		/// <summary>
		/// The top is the most recently pushed UIPage. PushPageObject and the Pop methods keep it
		/// in step with the child order under this transform, and GetPage and DumpPageStack
		/// enumerate it from top to bottom.
		/// </summary>
		private Stack<UIPage> m_stackPages = new Stack<UIPage>();		
		/// <summary>
		/// Holds pending tasks and the running one. Only the head is started, and Update removes it
		/// once IsDone is true.
		/// </summary>
		private Queue<UIPageTask> m_qPageTasks = new Queue<UIPageTask>();
		private Canvas m_RootCanvas;
		
		public string ID { get { return gameObject.name; } }
		/// <summary>
		/// Set by PushMultiPages so Update keeps dequeuing finished tasks and starting the next one
		/// within the same frame until the queue is empty, at which point Update clears it.
		/// </summary>
		public bool ImmediatePushing { get; private set; }

		public bool IsIdle
		{
			// True only when nothing is queued, the running head task included, since a task stays
			// in the queue until Update sees it done.
			get { return m_qPageTasks.Count == 0; }
		}
		/// <summary>
		/// The top child page object. PushPageObject sets it, the Pop methods move it down, and
		/// PopAllPageObject sets it to null.
		/// </summary>
		public GameObject LastPage { get; private set; }

		public Canvas RootCanvas
		{
			get
			{
				// Searches this object and its parents, keeping the last canvas reported as root,
				// and caches it. If none is found, the search runs again on every access.
				if (m_RootCanvas == null)
				{
					var canvases = GetComponentsInParent<Canvas>();
					foreach (var canvas in canvases)
					{
						if (canvas.isRootCanvas)
							m_RootCanvas = canvas;
					}
				}
				return m_RootCanvas;

			}
		}
		
		public Animator RootAnimator
		{
			get
			{
				// Null when no root canvas is found; otherwise the Animator on the root canvas
				// object, which may itself be null.
				return RootCanvas != null ? RootCanvas.GetComponent<Animator>() : null;
			}
		}
		
		#region Unity Methods
		protected void Awake()
		{
			// Registers before creating the default page, because PushPageObject registers the new
			// page with the same UIPageManager and reads its UIEventSystem.
			UIPageManager.Instance.RegisterPageSystem(this);
			SetDefaultPage(DefaultPage);
		}
		protected void Update()
		{
			// The loop breaks as soon as the head task is not done, and repeats only while
			// ImmediatePushing is true. For example, three tasks from PushMultiPages that each
			// finish as soon as they start are all started and dequeued in one frame; the empty
			// queue then clears ImmediatePushing and the loop ends.
			do
			{
				if (m_qPageTasks.Count > 0)
				{
					var task = m_qPageTasks.Peek();
					// A task is started only once; because IsProcessing stays true after Start,
					// later frames just poll IsDone.
					if (!task.IsProcessing)
					{
						task.Start();
					}
					if (task.IsDone)
					{
						m_qPageTasks.Dequeue();
					}
					else
					{
						break;
					}
				}
				else
				{
					ImmediatePushing = false;
				}
			} while (ImmediatePushing);
		}
		#endregion

		#region Public Methods
		public void SetDefaultPage(UIPage page)
		{
			if (page != null)
			{
				// The default page skips the queue: the prefab is cloned and pushed directly, and
				// the task only carries the prefab's name as both page name and ID.
				var pushTask = new PushPageTask(page.name, page.name, this);
				
				// RootPage now refers to the clone, so SetDefaultPageActive toggles the instance
				// rather than the prefab.
				RootPage = Instantiate(page.gameObject) as GameObject;				
				PushPageObject(pushTask, RootPage);
			}
		}

		public void SetDefaultPageActive(bool active)
		{
			// Requires RootPage to be assigned, either by SetDefaultPage or in the Inspector.
			RootPage.SetActive(active);
		}		
		
		public T GetPage<T>() where T : UIPage
		{
			T result = null;
			// Enumeration starts at the top of the stack, so the most recently pushed page of type
			// T wins. Returns null when no page matches.
			foreach (var page in m_stackPages)
			{
				result = page as T;
				if (result != null)
					break;
			}
			return result;
		}
		
		public void ClearNotProcessingTasks()
		{
			// Drops every queued task except a head that has started and not finished. A head that
			// is already done, or was never started, is discarded too.
			if (m_qPageTasks.Count > 0)
			{
				UIPageTask head = m_qPageTasks.Dequeue();
				m_qPageTasks.Clear();
				if (head.IsProcessing && !head.IsDone)
				{
					m_qPageTasks.Enqueue(head);
				}
			}
		}
		/// <summary>
		/// These overloads default the page ID to the name, the content to null and the animations
		/// to the fade in/out states, then delegate to the full overload.
		/// </summary>
		public bool PushPage(string pageName, bool dontHideLastPage)
        {
			return PushPage(pageName, pageName, dontHideLastPage, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }
		public bool PushPage(string pageName, string pageID, bool dontHideLastPage)
		{
			return PushPage(pageName, pageID, dontHideLastPage, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
		}
		public bool PushPage(string pageName, string pageID, bool dontHideLastPage, int pageInAnimationHash, int pageOutAnimationHash)
		{
			return PushPage(pageName, pageID, dontHideLastPage, null, pageInAnimationHash, pageOutAnimationHash);
		}
		public bool PushPage(string pageName, string pageID, bool dontHideLastPage, ArrayList pageContent)
        {
			return PushPage(pageName, pageID, dontHideLastPage, pageContent, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }
        public bool PushPage(string pageName, string pageID, bool dontHideLastPage, ArrayList pageContent, int pageInAnimationHash, int pageOutAnimationHash)
        {
            var task = false;
            // A request for the page already on top is refused and returns false.
            if (CheckLastPageIsSame(pageID))
                return task;

			// Without EnableQueuedTask a request is accepted only on an empty queue, so a push
			// made while another task runs returns false and is not queued.
			if (EnableQueuedTask || IsIdle)
			{
				var pushPageTask = new PushPageTask(pageName, pageID, this);
				pushPageTask.DontHideLastPage = dontHideLastPage;
				pushPageTask.Content = pageContent;
				pushPageTask.PageInAnimationHash = 0;
                pushPageTask.PageOutAnimationHash = 0;
                m_qPageTasks.Enqueue(pushPageTask);
				task = true;
			}
			return task;
         }
		public bool PushMultiPages(string[] pageNames, string[] pageIDs, bool dontHideLastPage, ArrayList[] pageContents)
		{
			var task = true;
			// ImmediatePushing lets Update run the whole batch in one frame. EnableQueuedTask lets
			// each push queue behind the previous one instead of being refused on a busy queue.
			ImmediatePushing = true;
			EnableQueuedTask = true;
			// When the three array lengths differ, nothing is enqueued and the method still
			// returns true.
			if (pageNames.Length == pageIDs.Length && pageNames.Length == pageContents.Length)
			{
				for (var i=0; i < pageNames.Length; i++)
				{
					task &= PushPage(pageNames[i], pageIDs[i], dontHideLastPage, pageContents[i], 0, 0);
					// The same-page check compares against the current LastPage, not against
					// earlier pages in this batch. On a refusal, every task that has not started
					// is dropped, including tasks queued before this call.
					if (!task)
					{
						ClearNotProcessingTasks();
						break;
					}
				}
			}
			EnableQueuedTask = false;
			return task;
		}
		public bool SwitchPage(string pageName)
        {
			return SwitchPage(pageName, pageName, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }
		public bool SwitchPage(string pageName, string pageID)
		{
			return SwitchPage(pageName, pageID, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
		}
        public bool SwitchPage(string pageName, string pageID, int pageInAnimationHash, int pageOutAnimationHash)
        {
            return SwitchPage(pageName, pageID, null, pageInAnimationHash, pageOutAnimationHash);
        }
        public bool SwitchPage(string pageName, string pageID, ArrayList pageContent)
        {
			return SwitchPage(pageName, pageID, pageContent, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }
        /// <summary>
        /// Uses the same acceptance rules as PushPage, but queues a SwitchPageTask carrying the
        /// content.
        /// </summary>
        public bool SwitchPage(string pageName, string pageID, ArrayList pageContent, int pageInAnimationHash, int pageOutAnimationHash)
        {
            var task = false;
            if (CheckLastPageIsSame(pageID))
                return task;

			if (EnableQueuedTask || IsIdle)
			{
				var switchPageTask = new SwitchPageTask(pageName, pageID, this);
				switchPageTask.Content = pageContent;
                switchPageTask.PageInAnimationHash = 0;
                switchPageTask.PageOutAnimationHash = 0;
                m_qPageTasks.Enqueue(switchPageTask);
				task = true;
			}
			return task;
        }
		public bool ReplacePage(string pageName)
        {
			return ReplacePage(pageName, pageName, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }
		public bool ReplacePage(string pageName, string pageID)
		{
			return ReplacePage(pageName, pageID, null, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
		}
		public bool ReplacePage(string pageName, string pageID, int pageInAnimationHash, int pageOutAnimationHash)
		{
			return ReplacePage(pageName, pageID, null, pageInAnimationHash, pageOutAnimationHash);
		}
		public bool ReplacePage(string pageName, string pageID, ArrayList pageContent)
		{
			return ReplacePage(pageName, pageID, pageContent, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
		}
        /// <summary>
        /// Uses the same acceptance rules as PushPage, but queues a ReplacePageTask carrying the
        /// content.
        /// </summary>
        public bool ReplacePage(string pageName, string pageID, ArrayList pageContent, int pageInAnimationHash, int pageOutAnimationHash)
        {
            var task = false;
            if (CheckLastPageIsSame(pageID))
                return task;

			if (EnableQueuedTask || IsIdle)
			{
				var replacePageTask = new ReplacePageTask(pageName, pageID, this);
				replacePageTask.Content = pageContent;
                replacePageTask.PageInAnimationHash = 0;
                replacePageTask.PageOutAnimationHash = 0;
                m_qPageTasks.Enqueue(replacePageTask);
				task = true;
			}
			return task;
        }
		public bool PopPage()
        {		
			return PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
        }
		/// <summary>
		/// Queues a pop only when the top page's PageID matches; otherwise it returns false without
		/// queuing anything.
		/// </summary>
		public bool PopLastPageWithPageID(string pageID, int pageInAnimationHash, int pageOutAnimationHash)
		{
			if (LastPage != null)
			{
				var page = LastPage.GetComponent<UIPage>();
				if (page != null)
				{
					if (page.PageID == pageID)
					{
						return PopPage(pageInAnimationHash, pageOutAnimationHash);
					}
				}
			}
			return false;
		}
		public bool PopPage(int pageInAnimationHash, int pageOutAnimationHash)
		{
			var task = false;
			// Input is disabled before the queue check and re-enabled 0.3 s later, even when the
			// pop is refused.
			if (UIPageManager.Instance.UIEventSystem != null)
				UIPageManager.Instance.UIEventSystem.enabled = false;

			if (EnableQueuedTask || IsIdle)
			{
				// The pop task carries no name or ID; it acts on whatever page is on top when it
				// runs.
				PopPageTask popPageTask = new PopPageTask(string.Empty, string.Empty, this);
				m_qPageTasks.Enqueue(popPageTask);
				popPageTask.PageInAnimationHash = 0;
				popPageTask.PageOutAnimationHash = 0;
				task = true;
			}
			StartCoroutine(SetWorldRaycasterActive(true, 0.3f));
			return task;
		}
		
		public bool ClearPages()
		{
			return ClearPages(UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
		}
		public bool ClearPages(int pageInAnimationHash, int pageOutAnimationHash)
		{
			var task = false;
			if (EnableQueuedTask || IsIdle)
			{
				// Clearing is queued as a switch task with an empty page name and ID.
				var switchPageTask = new SwitchPageTask(string.Empty, string.Empty, this);
				m_qPageTasks.Enqueue(switchPageTask);
				switchPageTask.PageInAnimationHash = 0;
				switchPageTask.PageOutAnimationHash = 0;
				task = true;
			}
			return task;
		}
		/// <summary>
		/// Hides the previous top page unless the task keeps it visible, then parents obj under
		/// this system. Only an object carrying a UIPage is named after the task's ID, pushed on
		/// m_stackPages, given its content and registered.
		/// </summary>
		public void PushPageObject(UIPageTask task, GameObject obj)
		{
			if (UIPageManager.Instance.UIEventSystem != null)
				UIPageManager.Instance.UIEventSystem.enabled = false;

			if (obj != null)
			{
				if (LastPage != null && !task.DontHideLastPage)
				{
					var last = LastPage;
					// Captures the old top now, before the push below reassigns LastPage; that
					// page is deactivated 0.2 s later.
					StartCoroutine(SetLastPageActive(last, false, 0.2f));
				}
				if (PushPageObject(obj, task.ResetPosition))
				{
					var newPage = obj.GetComponent<UIPage>();
					if (newPage != null)
					{
						newPage.PageName = task.PageName;
						newPage.gameObject.name = task.PageID;
						newPage.PageSystem = task.TargetPageSystem;
						newPage.tag = "UIPage";
						m_stackPages.Push(newPage);
						// Content is set after the page is on the stack with PageName and
						// PageSystem assigned.
						newPage.InitPageContent(task.Content);
						UIPageManager.Instance.RegisterPage(newPage);
					}
					else
						Debug.LogWarning(string.Format("Adding a Page ({0}) does not have UIPage Component.", task.PageName));
				}
				else if (LastPage != null)
				{
					// The parenting step failed, so the previous top page is shown again.
					LastPage.SetActive(true);
				}
			}
			// Re-enables input 0.3 s later, even when obj was null.
			StartCoroutine(SetWorldRaycasterActive(true, 0.3f));
		}

		private IEnumerator SetWorldRaycasterActive(bool active, float waitSecond)
		{
			yield return new WaitForSeconds(waitSecond);
			if (UIPageManager.Instance.UIEventSystem != null)
				UIPageManager.Instance.UIEventSystem.enabled = active;
		}

		private IEnumerator SetLastPageActive(GameObject lastPage, bool active, float waitSecond)
		{
			yield return new WaitForSeconds(waitSecond);
			lastPage.SetActive(active);
		}

		public virtual bool PushPageObject(GameObject obj, bool resetPos)
		{
			var success = false;
			if (obj != null)
			{
				obj.SetActive(true);
				// With worldPositionStays false, the object keeps its local layout under this
				// transform. Returns false only for a null object.
				obj.transform.SetParent(gameObject.transform, false);
				LastPage = obj;
				
				var rectTransform = obj.transform as RectTransform;
				if (rectTransform != null)
				{
					if (resetPos)
						rectTransform.anchoredPosition3D = Vector3.zero;
					// The scale is forced to one for every RectTransform; the anchored position is
					// zeroed only when resetPos is set.
					rectTransform.localScale = Vector3.one;
				}
				success = true;
			}
			return success;
		}
		public virtual bool PopPageObject()
		{
			var success = false;
			if (LastPage != null)
			{
				// Unregisters the top page, pops the stack, destroys the last child, and makes the
				// next child down the new visible LastPage.
				UIPageManager.Instance.UnRegisterPage(LastPage.GetComponent<UIPage>());
				if (m_stackPages.Count > 0)
					m_stackPages.Pop();
				if (this.transform.childCount > 0)
				{
					var tranLast = this.transform.GetChild(transform.childCount-1);
					Destroy(tranLast.gameObject);
					// Destroy takes effect at the end of the frame, so the destroyed child is
					// still counted and the new top sits at childCount-2. For example, with
					// children at indices 0 to 2, index 2 is destroyed and index 1 becomes
					// LastPage.
					if (this.transform.childCount > 1)
					{
						tranLast = this.transform.GetChild(this.transform.childCount-2);
						LastPage = tranLast.gameObject;
						LastPage.SetActive(true);
						var page = LastPage.GetComponent<UIPage>();
						if (page != null)
							page.ReActivePage();
					}
				}
			}
			return success;
		}

		public virtual bool PopToLootPage()
		{
			if (UIPageManager.Instance.UIEventSystem != null)
				UIPageManager.Instance.UIEventSystem.enabled = false;
			
			// Walks the children from last to first, destroying and unregistering each one except
			// index 0, which becomes LastPage. One stack entry is popped per destroyed child. With
			// no children, the loop body never runs.
			for(int i=transform.childCount; i>0; i--)
			{
				Transform tranLast = this.transform.GetChild(i-1);
				if(i != 1)
				{
					m_stackPages.Pop();
					UIPageManager.Instance.UnRegisterPage(tranLast.GetComponent<UIPage>());
					Destroy(tranLast.gameObject);					
				}
				else
				{
					LastPage = tranLast.gameObject;
					LastPage.SetActive(true);
					// Assumes the first child carries a UIPage.
					LastPage.GetComponent<UIPage>().ReActivePage();
				}
			}
			StartCoroutine(SetWorldRaycasterActive(true, 0.3f));
			return true;
		}
		
		public virtual bool PopAllPageObject()
		{
			m_stackPages.Clear();
			LastPage = null;
			// Indexing forward while destroying works because Destroy is deferred, so childCount
			// and child positions do not change inside the loop. Input is not touched here.
			for(int i=0; i<transform.childCount; i++)
			{
				var tranLast = this.transform.GetChild(i);
				UIPageManager.Instance.UnRegisterPage(tranLast.GetComponent<UIPage>());
				Destroy(tranLast.gameObject);
			}
			return true;
		}
		
		public List<KeyValuePair<string, string>> DumpPageStack()
		{
			List<KeyValuePair<string, string>> pageStack = new List<KeyValuePair<string, string>>();
			foreach (var page in m_stackPages)
			{
				// Pairs are listed top first, as page name then page ID.
				pageStack.Add(new KeyValuePair<string, string>(page.PageName, page.PageID));
			}
			return pageStack;
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Compares only against the top page, so the same ID lower in the stack does not block a
		/// request. Returns false when there is no top page or it has no UIPage.
		/// </summary>
		private bool CheckLastPageIsSame(string pageID)
		{
			var ret = false;
			if (LastPage != null)
			{
				var page = LastPage.GetComponent<UIPage>();
				if (page != null)
				{
					if (page.PageID == pageID)
					{
						Debug.LogWarning(string.Format("Push Same Page: {0}", pageID));
						ret = true;
					}
				}
			}
			return ret;
		}
		#endregion
	}
}
