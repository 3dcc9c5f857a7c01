/*
 * Component for a page managed by a UIPageSystem. It registers itself with UIPageManager, finds
 * its page system and root canvas by walking up the hierarchy, and forwards push, pop, switch,
 * replace and clear requests to that system. The page tasks call PageEnd and then wait on
 * EndProcessDone and EndProcessResult, which subclasses can override to delay or refuse leaving
 * the page; the base version agrees at once.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using SampleClassLibrary;

namespace GalriVo.Inverse
{
    public class UIPage : MonoBehaviour
    {
        /// <summary>
        /// Can be assigned in the inspector or through PageSystem; when null, the getter fills it
        /// from the nearest UIPageSystem up the hierarchy.
        /// </summary>
        public UIPageSystem m_PageSystem;
        private Canvas m_RootCanvas;
        /// <summary>
        /// Each object listed here is registered with UIPageManager as a tutorial start point for
        /// this page during Start.
        /// </summary>
        public GameObject[] TutorialStartPoints;

        public string PageName { get; set; }

        public string PageID
        {
            get
            {
                // The ID is the GameObject's name, so renaming the object changes the page's ID.
                return gameObject.name;
            }
        }

        public UIPageSystem PageSystem
        {
            get
            {
                if (m_PageSystem == null)
                {
                    // GetComponentInParent checks this object first, then its ancestors; a
                    // destroyed system also compares equal to null, so it is looked up again.
                    m_PageSystem = transform.GetComponentInParent<UIPageSystem>();
                }

                return m_PageSystem;
            }
            set
            {
                m_PageSystem = value;
            }
        }

        public bool EndProcessDone { get; protected set; }
        public bool EndProcessResult { get; protected set; }
        public bool IsInitialized { get; protected set; }

        public Canvas RootCanvas
        {
            get
            {
                if (m_RootCanvas == null)
                {
                    // Keeps the last root canvas found among this object and its ancestors; the
                    // result is cached only once non-null, so a page outside any canvas searches
                    // again on every access.
                    Canvas[] canvasList = GetComponentsInParent<Canvas>();
                    foreach (Canvas c in canvasList)
                    {
                        if (c.isRootCanvas)
                        {
                            m_RootCanvas = c;
                        }
                    }
                }
                return m_RootCanvas;
            }
        }

        public Animator RootAnimator
        {
            get
            {
                // Null without a root canvas; GetComponent runs on every access.
                return RootCanvas != null ? RootCanvas.GetComponent<Animator>() : null;
            }
        }

        public Animator Animator
        {
            get
            {
                return GetComponent<Animator>();
            }
        }

        protected virtual void Start()
        {
            // A page not yet registered when Start runs is initialized with null content, so
            // InitPageContent overrides must accept a null list.
            if (!UIPageManager.Instance.IsPageRegistered(this))
            {
                InitPageContent(null);
                UIPageManager.Instance.RegisterPage(this);
            }

            if(TutorialStartPoints != null)
            {
                foreach (GameObject obj in TutorialStartPoints)
                {
                    UIPageManager.Instance.RegisterTutorial(obj, this);
                }
            }
        }

        public virtual void InitPageContent(ArrayList pageContent)
        {
            IsInitialized = true;

            if (!UIPageManager.Instance.IsPageRegistered(this))
            {
                UIPageManager.Instance.RegisterPage(this);
            }
        }

        /// <summary>
        /// The base page ends at once with success. An override that needs time should leave
        /// EndProcessDone false until it is done, and can set EndProcessResult false to refuse,
        /// which blocks the change when the system's StuckPage is set.
        /// </summary>
        public virtual void PageEnd()
        {
            EndProcessDone = true;
            EndProcessResult = true;
        }

        public virtual void ReActivePage()
        {
            // Re-enables UIPageManager's UIEventSystem if it was turned off, restoring input to
            // the UI.
            if (!UIPageManager.Instance.UIEventSystem.enabled)
            {
                UIPageManager.Instance.UIEventSystem.enabled = true;
            }
        }

        /// <summary>
        /// The one- and two-argument push overloads pass no animation states, while the
        /// three-argument ones pass the page fade in and out states; the bool is true only for the
        /// DontHideLastPage variants.
        /// </summary>
        public virtual void PushPage(string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageID, false);
            }
        }

        public void PushPage(string PageName, string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageName, PageID, false);
            }
        }

        public virtual void PushPage(string PageName, string PageID, ArrayList Content)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageName, PageID, false, Content ,
                                    UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN ,
                                    UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        public void PushPageDontHideLastPage(string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageID, true);
            }
        }

        public void PushPageDontHideLastPage(string PageName, string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageName, PageID, true);
            }
        }

        public virtual void PushPageDontHideLastPage(string PageName, string PageID, ArrayList Content)
        {
            if (PageSystem != null)
            {
                PageSystem.PushPage(PageName, PageID, true, Content , 
                                    UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN ,
                                    UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        public virtual void PushMultiPages(string[] pageNames, string[] pageIDs, ArrayList[] pageContents)
        {
            if (PageSystem != null)
            {
                PageSystem.PushMultiPages(pageNames, pageIDs, false, pageContents);
            }
        }

        public virtual void PushMultiPagesDontHideLastPage(string[] pageNames, string[] pageIDs, ArrayList[] pageContents)
        {
            if (PageSystem != null)
            {
                PageSystem.PushMultiPages(pageNames, pageIDs, true, pageContents);
            }
        }

        public virtual void PopLastPageWithPageID(string pageID)
        {
            if (PageSystem != null)
            {
                PageSystem.PopLastPageWithPageID(pageID,
                                    UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN ,
                                    UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        /// <summary>
        /// PopLastPage passes the fade states, whereas OnBackKeyClicked calls PopPage with none.
        /// </summary>
        public virtual void PopLastPage()
        {
            if (PageSystem != null)
            {
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN ,
                                    UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        public virtual void SwitchPage(string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.SwitchPage(PageID);
            }
        }

        public virtual void SwitchPage(string PageName, string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.SwitchPage(PageName, PageID);
            }
        }

        public virtual void ReplacePage(string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.ReplacePage(PageID);
            }
        }

        public virtual void ReplacePage(string PageName, string PageID)
        {
            if (PageSystem != null)
            {
                PageSystem.ReplacePage(PageName, PageID);
            }
        }

        public virtual void ClearPages()
        {
            if (PageSystem != null)
            {
                PageSystem.ClearPages(UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN ,
                                    UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT);
            }
        }

        public void ResetEndProcessFlags()
        {
            // Clears both flags, so a task that calls an override of PageEnd finishing later waits
            // again instead of passing on values left true by an earlier end.
            EndProcessDone = false;
            EndProcessResult = false;
        }

        public virtual void OnBackKeyClicked()
        {
            if (PageSystem != null)
            {
                PageSystem.PopPage();
            }
        }
    }
}
