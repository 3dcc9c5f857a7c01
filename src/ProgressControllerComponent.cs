/*
 * Base for components that report skill progress, keeping a dirty flag and a cached value that
 * subclasses recompute lazily.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public abstract class ProgressControllerComponent : MonoBehaviour
    {
        protected bool m_IsProgressDirty = true;
        protected float m_CachedProgress;

        public abstract float GetProgress();
    }
}
