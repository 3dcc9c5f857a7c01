/*
 * Caches the GameObject, Transform, CircleCollider2D and Rigidbody2D after the first lookup, so
 * repeated access skips the engine calls.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class BaseSoRObject : MonoBehaviour
    {
        private GameObject m_CachedGameObject;
        private Transform m_CachedTransform;
        private CircleCollider2D m_CachedCollider;
        private Rigidbody2D m_CachedRigidbody;

        public GameObject CachedGameObject
        {
            get
            {
                if (null == m_CachedGameObject)
                    m_CachedGameObject = gameObject;

                return m_CachedGameObject;
            }
        }

        public Transform CachedTransform
        {
            get
            {
                if (null == m_CachedTransform)
                    m_CachedTransform = transform;

                return m_CachedTransform;
            }
        }

        /// <summary>
        /// Only a collider that is found gets cached. When the GameObject has none, GetComponent
        /// returns null and the lookup repeats on every access. Unity's null check also treats a
        /// destroyed collider as null, so it is looked up again.
        /// </summary>
        public CircleCollider2D CachedCollider
        {
            get
            {
                    if (m_CachedCollider != null)
                    {
                        return m_CachedCollider;
                    }
                    if (CachedGameObject)
                    {
                        m_CachedCollider = CachedGameObject.GetComponent<CircleCollider2D>();
                        return m_CachedCollider;
                    }
                return null;                
            }
        }

        /// <summary>
        /// Follows the same rule: a missing Rigidbody2D is searched for again on each access.
        /// </summary>
        public Rigidbody2D CachedRigidbody
        {
            get
            {
                if (m_CachedRigidbody != null)
                {
                    return m_CachedRigidbody;
                }
                if (CachedGameObject)
                {
                    m_CachedRigidbody = CachedGameObject.GetComponent<Rigidbody2D>();
                    return m_CachedRigidbody;
                }
                return null;
            }
        }
    }
}
