/*
 * Hands a mostly horizontal drag that starts on this vertically scrolling menu over to
 * MainScrollView. OnBeginDrag decides the axis once, from the first delta. While that choice
 * holds, OnDrag and OnEndDrag forward the event through SendMessage, and the local ScrollRect and
 * VerticalInfiniteScrollWindow stay disabled until the drag ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
	public class DragMainMenuController : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler 
	{
		public GameObject MainScrollView;
		
		private VerticalInfiniteScrollWindow m_InfinteScrollWindow;
		private ScrollRect m_ScrollView;
		private bool m_IsScrollingMainMenu;

		void Awake()
		{
			m_ScrollView = gameObject.GetComponent<ScrollRect>();
			m_InfinteScrollWindow = gameObject.GetComponent<VerticalInfiniteScrollWindow>();
		}
		public void OnBeginDrag(PointerEventData eventData)
		{  	
			if (eventData != null)
			{
				// A drag counts as horizontal only when |x| strictly exceeds |y|. A tie such as
				// delta (3, 3) counts as vertical and leaves the menu scrolling locally.
				m_IsScrollingMainMenu = System.Math.Abs(eventData.delta.x) > System.Math.Abs(eventData.delta.y);	
				
				if (m_IsScrollingMainMenu)
				{
					if (MainScrollView != null)
					{
						MainScrollView.SendMessage("OnBeginDrag", eventData, SendMessageOptions.DontRequireReceiver);
					}
					if (m_ScrollView != null)
					{
						// Disabling the local scrollers keeps them from moving the list while the
						// other view takes the drag. OnEndDrag turns them back on.
						m_ScrollView.enabled = false;
					}
					if (m_InfinteScrollWindow != null)
					{
						m_InfinteScrollWindow.enabled = false;
					}
				}
			}
		}
		public void OnDrag(PointerEventData eventData)
		{  	
			if (m_IsScrollingMainMenu && MainScrollView != null)
			{
				MainScrollView.SendMessage("OnDrag", eventData, SendMessageOptions.DontRequireReceiver);
			}
		}
		public void OnEndDrag(PointerEventData eventData)
		{  	
			if ( m_IsScrollingMainMenu )
			{
				if (MainScrollView != null)
				{
					MainScrollView.SendMessage("OnEndDrag", eventData, SendMessageOptions.DontRequireReceiver);
				}
				
				if (m_ScrollView != null)
				{
					m_ScrollView.enabled = true;
				}
				if (m_InfinteScrollWindow != null)
				{
					m_InfinteScrollWindow.enabled = true;
				}
				// Cleared so that the next gesture decides its axis again.
				m_IsScrollingMainMenu = false;
			}
		}
	}
}
