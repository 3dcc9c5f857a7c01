/*
 * Fits a parent BoxCollider2D to the rectangle spanned by two marker bones of a Spine skeleton.
 * InitBoundingBox finds the components and the bones by name. SetBoundingBox then maps each bone
 * position from skeleton space to world space and into the collider's local space, and sorts the
 * two corners per axis into min and max. It writes the center as the collider offset and the
 * extent as its size.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Runtime.CompilerServices;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/SpineBoundsComponent")]
    public class SpineBoundsComponent : MonoBehaviour
    {
        public string SpineBBTopRightBoneName = "BBTopRight";
        public string SpineBBBottomLeftBoneName = "BBBottomLeft";

        protected SkeletonAnimation m_SkeletonAnimation;
        protected BoxCollider2D m_Collider = null;
        protected Bone m_BBTopRightBone = null;
        protected Bone m_BBBottomLeftBone = null;

        public float MinX { get; private set; }
        public float MinY { get; private set; }
        public float MaxX { get; private set; }
        public float MaxY { get; private set; }
        public float Width { get { return Mathf.Abs(MaxX - MinX); } }
        public float Height { get { return Mathf.Abs(MaxY - MinY); } }

        public Vector3 Center { get { return new Vector3(MinX + (MaxX - MinX) * 0.5f, MinY + (MaxY - MinY) * 0.5f); } }

        void Start()
        {
            m_SkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
            m_Collider = gameObject.GetComponentInParent<BoxCollider2D>();
        }

        /// <summary>
        /// Can run before Start, so it fetches the components itself. Bones are found once and
        /// kept, so renaming them has no effect after a successful lookup.
        /// </summary>
        public void InitBoundingBox()
        {
            if (m_SkeletonAnimation == null) m_SkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
            if (m_Collider == null) m_Collider = gameObject.GetComponentInParent<BoxCollider2D>();
            
            if (m_SkeletonAnimation != null)
            {
                if (m_BBTopRightBone == null) m_BBTopRightBone = m_SkeletonAnimation.skeleton.Bones.Find(bone => bone.Data.Name == SpineBBTopRightBoneName);
                if (m_BBBottomLeftBone == null) m_BBBottomLeftBone = m_SkeletonAnimation.skeleton.Bones.Find(bone => bone.Data.Name == SpineBBBottomLeftBoneName);
            }   

            SetBoundingBox();   
        }

        public void SetBoundingBox()
        {
            // Does nothing, and keeps the previous bounds, when the collider or either bone is
            // missing.
            if (m_Collider != null && m_BBTopRightBone != null && m_BBBottomLeftBone != null)
            {
                Vector3 topRightPos = m_Collider.transform.InverseTransformPoint(transform.TransformPoint(new Vector3(m_BBTopRightBone.WorldX, m_BBTopRightBone.WorldY, 0.0f)));
                Vector3 bottomLeftPos = m_Collider.transform.InverseTransformPoint(transform.TransformPoint(new Vector3(m_BBBottomLeftBone.WorldX, m_BBBottomLeftBone.WorldY, 0.0f)));

                // Sorting per axis gives the same rectangle whichever corner lies on which side:
                // corners (2, 3) and (-1, 1) give Min (-1, 1), Max (2, 3), center (0.5, 2) and
                // size (3, 2).
                MinX = topRightPos.x < bottomLeftPos.x ? topRightPos.x : bottomLeftPos.x;
                MaxX = topRightPos.x >= bottomLeftPos.x ? topRightPos.x : bottomLeftPos.x;

                MinY = topRightPos.y < bottomLeftPos.y ? topRightPos.y : bottomLeftPos.y;
                MaxY = topRightPos.y >= bottomLeftPos.y ? topRightPos.y : bottomLeftPos.y;

                m_Collider.offset = new Vector2(Center.x, Center.y);
                m_Collider.size = new Vector2(Width, Height);
            }
        }

        private void ComputeBoundingBox(Skeleton skeleton)
        {

        }

        /// <summary>
        /// Widens the running min and max over vertices stored as x, y pairs; the caller seeds the
        /// four values.
        /// </summary>
        private void ComputeAABB(float[] vertices, ref float minX, ref float minY, ref float maxX, ref float maxY)
        {
            if (vertices != null)
            {
                for (int i = 0; i < vertices.Length; i += 2)
                {
                    float vx = vertices[i];
                    float vy = vertices[i + 1];

                    minX = Mathf.Min(minX, vx);
                    minY = Mathf.Min(minY, vy);
                    maxX = Mathf.Max(maxX, vx);
                    maxY = Mathf.Max(maxY, vy);
                }
            }
        }
    }
}
