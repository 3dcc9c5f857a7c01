/*
 * Wraps a callback; Notify fetches the content of type T for an id and type from ContentManager
 * and passes it to the callback, skipping the fetch when no callback exists.
 */
using System;

namespace GalriVo.Inverse
{
    internal class LoadContentData<T>
    {
        protected Action<T> m_Handler;

        public LoadContentData(Action<T> handler)
        {
            m_Handler = handler;
        }

        public void Notify(int id, int type)
        {
            if (m_Handler != null)
            {
                T content = ContentManager.Instance.GetContent<T>(id, type);
                m_Handler(content);
            }
        }
    }
}
