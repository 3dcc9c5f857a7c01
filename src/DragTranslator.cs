/*
 * Feeds one pointer stream to two scrolling components. In Start, DragTranslator registers one
 * adapter for an InfiniteScrollWindow and one for a ScrollRect, and the CustomPointerEvent base
 * then passes both the same events, in that order. Each adapter forwards only while its target is
 * assigned and enabled, so disabling a target silences its adapter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse 
{
	public class InfScrollWindowDragHandler : CustomPointerEventHandler
	{
		public InfiniteScrollWindow ScrollWindow;

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (ScrollWindow != null && ScrollWindow.enabled) 
			{        
	            ScrollWindow.OnPointerDown(eventData);
			}
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			if (ScrollWindow != null && ScrollWindow.enabled) 
			{
	        	// A release is forwarded as OnEndDrag, so the window sees a drag end on every
	        	// release, including presses that never became drags.
	        	ScrollWindow.OnEndDrag(eventData);
			}
		}

		public override void OnDrag(PointerEventData eventData)
		{ 
			if (ScrollWindow != null && ScrollWindow.enabled) 
			{
		   		ScrollWindow.OnDrag(eventData);
			}
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			if (ScrollWindow != null && ScrollWindow.enabled) 
			{
		    	ScrollWindow.OnBeginDrag(eventData);
			}
		}
	}

	public class ScrollRectDragHandler : CustomPointerEventHandler
	{
		public ScrollRect ScrollRect;

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (ScrollRect != null && ScrollRect.enabled) 
			{
				// Zeroing velocity stops any inertial glide as soon as the list is touched again.
				ScrollRect.velocity = Vector2.zero;
			}
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			if (ScrollRect != null && ScrollRect.enabled) 
			{
				ScrollRect.OnEndDrag(eventData);
			}
		}

		public override void OnDrag(PointerEventData eventData)
		{	
			if (ScrollRect != null && ScrollRect.enabled) 
			{
				ScrollRect.OnDrag(eventData);
			}
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{	
			if (ScrollRect != null && ScrollRect.enabled) 
			{
				ScrollRect.OnBeginDrag(eventData);
			}
		}
	}

	public class DragTranslator : CustomPointerEvent
	{
		public InfiniteScrollWindow InfiniteScrollWindow;
		public ScrollRect ScrollRect;

		void Start()
		{  
			InfScrollWindowDragHandler scrollWindowHandler = new InfScrollWindowDragHandler();
            scrollWindowHandler.ScrollWindow = InfiniteScrollWindow;
            // List order sets call order, so the infinite window gets each event before the
            // ScrollRect. Both adapters are added even when a field is unassigned; the null check
            // inside each adapter then makes it a no-op.
            m_EventHandlers.Add(scrollWindowHandler);

			ScrollRectDragHandler scrollRectHandler = new ScrollRectDragHandler();
			scrollRectHandler.ScrollRect = ScrollRect;
			m_EventHandlers.Add(scrollRectHandler);	
		}
	}
}
