using System.Threading;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Runs ThreadFunction on its own background thread. IsDone is shared with that thread under a lock;
    /// it turns true when ThreadFunction returns, and a subclass's loop may read it to know when to stop.
    /// </summary>
    public class ThreadedJob
    {
        private readonly object m_Handle = new object();
        private bool m_IsDone;
        private Thread m_Thread;

        public bool IsDone
        {
            get { lock (m_Handle) { return m_IsDone; } }
            set { lock (m_Handle) { m_IsDone = value; } }
        }

        public virtual void Start()
        {
            m_Thread = new Thread(Run);
            m_Thread.IsBackground = true;
            m_Thread.Start();
        }

        /// <summary>
        /// Marks the job done and wakes the thread if it waits or sleeps, which ends it there.
        /// </summary>
        public virtual void Abort()
        {
            IsDone = true;
            if (m_Thread != null)
            {
                m_Thread.Interrupt();
            }
        }

        protected virtual void ThreadFunction()
        {
        }

        private void Run()
        {
            try
            {
                ThreadFunction();
            }
            catch (ThreadInterruptedException)
            {
            }
            IsDone = true;
        }
    }
}
