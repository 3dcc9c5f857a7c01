/*
 * Polls pending ClientRequester objects once per frame from a single Unity component. Callers
 * register requesters through MakeRequest on the Instance, which is found or created on first use.
 * Each Update calls WaitForReply on every registered requester and drops those whose status is no
 * longer WaitingForReply. The lists exist only after Awake, so MakeRequest and RemoveRequest
 * return false before it has run.
 */
namespace GalriVo.Inverse
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class ClientRequestManager : MonoBehaviour
    {
        // m_RequestList

        List<ClientRequester> m_RequestList;
        List<ClientRequester> m_RemovedRequestList;

        // public members

        #region Interface

        public static ClientRequestManager Instance
        {
            get
            {
                // Lookup order is the cached static, then a scene search, then a new GameObject
                // carrying the component; AddComponent runs Awake at once on an active object, so
                // the lists are ready when this returns.
                if (null == m_Instance)
                {
                    m_Instance = FindObjectOfType(typeof(ClientRequestManager)) as ClientRequestManager;
                }

                if (null == m_Instance)
                {
                    GameObject obj = new GameObject("ClientRequestManager");
                    m_Instance = obj.AddComponent<ClientRequestManager>();
                }

                return m_Instance;
            }
        }
        #endregion

        #region Mono Funcation

        /// <summary>
        /// Awake。
        /// </summary>
        void Awake()
        {
            m_RequestList = new List<ClientRequester>(16);

            m_RemovedRequestList = new List<ClientRequester>(8);
        }

        public bool MakeRequest(ClientRequester requester)
        {
            if (requester != null && m_RequestList != null)
            {
                // Duplicates are rejected so that one requester is not polled twice in the same
                // frame.
                if (m_RequestList.Contains(requester) == false)
                {
                    m_RequestList.Add(requester);

                    return true;
                }
            }

            return false;
        }

        public bool RemoveRequest(ClientRequester requester)
        {
            if (requester != null && m_RequestList != null)
            {
                return m_RequestList.Remove(requester);
            }

            return false;
        }
        /// <summary>
        /// Update is called every frame, if the MonoBehaviour is enabled
        /// Update
        /// </summary>
        void Update()
        {
            if (m_RequestList != null && m_RemovedRequestList != null)
            {
                // Finished requesters are only gathered during the walk and removed after it,
                // because removing from a List while ForEach walks it throws
                // InvalidOperationException.
                m_RequestList.ForEach((ClientRequester requester) => {
                    if (requester.WaitForReply() != ClientRequester.Status.WaitingForReply)
                    {
                        m_RemovedRequestList.Add(requester);
                    }
                });

                // now remove finished request

                for (int i = 0; i < m_RemovedRequestList.Count; ++i)
                {
                    // The scratch list is reused every frame and cleared below, so the next Update
                    // starts with no stale entries and no new list is allocated.
                    m_RequestList.Remove(m_RemovedRequestList[i]);
                }

                // clear m_RemovedRequestList

                m_RemovedRequestList.Clear();
            }
        }


        #endregion

        // m_Instance

        static ClientRequestManager m_Instance;
    }
}
