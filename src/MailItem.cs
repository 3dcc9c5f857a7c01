/*
 * Draws one row of the mail list. It shows the title and a gift or mail icon chosen by read state,
 * and in delete mode it also shows a checkbox and mark. The button click either adds the mail to
 * the page's delete list or opens its content, depending on the page's delete mode. The remaining
 * methods let the page and the content view set the icon, toggle the button and fade the
 * background.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class MailItem : MonoBehaviour
    {
        [SerializeField] private Button m_MailButton;
        [SerializeField] private Text m_Title;
        [SerializeField] private Image m_Icon;
        [SerializeField] private GameObject m_CheckBoxObject;
        [SerializeField] private GameObject m_MarkObject;
        [SerializeField] private GameObject m_Background;

        private MailInfo m_MailInfo;
        private MailPage m_MailPage;

        /// <summary>
        /// The icon, checkbox, mark and listeners are set only when a page is given. Outside delete
        /// mode the mark is left as it was.
        /// </summary>
        public void InitMailItem(MailInfo mailInfo, MailPage mailPage)
        {
            m_MailInfo = mailInfo;
            m_MailPage = mailPage;
            if (m_MailInfo != null)
            {
                if (m_Title != null)
                {
                    m_Title.text = m_MailInfo.DefaultTitle;
                }
                if (m_Icon != null && m_MailPage != null)
                {
                    bool isGift = m_MailInfo.HasCurrency || m_MailInfo.HasItem;
                    if (isGift)
                    {
                        m_Icon.sprite = m_MailInfo.IsRead ? SpriteManager.Instance.GetSprite(SpriteManager.GiftOpenedSprite) : SpriteManager.Instance.GetSprite(SpriteManager.GiftUnopenedSprite);
                    }
                    else
                    {
                        m_Icon.sprite = m_MailInfo.IsRead ? SpriteManager.Instance.GetSprite(SpriteManager.MailOpenedSprite) : SpriteManager.Instance.GetSprite(SpriteManager.MailUnopenedSprite);
                    }
                }
                if (m_MailPage != null)
                {
                    if (m_CheckBoxObject != null)
                    {
                        m_CheckBoxObject.SetActive(m_MailPage.IsDeleteMode);
                    }
                    if (m_MailPage.IsDeleteMode && m_MarkObject != null)
                    {
                        m_MarkObject.SetActive(m_MailPage.IsMailInDeleteList(m_MailInfo));
                    }
                    if (m_MailButton != null)
                    {
                        UIButtonHelper uiButtonHelper = m_MailButton.GetComponent<UIButtonHelper>();
                        if (uiButtonHelper != null)
                        {
                            // Clearing first means calling this again, for example after delete
                            // mode changes, leaves exactly one click listener.
                            uiButtonHelper.RemoveAllListeners();
                            if (m_MailPage.IsDeleteMode)
                            {
                                // The lambda reads the fields when clicked, so it uses the mail
                                // and page from the latest InitMailItem call.
                                uiButtonHelper.AddListener(() =>
                                    {
                                        m_MailPage.AddDeleteList(m_MailInfo);
                                    });
                            }
                            else
                            {
                                uiButtonHelper.AddListener(() =>
                                {
                                    m_MailPage.ShowMailContent(this.gameObject, m_MailInfo);
                                });
                            }
                        }
                    }
                }
            }
        }

        public void SetIcon(Sprite iconSprite)
        {
            if (m_Icon != null)
            {
                m_Icon.sprite = iconSprite;
            }
        }

        public void EnableMailItemButton(bool enable)
        {
            if (m_MailButton != null)
            {
                m_MailButton.enabled = enable;
            }
        }

        /// <summary>
        /// Does nothing without a background. With both a target and a callback name, iTween calls
        /// that method by name on the target when the fade ends; otherwise no callback runs.
        /// </summary>
        public void TweenBackgroundAlpha(float alpha, float time, GameObject completeTarget, string callbackName)
        {
            if (m_Background != null)
            {
                if (completeTarget != null && !string.IsNullOrEmpty(callbackName))
                {
                    iTween.ColorTo(m_Background, iTween.Hash("a", alpha, "time", time, "oncompletetarget", completeTarget, "oncomplete", callbackName));
                }
                else
                {
                    iTween.ColorTo(m_Background, iTween.Hash("a", alpha, "time", time));
                }
            }
        }

    }

}
