/*
 * Decodes df.pb content off the main thread: ContentResLoader.Done queues a
 * ContentProtobufLoaderTask on the singleton pool, and ContentResourceTaskWorker threads pop
 * tasks, run ContentResource.Create on the bytes and call MarkIsDone. Every access to the queue
 * and the stop counter locks m_Handler. Monitor.Wait and PulseAll wake idle workers when a task
 * arrives or the pool shrinks. The loader learns of completion only through IsDone.
 */
using UnityEngine;
using System.Threading;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class ContentProtobufLoaderTask
    {
        private ContentResLoader m_Loader;
        private System.Object m_Data;

        public ContentProtobufLoaderTask(ContentResLoader loader, System.Object data)
        {
            m_Loader = loader;
            m_Data = data;
        }

        /// <summary>
        /// Runs on a worker thread; the loader's resource must already exist, which Done ensures by
        /// creating it before queueing.
        /// </summary>
        public void Execute()
        {
            if (m_Loader != null)
            {
                m_Loader.GetResource().Create(m_Data);
                m_Loader.MarkIsDone();
            }
        }
    }

    public class ContentResourceTaskWorker : ThreadedJob
    {
        private ContentResourceTaskWorkerPool m_Owner;

        public ContentResourceTaskWorker(ContentResourceTaskWorkerPool owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// Runs until IsDone is set, taking up to 30 tasks per pass and then checking IsDone again;
        /// an empty queue ends the pass early after waiting.
        /// </summary>
        protected override void ThreadFunction()
        {
            while (!IsDone)
            {
                for (int i = 0; i < 30; i++)
                {
                    ContentProtobufLoaderTask task = m_Owner.Pop;

                    if (task != null)
                    {
                        task.Execute();
                    }
                    else 
                    { 
                        // The queue is empty here, so the thread waits until AddTask queues a
                        // task or SetPoolSize marks workers done.
                        m_Owner.WaitOne(); 
                        break; 
                    }
                }
            }
        }
    }

    public class ContentResourceTaskWorkerPool : MonoBehaviour
    {
        private static ContentResourceTaskWorkerPool m_Instance = null;

        public static ContentResourceTaskWorkerPool Instance
        {
            get
            {
                // Reuses a pool already in the scene, or creates one that is kept across scene
                // loads; either way Initialize then starts one worker by default.
                if (null == m_Instance)
                {
                    m_Instance = GameObject.FindObjectOfType<ContentResourceTaskWorkerPool>();
                    if (m_Instance == null)
                    {
                        GameObject go = new GameObject("ContentResourceTaskWorkerPool");
                        m_Instance = go.AddComponent<ContentResourceTaskWorkerPool>();
                        DontDestroyOnLoad(m_Instance);
                    }

                    if (null != m_Instance)
                    {
                        m_Instance.Initialize();
                    }
                }
                return m_Instance;
            }
        }

        private System.Object m_Handler = new System.Object();

        /// <summary>
        /// Raised each time the pool shrinks; a worker whose seen value differs knows a stop was
        /// signalled and returns from WaitOne.
        /// </summary>
        private int m_StopGeneration = 0;

        /// <summary>
        /// Per thread, so each worker tracks on its own which stop signal it has already seen.
        /// </summary>
        [System.ThreadStatic]
        private static int s_SeenStopGeneration;

        private Queue<ContentProtobufLoaderTask> m_TaskQueue = new Queue<ContentProtobufLoaderTask>(8);

        private List<ThreadedJob> m_JobPool = new List<ThreadedJob>(8);

        public void Initialize(int numPools = 1)
        {
            SetPoolSize(numPools);
        }

        /// <summary>
        /// Growing the pool starts new workers. Shrinking marks the oldest workers done and wakes
        /// every waiting worker, so each one marked done ends.
        /// </summary>
        public void SetPoolSize(int poolSize)
        {
            if (poolSize != m_JobPool.Count)
            {
                if (poolSize > m_JobPool.Count)
                {
                    int needToBeAdded = poolSize - m_JobPool.Count;
                    for (int i = 0; i < needToBeAdded; i++)
                    {
                        ThreadedJob job = new ContentResourceTaskWorker(this);
                        job.Start();
                        m_JobPool.Add(job);
                    }
                }
                else
                {
                    int needToBeRemove = m_JobPool.Count - poolSize;
                    for (int i = 0; i < needToBeRemove; i++)
                    {
                        // IsDone is set before the wake-up below, so woken workers see it when
                        // their loop checks again.
                        m_JobPool[i].IsDone = true;
                    }
                    lock (m_Handler)
                    {
                        // Raising the counter lets WaitOne's loop exit even with an empty queue.
                        m_StopGeneration++;
                        Monitor.PulseAll(m_Handler);
                    }
                    m_JobPool.RemoveRange(0, needToBeRemove);
                }
            }
        }

        /// <summary>
        /// Blocks while the queue is empty and no new stop signal has come; the while loop checks
        /// again after every wake. Example: the counter is 1 and the worker has seen 1, so it
        /// waits; a shrink raises the counter to 2, the wait ends, and the worker records 2.
        /// </summary>
        public void WaitOne()
        {
            lock (m_Handler)
            {
                while (m_TaskQueue.Count == 0 && s_SeenStopGeneration == m_StopGeneration)
                {
                    Monitor.Wait(m_Handler);
                }
                s_SeenStopGeneration = m_StopGeneration;
            }
        }

        /// <summary>
        /// Aborts every worker thread when the pool object is destroyed.
        /// </summary>
        public void OnDestroy()
        {
            for (int i = 0; i < m_JobPool.Count; i++)
                m_JobPool[i].Abort();
            m_JobPool.Clear();
        }

        /// <summary>
        /// Returns null instead of blocking when the queue is empty; the worker then calls WaitOne.
        /// </summary>
        public ContentProtobufLoaderTask Pop
        {
            get
            {
                lock (m_Handler)
                {
                    if (m_TaskQueue.Count > 0)
                    {
                        return m_TaskQueue.Dequeue();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Rejects a task already queued, compared by reference, and returns false; otherwise it
        /// queues the task and wakes all waiting workers.
        /// </summary>
        public bool AddTask(ContentProtobufLoaderTask newTask)
        {
            lock (m_Handler)
            {
                if (!m_TaskQueue.Contains(newTask))
                {
                    m_TaskQueue.Enqueue(newTask);
                    Monitor.PulseAll(m_Handler);
                    return true;
                }
            }
            return false;
        }

        public bool ContainTasks
        {
            get
            {
                lock (m_Handler)
                {
                    return (m_TaskQueue.Count > 0);
                }
            }
        }

        /// <summary>
        /// Reads IsDone without the lock; an empty pool gives true.
        /// </summary>
        public bool JobsDone
        {
            get
            {
                for (int i = 0; i < m_JobPool.Count; i++)
                {
                    if (!m_JobPool[i].IsDone)
                        return false;
                }
                return true;
            }
        }

    }
}
