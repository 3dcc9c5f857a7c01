/*
 * Turns pointer events into click, double click, long press and long-press drag callbacks.
 * OnPointerDown starts a press, Update times it and raises OnLongPressEnter once it passes
 * LongPressTime, and OnDrag reports dragging only during a long press. OnPointerUp closes the
 * press with either the long-press end callbacks or a click. A touch ID on UIPageManager.Instance
 * is shared across handlers: a press claims it when it is free, and only the same pointer releases
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class LongPressDragEventHandler : CustomPointerEventHandler
    {
        public float LongPressTime = 0.4f;

        public bool IsPressing { get; private set; }

        public bool IsLongPressing { get; private set; }

        public bool IsLongPressDragging { get; private set; }

        public bool DragWhenLongPress;

        public bool EnableClick = true;

        public bool EnableLongTermPress = true;

        public CustomPointerEventHandler.FnOnPointerEvent OnLongPressEnter;

        public CustomPointerEventHandler.FnOnPointerEvent OnLongPressLeave;

        public CustomPointerEventHandler.FnOnPointerEvent OnLongPressBeginDrag;

        public CustomPointerEventHandler.FnOnPointerEvent OnLongPressDrag;

        public CustomPointerEventHandler.FnOnPointerEvent OnLongPressEndDrag;

        public CustomPointerEventHandler.FnOnPointerEvent OnDoubleClick;

        public CustomPointerEventHandler.FnOnPointerEvent OnClick;

        private float m_PressCounter;

        private PointerEventData m_lastEvent;

        public override void Update()
        {
            if (Enable && IsPressing)
            {
                m_PressCounter += Time.deltaTime;

                // Fires once per press, passing the pointer-down event.
                if (!IsLongPressing && m_PressCounter > LongPressTime)
                {
                    IsLongPressing = true;

                    // On Long Press Enter
                    if (EnableLongTermPress && OnLongPressEnter != null)
                    {
                        OnLongPressEnter(m_lastEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the press state but leaves the shared touch ID as it is.
        /// </summary>
        public void ResetHandler()
        {
            IsPressing = false;
            IsLongPressing = false;
            IsLongPressDragging = false;
            m_PressCounter = 0f;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            IsPressing = true;
            m_lastEvent = eventData;

            // The timer and the long-press flag are reset only when no touch is claimed; otherwise
            // the earlier values carry on.
            if (UIPageManager.Instance.CurrentTouchID <= -1)
            {
                IsLongPressing = false;
                m_PressCounter = 0;

                UIPageManager.Instance.CurrentTouchID = eventData.pointerId;
            }
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            // Leaving the object stops the timer and suppresses a click or double click on
            // release; a long press already entered still ends normally.
            IsPressing = false;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            // A long press takes priority over clicks: the leave and end-drag callbacks fire even
            // if no drag started, then the state resets.
            if (IsLongPressing)
            {
                if (EnableLongTermPress && OnLongPressLeave != null)
                {
                    OnLongPressLeave(eventData);
                }
                if (EnableLongTermPress && OnLongPressEndDrag != null)
                {
                    OnLongPressEndDrag(eventData);
                }

                IsLongPressDragging = false;
                IsLongPressing = false;
                m_PressCounter = 0;
            }
            else
            {
                // A double click needs a click count above one and no drag; both kinds of click
                // need the pointer still pressed on the object.
                if (eventData.clickCount > 1 && !eventData.dragging)
                {
                    if (IsPressing && OnDoubleClick != null)
                    {
                        OnDoubleClick(eventData);
                    }
                }
                else
                {
                    if (IsPressing && EnableClick && OnClick != null)
                    {
                        OnClick(eventData);
                    }
                }
            }

            IsPressing = false;

            if (UIPageManager.Instance.CurrentTouchID == eventData.pointerId)
            {
                UIPageManager.Instance.CurrentTouchID = -1;
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            // The first drag event of a long press fires the begin callback and later ones fire
            // the drag callback; IsLongPressDragging is set even when the begin callback is
            // switched off.
            if (DragWhenLongPress && IsLongPressing)
            {
                if (!IsLongPressDragging)
                {
                    // On Long Press Begin Drag
                    if (EnableLongTermPress && OnLongPressBeginDrag != null)
                    {
                        OnLongPressBeginDrag(eventData);
                    }

                    IsLongPressDragging = true;
                }
                else
                {
                    // On Long Press Dragging
                    if (EnableLongTermPress && OnLongPressDrag != null)
                    {
                        OnLongPressDrag(eventData);
                    }
                }
            }
        }
    }
}
