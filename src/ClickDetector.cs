using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class ClickDetector : CustomPointerEvent
    {
        /// <summary>
        /// Called when the user clicked the switcher.
        /// </summary>
        public CustomPointerEventHandler.FnOnPointerEvent OnClick;

        // NOTE - 20150505 - Get The source of pointer event
        public Action <GameObject, Vector2> OnSourceClick;
        
        /// <summary>
        /// Delegates are copied at Start, so OnClick or OnSourceClick assigned after Start never
        /// reach the handler.
        /// </summary>
        private void Start()
        {
            // Since there is no better way to implement these classes, we just add the only one.
            if (m_EventHandlers != null)
            {
                ClickDetectHandler eventHandle = new ClickDetectHandler();
                if (eventHandle != null)
                {
                    eventHandle.OnClick = OnClick;
                    eventHandle.OnSourceClick = OnSourceClick;
                    m_EventHandlers.Add(eventHandle);
                }
            }
        }
    }

}
