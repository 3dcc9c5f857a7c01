/*
 * Abstract base for scroll windows that recycle item objects on top of a ScrollRect on the same
 * object. It lazily finds the RectTransform, the ScrollRect and a content object, and on first
 * access to the ScrollRect it subscribes the subclass's OnValueChange to value changes. Items are
 * copies of ItemTemplate parented to the content. Each creation requests UpdateContentRectSize,
 * deferred to the next frame by a coroutine, so many creations in one frame lead to one resize.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(ScrollRect))]
    public abstract class InfiniteScrollWindow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
    {
        public GameObject ItemTemplate = null; // one of the items in the scroll window.

        public bool FixPositionToItem;

        public float FixSpeedAsItemSize = 1.0f;

        private RectTransform m_RectTransform = null;

        private ScrollRect m_ScrollRect = null;

        public System.Action<int, GameObject> OnItemUpdate = null;

        private Coroutine m_UpdateWindow = null;

        public RectTransform RectTransform
        {
            get
            {
                if (m_RectTransform == null)
                {
                    m_RectTransform = transform as RectTransform;
                }
                return m_RectTransform;
            }
        }

        public ScrollRect ScrollRect
        {
            get
            {
                if (m_ScrollRect == null)
                {
                    m_ScrollRect = GetComponent<ScrollRect>();

                    // Added only when the reference is first cached, so OnValueChange is
                    // subscribed once per component.
                    m_ScrollRect.onValueChanged.AddListener(OnValueChange);
                }

                return m_ScrollRect;
            }
        }

        public virtual RectTransform ContentRect
        {
            get
            {
                // Fallback content object with default RectTransform settings;
                // HorizontalInfiniteScrollWindow overrides this getter.
                if (ScrollRect.content == null)
                {
                    var go = new GameObject("Content");
                    ScrollRect.content = go.AddComponent<RectTransform>();

                    go.transform.SetParent(transform);
                }
                return ScrollRect.content;
            }
        }

        public IList DataList { get; set; }

        public virtual GameObject CreateItem()
        {
            GameObject item = null;
            // Returns null when there is no template or when the template has no RectTransform.
            if (ItemTemplate != null && ContentRect != null && ItemTemplate.GetComponent<RectTransform>() != null)
            {
                item = Instantiate(ItemTemplate);
                if (item != null)
                {
                    item.transform.SetParent(ContentRect);
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;

                    UpdateWindow();
                }
            }
            return item;
        }

        /// <summary>
        /// Destroy takes effect only at the end of the frame, so DetachChildren empties the content
        /// now and items created right after this call are the only children counted.
        /// </summary>
        public void ClearItems()
        {
            for (int i = 0; i < ContentRect.childCount; i++)
            {
                var item = ContentRect.GetChild(i);
                Destroy(item.gameObject);
            }
            ContentRect.DetachChildren();
        }

        public abstract void UpdateContentRectSize();

        public abstract void GoToItem(int index);

        public abstract void OnValueChange(Vector2 normalPosition);

        public abstract void Init(IList dataList, System.Action<int, GameObject> itemUpdateCallback);

        public abstract void UpdateData(IList dataList);

        private void OnEnable()
        {
            // Hiding the object stopped a refresh still pending then; it is started again here.
            if (m_UpdateWindow != null)
            {
                m_UpdateWindow = null;
                UpdateWindow();
            }
        }

        protected void UpdateWindow()
        {
            // A coroutine cannot start on an inactive object, so a request made while inactive is
            // dropped.
            if (m_UpdateWindow == null && this.gameObject.activeInHierarchy)
            {
                m_UpdateWindow = StartCoroutine(UpdateScrollWindow());
            }
        }

        public abstract void OnPointerDown(PointerEventData eventData);

        public abstract void OnBeginDrag(PointerEventData eventData);

        public abstract void OnDrag(PointerEventData eventData);

        public abstract void OnEndDrag(PointerEventData eventData);
        
        protected abstract bool ScrollNext();

        protected abstract bool ScrollPrevious();

        /// <summary>
        /// Waits one frame, resizes, then clears the handle so the next request can start a new
        /// coroutine.
        /// </summary>
        private IEnumerator UpdateScrollWindow()
        {
            yield return null;
            UpdateContentRectSize();
            m_UpdateWindow = null;
        }
    }
}
