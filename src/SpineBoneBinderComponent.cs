/*
 * Makes its own GameObject follow a bone of a Spine skeleton each frame, at the bone origin or
 * tail plus an offset. It sets its z rotation from the starting rotation plus an offset and,
 * optionally, the bone's rotation. Without a bone or a SpineObject it deactivates its GameObject
 * on the next Update. Subclasses hook in through OnUpdate, which runs after each successful
 * placement.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GalriVo.Inverse
{
    public class SpineBoneBinderComponent : MonoBehaviour
    {
        public SkeletonRenderer SpineObject;
        public Vector2 PositionOffset;
        public bool StayOrientation = true;
        public float RotationOffset;
        public bool AttachToBoneTail;
        Bone m_Bone;
        Vector3 m_OriginalRotation;
        Transform m_CachedSpineTransform;
        GameObject m_CachedGameObject;
        Transform m_CachedTransform;

        /// <summary>
        /// The getter returns the bone's data name, or an empty string when there is no bone. The
        /// setter needs a SpineObject with a Renderer and places the object at once through Update;
        /// an empty name or missing renderer clears the bone, which turns the object off on its
        /// next Update.
        /// </summary>
        public string BindingBoneName
        {
            get { return m_Bone != null && m_Bone.Data != null ? m_Bone.Data.Name : string.Empty; }
            set
            {
                if (!string.IsNullOrEmpty(value) && null != SpineObject && null != SpineObject.GetComponent<Renderer>())
                {
                    m_Bone = SpineObject.skeleton.FindBone(value);
                    Update();
                }
                else
                {
                    m_Bone = null;
                }
            }
        }

        /// <summary>
        /// The cached transforms and game object are looked up on first use and reused after that.
        /// </summary>
        Transform CachedSpineTransform
        {
            get
            {
                if (null == m_CachedSpineTransform && null != SpineObject)
                {
                    m_CachedSpineTransform = SpineObject.transform;
                }
                return m_CachedSpineTransform;
            } 
        }

        GameObject CachedGameObject
        {
            get
            {
                if (null == m_CachedGameObject)
                {
                    m_CachedGameObject = gameObject;
                }
                return m_CachedGameObject;
            } 
        }

        Transform CachedTransform
        {
            get
            {
                if (null == m_CachedTransform)
                {
                    m_CachedTransform = CachedGameObject.transform;
                }
                return m_CachedTransform;
            }
        }

        void Awake()
        {
            // The starting rotation is the base that RotationOffset and the bone rotation are
            // added to each frame. It is taken before a bone set right after AddComponent first
            // turns the object.
            m_OriginalRotation = CachedTransform.eulerAngles;
        }

        public static bool ContainsBone(SkeletonRenderer renderer, string name)
        {
            // False for a null renderer or for a name the skeleton lacks.
            return null != renderer && null != renderer.skeleton.FindBone(name);
        }

        protected virtual void OnUpdate()
        {
            //do nothing
        }
        void Update()
        {
            if (null != m_Bone && null != SpineObject)
            {
                float x = m_Bone.WorldX;
                float y = m_Bone.WorldY;

                if (AttachToBoneTail)
                {
                    // For tail placement, the bone's world rotation is converted from degrees to
                    // radians and the bone length is added along it; rotation 0 with length 3 adds
                    // 3 to x.
                    float rad = m_Bone.WorldRotationX * Mathf.Deg2Rad;
                    x += Mathf.Cos(rad) * m_Bone.Data.Length;
                    y += Mathf.Sin(rad) * m_Bone.Data.Length;
                }

                // PositionOffset is added in skeleton space, so the Spine object's transform
                // scales and rotates it.
                Vector3 spinePoint = CachedSpineTransform.TransformPoint(new Vector3(x + PositionOffset.x, y + PositionOffset.y, 0));

                if (null != CachedTransform.parent)
                {
                    // Converting into the parent's space lets the result be written to
                    // localPosition; the current z is kept.
                    spinePoint = CachedTransform.parent.transform.InverseTransformPoint(spinePoint);
                }

                Vector3 localPos = CachedTransform.localPosition;
                spinePoint.z = localPos.z;
                CachedTransform.localPosition = spinePoint;

                // With a starting z of 10 and RotationOffset 5, z is 15; when StayOrientation is
                // off, the bone's Rotation value is added too.
                float z = m_OriginalRotation.z + RotationOffset;
                if (!StayOrientation)
                {
                    z += m_Bone.Rotation;
                }
                CachedTransform.eulerAngles = new Vector3(m_OriginalRotation.x, m_OriginalRotation.y, z);

                OnUpdate();
            }
            else
            {
                CachedGameObject.SetActive(false);
            }
        }
    }
}
