/*
 * Queues batches of content loads and runs them one at a time through ContentManager while a
 * loading page shows progress. Callers add units with AddLoadContent, then LoadGo seals them into
 * a task and starts the coroutine if none is running. Tasks queued during a run are appended to
 * the list the coroutine is iterating, so the same run picks them up. For each task, the coroutine
 * registers its units, waits for the completion notification when ContentManager.LoadGo returns
 * true, then calls the task's callback. Once the list is exhausted, it clears the list, resets the
 * counters and lets the loading page close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ContentLoaderScheduler : MonoBehaviour
    {
        private static ContentLoaderScheduler m_Instance;

        /// <summary>
        /// Set once every queued task has run. ShowLoadingPage polls it to decide when to hide the
        /// page.
        /// </summary>
        private bool m_Complete = false;

        public delegate void HandleComplete();

        /// <summary>
        /// Packs loaded for an award's icon: a hero class's pack links its images; decorations and
        /// collections are image packs.
        /// </summary>
        public enum ContentType
        {
            HeroClassIcon = 26,
            DecorationIcon = 51,
            CollectionIcon = 51,
        }

        /// <summary>
        /// A stage's pack: its stage data and the images it links.
        /// </summary>
        public static class SubContentType
        {
            public const int Icon = 24;
        }

        private ContentLoaderTask m_CurrentTask = null;

        private List<ContentLoaderTask> m_TaskList = new List<ContentLoaderTask>();

        /// <summary>
        /// LoadContent raises this flag when ContentManager reports completion, and the coroutine
        /// waits on it for each task.
        /// </summary>
        private bool m_OnItemContentAddComplete = false;

        /// <summary>
        /// Non-null while a run is in progress. LoadGo checks it so that only one coroutine drains
        /// the queue.
        /// </summary>
        private Coroutine m_LoadGoRoutine = null;

        private struct LoaderUnit
        {
            public int id;
            public int type;
            public bool autoLoad;

            public LoaderUnit(int id, int type, bool autoLoad)
            {
                this.id = id;
                this.type = type;
                this.autoLoad = autoLoad;
            }
        }

        private class ContentLoaderTask
        {
            public bool IsLoadContent = false;
            public HandleComplete HandleCompleteDelegate = null;
            public List<LoaderUnit> LoaderList = new List<LoaderUnit>();
            public string TaskTag = "";
        }

        public static ContentLoaderScheduler Instance
        {
            get
            {
                // Reuses a component already in the scene before creating one. The created one is
                // passed to DontDestroyOnLoad, which keeps its GameObject alive across scene
                // loads.
                if (null == m_Instance)
                {
                    m_Instance = GameObject.FindObjectOfType<ContentLoaderScheduler>();
                }

                if (null == m_Instance)
                {
                    GameObject go = new GameObject("ContentLoaderScheduler");
                    m_Instance = go.AddComponent<ContentLoaderScheduler>();
                    DontDestroyOnLoad(m_Instance);
                }

                return m_Instance;
            }

            private set
            {

            }
        }

        public int TaskCount
        {
            get
            {
                return m_TaskList.Count;
            }
        }

        private ContentLoaderTask CurrentTask
        {
            // Units added with AddLoadContent collect here until LoadGo queues this task and
            // clears the field, so the next add starts a fresh task.
            get
            {
                if (null == m_CurrentTask)
                {
                    m_CurrentTask = new ContentLoaderTask();
                }

                return m_CurrentTask;
            }

            set
            {
                m_CurrentTask = value;
            }
        }

        private IEnumerator LoadGoRoutine()
        {
            m_Complete = false;
            StartCoroutine(ShowLoadingPage());
            // Yields one frame so the loading-page coroutine can show the page before work begins.
            yield return null;

            ContentManager.Instance.notifyLoadProgress += CurrentTaskProgress;

            for (int i = 0; i < m_TaskList.Count; i++)
            {
                // Read by UpdateProgressUI to show which task is running.
                m_CurrentTaskIndex = i;
                ContentLoaderTask task = m_TaskList[i];
                for (int j = 0; j < task.LoaderList.Count; j++)
                {
                    LoaderUnit unit = task.LoaderList[j];
                    ContentManager.Instance.AddLoadContent(unit.id, unit.type, unit.autoLoad);
                }
                m_OnItemContentAddComplete = false;
                // LoadContent unsubscribes itself when it fires, so each subscription releases one
                // wait.
                ContentManager.Instance.notifyLoadComplete += LoadContent;
                m_CurrentTaskProgress = 0;

                // When ContentManager.LoadGo returns false, the wait is skipped and the callback
                // runs at once.
                if (ContentManager.Instance.LoadGo(task.IsLoadContent)) 
                {
                    yield return new WaitUntil(() => { return m_OnItemContentAddComplete; });
                }

				if (task.HandleCompleteDelegate != null)
				{
					task.HandleCompleteDelegate();
				}

                m_CurrentTaskProgress = 1;
                yield return null;
            }

            // The list is cleared only after the loop, so UpdateProgressUI can read the current
            // task's tag throughout the run.
            m_TaskList.Clear();
            ContentManager.Instance.notifyLoadProgress -= CurrentTaskProgress;

            m_TotalTask = 0;

            m_Complete = true;

            m_LoadGoRoutine = null;
        }

        void LoadContent()
        {
            ContentManager.Instance.notifyLoadComplete -= LoadContent;
            m_OnItemContentAddComplete = true;
        }

        public void AddLoadContent(int id, int type, bool autoLoad = true)
        {
            CurrentTask.LoaderList.Add(new LoaderUnit(id, type, autoLoad));
        }

        public void LoadGo(HandleComplete completeCallback, bool loadContent = true, string taskTag = "")
        {
            CurrentTask.IsLoadContent = loadContent;
            CurrentTask.HandleCompleteDelegate = completeCallback;
            CurrentTask.TaskTag = taskTag;
            m_TaskList.Add(CurrentTask);
            m_CurrentTask = null;
            // Counts tasks for the "n of total" progress text and is reset to 0 when a run ends.
            m_TotalTask++;

            if (null == m_LoadGoRoutine)
            {
                m_LoadGoRoutine = StartCoroutine(LoadGoRoutine());
            }
        }

        int m_CurrentTaskIndex = 0;
        int m_TotalTask = 0;

        float m_CurrentTaskProgress = 0;
        IEnumerator ShowLoadingPage()
        {
            // Shows the page again if the returned object becomes null during the run, and hides
            // it once m_Complete is set.
            GameObject loading_page = UIUtility.ShowLoadingPage(true, UpdateProgressUI, true);
            while (!m_Complete)
            {
                if (null == loading_page)
                {
                    loading_page = UIUtility.ShowLoadingPage(true, UpdateProgressUI, true);
                }
                yield return null;
            }

            UIUtility.ShowLoadingPage(false, null, false);
        }

        private void UpdateProgressUI(Text text, Image progressBar)
        {
            if (null != text && null != progressBar)
            {
                if (m_CurrentTaskIndex >= 0 && m_CurrentTaskIndex < m_TaskList.Count)
                {
                    string tip = SSLocalization.Instance.GetString("id_loading_progress_message");
                    // Passes the 1-based task number, the total and the localized task tag to the
                    // format string. The third of five tasks gives the arguments 3, 5 and that
                    // task's text.
                    text.text = string.Format(tip, m_CurrentTaskIndex + 1, m_TotalTask, SSLocalization.Instance.GetString(m_TaskList[m_CurrentTaskIndex].TaskTag));
                }
                progressBar.fillAmount = m_CurrentTaskProgress;
            }
        }

        private void CurrentTaskProgress(int loaded, int total)
        {
            // For example, 3 loaded of 12 gives 0.25. A zero total gives 0 instead of dividing by
            // zero.
            if (total > 0)
            {
                m_CurrentTaskProgress = (float)loaded / (float)total;
            }
            else 
            {
                m_CurrentTaskProgress = 0;
            }
        }
    }
}
