/*
 * PlayMaker action that pushes a page onto a UIPageSystem. It reads the page name, and optionally
 * a second name, from the Parameters array, then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategory(ActionCategory.ScriptControl)]
    public class PageSystemPushPageAction : FsmStateAction
    {
        [ObjectType(typeof(MonoBehaviour))]
        [Tooltip("PageSystem object to be called from")]
        public FsmObject Behaviour;

        [Tooltip("Method paramters. NOTE: these must match the method's signature!")]
        public FsmVar[] Parameters;

        [Tooltip("Hide last frame")]
        public bool HideLastFrame;

        private UIPageSystem m_PageSystem;

        public override void OnEnter()
        {
            m_PageSystem = Behaviour.Value as UIPageSystem;
            if (null == m_PageSystem)
            {
                Finish();
                return;
            }

            m_PageSystem.EnableQueuedTask = true;
            // With fewer than two parameters, only the first one is used. For example, one
            // parameter calls PushPage(name, keepLast), while two or more also pass the second
            // string and ignore any later entries.
            if (2 > Parameters.Length) // no initial frame
            {
                FsmVar p0 = Parameters[0];
                // UpdateValue refreshes the FsmVar from its bound variable before GetValue reads
                // it. A value that is not a string becomes null through the as cast.
                p0.UpdateValue();
                string ptName = p0.GetValue() as string;
                // The last argument is the inverse of HideLastFrame, so ticking HideLastFrame
                // passes false.
                m_PageSystem.PushPage(ptName, !HideLastFrame);
            }
            else
            {
                FsmVar p0 = Parameters[0];
                p0.UpdateValue();
                FsmVar p1 = Parameters[1];
                p1.UpdateValue();
                string ptName = p0.GetValue() as string;
                string ifName = p1.GetValue() as string;
                m_PageSystem.PushPage(ptName, ifName, !HideLastFrame);
            }
            m_PageSystem.EnableQueuedTask = false;
            Finish();
        }
    }
}
