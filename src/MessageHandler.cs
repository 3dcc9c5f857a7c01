/*
 * Wraps a callback for messages of type T, in a plain form or a form that also receives a stored
 * parameter. Notify calls whichever delegate the constructor set. Any exception the handler throws
 * is logged with Debug.Log and not rethrown, so the caller carries on.
 */
using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class MessageHandler<T>
    {
        protected System.Action<T, object> m_HandlerWithParam;
        protected System.Action<T> m_Handler;
        protected object m_Param;

        public MessageHandler(System.Action<T> handler)
        {
            m_Handler = handler;
        }

        public MessageHandler(System.Action<T, object> handler, object param = null)
        {
            m_HandlerWithParam = handler;
            m_Param = param;
        }

        public object getParam()
        {
            return m_Param;
        }

        /// <summary>
        /// Replaces the parameter; later Notify calls pass the new value to the handler.
        /// </summary>
        public void setParam(object param)
        {
            m_Param = param;
        }

        public void Notify(T t)
        {
            try
            {
                if (m_Handler != null)
                {
                    m_Handler(t);
                }

                // Each constructor sets only one delegate, so in practice only one of the two
                // branches runs.
                if (m_HandlerWithParam != null)
                {
                    m_HandlerWithParam(t, m_Param);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(string.Format("Notify Error: {0}", e.ToString()));
            }
        }
    }
}
