/*
 * Turns pointer input on a story view into PlayMaker FSM input: holding the pointer raises the FSM
 * float SpeedMultiplier from 1 to 10, and releasing restores 1 and may send "Click". OnSkip sends
 * "Skip" and reports an analytics action.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class StoryManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private PlayMakerFSM m_StoryFSM;

        [SerializeField]
        private GameObject m_NextImage;

        private bool m_ButtonDown = false;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (m_StoryFSM != null)
            {
                m_StoryFSM.FsmVariables.GetFsmFloat("SpeedMultiplier").Value = 10.0f;

                // A press counts as a click only if m_NextImage was showing when it began; a press
                // that starts while it is hidden only speeds playback and sends nothing on
                // release.
                if(m_NextImage.activeSelf)
                    m_ButtonDown = true;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (m_StoryFSM != null)
            {
                m_StoryFSM.FsmVariables.GetFsmFloat("SpeedMultiplier").Value = 1.0f;

                if (m_ButtonDown)
                {
                    m_StoryFSM.SendEvent("Click");
                    m_ButtonDown = false;
                }    
            }
        }

        public void OnSkip()
        {
            if (m_StoryFSM != null)
            {
                m_StoryFSM.SendEvent("Skip");

                AnalyticsManager.SendActionEvent(AnalyticsManager.ActionStorySkipEventName);
            }
        }
    }
}
