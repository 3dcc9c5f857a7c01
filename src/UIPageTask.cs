/*
 * Base for queued page operations: it carries the target page name, ID, content and display
 * options. Start marks the task as processing and runs the subclass's Update coroutine on the
 * target page system. UIPageSystem.Update polls IsDone before dequeuing the task.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
	public abstract class UIPageTask
	{
		public string PageName { get; private set; }
		public string PageID { get; private set; }
		public UIPageSystem TargetPageSystem { get; private set; }		
		public bool IsDone { get; protected set; }
		public bool IsProcessing { get; protected set; }

		public ArrayList Content;
		public bool ResetPosition = true;
		public bool DontHideLastPage;
		public int PageOutAnimationHash = UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT;
		public int PageInAnimationHash = UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN;
		public abstract System.Collections.IEnumerator Update();
		
		public UIPageTask(UIPageSystem targetSystem)
		{
			TargetPageSystem = targetSystem;
		}
		public UIPageTask(string pageName, string pageID, UIPageSystem targetSystem)
		{
			PageName = pageName;
			PageID = pageID;
			TargetPageSystem = targetSystem;
		}				

		public virtual void Start()
		{
			// Set before the coroutine starts, so later polls never start the task a second time.
			IsProcessing = true;
			if (TargetPageSystem != null)
				TargetPageSystem.StartCoroutine(Update());
		}
	}
}
