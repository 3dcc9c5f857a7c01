/*
 * Request base class that treats two content-version server errors as no error. It can also queue
 * a popup that returns the player to EntryScene. Subclasses inherit the ContainsError override,
 * and m_ShouldShowPopupMessageBox decides whether the popup is shown.
 */
using System;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class RequestPacketIgnorePatchVersion : RequestPacket
    {
        static UIPopUpPageTask m_Task;

        /// <summary>
        /// Subclasses set this to true to queue the OK popup on a version error; while it is false,
        /// those errors pass with no message.
        /// </summary>
        protected bool m_ShouldShowPopupMessageBox;

        /// <summary>
        /// Runs the base check first. A true result is an error the caller must handle. A false
        /// result means there was no error, or the error was one of the two tolerated version
        /// codes.
        /// </summary>
        protected override bool ContainsError(ReplyPacketSchema packetSchema, out ErrorReturn errorRet)
        {
            if (base.ContainsError(packetSchema, out errorRet))
            {
                // An outdated content version or a pending content swap is swallowed here, so the
                // request counts as successful.
                if (errorRet.ErrorID == ServerConnection.ERR_CONTENT_VERSION_OLD
                    || errorRet.ErrorID == ServerConnection.ERR_CONTENT_WAIT_SWAP)
                {
                    if (m_ShouldShowPopupMessageBox == true)
                    {
                        // The popup goes into the page task queue on the "Cover" page system, and
                        // its callback builds the OK message box using string keys.
                        UIPopUpPageTask.AddTask(new UIPopUpPageTask(
                            "OKPage",
                            "OKPage",
                            UIPageManager.Instance.GetPageSystem("Cover"),
                            50,
                            reset: true,
                            callback:
                            new Action<UIPageTask>(task =>
                            {
                                UIUtility.ShowOKPage(
                                    "id_error",
                                    "id_server_error_code_6",
                                    new MessageBoxComponent.HandleOKEvent(() =>
                                    {
                                        // Pressing OK loads EntryScene, which leaves the current
                                        // scene behind.
                                        UnityEngine.SceneManagement.SceneManager.LoadScene("EntryScene");
                                    }),
                                    MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL,
                                    new string[] { "id_ok" });
                            })
                        ));
                    }

                    // A version error is reported as no error whether or not the popup was queued.
                    return false;
                }
                else
                {
                    // Any other error code passes through to the caller as a real error.
                    return true;
                }
            }
            else
            {
                // The base check found no error, so there is nothing to filter.
                return false;
            }
        }
    }
}
