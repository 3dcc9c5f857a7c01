/*
 * Opens a message box with left, middle and right buttons, filled from the page's positional
 * ArrayList. InitPageContent creates the box and wires OnAnyButtonClicked into each button's
 * delegate, so any of the three pops this page. It also adds the caller's handlers, applies text,
 * icons and types, and registers every UIButtonID under the box with UIPageManager. PageEnd
 * unregisters the same buttons and destroys the box. Nothing is cleaned up unless InitPageContent
 * has created the box first.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class ThreeButtonsPage : UIPage
    {
        MessageBoxComponent m_MessageBox = null;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            m_MessageBox = MessageBoxComponent.CreateMessageBox("ThreeButtonsPage");
            if (m_MessageBox != null)
            {
                m_MessageBox.SetMessageBoxActive(true);

                // Needs at least fourteen entries: 0 load callback, 1-3 left, middle and right
                // handlers, 4 title, 5 text, 6 content prefab name, 7 alert type, 8 button type,
                // 9-10 middle and right amount texts, 11-12 middle and right icon types, 13 frame
                // type. With fewer entries, the box is only activated and no handler is wired.
                // Entries 7, 8 and 11-13 are unboxed, so they must be present and of the right
                // type.
                if (pageContent.Count > 13)
                {
                    // Each button first gets the page-closing handler and then the caller's
                    // handler from the same entry.
                    m_MessageBox.HandleLeftButtonEventDelegate += OnAnyButtonClicked;
                    m_MessageBox.HandleLeftButtonEventDelegate += pageContent[1] as MessageBoxComponent.HandleLeftButtonEvent;
                    m_MessageBox.HandleMiddleButtonEventDelegate += OnAnyButtonClicked;
                    m_MessageBox.HandleMiddleButtonEventDelegate += pageContent[2] as MessageBoxComponent.HandleMiddleButtonEvent;
                    m_MessageBox.HandleRightButtonEventDelegate += OnAnyButtonClicked;
                    m_MessageBox.HandleRightButtonEventDelegate += pageContent[3] as MessageBoxComponent.HandleRightButtonEvent;
                    m_MessageBox.SetTitle(pageContent[4] as string);
                    m_MessageBox.SetContentText(pageContent[5] as string);
                    // The name is passed straight through, with no empty check here.
                    m_MessageBox.SetContentByName(PathConfig.UI_PAGES_PATH, pageContent[6] as string);
                    m_MessageBox.AlertType = (MessageBoxComponent.MessageAlertType)pageContent[7];
                    m_MessageBox.ButtonType = (MessageBoxComponent.MessageButtonType)pageContent[8];
                    m_MessageBox.SetMiddleIconButtonAmountText(pageContent[9] as string);
                    m_MessageBox.SetRightIconButtonAmountText(pageContent[10] as string);
                    m_MessageBox.SetMiddleButtonIconType((MessageBoxComponent.MessageButtonIconType)pageContent[11]);
                    m_MessageBox.SetRightButtonIconType((MessageBoxComponent.MessageButtonIconType)pageContent[12]);
                    m_MessageBox.SetFrameType((MessageBoxComponent.FrameType)pageContent[13]);
                    // The box type is set after every other setting has been applied.
                    m_MessageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_THREE_BUTTONS);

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

        public void OnAnyButtonClicked()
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
