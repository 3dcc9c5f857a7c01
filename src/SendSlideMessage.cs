/*
 * Limits which pages in PageList are active while a ScrollRect pages through them, reading the
 * current page and orientation from the FixedItemPosition on the same object. When a drag begins,
 * the current page and its two neighbours are activated so they can slide into view. When the drag
 * ends, or ChangeTargetPosition jumps to a page, a coroutine waits DeactiveNeighborTime seconds
 * and then leaves only the current page active. At most one such coroutine is pending, and
 * disabling the component cancels it and collapses to the current page at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(ScrollRect))]
    public class SendSlideMessage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler 
    {
        public List<GameObject> PageList = new List<GameObject>();

        public float DeactiveNeighborTime = 1f;

        int m_CurrentUIItemIndex = UIPageSystem.MainMenuStartPageIndex;

        FixedItemPosition m_FixedItemPositionComponent;
        Coroutine m_DeactivateNeighborsRoutine;

        public int CurrentUIItemIndex
        {
            get
            {
                return m_CurrentUIItemIndex;
            }
        }
   
        public GameObject CurrentUIItem
        {
            get
            {
                if (PageList != null && m_CurrentUIItemIndex >= 0 && m_CurrentUIItemIndex < PageList.Count)
                {
                    return PageList[m_CurrentUIItemIndex];
                }

                return null;
            }
        }

        void Awake()
        {
            m_FixedItemPositionComponent = GetComponent<FixedItemPosition>();
        }

        void OnDisable()
        {
            RemoveDeactivateNeighborsRoutine();
            ActivateCurrentItemIndex();
            m_DeactivateNeighborsRoutine = null;
        }

        public void Initialize()
        {
            ActivateCurrentItemIndex();    
        }

        public void ChangeTargetPosition(int pageIndex)
        {
            if (m_CurrentUIItemIndex != pageIndex)
            {
                // The target and its neighbours are activated first, then a delayed collapse is
                // scheduled; a call with the current index does nothing.
                ActivateNeighborItems(pageIndex);              
                m_CurrentUIItemIndex = pageIndex;
                DefferDeactivateNeighborItems();
            }
        }

        void DefferDeactivateNeighborItems()
        {
            // Stopping any earlier timer first means the delay always counts from the latest call.
            RemoveDeactivateNeighborsRoutine();
            m_DeactivateNeighborsRoutine = StartCoroutine(DefferDeactivateNeighborRoutine());
        }

        System.Collections.IEnumerator DefferDeactivateNeighborRoutine()
        {
            yield return new WaitForSeconds(DeactiveNeighborTime);

            ActivateCurrentItemIndex();
            
            m_DeactivateNeighborsRoutine = null;
        }

        void ActivateCurrentItemIndex()
        {
            for (int i = 0; i < PageList.Count; i++)
            {
                // The page kept is the one FixedItemPosition reports, not m_CurrentUIItemIndex.
                PageList[i].SetActive(i == m_FixedItemPositionComponent.CurrentItemIndex);
            }
        }

        void ActivateNeighborItems(int index)
        {
            int maxIndex = PageList.Count - 1;
            // Clamping merges the edges: with five pages, index 0 activates pages 0 and 1, and
            // index 4 activates pages 3 and 4.
            int prevIndex = Mathf.Clamp(index - 1, 0, maxIndex);
            int afterIndex = Mathf.Clamp(index + 1, 0, maxIndex);

            for (int i = 0; i < PageList.Count; i++)
            {
                PageList[i].SetActive(i == index || i == prevIndex || i == afterIndex);
            }
        }

        void RemoveDeactivateNeighborsRoutine()
        {
            if (m_DeactivateNeighborsRoutine != null)
            {
                StopCoroutine(m_DeactivateNeighborsRoutine);
                m_DeactivateNeighborsRoutine = null;
            }
        }

        #region UIBehaviour handler

        public void OnBeginDrag(PointerEventData eventData)
        {
            // In a vertical layout, neighbours are only shown when the drag starts more vertical
            // than horizontal, e.g. delta (3, 8). A horizontal layout shows them on every drag.
            if (m_FixedItemPositionComponent.isVertical)
            {                
                if (Mathf.Abs(eventData.delta.x) < Mathf.Abs(eventData.delta.y))
                {
                    RemoveDeactivateNeighborsRoutine();
                    ActivateNeighborItems(m_FixedItemPositionComponent.CurrentItemIndex);
                }
            }
            else if (!m_FixedItemPositionComponent.isVertical)
            {
                RemoveDeactivateNeighborsRoutine();
                ActivateNeighborItems(m_FixedItemPositionComponent.CurrentItemIndex);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_FixedItemPositionComponent != null)
            {
                // Adopts the page FixedItemPosition settled on before scheduling the collapse.
                m_CurrentUIItemIndex = m_FixedItemPositionComponent.CurrentItemIndex;
            }          
            
            DefferDeactivateNeighborItems();
        }
        #endregion     
    }
}
