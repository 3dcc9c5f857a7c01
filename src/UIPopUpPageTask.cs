/*
 * Keeps one static, priority-ordered list of pop-up tasks, separate from any page system's queue,
 * and advances it through UpdateTasks, which the caller must invoke repeatedly. The head task is
 * started once and removed after it finishes. When it starts, a task looks up the Cover and
 * MessageBox page systems and waits until both have no child pages. It then runs its callback and
 * marks itself done; a task created with reset clears the whole list afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class UIPopUpPageTask : UIPageTask
    {		
        public int Priority { get; private set; }		
        private System.Action<UIPageTask> m_StartUpCallback;
        private UIPageSystem m_Cover;
        private UIPageSystem m_MessageBox;
        private bool m_ResetTasks;
        private static List<UIPopUpPageTask> m_PopUpPageTasks;
		private static List<UIPopUpPageTask> PopUpPageTasks
		{
			get
			{
				if (m_PopUpPageTasks == null)
				{
					m_PopUpPageTasks = new List<UIPopUpPageTask>();
				}
				return m_PopUpPageTasks;
			}
		}
		public static bool IsContainingTasks
		{
			get
			{
				return PopUpPageTasks.Count != 0;
			}
		}

        public UIPopUpPageTask(string pageName, string pageID, UIPageSystem targetSystem, int priority, bool reset, System.Action<UIPageTask> callback)
            : base(pageName, pageID, targetSystem)
        {
            Priority = priority;
            m_StartUpCallback = callback;
			m_ResetTasks = reset;
        }
		public static void UpdateTasks()
		{
			if (PopUpPageTasks.Count != 0)
			{
				var task = PopUpPageTasks[0]; // as current task
				if (!task.IsProcessing)
				{
					task.Start();
				}
				if (task.IsDone)
				{
					PopUpPageTasks.RemoveAt(0);
				}
			}
		}
		public static void AddTask(UIPopUpPageTask task)
		{
			if (task != null)
			{
				PopUpPageTasks.Add(task);
				// Sorts ascending, so the lowest Priority runs first and a task that has started
				// stays in front. List.Sort is not stable, so tasks with equal priority may be
				// reordered.
				PopUpPageTasks.Sort(SortByPriority);
			}
		}
		public static void ResetTasks()
		{
			PopUpPageTasks.Clear();
		}

		private static int SortByPriority(UIPopUpPageTask lhs, UIPopUpPageTask rhs)
		{
			// keep current task
			if (lhs.IsProcessing)
				return -1;
			if (rhs.IsProcessing)
				return 1;

			// sort by priority
			if (lhs.Priority > rhs.Priority)
				return 1;
			if (lhs.Priority < rhs.Priority)
				return -1;

			return 0;
		}

		public override void Start()
		{
			m_Cover = UIPageManager.Instance.GetPageSystem("Cover");
			m_MessageBox = UIPageManager.Instance.GetPageSystem("MessageBox");
			base.Start();
		}
        public override IEnumerator Update()
        {
            yield return new WaitForEndOfFrame();
            // If either page system is missing, the wait is skipped and the callback runs after a
            // single end of frame.
            if (null != m_Cover && null != m_MessageBox)
            {
				while (true)
				{
					if (m_Cover.transform.childCount == 0 && m_MessageBox.transform.childCount == 0)
						break;
					yield return new WaitForEndOfFrame();
				}
			}
			if (m_StartUpCallback != null)
				m_StartUpCallback(this);
			IsDone = true;
			if (m_ResetTasks)
				ResetTasks();
        }
    }
}
