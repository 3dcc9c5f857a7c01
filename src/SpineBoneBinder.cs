/*
 * Keeps a list of bindings that pin a BinderObject to a bone of a Spine skeleton, at the bone's
 * origin or its tail. Update moves each binding every frame. A binding that is not forever ages by
 * the frame time; once past its lifetime it is dropped and its object deactivated. Positions are
 * computed in skeleton space, turned into world space by the Spine object's transform and, if a
 * ParentObject is set, into that object's local space, keeping the binder's own z.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

namespace GalriVo.Inverse
{
    public class SpineBoneBinder : MonoBehaviour
    {
        private List<BindDef> m_BindDefs = new List<BindDef>();
        /// <summary>
        /// Expired bindings are collected here during the loop and removed afterwards, because
        /// removing from m_BindDefs inside its own foreach would throw.
        /// </summary>
        private List<BindDef> m_FreeBindDefs = new List<BindDef>();

        void Update()
        {
            foreach (var bindDef in m_BindDefs)
            {
                bool isKeep = true;
                if (!bindDef.IsForever)
                {
                    bindDef.CurrentTime += Time.deltaTime;
                    // A timed binding expires on the first frame whose accumulated time is
                    // strictly greater than LifeTime.
                    if (bindDef.CurrentTime > bindDef.LifeTime) isKeep = false;
                }

                if (!isKeep)
                {
                    m_FreeBindDefs.Add(bindDef);
                    continue;
                }

                SetPosition(bindDef);
            }

            if (m_FreeBindDefs.Count > 0)
            {
                foreach (var bindDef in m_FreeBindDefs)
                {
                    m_BindDefs.Remove(bindDef);
                    bindDef.BinderObject.SetActive(false);
                }

                m_FreeBindDefs.Clear();
            }
        }

        public void AddBindDef(BindDef bindDef)
        {
            // Bindings whose bone was never resolved are rejected. Placement happens at once, so
            // the object is in position before the next Update.
            if (bindDef != null && bindDef.BindBone != null && bindDef.BinderObject != null && bindDef.SpineObject != null)
            {
                m_BindDefs.Add(bindDef);
                SetPosition(bindDef);
            }
        }

        public void RemoveBindDef(BindDef bindDef)
        {
            if (bindDef != null)
            {
                // Unlike expiry, removing a binding leaves its object active.
                m_BindDefs.Remove(bindDef);
            }
        }

        private void SetPosition(BindDef bindDef)
        {
            Vector3 newPos = new Vector3(0, 0, 0);
            switch (bindDef.UsePositionType)
            {
                case BindDef.PositionType.ORIGIN: newPos = GetOriginPosition(bindDef); break;
                case BindDef.PositionType.TAIL: newPos = GetTailPosition(bindDef); break;
                // An undefined type such as INVALID logs a warning and places the object at the
                // local origin.
                default: Debug.LogWarning("use no defined PositionType"); break;
            }

            bindDef.BinderObject.transform.localPosition = newPos;
        }

        private Vector3 GetOriginPosition(BindDef bindDef)
        {
            // SpineOffsetY is applied only in origin mode.
            Vector3 newPos = bindDef.SpineObject.transform.TransformPoint(new Vector3(bindDef.BindBone.WorldX, bindDef.BindBone.WorldY + bindDef.SpineOffsetY, 0));
            if (bindDef.ParentObject != null) newPos = bindDef.ParentObject.transform.InverseTransformPoint(newPos);
            newPos.z = bindDef.BinderObject.transform.localPosition.z;
            return newPos;
        }

        private Vector3 GetTailPosition(BindDef bindDef)
        {
            // For the tail, the point moves from the bone origin along the bone's world rotation
            // by the bone length; rotation 90 with length 2 gives (WorldX, WorldY + 2).
            float rotation = bindDef.BindBone.WorldRotationX * (float)System.Math.PI / 180.0f;
            float cosRotation = (float)System.Math.Cos(rotation);
            float sinRotation = (float)System.Math.Sin(rotation);

            Vector3 newPos = bindDef.SpineObject.transform.TransformPoint(new Vector3(bindDef.BindBone.WorldX + cosRotation * bindDef.BindBone.Data.Length, bindDef.BindBone.WorldY + sinRotation * bindDef.BindBone.Data.Length, 0));
            if (bindDef.ParentObject != null) newPos = bindDef.ParentObject.transform.InverseTransformPoint(newPos);
            newPos.z = bindDef.BinderObject.transform.localPosition.z;
            return newPos;
        }

        public class BindDef
        {
            public GameObject BinderObject = null;
            public GameObject SpineObject = null;
            public GameObject ParentObject = null;

            public float SpineOffsetY = 0;

            private string m_BoneName = string.Empty;
            private Bone m_BindBone = null;
            /// <summary>
            /// Forever bindings ignore LifeTime and never expire on their own.
            /// </summary>
            public bool IsForever = true;
            public PositionType UsePositionType = PositionType.INVALID;
            public float LifeTime = 0;
            public float CurrentTime = 0;

            /// <summary>
            /// The setter looks the bone up on SpineObject's SkeletonRenderer, so SpineObject must
            /// be assigned first; an unknown name or a missing renderer leaves both the name and
            /// the bone unchanged.
            /// </summary>
            public string BindBoneName
            {
                get { return m_BoneName; }
                set
                {
                    Spine.Unity.SkeletonRenderer render = null;
                    if (SpineObject != null) render = SpineObject.GetComponent<Spine.Unity.SkeletonRenderer>();
                    if (render != null && render.skeleton != null)
                    {
                        Bone bone = render.skeleton.FindBone(value);
                        if (bone != null)
                        {
                            m_BoneName = value;
                            m_BindBone = bone;
                        }
                    }
                }
            }

            public Bone BindBone { get { return m_BindBone; } }

            public enum PositionType
            {
                INVALID = -1,
                ORIGIN,
                TAIL
            }
        }
    }
}
