/*
 * PlayMaker action that pops the top page off the UIPageSystem held in the Behaviour variable and
 * then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory(ActionCategory.ScriptControl)]
    public class PageSystemPopPageAction : FsmStateAction
    {
        [ObjectType(typeof(MonoBehaviour))]
        [Tooltip("PageSystem object to be called from")]
        public FsmObject Behaviour;

        private UIPageSystem m_PageSystem;

        public override void OnEnter()
        {
            m_PageSystem = Behaviour.Value as UIPageSystem;
            // If the object is empty or is not a UIPageSystem, the action finishes without doing
            // anything.
            if (null == m_PageSystem)
            {
                Finish();
                return;
            }

            // EnableQueuedTask is true only while PopPage runs and is set back to false right
            // after.
            m_PageSystem.EnableQueuedTask = true;
            m_PageSystem.PopPage();
            m_PageSystem.EnableQueuedTask = false;
            Finish();
        }
    }
}
