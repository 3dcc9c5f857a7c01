/*
 * Shows one opened mail: it fills the title, description and icon, builds a grid of reward entries
 * from a MailInfo, and then either claims an unread mail from the server or opens the view at
 * once. InitMailContent stores the mail, its list entry and the owning page, draws the UI, and
 * starts a coroutine that calls OpenMail once the animator is ready. Claiming sends a read
 * request. On a success reply the mail is marked read, and Open runs one frame later. Open
 * disables the UI event system while the view tweens to y 0, and CloseOtherButtons turns it back
 * on after redrawing with the new read state. CloseMail tweens the view back to the list entry,
 * and WaitForCloseMail restores that entry's layout and button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class MailContentView : MonoBehaviour
    {
        [SerializeField] private Image m_Icon;
        [SerializeField] private Text m_Title;
        [SerializeField] private Text m_Description;
        [SerializeField] private GameObject m_ReceivedMarkObject;
        [SerializeField] private Button m_MailItemButton;
        [SerializeField] private GameObject m_MailContentItemRoot;
        [SerializeField] private RectTransform m_MailContentRootRectTransform;
        [SerializeField] private GridLayoutGroup m_MailContentRootGridLayoutGroup;
        [SerializeField] private RectTransform m_MailContentRectTransform;
        [SerializeField] private Animator m_OpenMailAnimator;
        [SerializeField] private GridLayoutGroup m_Layout;
        /// <summary>
        /// Used for crystal, gold, gacha ticket and consumptive item entries; heroes and equipment
        /// use m_RewardItemPrefab.
        /// </summary>
        [SerializeField] private MailRewardItem m_SmallRewardItemPrefab;
        [SerializeField] private MailRewardItem m_RewardItemPrefab;
        [SerializeField] private RewardItemDetail m_RewardItemDetail;

        private MailInfo m_MailInfo;
        private MailPage m_MailPage;
        /// <summary>
        /// Counts timeout retries for the current claim request. ClaimMailItems resets it to zero,
        /// and CanTimeOutRetryDelegate increments it.
        /// </summary>
        private int m_RetryCounter;
        /// <summary>
        /// List entry that the view returns to on close. When it is null, CloseMail starts no
        /// tween, so WaitForCloseMail is not triggered from there.
        /// </summary>
        private GameObject m_MailItemObject = null;
        /// <summary>
        /// MailItem component of the list entry, or null without an entry. CloseOtherButtons copies
        /// the redrawn icon into it.
        /// </summary>
        private MailItem m_MailItem = null;
        /// <summary>
        /// Fields are assigned first because UpdateTitleUI and UpdateContentUI read them. Opening
        /// is deferred to a coroutine so that the "Receved" bool set while drawing is already on
        /// the animator when Open reads it.
        /// </summary>
        public void InitMailContent(MailInfo mailInfo, GameObject mailItemObject, MailPage mailPage)
        {
            m_MailInfo = mailInfo;
            m_MailPage = mailPage;
            m_MailItemObject = mailItemObject;
            if (m_MailItemObject != null)
            {
                m_MailItem = m_MailItemObject.GetComponent<MailItem>();
            }

            UpdateTitleUI();
            UpdateContentUI();
            StartCoroutine(UpdateAfterInit());
        }

        /// <summary>
        /// Waits until the animator reports it is initialized, so Open's GetBool and Play act on a
        /// ready animator. Without an animator it waits one frame.
        /// </summary>
        IEnumerator UpdateAfterInit()
        {
            if (m_OpenMailAnimator != null)
            {
                yield return new WaitUntil(() => m_OpenMailAnimator.isInitialized);
            }
            else
            {
                yield return null;
            }
            OpenMail();
        }
        /// <summary>
        /// With no mail, both texts keep their current values.
        /// </summary>
        private void UpdateTitleUI()
        {
            if (m_MailInfo != null)
            {
                if (m_Title != null)
                {
                    m_Title.text = m_MailInfo.DefaultTitle;
                }
                if (m_Description != null)
                {
                    m_Description.text = m_MailInfo.DefaultDescription;
                }
            }
        }

        /// <summary>
        /// Draws nothing unless both the mail and the page are set. For example, an unread mail
        /// with gold gets the unopened gift sprite, a visible received mark and "Receved" true.
        /// After it is read, the same mail gets the opened gift sprite and "Receved" false.
        /// </summary>
        private void UpdateContentUI()
        {
            if (m_MailInfo != null && m_MailPage != null)
            {
                bool hasPack = m_MailInfo.HasCurrency || m_MailInfo.HasItem;

                if (hasPack)
                {
                    if (m_Icon != null)
                    {
                        m_Icon.sprite = m_MailInfo.IsRead ? SpriteManager.Instance.GetSprite(SpriteManager.GiftOpenedSprite) : SpriteManager.Instance.GetSprite(SpriteManager.GiftUnopenedSprite) ;
                    }
                }
                else
                {
                    if (m_Icon != null)
                    {
                        m_Icon.sprite = m_MailInfo.IsRead ? SpriteManager.Instance.GetSprite(SpriteManager.MailOpenedSprite) : SpriteManager.Instance.GetSprite(SpriteManager.MailUnopenedSprite);
                    }
                }
                if (m_ReceivedMarkObject != null)
                {
                    m_ReceivedMarkObject.SetActive(hasPack);
                }
                if (m_OpenMailAnimator != null)
                {
                    // True only for an unread mail with attachments. Open reads it to choose
                    // between MailBoxItemAni and MailBoxItemAni2.
                    m_OpenMailAnimator.SetBool("Receved", hasPack && m_MailInfo.IsRead == false);
                }

                //Content
                int itemCount = 0;
                // Every entry's click is wired to the detail panel, so no entries are built
                // without it.
                if (m_MailContentItemRoot != null && m_RewardItemDetail != null)
                {
                    // Clears entries from an earlier call, because CloseOtherButtons runs this
                    // method again. Unity's Destroy takes effect at the end of the frame, so the
                    // loop over children is not disturbed.
                    foreach (Transform childTransform in m_MailContentItemRoot.transform)
                    {
                        GameObject.Destroy(childTransform.gameObject);
                    }
                    // Crystal and gold each get one entry, with the amount in its own argument and
                    // zero in the other. For example, Crystal 50 and Gold 0 give a single entry
                    // built with (50, 0).
                    if (m_MailInfo.Crystal > 0)
                    {
                        MailRewardItem mailItem = Instantiate<MailRewardItem>(m_SmallRewardItemPrefab);
                        if (mailItem != null)
                        {
                            mailItem.RewardItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                            mailItem.InitMailRewardItem(m_MailInfo.Crystal, 0);
                            mailItem.transform.SetParent(m_MailContentItemRoot.transform, false);
                            itemCount++;
                        }
                    }
                    if (m_MailInfo.Gold > 0)
                    {
                        MailRewardItem mailItem = Instantiate<MailRewardItem>(m_SmallRewardItemPrefab);
                        if (mailItem != null)
                        {
                            mailItem.RewardItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                            mailItem.InitMailRewardItem(0, m_MailInfo.Gold);
                            mailItem.transform.SetParent(m_MailContentItemRoot.transform, false);
                            itemCount++;
                        }
                    }
                    // A null list is skipped, and so is each null element. Every other element
                    // adds one small entry.
                    if (m_MailInfo.GachaTicketList != null && m_SmallRewardItemPrefab != null)
                    {
                        for (int implicitTicketIndex = 0; implicitTicketIndex < m_MailInfo.GachaTicketList.Count; implicitTicketIndex++)
                        {
                            GachaTicketSchema gachaTicket = m_MailInfo.GachaTicketList[implicitTicketIndex];
                            if (gachaTicket != null)
                            {
                                MailRewardItem mailItem = Instantiate<MailRewardItem>(m_SmallRewardItemPrefab);
                                if (mailItem != null)
                                {
                                    mailItem.RewardItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                                    mailItem.InitMailRewardItem(gachaTicket);
                                    mailItem.transform.SetParent(m_MailContentItemRoot.transform, false);
                                    itemCount++;
                                }
                            }
                        }
                    }
                    if (m_MailInfo.ConsumptiveItemList != null && m_SmallRewardItemPrefab != null)
                    {
                        for (int implicitConsumptiveItemIndex = 0; implicitConsumptiveItemIndex < m_MailInfo.ConsumptiveItemList.Count; implicitConsumptiveItemIndex++)
                        {
                            ReplyConsumptiveItemSchema consumptiveItemData = m_MailInfo.ConsumptiveItemList[implicitConsumptiveItemIndex];
                            if (consumptiveItemData != null)
                            {
                                MailRewardItem mailItem = Instantiate<MailRewardItem>(m_SmallRewardItemPrefab);
                                if (mailItem != null)
                                {
                                    mailItem.RewardItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                                    mailItem.InitMailRewardItem(consumptiveItemData);
                                    mailItem.transform.SetParent(m_MailContentItemRoot.transform, false);
                                    itemCount++;
                                }
                            }
                        }
                    }
                    // Heroes and equipment use the larger prefab, one entry per non-null element.
                    if (m_MailInfo.HeroList != null && m_RewardItemPrefab != null)
                    {
                        for (int heroIndex = 0; heroIndex < m_MailInfo.HeroList.Count; heroIndex++)
                        {
                            BagItemSchema heroItemData = m_MailInfo.HeroList[heroIndex];
                            if (heroItemData != null)
                            {
                                MailRewardItem mailItem = Instantiate<MailRewardItem>(m_RewardItemPrefab);
                                if (mailItem != null)
                                {
                                    mailItem.RewardItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                                    mailItem.InitMailRewardItem(heroItemData);
                                    mailItem.transform.SetParent(m_MailContentItemRoot.transform, false);
                                    itemCount++;
                                }
                            }
                        }
                    }
                    if (m_MailInfo.EquipmentList != null && m_RewardItemPrefab != null)
                    {
                        for (int equipmentIndex = 0; equipmentIndex < m_MailInfo.EquipmentList.Count; equipmentIndex++)
                        {
                            BagItemSchema equipmentItemData = m_MailInfo.EquipmentList[equipmentIndex];
                            if (equipmentItemData != null)
                            {
                                MailRewardItem mailItem = Instantiate<MailRewardItem>(m_RewardItemPrefab);
                                if (mailItem != null)
                                {
                                    // Equipment entries report clicks through a separate event,
                                    // which is also bound to the detail panel.
                                    mailItem.EquipmentRewardItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                                    mailItem.InitMailRewardItem(equipmentItemData);
                                    mailItem.transform.SetParent(m_MailContentItemRoot.transform, false);
                                    itemCount++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An unread mail is claimed before it opens, while a read mail or a null mail goes
        /// straight to Open.
        /// </summary>
        public void OpenMail()
        {
            if (m_MailInfo != null && m_MailInfo.IsRead == false)
            {
                // check bag is full
                if (m_MailInfo.Gold > 0 || m_MailInfo.Crystal > 0 || m_MailInfo.EquipmentList.Count > 0 || m_MailInfo.HeroList.Count > 0)
                {
                    // A full bag shows a message whose OK callback hides this view. No request is
                    // sent and the mail stays unread.
                    if (BagSystem.Instance.IsBagFull())
                    {
                        UIUtility.ShowOKPage("id_bag_full_title", "id_bag_full_content", CloseMailContentView, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
                        return;
                    }
                }

                ClaimMailItems();
            }
            else
            {
                Open();
            }
        }

        /// <summary>
        /// Input is blocked for the whole tween. CloseOtherButtons, called by name when the
        /// one-second move to y 0 finishes, turns it back on.
        /// </summary>
        private void Open()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;
            iTween.MoveTo(this.gameObject, iTween.Hash("y", 0f, "time", 1f, "oncompletetarget", this.gameObject, "oncomplete", "CloseOtherButtons"));
            if (m_MailPage != null)
            {
                m_MailPage.OpenMailItem(m_MailItemObject);
            }
            if (m_OpenMailAnimator != null)
            {
                if (m_OpenMailAnimator.GetBool("Receved"))
                {
                    m_OpenMailAnimator.Play("MailBoxItemAni");
                }
                else
                {
                    m_OpenMailAnimator.Play("MailBoxItemAni2");
                }
            }
            if (m_MailPage != null)
            {
                // While the mail is open, the page's left function bar button closes it.
                m_MailPage.SetFunctionBarLeftButtonCallback(this.CloseMail);
            }
        }


        /// <summary>
        /// After a 0.5 second delay, the view tweens back to the list entry's y over 0.5 seconds.
        /// With no oncompletetarget, the tween calls WaitForCloseMail on this object.
        /// </summary>
        public void CloseMail()
        {
            AudioManager.Instance.PlaySoundByID(1057, 1.0f, false, false, null);
            if (m_OpenMailAnimator != null)
            {
                m_OpenMailAnimator.Play("MailBoxItemAni 0");
            }
            if (m_MailItemObject != null)
            {
                iTween.MoveTo(this.gameObject, iTween.Hash("y", m_MailItemObject.transform.position.y, "time", 0.5f, "delay", 0.5f, "oncomplete", "WaitForCloseMail"));
            }
            if (m_MailPage != null)
            {
                // Clears the callback so the left button no longer closes an already closing mail.
                m_MailPage.SetFunctionBarLeftButtonCallback(null);
            }
        }

        /// <summary>
        /// Public because the close tween calls it by name.
        /// </summary>
        public void WaitForCloseMail()
        {
            if (m_MailPage != null)
            {
                m_MailPage.CloseMailItem(m_MailItemObject);
            }
            if (m_Layout != null)
            {
                m_Layout.enabled = true;
            }
            if (m_MailItemButton != null)
            {
                m_MailItemButton.enabled = true;
            }
        }

        /// <summary>
        /// Used both as the full-bag message callback and when the claim request fails.
        /// </summary>
        private void CloseMailContentView()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sends a read action for this mail's ID alone. The handlers are attached only when a
        /// connection object was created; otherwise nothing happens and the view does not open.
        /// </summary>
        private void ClaimMailItems()
        {
            RequestMailSpecify requestMailSpecify = new RequestMailSpecify();
            requestMailSpecify.MailIDList.Add(m_MailInfo.ID);
            requestMailSpecify.Action = RequestMailSpecify.MailAction.Read_Mails;
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(requestMailSpecify);
            if (connection != null)
            {
                m_RetryCounter = 0;
                connection.ConnectionSucceededHandler = this.ConnectionSucceededDelegate;
                connection.ConnectionFailedHandler = this.ConnectionFailedDelegate;
                connection.CanConnectionFailedRetryHandler = this.CanConnectionFailedRetryDelegate;
                connection.CanTimeOutRetryHandler = this.CanTimeOutRetryDelegate;
                connection.UpdateRetryConnectionMessageHandler = this.UpdateRetryConnectionMessageDelegateReadMail;
            }
        }

        private void ConnectionFailedDelegate(int erroID, string erroMessage)
        {
            CloseMailContentView();
        }

        /// <summary>
        /// Allows a retry only for error IDs of zero or below; positive IDs are not retried.
        /// </summary>
        private bool CanConnectionFailedRetryDelegate(int errorID)
        {
            return errorID <= 0;
        }

        /// <summary>
        /// Example: the first timeout raises the counter to 1 and retries, the second to 2 and
        /// retries, and the third to 3 and stops. That gives at most two timeout retries.
        /// </summary>
        private bool CanTimeOutRetryDelegate()
        {
            m_RetryCounter += 1;
            return m_RetryCounter < 3;
        }

        /// <summary>
        /// Only the heading of the retry message box is replaced.
        /// </summary>
        private void UpdateRetryConnectionMessageDelegateReadMail(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = "id_mail_page_retry_connection_read_mail_title";
        }

        /// <summary>
        /// The mail is marked read and opened only when the reply holds the mail packet with a
        /// Success action. Any other reply leaves the view in place and the mail unread.
        /// </summary>
        private void ConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                if (group.Contains<ReplyMailSpecifyPacket>())
                {
                    if (group.ReplyPacket<ReplyMailSpecifyPacket>().Data.Action == (uint)ReplySmallActionType.Success)
                    {
                        if (m_MailInfo != null)
                        {
                            m_MailInfo.SetRead();
                        }
                        StartCoroutine(WaitForOpen());
                    }
                }
            }
        }
        /// <summary>
        /// Delays Open by one frame after the reply is handled.
        /// </summary>
        private IEnumerator WaitForOpen()
        {
            yield return null;
            Open();
        }

        /// <summary>
        /// Called by name when the open tween completes. The layout and button stay disabled while
        /// the mail is shown, and WaitForCloseMail re-enables them. The content is redrawn so the
        /// icon reflects the read state, and that sprite is then copied to the list entry.
        /// </summary>
        private void CloseOtherButtons()
        {
            if (m_Layout != null)
            {
                m_Layout.enabled = false;
            }
            if (m_MailItemButton != null)
            {
                m_MailItemButton.enabled = false;
            }

            UpdateContentUI();

            if (m_MailItem != null && m_Icon != null)
            {
                m_MailItem.SetIcon(m_Icon.sprite);
            }

            UIPageManager.Instance.UIEventSystem.enabled = true;
        }


    }
}
