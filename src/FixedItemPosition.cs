/*
 * Snaps a ScrollRect's content to whole cells of CellSize along one axis, with the cell list
 * centred on its middle child. The drag callbacks record where and when a drag began. On release,
 * a fast swipe moves one cell; otherwise UpdateCurrentIndex picks the nearest cell once the
 * content has moved at least MoveThreshold of a cell. While no drag is active, Update eases the
 * content toward GetScrollContentPositionByIndex(CurrentItemIndex). Awake or init must run with
 * ContentRect set, so that the centre and index limits are known.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof (ScrollRect))]
    public class FixedItemPosition : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public delegate void OnUpdateItemIndexDelegator(int newIndex);

        public delegate void OnDragItemDelegator(bool isDragging, PointerEventData eventData);

        public event OnUpdateItemIndexDelegator OnUpdateItemIndexEvent;

        public event OnDragItemDelegator OnDragItemEvent;

        public RectTransform ContentRect;
        /// <summary>
        /// Must match the spacing of the children in ContentRect, because every position and index
        /// below is derived from it.
        /// </summary>
        public float CellSize = 638.0f;
        public float MoveThreshold = 0.5f;
        public float decelerationRate = 5.0f;
        public int MaxMovePage = 2;
        public bool isVertical;
        public bool LimitEdge = true;
        public bool FastSwipe = true;
		private float m_MinSwipeDistance = 5f;
		/// <summary>
		/// Fast-swipe limits in screen pixels and in pixels per second, measured from
		/// Input.mousePosition rather than in canvas units.
		/// </summary>
		private float m_MinVelocity = 800f;
        private Vector2 m_TouchedPosition;
        private float m_TouchedTime;
        private bool m_IsDragging;

        private int m_CurrentSelectedItemIndex = -1;
        private int m_PreviousSelectedItemIndex = -1;
        private int m_LastItemIndex;
        private int m_CenterItemIndex;

        public int CurrentItemIndex
        {
            get { return m_CurrentSelectedItemIndex; }
            set
            {	
				// The sound plays on every assignment, even when clamping leaves the index
				// unchanged, but the event fires only on a real change.
				AudioManager.Instance.PlaySoundByID(m_ChangePageSoundID);
                m_PreviousSelectedItemIndex = m_CurrentSelectedItemIndex;
                // Because of this clamp, MoveRight or MoveLeft past either end stays on the end
                // cell.
                m_CurrentSelectedItemIndex = Mathf.Clamp(value, 0, m_LastItemIndex);
                if (m_PreviousSelectedItemIndex != m_CurrentSelectedItemIndex && OnUpdateItemIndexEvent != null)
                {
                    OnUpdateItemIndexEvent(m_CurrentSelectedItemIndex);
                }
            }
        }

        [SerializeField]
        private int m_ChangePageSoundID = -1;

        void Awake()
        {
            if (null != ContentRect)
            {
                var childCount = this.ContentRect.childCount;
                // Centre cell index: 5 children give 2, and 4 children also give 2. For even
                // counts, GetScrollContentPositionByIndex shifts everything by half a cell.
                m_CenterItemIndex = childCount/2;
                m_LastItemIndex = Mathf.Max(childCount - 1, 0);
                m_PreviousSelectedItemIndex = m_CurrentSelectedItemIndex;
                // Starts on index 2, clamped for short lists: 2 children give 1 and 1 child gives
                // 0. The property setter is bypassed here, so no sound or event fires.
                m_CurrentSelectedItemIndex = Mathf.Clamp(2, 0, m_LastItemIndex);
            }
        }
		/// <summary>
		/// Same set-up as Awake, callable again to recompute the centre and the limits from the
		/// current child count.
		/// </summary>
		public void init()
		{
			if (null != ContentRect)
			{
				var childCount = this.ContentRect.childCount;
				m_CenterItemIndex = childCount/2;
				m_LastItemIndex = Mathf.Max(childCount - 1, 0);
				m_PreviousSelectedItemIndex = m_CurrentSelectedItemIndex;
				m_CurrentSelectedItemIndex = Mathf.Clamp(2, 0, m_LastItemIndex);
			}
		}
        public void ChangeTargetPosition(int newIndex)
        {
            CurrentItemIndex = newIndex;
        }

        public void ChangeAndApplyTargetPosition(int newIndex)
        {
            // ChangeTargetPosition only sets the target that Update eases toward, whereas this
            // method also moves the content there at once.
            CurrentItemIndex = newIndex;
            
            if (null != ContentRect)
            {
                var currentPos = ContentRect.transform.localPosition;
                if (isVertical)
                {
                    currentPos.y = GetScrollContentPositionByIndex(CurrentItemIndex);
                }
                else
                {
                    currentPos.x = GetScrollContentPositionByIndex(CurrentItemIndex);    
                }
                ContentRect.transform.localPosition = currentPos;
            }
        }
        
        public void MoveRight(int moveAmount)
        {
            CurrentItemIndex += moveAmount;
        }

        public void MoveLeft(int moveAmount)
        {
             CurrentItemIndex -= moveAmount;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_IsDragging = true;
            // The start point and time are kept for the speed check in IsFastSwipe.
            m_TouchedPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            m_TouchedTime = Time.time;
            if (OnDragItemEvent != null)
            {
                OnDragItemEvent(true, eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Set on every drag frame, and while it is true Update skips its easing so it does not
            // fight the finger.
            m_IsDragging = true;
            if (OnDragItemEvent != null)
            {
                OnDragItemEvent(true, eventData);
            }
        }

		private bool IsFastSwipe(Vector2 mouseMoved)
		{
			if (FastSwipe)
			{
				float touchDistance = mouseMoved.magnitude;
				// Average speed over the whole gesture. For example, 300 px in 0.25 s is 1200
				// px/s, which passes both the 800 px/s and the 5 px limits.
				float velocity = touchDistance / (Time.time - m_TouchedTime);
				return velocity > m_MinVelocity && touchDistance > m_MinSwipeDistance;
			}
			return false;
		}

        public void OnEndDrag(PointerEventData eventData)
        {
            m_IsDragging = false;
            Vector2 mouseMoved = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - m_TouchedPosition;
			bool isFastSwipe = IsFastSwipe(mouseMoved);

			// A fast swipe moves exactly one cell, however long it is. A mostly sideways swipe is
			// handled in either orientation. A mostly vertical swipe acts only when isVertical is
			// set, and an exact tie between |x| and |y| changes nothing, so Update eases back to
			// the current cell.
			if (isFastSwipe)
			{
				if (Mathf.Abs(mouseMoved.x) > Mathf.Abs(mouseMoved.y))
				{
					if (mouseMoved.x > 0)
					{
						OnSwipeRight();
					}
					else
					{
						OnSwipeLeft();
					}
				}
				else if (Mathf.Abs(mouseMoved.x) < Mathf.Abs(mouseMoved.y))
				{
					if (isVertical)
					{    
						if (mouseMoved.y > 0)
						{
							OnSwipeTop();
						}
						else
						{
							OnSwipeDown();
						}
					}
				}
			}
			else 
			{
				UpdateCurrentIndex();
			}
            if (OnDragItemEvent != null)
            {
                OnDragItemEvent(false, eventData);
            }
        }

        void UpdateCurrentIndex()
        {
            var contentPos = ContentRect.transform.localPosition;
            if (isVertical)
            {
                // Content within MoveThreshold*CellSize of the current cell keeps the index. With
                // 0.5 and 638, any offset under 319 snaps back.
                if (Mathf.Abs(contentPos.y - GetScrollContentPositionByIndex(CurrentItemIndex)) < MoveThreshold*CellSize)
                {
                    return;
                }
                // Rounds to the nearest cell. Example: centre 2, CellSize 638, x = -700 gives
                // floor(-1.097 + 0.5) = -1, so index 3. For even child counts the half-cell
                // offset is added back first.
                CurrentItemIndex = (int) (m_CenterItemIndex - Mathf.FloorToInt((contentPos.y + (ContentRect.childCount%2 == 0 ? CellSize/2f : 0f))/(float) CellSize + 0.5f));
            }
            else
            {
                if (Mathf.Abs(contentPos.x - GetScrollContentPositionByIndex(CurrentItemIndex)) < MoveThreshold*CellSize)
                {
                    return;
                }
                // Even-count example: 4 children, centre 2, CellSize 638. x = -957 gives
                // floor((-957 + 319)/638 + 0.5) = floor(-0.5) = -1, so index 3, whose position is
                // -957.
                CurrentItemIndex = (int) (m_CenterItemIndex - Mathf.FloorToInt((contentPos.x + (ContentRect.childCount%2 == 0 ? CellSize/2f : 0f))/(float) CellSize + 0.5f));
            }
        }

        /// <summary>
        /// Odd counts put the centre cell at 0, and even counts shift every cell by half a cell.
        /// With 5 children and a CellSize of 638, index 0 sits at 1276 and index 4 at -1276, so
        /// higher indexes lie at lower x or y.
        /// </summary>
        public float GetScrollContentPositionByIndex(int index)
        {
            if (ContentRect.childCount%2 == 0)
            {
                return (m_CenterItemIndex - index)*CellSize - CellSize/2f;
            }
            return (m_CenterItemIndex - index)*CellSize;
        }

        void Update()
        {
            if (!m_IsDragging)
            {
                float targetVal = GetScrollContentPositionByIndex(CurrentItemIndex);
                if (isVertical)
                {
                    if (Mathf.Abs(targetVal - ContentRect.transform.localPosition.y) > float.Epsilon)
                    {
                        // Exponential ease: each frame covers a fraction of the remaining gap. A
                        // rate of 5 at 60 fps covers about 8% per frame, and the cap limits one
                        // long frame to half the gap.
                        float damping = Mathf.Min(decelerationRate*Time.deltaTime, 0.5f);
                        var tbPos = ContentRect.transform.localPosition;
                        tbPos.y = ContentRect.transform.localPosition.y*(1 - damping) + (float) targetVal*(damping);
                        ContentRect.transform.localPosition = tbPos;
                    }
                }
                else
                {
                    if (Mathf.Abs(targetVal - ContentRect.transform.localPosition.x) > float.Epsilon)
                    {
                        float damping = Mathf.Min(decelerationRate*Time.deltaTime, 0.5f);
                        var tbPos = ContentRect.transform.localPosition;
                        tbPos.x = ContentRect.transform.localPosition.x*(1 - damping) + (float) targetVal*(damping);
                        ContentRect.transform.localPosition = tbPos;
                    }
                }
            }
        }

        private bool IsScrollCurrentContentWithinXAxisBoundary()
        {
            // True while the content is more than half a cell inside its edges. For 5 cells of 638
            // in 3190 width, |x| must stay under 1276, so the edge cells at ±1276 return false.
            return Mathf.Abs(ContentRect.transform.localPosition.x)*2 < (ContentRect.sizeDelta.x - CellSize);
        }

        private bool IsScrollCurrentContentWithinYAxisBoundary()
        {
            return Mathf.Abs(ContentRect.transform.localPosition.y)*2 < (ContentRect.sizeDelta.y - CellSize);
        }

        private void OnSwipeLeft()
        {
            // A left swipe advances to a higher index, because higher indexes sit further left.
            // With LimitEdge, a swipe made while the content is at an edge falls back to
            // nearest-cell rounding, whichever way the swipe went.
            if (LimitEdge)
            {
                if (IsScrollCurrentContentWithinXAxisBoundary())
                {
                    MoveRight(1);
                }
                else
                {
                    UpdateCurrentIndex();
                }
            }
            else
            {
                MoveRight(1);
            }
        }

        private void OnSwipeRight()
        {
            if (LimitEdge)
            {
                if (IsScrollCurrentContentWithinXAxisBoundary())
                {
                    MoveLeft(1);
                }
                else
                {
                    UpdateCurrentIndex();
                }
            }
            else
            {
                MoveLeft(1);
            }
        }

        private void OnSwipeTop()
        {
            if (LimitEdge)
            {
                if (IsScrollCurrentContentWithinYAxisBoundary())
                {
                    // An upward swipe lowers the index, because lower indexes sit at larger y.
                    MoveLeft(1);
                }
                else
                {
                    UpdateCurrentIndex();
                }
            }
            else
            {
                MoveLeft(1);
            }
        }

        private void OnSwipeDown()
        {
            if (LimitEdge)
            {
                if (IsScrollCurrentContentWithinYAxisBoundary())
                {
                    MoveRight(1);
                }
                else
                {
                    UpdateCurrentIndex();
                }
            }
            else
            {
                MoveRight(1);
            }
        }
    }
}
