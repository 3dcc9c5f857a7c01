using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    using UnityEngine.EventSystems;
    
    /// <summary>
    /// Raises click callbacks on pointer up only if this handler saw the press and the pointer did
    /// not leave in between.
    /// </summary>
    public class ClickDetectHandler : CustomPointerEventHandler
    {
        public FnOnPointerEvent OnClick;
        public Action<GameObject, Vector2> OnSourceClick;
        
        public Action OnClickEvent;

        public bool IsPressing { get; private set; }
        public override void OnPointerDown(PointerEventData eventData)
        {
            IsPressing = true;
            base.OnPointerDown(eventData);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            // Leaving the element cancels the pending click.
            IsPressing = false;
            base.OnPointerExit(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            // In some cases, the pressing status is reset by other action listener.
            // For example, CloseDialog in prefab. The close operation will destroy the prefab before the obPointerUp be called.
            if (IsPressing && eventData != null && eventData.clickCount == 1)
            {
                if (OnClick != null)
                {
                    OnClick(eventData);
                }
                
                if (OnClickEvent != null)
                {
                    OnClickEvent();
                }

                if (OnSourceClick != null)
                {
                    OnSourceClick(eventData.pointerPress, eventData.position);
                }
            }
            // reset the pressing flag.
            IsPressing = false;
        }
    }
}
