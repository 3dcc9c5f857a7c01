/*
 * Recycles a path-following effect when its BezierPathComponent calls the WayToDie callback. The
 * component is looked for on this object first, then in active children.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/RecyclableBezierPathComponent")]
    public class RecyclableBezierPathComponent : RecyclableObjectComponent
    {
        private BezierPathComponent m_BezierPathComponent;
 
        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_BezierPathComponent = GetComponent<BezierPathComponent>();
            if (null == m_BezierPathComponent)
            {
                m_BezierPathComponent = GetComponentInChildren<BezierPathComponent>(false);
            }

            if (null == m_BezierPathComponent)
            {
                // With no path component there is nothing to wait for, so the object goes back to
                // the pool at once.
                Recycle();
            }
            else
            {
                // Assigning the callback replaces any earlier one, so reuse does not stack
                // handlers.
                m_BezierPathComponent.WayToDie = (obj) =>
                {
                    Recycle();
                };
            }
        }
    }
}
