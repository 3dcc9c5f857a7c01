using UnityEngine;
using Spine.Unity;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Keeps a monster's shadow under its skeleton, following it sideways only.
    /// </summary>
    public class ShadowComponent : MonoBehaviour
    {
        private SkeletonRenderer m_Skeleton;

        public void Init(SkeletonRenderer skeleton)
        {
            m_Skeleton = skeleton;
        }

        void LateUpdate()
        {
            if (m_Skeleton != null)
            {
                Vector3 position = transform.position;
                position.x = m_Skeleton.transform.position.x;
                transform.position = position;
            }
        }
    }
}
