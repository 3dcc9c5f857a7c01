/*
 * Base for components that return a pooled object to ObjectSpawnPoolManager. The pool calls Enable
 * and Initialize on spawn and Disable on recycle. Initialize hands off to the subclass's
 * OnInitialize, which decides when the effect is finished, or, when RecycleAfterGivenTime is
 * positive, recycles on a timer instead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class RecyclableObjectComponent : MonoBehaviour
    {
        /// <summary>
        /// Lifetime in seconds. Zero or less leaves recycling to the subclass.
        /// </summary>
        public float RecycleAfterGivenTime = 0.0f;
        /// <summary>
        /// Invoked once per recycle and then cleared, so a listener must be added again for each
        /// spawn.
        /// </summary>
        public System.Action<GameObject> OnRecycled;

        private float m_RecycleAfterTime = 0.0f;
        private GameObject m_CachedGameObject;

        public GameObject CachedGameObject
        {
            get
            {
                if( null == m_CachedGameObject )
                {
                    m_CachedGameObject = gameObject;
                }

                return m_CachedGameObject;
            }
        }

        public void Initialize()
        {
            // The two branches exclude each other. With a positive time OnInitialize never runs,
            // so a subclass's own completion watch is skipped.
            if (RecycleAfterGivenTime <= 0.0f )
            {
                OnInitialize ();
            }
            else
            {
                // Example: spawned at Time.time 10 with a lifetime of 2.5, the deadline is 12.5.
                // Time.time is scaled, so the wait stretches when timeScale drops.
                m_RecycleAfterTime = Time.time + RecycleAfterGivenTime;

                StartCoroutine(RecycleAfterTimePeriod());
            }
        }

        public virtual void Enable()
        {
            if (!CachedGameObject.activeSelf)
            {
                CachedGameObject.SetActive(true);
            }
        }

        public virtual void Disable()
        {
            if (CachedGameObject.activeSelf)
            {
                CachedGameObject.SetActive(false);
            }
        }

        protected virtual void OnInitialize()
        {
        }

        IEnumerator RecycleAfterTimePeriod()
        {
            while (Time.time < m_RecycleAfterTime)
            {
                yield return null;
            }

            Recycle();
        }

        protected void Recycle()
        {
            // The manager disables the object as it recycles it, so OnRecycled is called with the
            // object already back in the pool.
            ObjectSpawnPoolManager.Instance.RecycleObject(this.gameObject);

            if (null != OnRecycled)
            {
                OnRecycled(this.gameObject);
                OnRecycled = null;
            }
        }
    }
}
