/*
 * Relays pointer and drag callbacks from the Unity event system on this UI object to a list of
 * handler objects, so that one component can host several gesture behaviours. Subclasses fill
 * m_EventHandlers. Each callback, and each Update, walks that list in order and passes the event
 * to every non-null handler whose Enable is true. RootCanvas and ScaleFactor expose the root
 * canvas above this object and its scale. OnClickEvent reads or writes the click callback held by
 * ClickDetectHandler entries in the list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The required Image gives the object a graphic for the event system's raycasts, which lets
    /// the pointer callbacks below reach it.
    /// </summary>
    [RequireComponent (typeof(Image))]
    public class CustomPointerEvent : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Subclasses add to this list, and list order is the order in which handlers are called.
        /// An empty list turns every callback into a no-op.
        /// </summary>
        protected List<CustomPointerEventHandler> m_EventHandlers = new List<CustomPointerEventHandler>();
        private Canvas m_RootCanvas;
        public Canvas RootCanvas
        {
            get
            {
                // The result is cached only once a root canvas is found. If no ancestor has one,
                // the search runs again on every access.
                if (m_RootCanvas == null)
                {
                    // Picks the first canvas marked isRootCanvas among this object and its
                    // ancestors.
                    Canvas[] canvases = GetComponentsInParent<Canvas>();
                    foreach (Canvas canvas in canvases)
                    {
                        if (canvas != null && canvas.isRootCanvas)
                        {
                            m_RootCanvas = canvas;
                            break;
                        }
                    }
                }
                return m_RootCanvas;
            }
        }
        public float ScaleFactor
        {
            get
            {
                // Falls back to 1 when there is no root canvas, which leaves any value scaled by
                // it unchanged.
                if (RootCanvas != null){
                    return RootCanvas.scaleFactor;
                }
                return 1;
            }
        }

        public System.Action OnClickEvent
        {
            get
            {
                // The getter returns the callback of the first ClickDetectHandler in the list, or
                // null when the list has none.
                for (int i = 0; i < m_EventHandlers.Count; ++i)
                {
                    ClickDetectHandler clickDetectHandler = m_EventHandlers[i] as ClickDetectHandler;
                    if (clickDetectHandler != null){
                        return clickDetectHandler.OnClickEvent;
                    }
                }
                return null;
            }

            set
            {
                // The setter assigns the same callback to every ClickDetectHandler, not just the
                // first. With none in the list, the value is dropped.
                for (int i = 0; i < m_EventHandlers.Count; ++i)
                {
                    ClickDetectHandler clickDetectHandler = m_EventHandlers[i] as ClickDetectHandler;
                    if (clickDetectHandler != null){
                        clickDetectHandler.OnClickEvent = value;
                    }
                }
            }
        }
        void Update()
        {   
            // Gives each enabled handler a per-frame tick driven by this component.
            for (int i = 0; i < m_EventHandlers.Count; ++i)
            {
                CustomPointerEventHandler handler = m_EventHandlers[i];
                if (handler != null && handler.Enable)
                {
                    handler.Update();
                }
            }   
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {   
            // Every callback below uses the same dispatch: null entries and handlers with Enable
            // false are skipped, and the rest receive the event in list order.
            for (int i = 0; i < m_EventHandlers.Count; ++i)
            {
                CustomPointerEventHandler handler = m_EventHandlers[i];
                if (handler != null && handler.Enable)
                {   
                    handler.OnPointerDown(eventData);
                }
            }   
        }
        public virtual void OnPointerExit(PointerEventData eventData)
        {   
            for (int i = 0; i < m_EventHandlers.Count; ++i)
            {
                CustomPointerEventHandler handler = m_EventHandlers[i];
                if (handler != null && handler.Enable)
                {
                    handler.OnPointerExit(eventData);
                }
            }   
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {   
            for (int i = 0; i < m_EventHandlers.Count; ++i)
            {
                CustomPointerEventHandler handler = m_EventHandlers[i];
                if (handler != null && handler.Enable)
                {   
                    handler.OnPointerUp(eventData);
                }
            }   
        }
        public virtual void OnDrag(PointerEventData eventData)
        {   
            for (int i = 0; i < m_EventHandlers.Count; ++i)
            {
                CustomPointerEventHandler handler = m_EventHandlers[i];
                if (handler != null && handler.Enable)
                {   
                    handler.OnDrag(eventData);
                }
            }   
        }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {   
            for (int i = 0; i < m_EventHandlers.Count; ++i)
            {
                CustomPointerEventHandler handler = m_EventHandlers[i];
                if (handler != null && handler.Enable)
                {   
                    handler.OnBeginDrag(eventData);
                }       
            }   
        }
        public virtual void OnEndDrag(PointerEventData eventData)
        {   
            for (int i = 0; i < m_EventHandlers.Count; ++i)
            {
                CustomPointerEventHandler handler = m_EventHandlers[i];
                if (handler != null && handler.Enable)
                {   
                    handler.OnEndDrag(eventData);
                }
            }
        }
    }
}
