/*
 * Plain base for pointer handlers: it implements the UnityEngine.EventSystems down, exit, up and
 * drag interfaces with empty virtual methods, so a subclass overrides only the events it needs and
 * inherits no-ops for the rest.
 */
namespace GalriVo.Inverse
{
    using UnityEngine.EventSystems;
    
    public class CustomPointerEventHandler : IPointerDownHandler, IPointerExitHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Callback shape shared by subclasses, taking the raw pointer event.
        /// </summary>
        public delegate void FnOnPointerEvent(PointerEventData eventData);

        public bool Enable = true;
        public virtual void Update(){}

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }
        
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }
        
        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
