/*
 * A tutorial message page with a title, a description, an optional OK button, a movable frame, a
 * mascot and a mask. Content comes in by position through InitPageContent or by parameters through
 * ChangePageContent. Either way it is stored in fields, and UpdateUI then pushes all of them to
 * the UI together, localizing text keys through SSLocalization and falling back to the raw string.
 * MoveTutorialFrame animates the frame in a coroutine, which ShowPage cancels. CheckAction pops
 * the page unless the given FSM's active state holds a tutorial message or click action while
 * every page system is idle.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using HutongGames.PlayMaker;
namespace GalriVo.Inverse
{
    public class TutorialOKPage : UIPage
    {
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_DescriptionText;

        [SerializeField]
        private GameObject m_OKButton;

        [SerializeField]
        private GameObject m_TutorialFrame;

        [SerializeField]
        private GameObject m_Mascot;

        [SerializeField]
        private GameObject m_Mask;

        private bool m_IsDisplayMascot = false;
        private string m_Title;

        private string m_Description;
        private Vector2 m_FramePosition;
        private Vector2 m_MascotPosition;
        private Vector2 m_MascotScale;
        private bool m_IsDisplayMask;

        MessageBoxComponent.HandleOKEvent m_OKEventHandler;

        /// <summary>
        /// Captured from the mascot's x scale at the start of each InitPageContent. m_MascotScale
        /// multiplies it. For example, a captured 0.8 with a mascotScale of (1.5, 1.5) gives 1.2 on
        /// x and y.
        /// </summary>
        private float m_DefaultMascotScale = 1.0f;
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            if(m_Mascot != null)
            {
                m_DefaultMascotScale = m_Mascot.transform.localScale.x;
            }

            // Needs at least 8 entries, and indices 0 to 7 are read. With fewer, the fields keep
            // their old values and the UI is not refreshed.
            if (pageContent != null && pageContent.Count > 7)
            {
                m_Title = pageContent[0] as string;
                m_Description = pageContent[1] as string;
                m_OKEventHandler = pageContent[2] as MessageBoxComponent.HandleOKEvent;
                
                // Entries 3-7 are unboxed, so each must be present and of the right type or the
                // cast throws.
                m_IsDisplayMascot = (bool)pageContent[3];
                m_FramePosition = (Vector2)pageContent[4];
                m_MascotPosition = (Vector2)pageContent[5];
                m_MascotScale = (Vector2)pageContent[6];
                m_IsDisplayMask = (bool)pageContent[7];

                UpdateUI();
            }
        }

        public void OnOK()
        {
            // The button stays visible only while a handler is set.
            if (m_OKButton != null)
            {
                m_OKButton.SetActive(m_OKEventHandler != null);
            }

            if (m_OKEventHandler != null)
            {
                // Runs the handler only. The page is not popped here.
                m_OKEventHandler();
            }
        }

        public void ShowPage()
        {
            // Stops any running frame movement, and its callback will not run.
            StopAllCoroutines();
            gameObject.SetActive(true);
        }

        public void ChangePageContent(string text,
            MessageBoxComponent.HandleOKEvent onOK,
            bool isDisplayMascot,
            Vector2 framePosition,
            Vector2 mascotPosition,
            Vector2 mascotScale,
            bool isDisplayMask = false)
        {
            // The title is kept. Only the description is replaced.
            m_Description = text;

            // The page is activated before UpdateUI pushes the new values.
            gameObject.SetActive(true);
            m_OKEventHandler = onOK;
            m_IsDisplayMascot = isDisplayMascot;
            m_FramePosition = framePosition;
            m_MascotPosition = mascotPosition;
            m_MascotScale = mascotScale;
            m_IsDisplayMask = isDisplayMask;

            UpdateUI();
        }

        public void CheckAction(Fsm fsm)
        {
            CheckFsmAction(fsm);
        }

        public void HidePage()
        {
            // Pops by this page's own ID rather than whatever page is on top.
            PopLastPageWithPageID(this.PageID);
        }

        public void MoveTutorialFrame(Vector2 offset, float duration, System.Action callback)
        {
            if(m_TutorialFrame != null)
            {
                // The offset is in world units and is added to the current world position. z is
                // unchanged.
                Vector3 finalPosition = m_TutorialFrame.transform.position + new Vector3(offset.x, offset.y, 0f);
                StartCoroutine(UpdateTutorialFramePosition(finalPosition, duration, callback));
            }
        }

        private IEnumerator UpdateTutorialFramePosition(Vector3 finalPosition, float duration, Action callback)
        {
            // Each frame removes deltaTime from the remaining time and moves by remaining distance
            // divided by remaining time, which keeps an even pace. For example, 100 units over 1 s
            // at 0.1 s frames moves about 11.1 units per frame until the time left is one frame or
            // less.
            while(duration > Time.deltaTime)
            {
                duration -= Time.deltaTime;
                if(m_TutorialFrame != null)
                {
                    float distance = (finalPosition - m_TutorialFrame.transform.position).magnitude;
                    float speed = distance / duration;
                    m_TutorialFrame.transform.position = Vector3.MoveTowards(m_TutorialFrame.transform.position, finalPosition, speed * Time.deltaTime);
                }

                yield return null;
            }

            // Snaps to the exact target to remove leftover error. A duration of one frame or less
            // skips the loop and jumps straight here.
            m_TutorialFrame.transform.position = finalPosition;
            if(callback != null)
            {
                callback();
            }
        }

        private void CheckFsmAction(Fsm fsm)
        {
            bool isPageSystemIdle = false;
            // Only the actions of the currently active state are checked.
            if (fsm != null && fsm.ActiveState != null && fsm.ActiveState.Actions != null)
            {
                foreach (FsmStateAction action in fsm.ActiveState.Actions)
                {
                    if (action is UITutorialMessageBox || action is UITutorialClick)
                    {
                        // The idle check runs only when such an action is found. Otherwise the
                        // flag stays false and the page is popped.
                        isPageSystemIdle = UIPageManager.Instance.IsAllPageSystemIdle();
                        break;
                    }
                }
            }

            if(!isPageSystemIdle)
            {
                PopLastPage();
            }            
        }

        private void UpdateUI()
        {
            if (m_TitleText != null)
            {
                string titleText;
                // If the key has no localized string, the key itself is shown.
                if (!SSLocalization.Instance.TryGetString(m_Title, out titleText))
                {
                    titleText = m_Title;
                }

                m_TitleText.text = titleText;
            }

            if (m_OKButton != null)
            {
                m_OKButton.SetActive(m_OKEventHandler != null);
            }

            if (m_TutorialFrame != null)
            {
                // Assigning a Vector2 to the world position sets z to 0.
                m_TutorialFrame.transform.position = m_FramePosition;
            }

            if (m_Mascot != null)
            {
                m_Mascot.SetActive(m_IsDisplayMascot);
                m_Mascot.transform.position = m_MascotPosition;
                // x and y scale become the stored multiplier times the captured default scale.
                m_Mascot.transform.localScale = m_MascotScale * m_DefaultMascotScale;
            }

            if (m_DescriptionText != null)
            {
                string descriptionText;
                if (!SSLocalization.Instance.TryGetString(m_Description, out descriptionText))
                {
                    descriptionText = m_Description;
                }

                m_DescriptionText.text = descriptionText;
            }

            if(m_Mask != null)
            {
                // The mask is shown only when requested. ChangePageContent defaults this to off.
                m_Mask.SetActive(m_IsDisplayMask);
            }
        }
    }
}
