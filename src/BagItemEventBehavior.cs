/*
 * Routes pointer input on a bag item through three handlers: click detection, drag forwarding to a
 * scroll window, and long-press detection. Start registers them with the inherited handler list.
 * Each press turns click and long-press detection back on and resets the long-press state. A drag
 * that begins turns both off. A long press that reaches a listener also cancels the pending click.
 */
using GalriVo;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{

    public class BagItemEventBehavior : CustomPointerEvent
    {
        private ClickDetectHandler m_ClickDetectHandler = new ClickDetectHandler();
        
        private InfScrollWindowDragHandler m_InfSWDragHandler = new InfScrollWindowDragHandler();

        private LongPressDragEventHandler m_LPDEvendHanler = new LongPressDragEventHandler();

        public InfiniteScrollWindow ScrollWindow;

        public CustomPointerEventHandler.FnOnPointerEvent OnClick
        {
            get { return m_ClickDetectHandler.OnClick; }
            set { m_ClickDetectHandler.OnClick = value; }
        }

        public System.Action<GameObject, Vector2> OnSourceClick
        {
            get { return m_ClickDetectHandler.OnSourceClick; }
            set { m_ClickDetectHandler.OnSourceClick = value; }
        }

        public System.Action<GameObject, Vector2> OnLongTermPressEnter;

        public bool EnableLongPressDragEvent
        {
            get { return m_LPDEvendHanler.EnableLongTermPress; }
            set { m_LPDEvendHanler.EnableLongTermPress = value; }
        }

        /// <summary>
        /// The handlers are registered in this order: click, drag and then long press. ScrollWindow
        /// is copied into the drag handler only once, here, so it must be assigned before Start
        /// runs.
        /// </summary>
        void Start()
        {
            this.m_EventHandlers.Add(m_ClickDetectHandler);
            
            this.m_InfSWDragHandler.ScrollWindow = this.ScrollWindow; 
            this.m_EventHandlers.Add(m_InfSWDragHandler);
            this.m_LPDEvendHanler.LongPressTime = 1.0f;
            // The long-press handler reports to OnSourceLongTermPress, which forwards to the
            // public OnLongTermPressEnter field.
            this.m_LPDEvendHanler.OnLongPressEnter = this.OnSourceLongTermPress;

            this.m_EventHandlers.Add(m_LPDEvendHanler);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // Each new press turns click and long-press detection back on, because a drag or a
            // long press in the previous gesture may have turned them off. ResetHandler clears the
            // old long-press progress before the base class dispatches the event.
            this.m_ClickDetectHandler.Enable = true;
            this.m_LPDEvendHanler.Enable = true;
            this.m_LPDEvendHanler.ResetHandler();
            base.OnPointerDown(eventData);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // Once a drag starts, the gesture can no longer produce a click or a long press. Only
            // the scroll-window drag handler stays active.
            this.m_ClickDetectHandler.Enable = false;
            this.m_LPDEvendHanler.Enable = false;
            base.OnBeginDrag(eventData);
        }

        /// <summary>
        /// If no listener is attached, click detection stays on, so releasing the pointer after the
        /// long press can still produce a click.
        /// </summary>
        private void OnSourceLongTermPress(PointerEventData eventData)
        {
            if (OnLongTermPressEnter != null)
            {
                OnLongTermPressEnter(eventData.pointerPress, eventData.position);
                // Click detection is turned off after the listener runs, so the release that ends
                // this long press is not also reported as a click.
                this.m_ClickDetectHandler.Enable = false;
            }
        }
    }
}
