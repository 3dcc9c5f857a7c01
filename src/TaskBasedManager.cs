using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Runs queued tasks in the order they were added, at most m_MaxConcurrentWorkingTasks at a
    /// time. A task is started when a working place is free and ended on the frame it is done.
    /// </summary>
    public class TaskBasedManager : MonoBehaviour
    {
        protected int m_MaxConcurrentWorkingTasks = 1;
        private readonly Queue<Task> m_WaitingTasks = new Queue<Task>();
        private readonly List<Task> m_WorkingTasks = new List<Task>();

        protected virtual void Awake()
        {
        }

        public void AddTask(Task task)
        {
            if (task != null)
            {
                m_WaitingTasks.Enqueue(task);
            }
        }

        protected virtual void Update()
        {
            while (m_WaitingTasks.Count > 0 && m_WorkingTasks.Count < Mathf.Max(1, m_MaxConcurrentWorkingTasks))
            {
                Task task = m_WaitingTasks.Dequeue();
                m_WorkingTasks.Add(task);
                task.Start();
            }

            for (int i = m_WorkingTasks.Count - 1; i >= 0; --i)
            {
                Task task = m_WorkingTasks[i];
                if (task.IsDone())
                {
                    m_WorkingTasks.RemoveAt(i);
                    task.End();
                }
                else
                {
                    task.Update();
                }
            }
        }
    }
}
