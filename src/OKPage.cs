/*
 * Opens a message box with only an OK button, filled from the page's positional ArrayList.
 * InitPageContent creates the box, applies the entries, wires OnOK (which pops this page) next to
 * the caller's OK handler, and registers every UIButtonID under the box with UIPageManager.
 * PageEnd unregisters the same buttons and then destroys the box. Nothing is left to clean up
 * unless InitPageContent has created the box first.
 */
using System;
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    public class OKPage : UIPage
    {
        MessageBoxComponent m_MessageBox = null;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            m_MessageBox = MessageBoxComponent.CreateMessageBox("OKPage");
            if (m_MessageBox != null)
            {
                m_MessageBox.SetMessageBoxActive(true);
                // The general frame is set first as a default. When the content is complete, entry
                // 6 replaces it.
                m_MessageBox.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                m_MessageBox.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK);

                // Needs at least nine entries, read by index: 0 load callback, 1 title, 2 text, 3
                // OK handler, 4 text arguments, 5 alert type, 6 frame type, 7 content prefab name,
                // 8 OK button text. With fewer entries, only the defaults above are applied.
                // Entries 5 and 6 are unboxed, so the casts throw if they are null or of another
                // type.
                if (pageContent.Count > 8)
                {
                    m_MessageBox.SetTitle(pageContent[1] as string);
                    m_MessageBox.SetContentText(pageContent[2] as string, pageContent[4] as string[]);
                    m_MessageBox.HandleOKEventDelegate += OnOK;
                    m_MessageBox.HandleOKEventDelegate += pageContent[3] as MessageBoxComponent.HandleOKEvent;
                    m_MessageBox.AlertType = (MessageBoxComponent.MessageAlertType)pageContent[5];
                    m_MessageBox.SetFrameType((MessageBoxComponent.FrameType)pageContent[6]);
                    m_MessageBox.SetOKButtonText(pageContent[8] as string);

                    string messageBoxContent = pageContent[7] as string;
                    // The extra content prefab is loaded only when a name is given.
                    if (!string.IsNullOrEmpty(messageBoxContent))
                    {
                        m_MessageBox.SetContentByName(PathConfig.UI_PAGES_PATH, messageBoxContent);
                    }

                    if (pageContent[0] != null)
                    {
                        Action<MessageBoxComponent> onLoadMessageBoxContainer = pageContent[0] as Action<MessageBoxComponent>;
                        if (onLoadMessageBoxContainer != null)
                        {
                            // Runs after every other setting, so the caller sees and can adjust
                            // the fully configured box.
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

        private void OnOK()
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

                // Destroys the box at once rather than at the end of the frame, before the base
                // page teardown runs.
                GameObject.DestroyImmediate(m_MessageBox.gameObject);
            }

            base.PageEnd();
        }
    }
}
