/*
 * Shows a long data list as a horizontal grid of RowCount rows, but keeps only a small pool of
 * item objects: roughly the visible columns plus three, placed column by column by a
 * GridLayoutGroup. Init works out the column counts and creates the pool. Dragging, inertia and
 * button moves then shift the content. Whenever its x leaves the band between minus two and minus
 * one item widths, ScrollNext or ScrollPrevious moves one column of children from one end to the
 * other, rebinds them through OnItemUpdate and jumps the content back by one width. Every method
 * shares m_CurrentColumn, and with NoEnd it wraps around both data ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    public class HorizontalInfiniteScrollWindow : InfiniteScrollWindow
    {
        /// <summary>
        /// Read only the first time the GridLayoutGroup property runs, where it becomes
        /// constraintCount; all later code uses constraintCount, so changing this field afterwards
        /// does not change the layout.
        /// </summary>
        public int RowCount = 1; // when it's one, it will behave like a window list.

        /// <summary>
        /// Besides enabling wrapping in ScrollNext and ScrollPrevious, it makes Init switch the
        /// ScrollRect to Elastic movement, makes GoToItem return without moving, and lets GoToNext
        /// and GoToPrevious run at either end.
        /// </summary>
        public bool NoEnd; // When it's true, it will scroll the window again when it reach the last column

        /// <summary>
        /// Speed of the GoToNext and GoToPrevious animation in item widths per second; Update
        /// multiplies it by m_ItemWidth and the frame time.
        /// </summary>
        public float MoveSpeed = 1.0f;

        /// <summary>
        /// Whole columns that fit the viewport: viewport width divided by item width, truncated and
        /// capped at the number of data columns. Example: width 450 with items 100 wide gives 4.
        /// </summary>
        private int m_VisiableColumns;

        /// <summary>
        /// Pooled columns: visible plus three, capped at the data columns, so spare columns exist
        /// beyond the view for recycling; the pool holds this many columns times the row count of
        /// children.
        /// </summary>
        private int m_TotalColumns;

        /// <summary>
        /// Columns the data needs, rounded up: 25 items in 3 rows fill 8 columns plus one partial
        /// column, so 9.
        /// </summary>
        private int m_DataEndColumns;

        /// <summary>
        /// Data column shown by the first pooled column of children. In NoEnd mode it may run below
        /// zero or reach m_DataEndColumns before ScrollPrevious or ScrollNext maps it back.
        /// </summary>
        private int m_CurrentColumn;

        /// <summary>
        /// Item count at the last recompute; UpdateProperties skips all work while the count is
        /// unchanged.
        /// </summary>
        private int m_LastDataCount;

        /// <summary>
        /// Content x kept by hand during a drag, because OnBeginDrag disables the ScrollRect and
        /// OnDrag writes this value to the content on each event.
        /// </summary>
        private float m_dragX;

        /// <summary>
        /// Content x after the last OnValueChange or drag end; comparing the new x against it gives
        /// the scroll direction.
        /// </summary>
        private float m_lastX;

        /// <summary>
        /// Canvas scale factor read in Init; pointer deltas are divided by it so screen pixels
        /// become content units.
        /// </summary>
        private float m_ScaleFactor = 1f;

        /// <summary>
        /// Cell width taken from the grid; it is the unit for every threshold and offset below.
        /// </summary>
        private float m_ItemWidth;

        /// <summary>
        /// Distance still to animate from GoToNext or GoToPrevious; a negative value moves the
        /// content left to show the next column. Update consumes it, and a drag start cancels it.
        /// </summary>
        private float m_MoveDelta;

        /// <summary>
        /// Delta of the last drag event, turned into a release velocity in OnEndDrag.
        /// </summary>
        private Vector2 m_LastDelta = Vector2.zero;

        private GridLayoutGroup m_GridLayoutGroup;

        public bool IsDragging
        {
            get
            {
                // True while a drag is in progress, since OnBeginDrag disables the ScrollRect and
                // OnEndDrag enables it again.
                return !ScrollRect.enabled;
            }
        }

        private int EndColumnIndex
        {
            get
            {
                // Data column of the last pooled column: with m_CurrentColumn 4 and 6 pooled
                // columns it is 9.
                return m_CurrentColumn + m_TotalColumns - 1;
            }
        }

        private float MaxScrollColumns
        {
            get
            {
                // Multiplier that turns the last per-event drag delta into the release velocity in
                // OnEndDrag.
                return m_VisiableColumns * 5.0f;
            }
        }

        /// <summary>
        /// The start column in the window, this property will be changed when window scrolls.
        /// </summary>
        public int CurrentColumn
        {
            get
            {
                // Adds the whole item widths the content has moved, capped at the pool size, to
                // m_CurrentColumn, then wraps the result once into the data range. Example:
                // current 8, x at -2.4 widths and 10 data columns give 8 + 2 = 10, which is
                // returned as 0.
                int diff = (int)(Mathf.Round(Mathf.Abs(ContentRect.anchoredPosition.x / m_ItemWidth)));
                int currentLine = m_CurrentColumn + Mathf.Clamp(diff, 0, m_TotalColumns);
                if (currentLine < 0)
                {
                    currentLine += m_DataEndColumns;
                }
                else if (currentLine >= m_DataEndColumns)
                {
                    currentLine -= m_DataEndColumns;
                }
                return currentLine;
            }
        }

        public override RectTransform ContentRect
        {
            get
            {
                // Builds a content object when none is set: pivot and anchors on the left edge,
                // stretched to the full height, as wide as the window, with a GridLayoutGroup that
                // the property below then configures.
                if (ScrollRect.content == null)
                {
                    var go = new GameObject("Content");
                    go.transform.SetParent(transform);
                    ScrollRect.content = go.AddComponent<RectTransform>();
                    ScrollRect.content.anchorMin = Vector2.zero;
                    ScrollRect.content.anchorMax = new Vector2(0f, 1f);
                    ScrollRect.content.pivot = new Vector2(0f, 1f);
                    ScrollRect.content.sizeDelta = new Vector2(RectTransform.sizeDelta.x, 0f);
                    ScrollRect.content.anchoredPosition3D = Vector3.zero;
                    ScrollRect.content.localRotation = Quaternion.identity;
                    ScrollRect.content.localScale = Vector3.one;

                    ScrollRect.content.gameObject.AddComponent<GridLayoutGroup>();
                }
                return ScrollRect.content;
            }
        }

        public GridLayoutGroup GridLayoutGroup
        {
            get
            {
                // Found or added once and then cached, so this setup runs only on the first
                // access.
                if (m_GridLayoutGroup == null && ContentRect != null)
                {
                    m_GridLayoutGroup = ContentRect.GetComponent<GridLayoutGroup>();

                    if (m_GridLayoutGroup == null)
                    {
                        m_GridLayoutGroup = ContentRect.gameObject.AddComponent<GridLayoutGroup>();
                    }
                    m_GridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                    m_GridLayoutGroup.constraintCount = RowCount;
                    m_GridLayoutGroup.childAlignment = TextAnchor.MiddleLeft;
                    // A vertical start axis fills children column by column, so each run of
                    // constraintCount consecutive children is one column; ScrollNext and
                    // ScrollPrevious rely on this when they move blocks of children.
                    m_GridLayoutGroup.startAxis = GridLayoutGroup.Axis.Vertical;
                    m_GridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;

                    if (ItemTemplate != null)
                    {
                        // Cell size comes from the template's size; a LayoutElement that takes
                        // part in layout overrides it with its minimum width and height.
                        var rectTransform = ItemTemplate.transform as RectTransform;
                        if (rectTransform != null)
                        {
                            m_GridLayoutGroup.cellSize = rectTransform.sizeDelta;
                        }
                        var layoutElement = ItemTemplate.GetComponent<LayoutElement>();
                        if (layoutElement != null && !layoutElement.ignoreLayout)
                        {
                            m_GridLayoutGroup.cellSize = new Vector2(layoutElement.minWidth , layoutElement.minHeight);
                        }
                    }
                }
                return m_GridLayoutGroup;
            }
        }

        private void Update()
        {
            // Animation and snapping run only while not dragging; during a drag the content
            // follows m_dragX instead.
            if (ScrollRect.enabled)
            {
                if (Mathf.Abs(m_MoveDelta) > float.Epsilon)
                {
                    float offset = 0f;
                    if (m_MoveDelta > 0f)
                    {
                        offset = MoveSpeed * m_ItemWidth * Time.deltaTime;
                    }
                    else
                    {
                        offset = -MoveSpeed * m_ItemWidth * Time.deltaTime;
                    }

                    var preMove = m_MoveDelta;
                    m_MoveDelta -= offset;
                    // On overshoot the step is cut to what was left, so the move ends exactly on
                    // target. Example: 10 left and a step of 15 leave -5, and the step becomes 15
                    // - 5 = 10.
                    if (preMove > 0f && m_MoveDelta < 0f || preMove < 0f && m_MoveDelta > 0f)
                    {
                        offset -= 0f - m_MoveDelta;
                        m_MoveDelta = 0f;
                    }

                    // The ScrollRect reports this move through onValueChanged, where OnValueChange
                    // recycles columns as the animation passes the thresholds.
                    ContentRect.anchoredPosition += new Vector2(offset, 0f);
                }
                else if (FixPositionToItem)
                {
                    var xOffset = ContentRect.anchoredPosition.x;

                    // Snaps to the nearest multiple of the item width at FixSpeedAsItemSize widths
                    // per second: with width 100, x -260 heads for -300.
                    var currentX = Mathf.Round(xOffset / m_ItemWidth) * m_ItemWidth;
                    ContentRect.anchoredPosition = new Vector2(Mathf.MoveTowards(ContentRect.anchoredPosition.x, currentX, m_ItemWidth * FixSpeedAsItemSize * Time.deltaTime), ContentRect.anchoredPosition.y);
                }
            }
        }

        public override void UpdateContentRectSize()
        {
            // refresh container size for horizontal fit layout
            if (GridLayoutGroup != null && GridLayoutGroup.constraint == GridLayoutGroup.Constraint.FixedRowCount)
            {
                // The width covers every pooled column, with spacing between and after each: cell
                // 100, spacing 10 and 7 columns give 110 * 7 + 10 = 780.
                float width = (GridLayoutGroup.cellSize.x + GridLayoutGroup.spacing.x) * m_TotalColumns + GridLayoutGroup.spacing.x;
                ContentRect.sizeDelta = new Vector2(width, ContentRect.sizeDelta.y);
            }
        }

        private void UpdateProperties()
        {
            if (DataList != null && m_LastDataCount != DataList.Count)
            {
                m_LastDataCount = DataList.Count;
                int rowCount = GridLayoutGroup.constraintCount;
                if (DataList.Count % rowCount > 0)
                {
                    m_DataEndColumns = DataList.Count / rowCount + 1;
                }
                else
                {
                    m_DataEndColumns = DataList.Count / rowCount;
                }

                m_ItemWidth = GridLayoutGroup.cellSize.x;
                m_VisiableColumns = Mathf.Clamp((int)(RectTransform.sizeDelta.x / m_ItemWidth), 0, m_DataEndColumns);
                m_TotalColumns = Mathf.Clamp(m_VisiableColumns + 3, 0, m_DataEndColumns);
                UpdateContentRectSize();
            }
        }

        public override void Init(System.Collections.IList dataList, System.Action<int, GameObject> itemUpdateCallback)
        {
            if (dataList == null)
            {
                return;
            }

            DataList = dataList;
            OnItemUpdate = itemUpdateCallback;

            UpdateProperties();

            if (NoEnd)
            {
                ScrollRect.movementType = ScrollRect.MovementType.Elastic;
            }
            ScrollRect.horizontal = true;
            ScrollRect.vertical = false;

            var parentCanvas = GetComponentInParent<Canvas>();
            if (parentCanvas != null)
            {
                m_ScaleFactor = parentCanvas.scaleFactor;
            }

            ClearItems();

            // Rebuilds the pool with at most constraintCount times m_TotalColumns children, never
            // more than there are data items, each bound to its index in order. Nothing is created
            // when OnItemUpdate is null.
            int createCount = GridLayoutGroup.constraintCount * m_TotalColumns;
            for (int i = 0; i < createCount; i++)
            {
                if (OnItemUpdate != null && i < DataList.Count)
                {
                    var item = CreateItem();
                    if (item != null)
                    {
                        OnItemUpdate(i, item);
                    }
                }
            }
        }

        public override void UpdateData(System.Collections.IList dataList)
        {
            this.DataList = dataList;

            if (DataList != null)
            {
                int lastDataCount = m_LastDataCount;
                UpdateProperties();

                int currentDataCount = DataList.Count;
                // New children are added only while the pool is below full size, and only as many
                // as there are new items: with 2 rows and 5 pooled columns the target is 10, so
                // growing from 4 to 7 items adds 3.
                if (lastDataCount < currentDataCount)
                {
                    int initCount = GridLayoutGroup.constraintCount * m_TotalColumns;
                    if (lastDataCount < initCount)
                    {
                        int diff = initCount - lastDataCount;
                        int diffData = currentDataCount - lastDataCount;
                        int createCount = diff;
                        if (diff >= diffData)
                        {
                            createCount = diffData;
                        }

                        for (int i = 0; i < createCount; i++)
                        {
                            CreateItem();
                        }
                    }
                }

                // Every child is rebound from m_CurrentColumn onward; children past the data end
                // are hidden rather than destroyed, so a shrinking list keeps its pool.
                for (int i = 0; i < ContentRect.childCount; i++)
                {
                    var child = ContentRect.GetChild(i);

                    int current = m_CurrentColumn * GridLayoutGroup.constraintCount + i;
                    if (current > -1 && current < DataList.Count)
                    {
                        child.gameObject.SetActive(true);

                        if (OnItemUpdate != null)
                        {
                            OnItemUpdate.Invoke(current, child.gameObject);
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

            // The index is clamped against the item count, then turned into its column; the
            // column stops where the window still shows a full viewport of data.
            index = Mathf.Clamp(index, 0, Mathf.Max(DataList.Count - 1, 0));

            int toColumn = Mathf.Min(index / GridLayoutGroup.constraintCount, m_DataEndColumns - m_VisiableColumns);

            // In NoEnd mode the method stops after computing the column and moves nothing.
            if (NoEnd)
            {
                return;
            }

            // For the first two columns the pool starts at data column 0, and the content is
            // offset by the target column itself.
            if (toColumn < 2)
            {
                m_CurrentColumn = 0;

                ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * toColumn, ContentRect.anchoredPosition.y);
            }
            else if (toColumn < m_DataEndColumns - m_TotalColumns)
            {
                m_CurrentColumn = Mathf.Clamp(toColumn - 1, 0, m_DataEndColumns - m_TotalColumns);

                ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 1, ContentRect.anchoredPosition.y);
            }
            else
            {
                m_CurrentColumn = Mathf.Clamp(toColumn - 1, 0, m_DataEndColumns - m_TotalColumns);

                ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * (toColumn - m_CurrentColumn), ContentRect.anchoredPosition.y);
            }

            // Children are rebound in order from the pool's first data item until the children or
            // the data run out; this loop shows and hides nothing.
            int childIndex = 0;
            for (int i = m_CurrentColumn * GridLayoutGroup.constraintCount; i < DataList.Count; i++)
            {
                if (childIndex < ContentRect.childCount)
                {
                    var child = ContentRect.GetChild(childIndex);

                    if (OnItemUpdate != null)
                    {
                        OnItemUpdate.Invoke(i, child.gameObject);
                    }

                    childIndex++;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Starts a move only when none is pending. Without NoEnd, snapping must be on and the view
        /// must not already be at the right end.
        /// </summary>
        public void GoToNext()
        {
            if (DataList != null && DataList.Count > 1)
            {
                if ((FixPositionToItem && ScrollRect.horizontalNormalizedPosition < 1f) || NoEnd)
                {
                    if (Mathf.Abs(m_MoveDelta) < float.Epsilon)
                    {
                        m_MoveDelta = -m_ItemWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of GoToNext: a positive delta moves the content right, and without NoEnd the view
        /// must not be at the left end.
        /// </summary>
        public void GoToPrevious()
        {
            if (DataList != null && DataList.Count > 1)
            {
                if ((FixPositionToItem && ScrollRect.horizontalNormalizedPosition > 0f) || NoEnd)
                {
                    if (Mathf.Abs(m_MoveDelta) < float.Epsilon)
                    {
                        m_MoveDelta = m_ItemWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the last pooled column to the front, binds it one column earlier in the data and
        /// returns whether it did. Each loop pass takes the current last child and makes it first,
        /// going from the bottom row up, so the column ends up in row order.
        /// </summary>
        protected override bool ScrollPrevious()
        {
            if (DataList == null)
            {
                return false;
            }

            bool ret = false;
            int count = ContentRect.childCount - 1;
            if (m_CurrentColumn > 0)
            {
                m_CurrentColumn--;
                for (int i = GridLayoutGroup.constraintCount - 1; i >= 0; i--)
                {
                    var child = ContentRect.GetChild(count);
                    if (child != null)
                    {
                        child.SetAsFirstSibling();
                        int index = m_CurrentColumn * GridLayoutGroup.constraintCount + i;
                        if (index > -1)
                        {
                            child.gameObject.SetActive(true);
                            if (OnItemUpdate != null)
                            {
                                OnItemUpdate.Invoke(index, child.gameObject);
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

                // The grid layout is recalculated directly, then the content jumps to minus two
                // widths: the new column on the left takes up one width, so the view stays put.
                ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 2, ContentRect.anchoredPosition.y);

                ret = true;
            }
            else if (NoEnd && m_TotalColumns > 2)
            {
                m_CurrentColumn--;
                for (int i = GridLayoutGroup.constraintCount - 1; i >= 0; i--)
                {
                    var child = ContentRect.GetChild(ContentRect.childCount - 1);
                    if (child != null)
                    {
                        child.SetAsFirstSibling();
                        int index = m_CurrentColumn * GridLayoutGroup.constraintCount + i;
                        if (m_CurrentColumn < 0)
                        {
                            index = (m_DataEndColumns + m_CurrentColumn) * GridLayoutGroup.constraintCount + i;
                        }
                        if (index > -1)
                        {
                            child.gameObject.SetActive(true);
                            if (OnItemUpdate != null)
                            {
                                OnItemUpdate.Invoke(index, child.gameObject);
                            }
                        }
                        else
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                }

                if (EndColumnIndex < 0)
                {
                    m_CurrentColumn = m_DataEndColumns - m_TotalColumns;
                }

                GridLayoutGroup.CalculateLayoutInputHorizontal();
                GridLayoutGroup.CalculateLayoutInputVertical();
                GridLayoutGroup.SetLayoutVertical();

                ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 2, ContentRect.anchoredPosition.y);

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Moves the first pooled column to the end, binds it to the column after the old end and
        /// returns whether it did; children whose item is past the data end are hidden.
        /// </summary>
        protected override bool ScrollNext()
        {
            if (DataList == null)
            {
                return false;
            }

            bool ret = false;
            if (m_CurrentColumn + m_TotalColumns < m_DataEndColumns)
            {
                m_CurrentColumn++;
                for (int i = 0; i < GridLayoutGroup.constraintCount; i++)
                {
                    var child = ContentRect.GetChild(0);
                    if (child != null)
                    {
                        child.SetAsLastSibling();
                        int index = EndColumnIndex * GridLayoutGroup.constraintCount + i;
                        if (index < DataList.Count)
                        {
                            child.gameObject.SetActive(true);
                            if (OnItemUpdate != null)
                            {
                                OnItemUpdate.Invoke(index, child.gameObject);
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

                // The content jumps back to minus one width, which makes up for the column removed
                // on the left, so the view does not move.
                ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 1, ContentRect.anchoredPosition.y);

                ret = true;
            }
            else if (NoEnd && m_TotalColumns > 2)
            {
                m_CurrentColumn++;
                for (int i = 0; i < GridLayoutGroup.constraintCount; i++)
                {
                    var child = ContentRect.GetChild(0);
                    if (child != null)
                    {
                        child.SetAsLastSibling();
                        int index = EndColumnIndex * GridLayoutGroup.constraintCount + i;
                        if (EndColumnIndex >= m_DataEndColumns)
                        {
                            index = (EndColumnIndex - m_DataEndColumns) * GridLayoutGroup.constraintCount + i;
                        }
                        if (index < DataList.Count)
                        {
                            child.gameObject.SetActive(true);
                            if (OnItemUpdate != null)
                            {
                                OnItemUpdate.Invoke(index, child.gameObject);
                            }
                        }
                        else
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                }

                if (EndColumnIndex - m_TotalColumns + 1 == m_DataEndColumns)
                {
                    m_CurrentColumn = 0;
                }

                GridLayoutGroup.CalculateLayoutInputHorizontal();
                GridLayoutGroup.CalculateLayoutInputVertical();
                GridLayoutGroup.SetLayoutVertical();

                ContentRect.anchoredPosition = new Vector2(-m_ItemWidth * 1, ContentRect.anchoredPosition.y);

                ret = true;
            }

            return ret;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // Touching stops any inertia left from an earlier fling.
            ScrollRect.velocity = Vector2.zero;
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // The ScrollRect is switched off so the window alone moves the content; any button
            // animation stops, and the drag starts from the current x.
            ScrollRect.enabled = false;
            m_MoveDelta = 0f;
            m_dragX = ContentRect.anchoredPosition.x;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            // Past either end, where the normalized position is outside 0..1, the delta is scaled
            // down more the farther the content is out: at -0.1 with 6 pooled columns it is
            // multiplied by 1 - 0.5 = 0.5.
            if (ScrollRect.horizontalNormalizedPosition < 0f)
            {
                eventData.delta = eventData.delta + eventData.delta * ScrollRect.horizontalNormalizedPosition * (m_TotalColumns - 1);
            }
            else if (ScrollRect.horizontalNormalizedPosition > 1f)
            {
                eventData.delta = eventData.delta - eventData.delta * (ScrollRect.horizontalNormalizedPosition - 1f) * (m_TotalColumns - 1);
            }

            // Each event moves the content at most one item width, so one recycle per event keeps
            // up; Clamped movement also keeps the content within its scroll range.
            m_dragX += Mathf.Clamp(eventData.delta.x / m_ScaleFactor, -m_ItemWidth, m_ItemWidth);
            if (ScrollRect.movementType == ScrollRect.MovementType.Clamped)
            {
                m_dragX = Mathf.Clamp(m_dragX, -(ContentRect.sizeDelta.x - RectTransform.sizeDelta.x), 0);
            }

            var delta = eventData.delta;
            // Same thresholds as OnValueChange. Moving left past minus two widths, or right past
            // minus one width, recycles a column and shifts m_dragX by the width the content
            // jumped, so the content stays under the finger.
            if (delta.x < 0f)
            {
                if (m_dragX < -m_ItemWidth * 2)
                {
                    if (ScrollNext())
                    {
                        m_dragX -= -m_ItemWidth * 1;
                    }
                }
            }
            else
            {
                if (m_dragX > -m_ItemWidth * 1)
                {
                    if (ScrollPrevious())
                    {
                        m_dragX += -m_ItemWidth * 1;
                    }
                }
            }

            ContentRect.anchoredPosition = new Vector2(m_dragX, ContentRect.anchoredPosition.y);
            m_LastDelta = eventData.delta;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            // m_lastX is reset so OnValueChange measures direction from the release point; the
            // ScrollRect is enabled again and passed the end of the drag.
            m_lastX = ContentRect.anchoredPosition.x;
            ScrollRect.enabled = true;
            ScrollRect.OnEndDrag(eventData);

            if (!FixPositionToItem)
            {
                // Without snapping, a fling is built from the last event delta, clamped to one
                // item width and scaled by MaxScrollColumns: with 4 visible columns, width 100, a
                // last delta of 30 and scale 1, the velocity is 30 * 20 = 600 per second.
                Vector2 velocity = new Vector2(Mathf.Clamp(m_LastDelta.x / m_ScaleFactor, -m_ItemWidth, m_ItemWidth) * MaxScrollColumns, m_LastDelta.y);
                ScrollRect.velocity = velocity;
            }
            m_LastDelta = Vector2.zero;
        }

        /// <summary>
        /// Runs on every ScrollRect value change, including inertia and animation; it recycles at
        /// the same thresholds as OnDrag and takes the direction from m_lastX.
        /// </summary>
        public override void OnValueChange(Vector2 normalPosition)
        {
            float x = ContentRect.anchoredPosition.x;
            if (x < m_lastX)
            {
                if (x < -m_ItemWidth * 2)
                {
                    ScrollNext();
                }
            }
            else if (x > m_lastX)
            {
                if (x > -m_ItemWidth * 1)
                {
                    ScrollPrevious();
                }
            }

            // Without NoEnd, a button animation is cancelled once the content is past an end.
            if (!NoEnd)
            {
                if (ScrollRect.horizontalNormalizedPosition < 0f || ScrollRect.horizontalNormalizedPosition > 1f)
                {
                    m_MoveDelta = 0f;
                }
            }

            // Read after recycling, because ScrollNext and ScrollPrevious move the content.
            m_lastX = ContentRect.anchoredPosition.x;
        }
    }
}
