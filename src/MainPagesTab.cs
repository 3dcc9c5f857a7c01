/*
 * Drives a five-button tab strip that follows a page slider. MapSlider reports the selected page
 * index through ChangeTargetPosition and drag state through HandleMapSliderOnDragging. Selecting a
 * page shrinks the previous button, enlarges the new one, rewrites the background layout and sets
 * the point the content rect should slide to. While no drag is in progress, Update eases the
 * content toward that point and moves each button image toward its stored target height. While
 * dragging, the content follows the pointer directly instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class MainPagesTab : MonoBehaviour
    {
        [SerializeField]
        RectTransform ContentRect = null;
        [SerializeField]
        GameObject[] ButtonImageList = null;
        [SerializeField]
        RectTransform[] ButtonBackgroundList = null;
        [SerializeField]
        GameObject[] ButtonTextList = null;
        [SerializeField]
        RectTransform[] ButtonClickList = null;


        public FixedItemPosition MapSlider;

        bool m_IsDragging = false;
        int m_CurrentPageCount = UIPageSystem.MainMenuStartPageIndex;

        float m_ButtonMoveAmount = 25.0f;
        float m_ButtonBigSize = 213.0f;
        float m_ButtonSmallSize = 106.6f;
        bool m_UpdateButtonImage = true;
        Vector3 m_TargetPosition = Vector3.zero;
        float[] m_ButtonImagePositionY = new float[6];
        float m_DecelerationRate = 6.5f;

        void Start()
        {
            // A count mismatch is only logged and execution continues. Later code reads these
            // arrays by shared index, so the arrays must still line up.
            if (ButtonImageList.Length != ButtonBackgroundList.Length || ButtonImageList.Length != ButtonTextList.Length || ButtonImageList.Length != ButtonClickList.Length)
            {
                Debug.LogError("[MainMenuSlideBehavior] button items count mis-matched!!");
            }

            // Raises the target height of button 2's image at start, and click areas are first
            // sized from the backgrounds as laid out in the scene.
            m_ButtonImagePositionY[2] = m_ButtonMoveAmount;
            UpdateButtonSize();

            MapSlider.OnUpdateItemIndexEvent += ChangeTargetPosition;
            MapSlider.OnDragItemEvent += HandleMapSliderOnDragging;
        }

        void Update()
        {
            if (!m_IsDragging)
            {
                Vector3 vDis = ContentRect.transform.localPosition;
                // Easing stops once the content is within 0.1 units on x; the lerp also moves y
                // and z, but the stop test checks only x.
                if (Mathf.Abs(vDis.x - m_TargetPosition.x) > 0.1f)
                {
                    // This is the fraction of the remaining distance covered each frame. At 60 fps
                    // deltaTime is about 0.0167, so 6.5 × 0.0167 ≈ 0.108, about 11% per frame; the
                    // clamp to 1 keeps a long frame from overshooting.
                    float fDecel = Mathf.Min(m_DecelerationRate * Time.deltaTime, 1.0f);
                    ContentRect.transform.localPosition = Vector3.Lerp(ContentRect.transform.localPosition, m_TargetPosition, fDecel);
                }
            }

            if (!m_IsDragging && m_UpdateButtonImage)
            {
                float fDecel = Mathf.Min(m_DecelerationRate * Time.deltaTime, 1.0f);
                int iStopCount = 0;
                // Only the first five image entries are animated, so ButtonImageList must hold at
                // least five.
                for (int i = 0; i < 5; ++i)
                {
                    Vector3 vTarget;
                    Vector3 vSource = ButtonImageList[i].transform.localPosition;
                    vTarget = new Vector3(vSource.x, m_ButtonImagePositionY[i], 0.0f);
                    // Button images move at twice the content's rate (about 22% per frame at 60
                    // fps), and each image still moving adds to iStopCount.
                    if (Mathf.Abs(ButtonImageList[i].transform.localPosition.y - m_ButtonImagePositionY[i]) > 0.1f)
                    {
                        ButtonImageList[i].transform.localPosition = Vector3.Lerp(ButtonImageList[i].transform.localPosition, vTarget, 2.0f * fDecel);
                        ++iStopCount;
                    }
                }
                // When all five images are within 0.1 units of their targets, the image pass
                // switches off until the next page change sets the flag again.
                if (iStopCount == 0)
                {
                    m_UpdateButtonImage = false;
                }
            }
        }

        public void ChangeTargetPosition(int pageIndex)
        {
            // Reselecting the current page does nothing, so analytics count only real changes.
            if (m_CurrentPageCount != pageIndex)
            {
                // The page index is cast straight to the analytics counter enum, so page numbers
                // double as counter values.
                AnalyticsManager.Instance.OnAnalyticsCounterUpdate((AnalyticsManager.AnalyticsCounterType)pageIndex);

                // The old button must be reset before m_CurrentPageCount is overwritten, or its
                // index would be lost.
                SetButtonPos(m_CurrentPageCount, false);

                m_CurrentPageCount = pageIndex;

                SetButtonPos(m_CurrentPageCount, true);

                UpdateButtonPosition(m_CurrentPageCount);

                // This is read after UpdateButtonPosition, so the target is the selected
                // background's new position. For example, selecting page 2 targets x = 0 and page
                // 0 targets x = -213.5.
                m_TargetPosition = ButtonBackgroundList[pageIndex].localPosition;
                m_UpdateButtonImage = true;
            }
        }

        private void HandleMapSliderOnDragging(bool isDragging, PointerEventData eventData)
        {
            // Ending a drag only clears the flag; Update then resumes easing from wherever the
            // drag left the content toward the last target.
            m_IsDragging = isDragging;
            if (isDragging)
            {
                // Content moves opposite the pointer at a fifth of its speed: a delta.x of 10
                // shifts it by -2.
                ContentRect.localPosition -= new Vector3(eventData.delta.x * 0.2f, 0.0f, 0.0f);
            }
        }

        /// <summary>
        /// Each case places all five backgrounds at fixed x positions with y = 0, leaving a wider
        /// gap around the selected index for its enlarged background. For index 2 it sits at 0 with
        /// neighbours at -160.1 and 160.1; for index 0 the first two sit further right (-213.5,
        /// -53.7) than in the other layouts. An index outside 0–4 leaves positions unchanged but
        /// still syncs click sizes.
        /// </summary>
        void UpdateButtonPosition(int pageIndex)
        {
            float height = 0.0f;
            switch (pageIndex)
            {
                case 0:
                    {
                        ButtonBackgroundList[0].localPosition = new Vector3(-213.5f, height, 0.0f);
                        ButtonBackgroundList[1].localPosition = new Vector3(-53.7f, height, 0.0f);
                        ButtonBackgroundList[2].localPosition = new Vector3(53.2f, height, 0.0f);
                        ButtonBackgroundList[3].localPosition = new Vector3(160.1f, height, 0.0f);
                        ButtonBackgroundList[4].localPosition = new Vector3(266.7f, height, 0.0f);
                    }
                    break;
                case 1:
                    {
                        ButtonBackgroundList[0].localPosition = new Vector3(-266.7f, height, 0.0f);
                        ButtonBackgroundList[1].localPosition = new Vector3(-106.9f, height, 0.0f);
                        ButtonBackgroundList[2].localPosition = new Vector3(53.2f, height, 0.0f);
                        ButtonBackgroundList[3].localPosition = new Vector3(160.1f, height, 0.0f);
                        ButtonBackgroundList[4].localPosition = new Vector3(266.7f, height, 0.0f);
                    }
                    break;
                case 2:
                    {
                        ButtonBackgroundList[0].localPosition = new Vector3(-266.7f, height, 0.0f);
                        ButtonBackgroundList[1].localPosition = new Vector3(-160.1f, height, 0.0f);
                        ButtonBackgroundList[2].localPosition = new Vector3(0.0f, height, 0.0f);
                        ButtonBackgroundList[3].localPosition = new Vector3(160.1f, height, 0.0f);
                        ButtonBackgroundList[4].localPosition = new Vector3(266.7f, height, 0.0f);
                    }
                    break;
                case 3:
                    {
                        ButtonBackgroundList[0].localPosition = new Vector3(-266.7f, height, 0.0f);
                        ButtonBackgroundList[1].localPosition = new Vector3(-160.1f, height, 0.0f);
                        ButtonBackgroundList[2].localPosition = new Vector3(-53.2f, height, 0.0f);
                        ButtonBackgroundList[3].localPosition = new Vector3(106.9f, height, 0.0f);
                        ButtonBackgroundList[4].localPosition = new Vector3(266.7f, height, 0.0f);
                    }
                    break;
                case 4:
                    {
                        ButtonBackgroundList[0].localPosition = new Vector3(-266.7f, height, 0.0f);
                        ButtonBackgroundList[1].localPosition = new Vector3(-160.1f, height, 0.0f);
                        ButtonBackgroundList[2].localPosition = new Vector3(-53.2f, height, 0.0f);
                        ButtonBackgroundList[3].localPosition = new Vector3(53.7f, height, 0.0f);
                        ButtonBackgroundList[4].localPosition = new Vector3(213.5f, height, 0.0f);
                    }
                    break;
            }
            // This must run after SetButtonPos has changed the widths, so click areas match the
            // resized backgrounds.
            UpdateButtonSize();
        }

        void UpdateButtonSize()
        {
            // Click areas copy background sizes index by index, so ButtonBackgroundList must be at
            // least as long as ButtonClickList.
            for (int i = 0; i < ButtonClickList.Length; ++i)
            {
                ButtonClickList[i].sizeDelta = ButtonBackgroundList[i].sizeDelta;
            }
        }

        void SetButtonPos(int buttonIndex, bool moveUp)
        {
            // Out-of-range indices, including -1, are ignored.
            if (-1 < buttonIndex && ButtonBackgroundList.Length > buttonIndex)
            {
                // A selected button gets image target y 25, width 213 and a visible label;
                // otherwise it gets y 0, width 106.6 and a hidden label. Only the image's target
                // height is stored here; Update moves the image.
                m_ButtonImagePositionY[buttonIndex] = (moveUp == false) ? (0.0f) : (m_ButtonMoveAmount);
                RectTransform rect = ButtonBackgroundList[buttonIndex];
                Vector2 sizeDelta = rect.sizeDelta;
                sizeDelta.x = (moveUp == false) ? (m_ButtonSmallSize) : (m_ButtonBigSize);
                rect.sizeDelta = sizeDelta;
                ButtonTextList[buttonIndex].SetActive(moveUp);
            }
        }
    }
}
