/*
 * Handles the option menu's buttons. Most push a named page onto the page system when one is
 * attached. The mail button first requests the mail list from the server and pushes the mail page
 * once MailSystem reports ready; the policy button opens a URL taken from localization. The
 * device-change button either asks for confirmation and requests a new device-change code, or,
 * while an unexpired code is already held, shows that code and its remaining time at once.
 * Remaining time is PlayerSystem's stored duration minus the seconds elapsed since its timestamp.
 */
using System;
using System.Collections;

using UnityEngine;


namespace GalriVo.Inverse
{
    public class OptionPage : UIPage
    {
        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
        }

        public void OnDeviceChangeButtonClick()
        {
            // A new code is requested when none is held or when the held one has run out
            // (remaining seconds zero or negative).
            bool createChangeDevicePacket = true;

            if (!string.IsNullOrEmpty(PlayerSystem.Instance.PlayerInfo.ChangeDeviceCode))
            {
                TimeSpan timeSpan = GetChangeDeviceCodeRemainedTimeSpan();

                if (timeSpan.TotalSeconds > 0)
                {
                    createChangeDevicePacket = false;
                }
            }

            if (createChangeDevicePacket)
            {
                // On confirm, OnDeviceChangeYes sends the request; the created callback switches
                // the box to the simple frame.
                UIUtility.ShowYesNoPage(
                        "id_change_device_page_confirm_yes_no_title",
                        "id_change_device_page_confirm_yes_no_content",
                        string.Empty,
                        MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                        OnDeviceChangeYes,
                        null,
                        OnChangeDeviceMessageBoxCreatedCallback);
            }
            else
            {
                DisplayDeviceChangeInfo();
            }
        }

        public void OnClickSetting()
        {
            if (this.PageSystem != null)
            {
                this.PageSystem.PushPage("Setting_Info", false);
            }
        }

        public void OnClickCredits()
        {
            if (this.PageSystem != null)
            {
                this.PageSystem.PushPage("Credits_Info", false);

                AnalyticsManager.Instance.OnAnalyticsCounterUpdate(AnalyticsManager.AnalyticsCounterType.Credits);
            }
        }

        public void OnClickIllustrated()
        {
            // The collection page opens only when collection data is valid; otherwise an error box
            // is shown and nothing is pushed.
            if (CollectionSystem.Instance.IsDataValid)
            {
                if (this.PageSystem != null)
                {
                    this.PageSystem.PushPage("Illustrated_Info", false);
                }
            }
            else
            {
                UIUtility.ShowOKPage("id_collection_data_error_title",
                                     "id_collection_data_error_content",
                                     null,
                                     MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR,
                                     MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
            }
        }
        public void OnClickBagPack()
        {
            if (this.PageSystem != null)
            {

                this.PageSystem.PushPage("BagPack_Info", false);

            }
        }
        public void OnClickMail()
        {
            // The connection object is destroyed explicitly in each handler path below, either at
            // once or at the end of WaitForMail.
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestMailList(), null, true);
            if (connection != null)
            {
                int retry_count = 0;
                connection.SetDestroySelf(false);
                // Connection failures count as retryable only for error IDs of zero or less.
                connection.CanConnectionFailedRetryHandler =
                    delegate (int errorID)
                    {
                        return errorID <= 0;
                    };
                // The counter is captured by the delegate, so it returns true on its first two
                // calls and false from the third on.
                connection.CanTimeOutRetryHandler =
                    delegate ()
                    {
                        retry_count++;
                        return retry_count < 3;
                    };
                connection.ConnectionFailedHandler =
                    delegate (int erroID, string erroMessage)
                    {
                        Destroy(connection.gameObject);
                    };
                connection.ConnectionSucceededHandler =
                    delegate (ServerRepliedPacketGroup packetGroup)
                    {
                        // If the page was hidden before the reply arrived, the mail page is not
                        // pushed and the connection is discarded.
                        if (this.gameObject.activeSelf == true)
                        {
                            StartCoroutine(WaitForMail(connection));

                            AnalyticsManager.Instance.OnAnalyticsCounterUpdate(AnalyticsManager.AnalyticsCounterType.MailBox);
                        }
                        else
                        {
                            Destroy(connection.gameObject);
                        }
                    };
            }
        }

        public void ShowPolicyPage()
        {
            string url = string.Empty;
            // With no localized URL nothing is opened, but the policy counter is still updated.
            SSLocalization.Instance.TryGetString("id_policy_url", out url);
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }

            AnalyticsManager.Instance.OnAnalyticsCounterUpdate(AnalyticsManager.AnalyticsCounterType.Policy);
        }

        public void OnClickOpening()
        {
            if (this.PageSystem != null)
            {

                this.PageSystem.PushPage("StoryVideo_Info", false);
            }
        }

        public void OnClickStory()
        {
            if (this.PageSystem != null)
            {
                this.PageSystem.PushPage("Story_Info", false);

            }
        }

        protected void OnDeviceChangeYes()
        {
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestChangeDeviceCode(), null, true);
            if (connection != null)
            {
                int retry_count = 0;
                connection.SetForceReloginWhenRetryFailed(false);
                connection.CanConnectionFailedRetryHandler =
                    delegate (int errorID)
                    {
                        return errorID <= 0;
                    };
                connection.CanTimeOutRetryHandler =
                    delegate ()
                    {
                        retry_count++;
                        return retry_count < 3;
                    };
                connection.ConnectionFailedHandler =
                    delegate (int erroID, string erroMessage)
                    {
                        // On failure, pending page-system tasks are cleared and the page's
                        // end-process state is marked done with a false result.
                        if (this.PageSystem != null)
                        {
                            this.PageSystem.ClearNotProcessingTasks();
                        }

                        EndProcessResult = false;
                        EndProcessDone = true;
                    };
                connection.ConnectionSucceededHandler =
                    delegate (ServerRepliedPacketGroup packetGroup)
                    {
                        // The info box appears only when the reply carries a non-empty inherit
                        // code; otherwise success shows nothing. The box reads the code and
                        // remaining time from PlayerSystem, not from this packet.
                        if (packetGroup.Contains<ReplyChangeDeviceCodePacket>())
                        {
                            if (!string.IsNullOrEmpty(packetGroup.ReplyPacket<ReplyChangeDeviceCodePacket>().Data.InheritCode))
                            {
                                DisplayDeviceChangeInfo();
                                AnalyticsManager.Instance.OnAnalyticsCounterUpdate(AnalyticsManager.AnalyticsCounterType.ChangeDevice);
                            }
                        }
                    };
            }
            else
            {
                Debug.LogError("RequestChangeDeviceCode error");
            }
        }

        private void OnChangeDeviceMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            if (messageBoxComponent != null)
            {
                messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_SIMPLE);
            }
        }

        IEnumerator WaitForMail(ServerConnection connection)
        {
            // Polls once per frame with no timeout, so the page push waits for as long as
            // MailSystem is not ready.
            while (MailSystem.Instance.IsReady == false)
            {
                yield return null;
            }

            if (this.PageSystem != null)
            {
                this.PageSystem.PushPage("Mail_Info", false);
            }

            if (connection != null)
            {
                Destroy(connection.gameObject);
            }


        }

        protected TimeSpan GetChangeDeviceCodeRemainedTimeSpan()
        {
            // Seconds elapsed since ReceiveCodeRemainTimeStamp, truncated to whole seconds.
            int offsetTime = (int)(DateTime.Now - PlayerSystem.Instance.ReceiveCodeRemainTimeStamp).TotalSeconds;

            // Example: a CodeRemainTime of 3600 with 600 seconds elapsed gives 3000 s, that is 50
            // minutes. Once more time has passed than was stored, the span goes negative.
            return new TimeSpan(0, 0, (int)(PlayerSystem.Instance.PlayerInfo.CodeRemainTime - offsetTime));
        }
        protected void DisplayDeviceChangeInfo()
        {
            // Remaining time is shown as days, hours and minutes, dropping seconds; for example,
            // 90061 s shows as 1, 1 and 1.
            TimeSpan ts = GetChangeDeviceCodeRemainedTimeSpan();

            string info = SSLocalization.Instance.GetString("id_change_device_page_applied_content");
            // Format arguments 0–4 are player ID, device-change code, days, hours and minutes, so
            // the localized string must use those placeholder positions.
            info = string.Format(info,
                                 PlayerSystem.Instance.PlayerInfo.PlayerID,
                                 PlayerSystem.Instance.PlayerInfo.ChangeDeviceCode,
                                 ts.Days,
                                 ts.Hours,
                                 ts.Minutes);
            UIUtility.ShowOKPage("id_change_device_page_confirm_yes_no_title",
                                 info,
                                 null,
                                 MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL,
                                 MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
        }
    }
}
