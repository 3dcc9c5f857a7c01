/*
 * Drives one announcement popup: the caller fills the background, title, content text, main button
 * and close button through the Setup methods, and Start wires the click listeners. The main button
 * and the full background button both call OnMainButtonClicked, which only invokes the main
 * callback. The close button invokes its callback, decrements the shared
 * Announcement.AnnouncementCount and destroys the popup. The background button works as a click
 * target only while the main button is hidden. Start disables it, so SetupMainButton(false, …)
 * leaves it enabled only if called after Start has run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class AnnouncementUI : UnityEngine.MonoBehaviour
    {
        public enum CloseButtonOrientation
        {
            Disable,
            LowerCenter,
            UpperLeft,
            UpperRight,
            LowerLeft,
            LowerRight,
        }
        
        [SerializeField]
        private UnityEngine.UI.Image            BackgroundImage       = null;
        
        [SerializeField]
        private UnityEngine.UI.Button           BackgroundButton      = null;
        
        [SerializeField]
        private UnityEngine.UI.Text             TitleText             = null;

        /// <summary>
        /// Disabled by WaitForGetSize when the content fits, so short text cannot be dragged.
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.ScrollRect       m_ScrollRect          = null;

        [SerializeField]
        private UnityEngine.UI.Text             ContentText           = null;

        /// <summary>
        /// Parent whose active state SetupContentText toggles; ContentText inside it holds the text
        /// and alignment.
        /// </summary>
        [SerializeField]
        private GameObject                      ContentObject         = null;

        //
        // Main button
        //
        [SerializeField]
        private UnityEngine.UI.Button           MainButton            = null;

        [SerializeField]
        private UnityEngine.UI.Image            MainButtonImage       = null;

        [SerializeField]
        private UnityEngine.UI.Text             MainButtonText        = null;

        // Callback on main button is clicked
        public System.Action                    OnMainButtonClickedCallback = null;

        //
        // Close button
        //
        [SerializeField]
        private UnityEngine.UI.Button           CloseButton           = null;

        [SerializeField]
        private UnityEngine.UI.Image            CloseButtonImage      = null;

        // Callback on close button is clicked.
        public System.Action                    OnCloseButtonClickedCallback = null;


        /// <summary>
        /// Registers handlers once; the background button shares the main button's handler, so
        /// either click runs the same callback.
        /// </summary>
        private void Start()
        {
            if (null != CloseButton)
            {
                CloseButton.onClick.AddListener(OnCloseButtonClicked);
            }
            
            if (null != MainButton)
            {
                MainButton.onClick.AddListener(OnMainButtonClicked);
            }

            if (null != BackgroundButton)
            {
                BackgroundButton.onClick.AddListener(OnMainButtonClicked);
            }
            
            // The background starts inert; SetupMainButton turns it on only when the main button
            // is hidden.
            if (null != BackgroundButton)
            {
                BackgroundButton.enabled = false;
            }
        }

        // Set the image to the background
        public void SetupBackgroundImage(Sprite sprite)
        {
            if (null != BackgroundImage && null != sprite)
            {
                BackgroundImage.sprite = sprite;
            }
        }

        // Set the title text
        public void SetupTitleText(string text, bool active)
        {
            // Unlike the button and image setters, this dereferences TitleText without a null
            // check, so the field must be assigned.
            this.TitleText.gameObject.SetActive(active);
            this.TitleText.text = text;
        }

        // Set the main content text
        public void SetupContentText(int anchor, string text, bool active)
        {
            this.ContentObject.SetActive(active);
            this.ContentText.text = text;
            // Anchor 0 centers, 1 aligns left, 2 aligns right; any other value keeps the previous
            // alignment.
            switch (anchor)
            {
                case 0:
                    this.ContentText.alignment = TextAnchor.MiddleCenter;
                    break;

                case 1:
                    this.ContentText.alignment = TextAnchor.MiddleLeft;
                    break;

                case 2:
                    this.ContentText.alignment = TextAnchor.MiddleRight;
                    break;
            }

            // Measuring waits for the end of the frame so layout has sized the newly set text
            // first.
            StartCoroutine(WaitForGetSize());
        }

        /// <summary>
        /// Compares the laid-out text height with the scroll rect's own height. For example, text
        /// 300 high in a 400-high scroll rect disables scrolling, while 500 leaves it on. Nothing
        /// here enables scrolling again for later, longer text.
        /// </summary>
        private IEnumerator WaitForGetSize()
        {
            yield return new WaitForEndOfFrame();

            {
                Rect r = ContentText.GetComponent<RectTransform>().rect;
                if( r.height <= m_ScrollRect.GetComponent<RectTransform>().rect.height)
                {
                    m_ScrollRect.enabled = false;
                }
            }
        }

        // Set close button
        public void SetupCloseButton(Sprite sprite, CloseButtonOrientation orientation)
        {
            if( null != CloseButton )
            {
                if( null != sprite )
                {
                    // Only CloseButton is null-checked, so CloseButtonImage must be assigned
                    // whenever a sprite is passed.
                    CloseButtonImage.sprite = sprite;
                }
                SetCloseButtonPosition(orientation);
            }
        }

        public void SetupMainButton(bool isEnabled, Sprite sprite, string text)
        {
            if( null != MainButton )
            {
                // The button's visibility follows isEnabled. The sprite and label are applied only
                // when it is shown, and a null sprite keeps the existing one.
                MainButton.gameObject.SetActive(isEnabled);
                if (isEnabled)
                {
                    if (null != MainButtonImage && null != sprite)
                    {
                        MainButtonImage.sprite = sprite;
                    }

                    if (null != MainButtonText)
                    {
                        MainButtonText .text = text;
                    }
                }
            }

            if (null != BackgroundButton)
            {
                // Exactly one of the two is clickable: when the main button is hidden, a tap on
                // the background triggers the main callback instead.
                BackgroundButton.enabled = !isEnabled;
            }
        }
        
        /// <summary>
        /// Acts only on Disable, which hides the button; every other orientation leaves the close
        /// button active where it is.
        /// </summary>
        private void SetCloseButtonPosition(CloseButtonOrientation orientation)
        {
            if( null != CloseButton && orientation == CloseButtonOrientation.Disable )
            {
                CloseButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The callback runs before the counter changes and the object is destroyed, so it can
        /// still read this popup.
        /// </summary>
        void OnCloseButtonClicked()
        {
            if (null != OnCloseButtonClickedCallback)
            {
                OnCloseButtonClickedCallback();
            }

            // Static counter on Announcement shared across popups; closing through this button is
            // the path here that lowers it.
            Announcement.AnnouncementCount--;
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Does not close the popup; closing is left to the callback or the close button.
        /// </summary>
        void OnMainButtonClicked()
        {
            if (null != OnMainButtonClickedCallback)
            {
                OnMainButtonClickedCallback();
            }
        }
    }
}
