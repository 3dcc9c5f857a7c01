using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Page controller to manage the LoadingPage since the Labels, Messages, etc.. are the same.
/// This class is compatiable with multi-caller, that is, it will never turns off the loading btn
/// unless everyone releases the resposibility
/// </summary>
namespace GalriVo.Inverse
{
    /// <summary>
    /// Class definition for Loading Controller class which controls the Page and its Text Views.
    /// </summary>
    public class LoadingPage : MonoBehaviour
    {
        static float m_ShowLoadingPageTimer = 6f;

        [UnityEngine.SerializeField] private GameObject m_UI = null;
        [UnityEngine.SerializeField] private Image LoadingImage = null;
        [UnityEngine.SerializeField] private float Speed = 1f;
        public static bool ShouldWait = true;

        [UnityEngine.SerializeField] private GameObject m_ProgressUI = null;
        [UnityEngine.SerializeField] private Text m_TaskProgressText = null;
        [UnityEngine.SerializeField] private Image m_ProgressBar = null;

        public static GameObject PageObject { get; private set; }

        // Static Instance and Callers list
        private static LoadingPage m_Instance = null;

        // Call back for updating the progress view
        private Action<Text, Image> m_UpdateProgressHandler;
        // List for normal calller
        private List<UnityEngine.Object> m_CallerList = new List<UnityEngine.Object>();
        // List for calller who wants to display process bar
        private List<UnityEngine.Object> m_ProgressCallerList = new List<UnityEngine.Object>();

        // Handler for updating the ProgressUI
        public Action<Text, Image> UpdateProgressHandler
        {
            set
            {
                // The bar and text are cleared here so values from the previous task do not show
                // before the new handler's first update.
                m_UpdateProgressHandler = value;
                if (m_ProgressUI != null)
                {
                    if (m_ProgressBar != null)
                    {
                        m_ProgressBar.fillAmount = 0f;
                    }
                    if (m_TaskProgressText != null)
                    {
                        m_TaskProgressText.text = string.Empty;
                    }
                }
            }
        }

        private static LoadingPage Instance
        {
            get
            {
                // The page is created lazily from the prefab. It is placed under MessageBoxCanvas,
                // or TopMost if that is not found. If the prefab or both parents are missing, this
                // stays null and the static callers dereference null.
                if (m_Instance == null)
                {
                    GameObject uiRes = Resources.Load(string.Format("{0}{1}",
                        "Prefabs/UI/UIPages/", "LoadingPage")) as GameObject;
                    if (uiRes != null)
                    {
                        GameObject parent = GameObject.Find("MessageBoxCanvas");
                        if (parent == null)
                        {
                            parent = GameObject.Find("TopMost");
                        }
                        if (parent != null)
                        {
                            PageObject = Instantiate(uiRes) as GameObject;
                            // Passing false keeps the prefab's local layout instead of preserving
                            // its world position under the new parent.
                            PageObject.transform.SetParent(parent.transform, false);
                            m_Instance = PageObject.GetComponent<LoadingPage>();
                        }
                    }
                }

                return m_Instance;
            }
        }

        // Show or hide the page content
        public static void ForceEnableUI(bool enable = true)
        {
            if (Instance.m_UI != null)
            {
                Instance.m_UI.SetActive(enable);
            }
        }

        #region ENABLE

        /// <summary>
        /// Turns on the loading page for other scripts.
        /// </summary>
        // Turn on the page for loading
        public static void Enable(UnityEngine.Object caller, bool enableUI = true)
        {
            Instance.EnablePage(caller, enableUI);
        }

        // Turn on the page with progress viewer
        public static void EnableWithProgress(UnityEngine.Object caller, Action<Text, Image> callback, bool shouldWait = true)
        {
            Instance.UpdateProgressHandler = callback;
            Instance.EnablePageWithProgress(caller, shouldWait);
        }
        #endregion

        #region DISABLE
        /// <summary>
        /// Turns off the loading page.
        /// </summary>
        // Used to close the loading page view, there MUST NOT be SetActive(false) in other script
        public static void Disable(UnityEngine.Object caller)
        {
            // This uses m_Instance rather than Instance, so disabling never loads or creates the
            // page just to close it.
            if (m_Instance != null)
            {
                m_Instance.DisablePage(caller);
            }
        }
        #endregion
        #region Unity_Lifecycle
        private void Awake()
        {
            // The page starts hidden with no callers; EnablePage activates it on first use.
            m_CallerList.Clear();
            m_ProgressCallerList.Clear();
            if (m_UI != null)
            {
                m_UI.SetActive(false);
            }
            if (m_ProgressUI != null)
            {
                m_ProgressUI.SetActive(false);
            }
        }
        #endregion
        #region Private_Function
        private void EnablePage(UnityEngine.Object caller, bool enableUI)
        {
            m_CallerList.Add(caller);

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            // This only turns the UI on. A later call with enableUI false does not hide a UI that
            // is already visible.
            if (m_UI != null && !m_UI.activeInHierarchy)
            {
                m_UI.SetActive(enableUI);
            }
        }

        private void EnablePageWithProgress(UnityEngine.Object caller, bool shouldWait = false)
        {
            m_ProgressCallerList.Add(caller);

            // True means the page is registered with its UI hidden and only shown after
            // WaitToEnable finishes; false shows the UI and progress view at once.
            if (shouldWait)
            {
                Enable(caller, false);
                StartCoroutine(WaitToEnable(caller, shouldWait));
            }
            else
            {
                Enable(caller, true);

                if (m_ProgressUI != null)
                {
                    m_ProgressUI.SetActive(true);
                }
            }
        }

        private void DisablePage(UnityEngine.Object caller)
        {
            // List.Remove drops only one occurrence, so a caller that enabled twice must disable
            // twice. Nothing is hidden until every registration is released.
            if (m_ProgressCallerList.Remove(caller) && m_ProgressCallerList.Count <= 0)
            {
                // Stopping the coroutines here keeps a pending WaitToEnable from showing the UI
                // again after the last progress caller has left.
                StopAllCoroutines();

                // Stop the progress and update the progress view
                if (m_ProgressUI != null)
                {
                    m_ProgressUI.SetActive(false);
                }
            }

            // The page is hidden only once the general caller list is empty. Progress callers are
            // also in this list through Enable, so they keep the page alive too.
            if (m_CallerList.Remove(caller) && m_CallerList.Count <= 0)
            {
                if (m_UI != null)
                {
                    m_UI.SetActive(false);
                }

                gameObject.SetActive(false);
            }
        }
        
        IEnumerator WaitToEnable(UnityEngine.Object caller, bool shouldWait)
        {
            float last_time = Time.time;
            // Waits up to m_ShowLoadingPageTimer seconds (6 by default) before showing anything.
            // Other code can set ShouldWait to false to end the wait early, and it is reset to
            // true afterwards so the next delayed caller waits again.
            while (ShouldWait && Time.time - last_time < m_ShowLoadingPageTimer)
            {
                yield return null;
            }

            // Show after done waiting
            if (m_UI != null)
            {
                m_UI.SetActive(true);
            }

            if (m_ProgressUI != null)
            {
                m_ProgressUI.SetActive(true);
            }
            ShouldWait = true;
        }
        #endregion

        void Update()
        {
            if (null != LoadingImage)
            {
                // This spins the icon around Y at Speed turns per second, clockwise from the
                // default view. For example, Speed 1 at 60 fps rotates -6 degrees per frame.
                LoadingImage.transform.Rotate(new Vector3(0, Time.deltaTime * Speed * -360f, 0));
            }

            if (m_UpdateProgressHandler != null)
            {
                // The handler is called every frame while it is set, even when the progress view
                // is hidden.
                m_UpdateProgressHandler(m_TaskProgressText, m_ProgressBar);
            }
        }
    }
}
