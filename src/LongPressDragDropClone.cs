/*
 * Turns a long press on a UI element into dragging a translucent copy of it. A
 * LongPressDragEventHandler, added in Start to the inherited m_EventHandlers, reports press, drag
 * and release. The long-press start builds the copy and fires OnLongPressDragEnter, and drags move
 * the copy. The release fires OnLongPressDragLeave with the copy's final anchored position and
 * then destroys the copy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Long press to clone a new ui like drag / drop
    /// It will call the delegate for caller to manage the logic, and you need to release the cloned image yourself.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class LongPressDragDropClone : CustomPointerEvent
    {
        public delegate void FnOnLongPressDragEnter(Vector2 anchoredPosition, GameObject source);
        public delegate void FnOnLongPressDragLeave(Vector2 anchoredPosition, GameObject source);

        /// <summary>
        /// Set while a drag copy exists; a non-null value stops LongPressEnter from making another,
        /// and LongPressLeave clears it.
        /// </summary>
        public Image ClonedImage;

        public FnOnLongPressDragEnter OnLongPressDragEnter;
        public FnOnLongPressDragLeave OnLongPressDragLeave;

        protected LongPressDragEventHandler m_LongPressDragEventHaneler = new LongPressDragEventHandler();

        #region Inspector Props
        public float LongPressTime = 0.7f;
        public bool EnableDrag = true;
        #endregion

        /// <summary>
        /// Assigning through this setter replaces the handler's whole delegate, dropping anything
        /// already added, such as Click once Start has run.
        /// </summary>
        public CustomPointerEventHandler.FnOnPointerEvent OnClick
        {
            get { return m_LongPressDragEventHaneler.OnClick; }
            set { m_LongPressDragEventHaneler.OnClick = value; }
        }

        public bool EnableClick
        {
            get { return m_LongPressDragEventHaneler.EnableClick; }
            set { m_LongPressDragEventHaneler.EnableClick = value; }
        }

        void Start()
        {
            m_LongPressDragEventHaneler.DragWhenLongPress = true;
            m_LongPressDragEventHaneler.OnLongPressEnter += LongPressEnter;
            m_LongPressDragEventHaneler.OnLongPressLeave += LongPressLeave;
            m_LongPressDragEventHaneler.OnLongPressDrag += DoLongPressDrag;
            m_LongPressDragEventHaneler.OnClick += Click;
            m_EventHandlers.Add(m_LongPressDragEventHaneler);
        }

        void Update()
        {
            // Copied every frame so inspector edits to LongPressTime take effect while running.
            m_LongPressDragEventHaneler.LongPressTime = LongPressTime;
        }

        void LongPressEnter(PointerEventData eventData)
        {
            // Needs drag enabled, no copy already alive, and UIPageManager reporting every page
            // system idle.
            if (EnableDrag && ClonedImage == null && UIPageManager.Instance.IsAllPageSystemIdle())
            {
                // Setup cloned gameobject
                GameObject clonedGameObject = new GameObject(gameObject.name + "_Clone");
                RectTransform rectTransform = transform as RectTransform;
                RectTransform clonedRectTransform = clonedGameObject.AddComponent<RectTransform>();
                clonedRectTransform.SetParent(transform.parent);
                clonedRectTransform.transform.localScale = Vector3.one;
                // The copy shares the source's parent and size, keeps unit scale and sits 10 units
                // right of and above the source.
                clonedRectTransform.anchoredPosition3D = rectTransform.anchoredPosition3D + new Vector3(10f, 10f, 0f);
                clonedRectTransform.sizeDelta = rectTransform.sizeDelta;

                Image image = GetComponent<Image>();
                if (image != null)
                {
                    ClonedImage = clonedGameObject.AddComponent<Image>();
                    if (ClonedImage != null)
                    {
                        ClonedImage.sprite = image.sprite;
                        Color color = image.color;
                        // Halves the source alpha, e.g. 1.0 becomes 0.5, so the copy reads as a
                        // ghost over the original.
                        color.a = color.a * 0.5f;
                        ClonedImage.color = color;
                    }
                    if (OnLongPressDragEnter != null)
                    {
                        RectTransform r = ClonedImage.transform as RectTransform;
                        OnLongPressDragEnter(r.anchoredPosition, gameObject);
                    }
                }
                else
                {
                    // Without an Image on the source there is nothing to show, so the empty copy
                    // is discarded and no enter callback fires.
                    Destroy(clonedGameObject);
                }
            }
        }

        void LongPressLeave(PointerEventData eventData)
        {
            if (ClonedImage != null)
            {
                if (OnLongPressDragLeave != null)
                {
                    RectTransform r = ClonedImage.transform as RectTransform;
                    OnLongPressDragLeave(r.anchoredPosition, gameObject);
                }
                // The leave callback runs while the copy still exists; afterwards it is destroyed
                // and the slot cleared for the next press.
                Destroy(ClonedImage.gameObject);
                ClonedImage = null;
            }
        }

        void DoLongPressDrag(PointerEventData eventData)
        {
            if (ClonedImage != null)
            {
                RectTransform r = ClonedImage.transform as RectTransform;
                // Moves the copy by the pointer's screen delta divided by the inherited
                // ScaleFactor.
                r.anchoredPosition += eventData.delta / ScaleFactor;
            }
        }

        void Click(PointerEventData eventData)
        {
        }
    }
}
