/*
 * Opens a message box with Yes and No buttons, filled from the page's positional ArrayList.
 * InitPageContent creates the box and wires OnYesOrNo into both button delegates, so either answer
 * pops this page. It also adds the caller's handlers, applies text, icons and types, and registers
 * every UIButtonID under the box with UIPageManager. PageEnd unregisters the same buttons and
 * destroys the box. Nothing is cleaned up unless InitPageContent has created the box first.
 */
using System;
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    public class YesNoPage : UIPage
    {
        MessageBoxComponent m_MessageBox = null;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            m_MessageBox = MessageBoxComponent.CreateMessageBox("YesNoPage");
            if (m_MessageBox != null)
            {
                m_MessageBox.SetMessageBoxActive(true);

                // Needs at least eleven entries: 0 load callback, 1 yes handler, 2 no handler, 3
                // title, 4 text, 5 content prefab name, 6 alert type, 7 button type, 8 yes amount
                // text, 9 yes icon type, 10 frame type. With fewer entries, the box is only
                // activated and no handler is wired. Entries 6, 7, 9 and 10 are unboxed, so they
                // must be present and of the right type.
                if (pageContent.Count > 10)
                {
                    // Both buttons first get the page-closing handler and then the caller's
                    // handler.
                    m_MessageBox.HandleYesEventDelegate += OnYesOrNo;
                    m_MessageBox.HandleYesEventDelegate += pageContent[1] as MessageBoxComponent.HandleYesEvent;
                    m_MessageBox.HandleNoEventDelegate += OnYesOrNo;
                    m_MessageBox.HandleNoEventDelegate += pageContent[2] as MessageBoxComponent.HandleNoEvent;
                    m_MessageBox.SetTitle(pageContent[3] as string);
                    m_MessageBox.SetContentText(pageContent[4] as string);
                    m_MessageBox.SetContentByName(PathConfig.UI_PAGES_PATH, pageContent[5] as string);
                    m_MessageBox.AlertType = (MessageBoxComponent.MessageAlertType)pageContent[6];
                    m_MessageBox.ButtonType = (MessageBoxComponent.MessageButtonType)pageContent[7];
                    m_MessageBox.SetYesButtonAmountText(pageContent[8] as string);
                    m_MessageBox.SetYesButtonIconType((MessageBoxComponent.MessageButtonIconType)pageContent[9]);
                    m_MessageBox.SetFrameType((MessageBoxComponent.FrameType)pageContent[10]);
                    // The box type is set after every other setting has been applied.
                    m_MessageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO);

                    if (pageContent[0] != null)
                    {
                        Action<MessageBoxComponent> onLoadMessageBoxContainer = pageContent[0] as Action<MessageBoxComponent>;
                        if (onLoadMessageBoxContainer != null)
                        {
                            // Runs last, so the callback receives a fully configured box.
                            onLoadMessageBoxContainer(m_MessageBox);
                        }
                    }
                }
            }

            if(m_MessageBox != null)
            {
                // Passing true includes inactive children, so hidden buttons are registered too.
                // PageEnd unregisters the same set.
                UIButtonID[] uiArray = m_MessageBox.GetComponentsInChildren<UIButtonID>(true);
                foreach (UIButtonID ui in uiArray)
                {
                    UIPageManager.Instance.RegisterUIButtonID(ui);
                }
            }
        }

        public void OnYesOrNo()
        {
            PopLastPage();
        }

        public override void PageEnd()
        {
            if (m_MessageBox != null)
            {
                UIButtonID[] uiArray = m_MessageBox.GetComponentsInChildren<UIButtonID>(true);
                foreach (UIButtonID ui in uiArray)
                {
                    UIPageManager.UnRegisterUIButtonID(ui);
                }

                // Destroys the box at once, before the base page teardown runs.
                GameObject.DestroyImmediate(m_MessageBox.gameObject);
            }

            base.PageEnd();
        }
    }
}
