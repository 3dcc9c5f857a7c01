/*
 * Shows a long data list in a vertical grid by recycling a fixed pool of item objects: ColumnCount
 * per row, for the visible rows plus ColumnBufferLines. m_CurrentRow is the data row bound to the
 * first pooled row. When the content's y passes two rows, ScrollNext moves the first pooled row to
 * the end and rebinds it through OnItemUpdate; below one row, ScrollPrevious does the reverse.
 * Drags move the content by hand with ScrollRect disabled, while flings and snapping use
 * ScrollRect again, and Update plays GoToNext/GoToPrevious moves. NoEnd makes data rows wrap
 * around, and Init must run before any scrolling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class VerticalInfiniteScrollWindow : InfiniteScrollWindow
    {
        #region Props

        /// <summary>
        /// how many columns used to display items
        /// </summary>
        public int ColumnCount = 1;

        /// <summary>
        /// buffer lines count high than visiable rows
        /// </summary>
        public int ColumnBufferLines = 2;

        /// <summary>
        /// When true, rows wrap from the last data row back to the first, and Init switches the
        /// ScrollRect to elastic movement.
        /// </summary>
        public bool NoEnd = false;

        /// <summary>
        /// Speed of GoToNext/GoToPrevious moves, in rows per second.
        /// </summary>
        public float MoveSpeed = 1f;

        #endregion // Props

        #region Private Props

        int m_VisiableRows;
        int m_TotalRows;
        /// <summary>
        /// Number of data rows: the item count divided by the column count, rounded up.
        /// </summary>
        int m_DataEndRow;
        /// <summary>
        /// Data row bound to the first pooled row; under NoEnd it can go negative or reach the end
        /// before ScrollNext/ScrollPrevious wrap it.
        /// </summary>
        int m_CurrentRow;

        /// <summary>
        /// Content y during a manual drag, written to the content on each OnDrag.
        /// </summary>
        float m_DragY;
        /// <summary>
        /// Content y at the last OnEndDrag or OnValueChange, used to tell the scroll direction.
        /// </summary>
        float m_LastY;
        /// <summary>
        /// Row pitch: cell height plus vertical spacing.
        /// </summary>
        float m_ItemHeight;

        float m_ScaleFactor = 1f;

        /// <summary>
        /// Remaining distance of a GoToNext/GoToPrevious move that Update still has to apply.
        /// </summary>
        float m_MoveDelta;

        Vector2 m_LastDelta = Vector2.zero;    
        Vector2 m_BeginDragPosition;

        // Cached grid layout group
        UnityEngine.UI.GridLayoutGroup m_GridLayoutGroup;
        #endregion // Private Props

        #region Internal Props

        public bool IsDragging
        {
            // OnBeginDrag disables the ScrollRect and OnEndDrag re-enables it, so a disabled
            // ScrollRect marks a drag in progress.
            get { return !ScrollRect.enabled; }
        }

        #endregion // Internal Props

        #region Properties

        /// <summary>
        /// end row index is first row index + total rows amount -1.
        /// </summary>
        int EndRowIndex
        {
            get
            {
                return m_CurrentRow + m_TotalRows - 1;
            }
        }

        float MaxScrollRows
        {
            get
            {
                // Caps flings in OnEndDrag at row height times five times the visible rows, e.g.
                // 100 * 25 = 2500 units per second for five visible rows.
                return m_VisiableRows * 5f;
            }
        }

        public int CurrentRow
        {
            get
            {
                int row = 0;
                Vector2 anchorPosition = ContentRect.anchoredPosition;
                // Counts rows scrolled within the pool and clamps them to the pool size. Adds them
                // to m_CurrentRow, then wraps the sum once into 0..m_DataEndRow-1. E.g.
                // m_CurrentRow -2 at y 1.4 rows gives -1, which becomes 6 with seven data rows.
                row = Mathf.RoundToInt(Mathf.Abs(anchorPosition.y / m_ItemHeight));
                int result = m_CurrentRow + Mathf.Clamp(row, 0, m_TotalRows);
                            
                if (result < 0)
                {
                    result += m_DataEndRow;
                }
                else if (result >= m_DataEndRow)
                {
                    result -= m_DataEndRow;
                }
                return result;
            }
        }

        #endregion // Properties

        #region Runtime Properties

        /// <summary>
        /// Content Rect created dynamically from sroll rect
        /// </summary>
        public override RectTransform ContentRect
        {
            get
            {
                // On first access, builds a top-stretched content child as tall as this window,
                // carrying a GridLayoutGroup that the GridLayoutGroup property configures later.
                if (ScrollRect.content == null)
                {
                    GameObject content = new GameObject("Content");
                    content.transform.SetParent(transform);

                    ScrollRect.content = content.AddComponent<RectTransform>();
                    ScrollRect.content.anchorMin = new Vector2(0, 1);
                    ScrollRect.content.anchorMax = new Vector2(1, 1);
                    ScrollRect.content.pivot = new Vector2(0.5f, 1f);
                    ScrollRect.content.sizeDelta = new Vector2(0, RectTransform.sizeDelta.y);
                    ScrollRect.content.anchoredPosition3D = Vector3.zero;
                    ScrollRect.content.localRotation = Quaternion.identity;
                    ScrollRect.content.localScale = Vector3.one;
                    ScrollRect.content.gameObject.AddComponent<UnityEngine.UI.GridLayoutGroup>();
                }

                return ScrollRect.content;
            }
        }
        
        /// <summary>
        /// Layout group component created dynamically for managing the cells 
        /// </summary>
        public UnityEngine.UI.GridLayoutGroup GridLayoutGroup
        {
            get
            {
                // Configured only on the first access, so later changes to ColumnCount or the
                // template are not applied.
                if (m_GridLayoutGroup == null && ContentRect != null)
                {
                    m_GridLayoutGroup = ContentRect.GetComponent<UnityEngine.UI.GridLayoutGroup>();
                    if (m_GridLayoutGroup == null)
                    {
                        m_GridLayoutGroup = ContentRect.gameObject.AddComponent<UnityEngine.UI.GridLayoutGroup>();
                    }

                    m_GridLayoutGroup.constraint = UnityEngine.UI.GridLayoutGroup.Constraint.FixedColumnCount;
                    m_GridLayoutGroup.constraintCount = ColumnCount;
                    m_GridLayoutGroup.startAxis = UnityEngine.UI.GridLayoutGroup.Axis.Horizontal;
                    m_GridLayoutGroup.startCorner = UnityEngine.UI.GridLayoutGroup.Corner.UpperLeft;

                    if (ItemTemplate != null)
                    {
                        // set cell size
                        RectTransform rectTransform = ItemTemplate.transform as RectTransform;
                        if (rectTransform != null)
                        {
                            m_GridLayoutGroup.cellSize = rectTransform.sizeDelta;
                        }
                        LayoutElement layoutElement = ItemTemplate.GetComponent<LayoutElement>();
                        if (layoutElement != null && !layoutElement.ignoreLayout)
                        {
                            // A LayoutElement that takes part in layout overrides the template's
                            // sizeDelta with its minimum width and height.
                            m_GridLayoutGroup.cellSize = new Vector2(layoutElement.minWidth, layoutElement.minHeight);
                        }
                    }
                }
                return m_GridLayoutGroup;
            }
        }

        #endregion // Runtime Properties

        #region MonoBehaviour methods

        void Update()
        {
            // Runs only while not dragging; a pending move takes precedence over snapping.
            if (ScrollRect.enabled)
            {
                if (Mathf.Abs(m_MoveDelta) > float.Epsilon)
                {
                    float moveAmount = 0f;
                    if (m_MoveDelta > 0f)
                    {
                        // Moves MoveSpeed rows per second toward the target; e.g. 100-unit rows,
                        // speed 1 and 0.016 s frames give 1.6 units per frame.
                        moveAmount = MoveSpeed * m_ItemHeight * Time.deltaTime;
                    }
                    else
                    {
                        moveAmount = -MoveSpeed * m_ItemHeight * Time.deltaTime;
                    }
                    float lastMoveDelta = m_MoveDelta;
                    m_MoveDelta -= moveAmount;
                    // If a step overshoots, the sign of the remainder flips and the step is cut
                    // back: with 1.0 left, a 1.6 step moves exactly 1.0 and ends the move.
                    if (lastMoveDelta > 0f && m_MoveDelta < 0f || lastMoveDelta < 0f && m_MoveDelta > 0f)
                    {
                        moveAmount += m_MoveDelta;
                        m_MoveDelta = 0f;
                    }

                    ContentRect.anchoredPosition += new Vector2(0f, moveAmount);
                }
                else if (FixPositionToItem)
                {
                    // Fine tune the value, by FixSpeedAsItemSize
                    float targetValue = 0f;
                    Vector2 anchoredPosition = ContentRect.anchoredPosition;
                    // Snaps toward the nearest whole row at FixSpeedAsItemSize rows per second; y
                    // 130 with 100-unit rows heads for 100.
                    targetValue = Mathf.Round(anchoredPosition.y / m_ItemHeight) * m_ItemHeight;

                    ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, Mathf.MoveTowards(ContentRect.anchoredPosition.y, targetValue, m_ItemHeight * FixSpeedAsItemSize * Time.deltaTime));
                }
            }
        }

        #endregion // MonoBehaviour methods

        #region Override InfiniteWindow methods

        public override void UpdateContentRectSize()
        {
            if (GridLayoutGroup != null
                && GridLayoutGroup.constraint == UnityEngine.UI.GridLayoutGroup.Constraint.FixedColumnCount)
            {
                float cellHeight = GridLayoutGroup.cellSize.y;
                // Sized for the pooled rows only, not the whole data list: e.g. 90-unit cells, 10
                // spacing, six rows and no padding give 610.
                float height = (cellHeight + GridLayoutGroup.spacing.y) * m_TotalRows + GridLayoutGroup.spacing.y + GridLayoutGroup.padding.top + GridLayoutGroup.padding.bottom;
                ContentRect.sizeDelta = new Vector2(ContentRect.sizeDelta.x, height);
            }
        }

        private void UpdateProperties()
        {
            if (DataList != null)
            {
                int columnCount = GridLayoutGroup.constraintCount;
                // Rounds up so a partial last row counts: 19 items in 3 columns give 7 rows, 18
                // items give 6. The column count must be at least 1.
                if (DataList.Count % columnCount > 0)
                {
                    m_DataEndRow = (DataList.Count / columnCount) + 1;
                }
                else
                {
                    m_DataEndRow = (DataList.Count / columnCount);
                }

                m_ItemHeight = GridLayoutGroup.cellSize.y + GridLayoutGroup.spacing.y;
                // Visible rows round up to cover a partial row, then buffer rows are added, each
                // capped at the data row count. A 450-unit window with 100-unit rows gives 5
                // visible rows and 7 in total.
                m_VisiableRows = Mathf.Clamp((int)Mathf.Ceil(RectTransform.rect.height / m_ItemHeight), 0, m_DataEndRow);
                m_TotalRows = Mathf.Clamp(m_VisiableRows + ColumnBufferLines, 0, m_DataEndRow);
                UpdateContentRectSize();
            }
        }

        public override void Init(IList dataList, Action<int, GameObject> itemUpdateCallback)
        {
            if (dataList == null)
            {
                // A null list leaves the window untouched.
                return;
            }

            DataList = dataList;
            OnItemUpdate = itemUpdateCallback;

            UpdateProperties();

            if (NoEnd) 
            {
                // Elastic movement also skips the drag clamp that OnDrag applies under Clamped
                // movement.
                ScrollRect.movementType = ScrollRect.MovementType.Elastic;
            }

            ScrollRect.horizontal = false;
            ScrollRect.vertical = true;

            // update the scale factor of scroll rect's parent for dragging threshold
            Canvas canvas = GetComponentInParent<Canvas>();
            if (canvas != null)
            {
                // Divides the last drag delta in OnEndDrag; stays 1 without a parent Canvas.
                m_ScaleFactor = canvas.scaleFactor;
            }  

            // Cleanup the rect content object,destroy instance which is cloned from template.
            ClearItems();

            int targetCount = GridLayoutGroup.constraintCount * m_TotalRows;
            for (int i = 0; i < targetCount; i++)
            {
                // Creates at most one pool slot per data item, and none at all when no update
                // callback is given.
                if (OnItemUpdate != null && i < DataList.Count)
                {                  
                    GameObject itemInstance = CreateItem();
                    if (itemInstance != null)
                    {
                        OnItemUpdate(i, itemInstance );
                    }
                }
            }
        }

        public override void UpdateData(IList dataList)
        {
            DataList = dataList;

            if (DataList != null)
            {
                UpdateProperties();

                // Tops the pool up by the smaller of its missing slots and the items not yet
                // covered: 21 slots, 10 children and 15 items create 5.
                int totalVisibileCount = GridLayoutGroup.constraintCount * m_TotalRows;
                int itemCount = ScrollRect.content.childCount;
                if (itemCount < totalVisibileCount)
                {
                    int deliveryCount = totalVisibileCount - itemCount;
                    int requireCount = DataList.Count - itemCount;
                    int requireItems = deliveryCount;

                    if (deliveryCount >= requireCount)
                    {
                        requireItems = requireCount;
                    }

                    for (int i = 0; i < requireItems; i++)
                    {
                        CreateItem();
                    }
                }
                // Update the data of rect content
                for (int i = 0; i < ContentRect.childCount; i++)
                {
                    Transform child = ContentRect.GetChild(i);
                    // Every child is rebound starting from m_CurrentRow. Slots past the data end
                    // are hidden, and surplus children from a larger earlier list stay hidden
                    // rather than destroyed.
                    int dataIndex = m_CurrentRow * GridLayoutGroup.constraintCount + i;
                    if (dataIndex > -1 && dataIndex < DataList.Count)
                    {
                        child.gameObject.SetActive(true);
                        if (OnItemUpdate != null)
                        {
                            OnItemUpdate(dataIndex, child.gameObject);
                        }
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
        }

        public override void GoToItem(int index)
        {
            if (DataList == null)
            {
                return;
            }

            index = Mathf.Clamp(index, 0, DataList.Count - 1);
            int row = index / GridLayoutGroup.constraintCount;
            if (!NoEnd)
            {
                // Resets to the top and replays ScrollNext once per row, e.g. three calls for
                // index 10 with 3 columns. Calls past the data end do nothing, and under NoEnd the
                // method moves nothing.
                ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, 0f);
                m_CurrentRow = 0;

                for (int i = 0; i < row; i++)
                {
                    ScrollNext();
                }
            }
        }

        public void GoToNext()
        {
            if (DataList == null || DataList.Count <= 1)
            {
                return;
            }

            // Reads as (FixPositionToItem and not at the limit) or NoEnd; a request is ignored
            // while a move is still pending.
            if (FixPositionToItem && ScrollRect.verticalNormalizedPosition < 1f || NoEnd)
            {
                if (Mathf.Abs(m_MoveDelta) < float.Epsilon)
                {
                    m_MoveDelta = -m_ItemHeight;
                }
            }
        }

        public void GoToPrevious()
        {
            if (DataList == null || DataList.Count <= 1)
            {
                return;
            }

            if (FixPositionToItem && ScrollRect.verticalNormalizedPosition > 0f || NoEnd)
            {
                if (Mathf.Abs(m_MoveDelta) < float.Epsilon)
                {
                    m_MoveDelta = m_ItemHeight;
                }
            }
        }

        protected override bool ScrollPrevious()
        {
            if (DataList == null)
            {
                return false;
            }

            bool scrolled = false;
            // Each pass takes the current last child and makes it first; counting i down keeps the
            // moved row in column order.
            int rowIndex = ContentRect.childCount - 1;
            if (m_CurrentRow > 0)
            {
                m_CurrentRow -= 1;
                for (int i = GridLayoutGroup.constraintCount - 1; i >= 0; i--)
                {
                    Transform child = ContentRect.GetChild(rowIndex);
                    if (child != null)
                    {
                        child.SetAsFirstSibling();
                        int dataIndex = m_CurrentRow * GridLayoutGroup.constraintCount + i;
                        if (dataIndex > -1)
                        {
                            child.gameObject.SetActive(true);
                            if (OnItemUpdate != null)
                            {
                                OnItemUpdate(dataIndex, child.gameObject);
                            }
                        }
                        else
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                }
                GridLayoutGroup.CalculateLayoutInputHorizontal();
                GridLayoutGroup.CalculateLayoutInputVertical();
                GridLayoutGroup.SetLayoutVertical();
                // Places the content at two rows, clear of the one-row threshold that triggers
                // ScrollPrevious again.
                ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, m_ItemHeight  * 2f);
                scrolled = true;
                return scrolled;
            }
            else if (NoEnd && m_TotalRows > 2)
            {
                m_CurrentRow -= 1;
                for (int i = GridLayoutGroup.constraintCount - 1; i >= 0; i--)
                {
                    Transform child = ContentRect.GetChild(rowIndex);
                    if (child != null)
                    {
                        child.SetAsFirstSibling();
                        
                        int dataIndex = m_CurrentRow * GridLayoutGroup.constraintCount + i;
                        if (m_CurrentRow < 0)
                        {
                            dataIndex = (m_DataEndRow + m_CurrentRow) * GridLayoutGroup.constraintCount + i;
                        }
                        if (dataIndex > -1)
                        {
                            child.gameObject.SetActive(true);
                            if (OnItemUpdate != null)
                            {
                                OnItemUpdate(dataIndex, child.gameObject);
                            }
                        }
                        else
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                }

                // reset to table end
                if (EndRowIndex < 0)
                {
                    // Pulls m_CurrentRow back into range once the whole pool is negative: with 7
                    // data rows and 6 pooled, row -6 becomes 1, the same position modulo 7.
                    m_CurrentRow = m_DataEndRow - m_TotalRows;
                }

                GridLayoutGroup.CalculateLayoutInputHorizontal();
                GridLayoutGroup.CalculateLayoutInputVertical();
                GridLayoutGroup.SetLayoutVertical();
                ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, m_ItemHeight * 2f);
                scrolled = true;

                return scrolled;
            }

            return scrolled;
        }

        protected override bool ScrollNext()
        {
            if (DataList == null)
            {
                return false;
            }

            bool scrolled = false;
            // Advances only while a data row remains past the pool: with 7 data rows and 6 pooled,
            // only row 0 can advance. The recycled row binds data row EndRowIndex, e.g. items 18
            // to 20 with 3 columns, and hides slots past the item count.
            if (m_CurrentRow + m_TotalRows < m_DataEndRow)
            {
                m_CurrentRow += 1;
                for (int i = 0; i < GridLayoutGroup.constraintCount; i++)
                {
                    Transform child = ContentRect.GetChild(0);
                    if (child != null)
                    {
                        child.SetAsLastSibling();
                        int dataIndex = EndRowIndex * GridLayoutGroup.constraintCount + i;
                        if (dataIndex < DataList.Count)
                        {
                            child.gameObject.SetActive(true);
                            if (OnItemUpdate != null)
                            {
                                OnItemUpdate(dataIndex, child.gameObject);
                            }
                        }
                        else
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                }
                GridLayoutGroup.CalculateLayoutInputHorizontal();
                GridLayoutGroup.CalculateLayoutInputVertical();
                GridLayoutGroup.SetLayoutVertical();
                ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, m_ItemHeight  * 1f);
                scrolled = true;

                return scrolled;
            }
            else if (NoEnd && m_TotalRows > 2)
            {
                m_CurrentRow += 1;
                for (int i = 0; i < GridLayoutGroup.constraintCount; i++)
                {
                    Transform child = ContentRect.GetChild(0);
                    if (child != null)
                    {
                        child.SetAsLastSibling();
                        int dataIndex = EndRowIndex * GridLayoutGroup.constraintCount + i;
                        if (EndRowIndex >= m_DataEndRow)
                        {
                            // Past the data end, the recycled row wraps to the start: EndRowIndex
                            // 7 with 7 data rows binds row 0.
                            dataIndex = (EndRowIndex - m_DataEndRow) * GridLayoutGroup.constraintCount + i;
                        }
                        if (dataIndex < DataList.Count)
                        {
                            child.gameObject.SetActive(true);
                            if (OnItemUpdate != null)
                            {
                                OnItemUpdate(dataIndex, child.gameObject);
                            }
                        }
                        else
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                }

                // reset to table end
                if ((EndRowIndex - m_TotalRows + 1) == m_DataEndRow)
                {
                    m_CurrentRow = 0;
                }

                GridLayoutGroup.CalculateLayoutInputHorizontal();
                GridLayoutGroup.CalculateLayoutInputVertical();
                GridLayoutGroup.SetLayoutVertical();
                ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, m_ItemHeight  * 1f);
                scrolled = true;

                return scrolled;
            }

            return scrolled;       
        }
        #endregion // Override superclass methods

        #region Event System handlers

        public override void OnPointerDown(PointerEventData eventData)
        {
            // Touching the list stops any fling in progress.
            ScrollRect.velocity = Vector2.zero;
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // Disabling the ScrollRect keeps it from moving the content during the drag; OnDrag
            // positions the content instead.
            ScrollRect.enabled = false;
            m_MoveDelta = 0;

            m_DragY = ContentRect.anchoredPosition.y;
            // Records the start point in the content's local space via Camera.main; OnDrag
            // measures against it.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(ContentRect, eventData.position, Camera.main, out m_BeginDragPosition);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            // Slow down scroll speed when anchoredPosition.y < 0
            Vector2 v = ContentRect.anchoredPosition;
            if (v.y < 0)
            {
                // Above the top, the delta is damped by (H + 1.5y) / H, e.g. an 800-unit window at
                // y -200 keeps 62.5%. Past the bottom, it is damped by the remaining content
                // fraction.
                eventData.delta = eventData.delta * Mathf.Clamp01(((RectTransform.sizeDelta.y + (1.5f * ContentRect.anchoredPosition.y)) / RectTransform.sizeDelta.y));
            }
            else if (ContentRect.anchoredPosition.y > (ContentRect.sizeDelta.y - RectTransform.sizeDelta.y))
            {
                eventData.delta = eventData.delta * Mathf.Clamp01(((ContentRect.sizeDelta.y - ContentRect.anchoredPosition.y) / ContentRect.sizeDelta.y));
            }

            Vector2 dragPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(ContentRect, eventData.position, Camera.main, out dragPosition);
            // Adds the pointer's offset from the drag start, at most one row either way; the
            // damped delta above only feeds the direction check and the fling.
            m_DragY += Mathf.Clamp(dragPosition.y - m_BeginDragPosition.y, -m_ItemHeight, m_ItemHeight);

            // clamp drag position
            if (ScrollRect.movementType == ScrollRect.MovementType.Clamped)
            {
                m_DragY = Mathf.Clamp(m_DragY, 0f, ContentRect.sizeDelta.y - RectTransform.sizeDelta.y);
            }

            // goto next or previous when drag upper/lower threshold
            if (eventData.delta.y > 0f)
            {
                // Crossing two rows recycles forward, and shifting both m_DragY and the start
                // point by one row keeps the next offset consistent with the moved content.
                if (m_DragY > (m_ItemHeight *2f) && ScrollNext())
                {
                    m_DragY -= m_ItemHeight * 1f;
                    m_BeginDragPosition.y += m_ItemHeight * 1f;                   
                }
            }
            else
            {
                // Below one row the pool recycles backward, with the same one-row shift in the
                // other direction.
                if (m_DragY < (m_ItemHeight * 1f) && ScrollPrevious())
                {
                    m_DragY += m_ItemHeight * 1f;
                    m_BeginDragPosition.y -= m_ItemHeight * 1f;                    
                }
            }

            ContentRect.anchoredPosition = new Vector2(ContentRect.anchoredPosition.x, m_DragY);
            m_LastDelta = eventData.delta;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {           
            // Recorded so OnValueChange measures scroll direction from the drag's final position.
            m_LastY = ContentRect.anchoredPosition.y;
            ScrollRect.enabled = true;
            ScrollRect.OnEndDrag(eventData);
            
            if (!FixPositionToItem)
            {
                // Flings from the last damped delta: y is divided by the Canvas scale factor,
                // capped at one row, and multiplied by MaxScrollRows. E.g. delta 40, factor 2,
                // 100-unit rows and 5 visible rows give 20 * 25 = 500.
                Vector2 velocity = new Vector2(m_LastDelta.x, Mathf.Clamp(m_LastDelta.y / m_ScaleFactor, -m_ItemHeight, m_ItemHeight) * MaxScrollRows);
                ScrollRect.velocity = velocity;
            }
            m_LastDelta = Vector2.zero;
        }

        public override void OnValueChange(Vector2 normalPosition)
        {
            float posY = ContentRect.anchoredPosition.y;
            // Direction comes from comparing with m_LastY; recycling uses the same two-row and
            // one-row thresholds as OnDrag.
            if (posY > m_LastY)
            {
                if (posY > m_ItemHeight * 2f)
                {
                    ScrollNext();
                }
            }
            else if (posY < m_LastY)
            {
                if (posY < m_ItemHeight * 1f)
                {
                    ScrollPrevious();
                }
            }

            if (!NoEnd)
            {
                // Without NoEnd, overshooting either end cancels any pending GoToNext/GoToPrevious
                // move.
                if (ScrollRect.verticalNormalizedPosition < 0f || ScrollRect.verticalNormalizedPosition > 1f)
                {
                    m_MoveDelta = 0f;
                }
            }
            m_LastY = ContentRect.anchoredPosition.y;
        }

        #endregion // Event System handlers
    }
}
