/*
 * Shows one achievement as a UI row and claims its reward from the server. InitItem stores the
 * AchievementInfo, redraws the row through UpdateLayout and fills the reward slots. The claim
 * button calls RewardAchievement, which opens a ServerConnection with this row's retry callbacks.
 * On success, GetRewardConnectionSucceededDelegate marks the achievement as rewarded and redraws
 * the row. It then loads the rewarded items' content and pushes the "AchievementRewardContent"
 * page. m_AchievementInfo, m_Connection and m_RetryCounter are the state shared across these
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GalriVo.Content;

namespace GalriVo.Inverse
{
    public class AchievementItem : MonoBehaviour
    {
        [SerializeField]
        Text m_AchievementName;

        [SerializeField]
        Text m_AchievementDescription;

        [SerializeField]
        GameObject m_OneButtonLayout;

        [SerializeField]
        GameObject m_UpDownButtonLayout;

        [SerializeField]
        UiEffect.GradientColor m_BGColor;

        /// <summary>
        /// Selects which button layout UpdateLayout shows: ListType enables m_OneButtonLayout,
        /// SingleType enables m_UpDownButtonLayout.
        /// </summary>
        public enum ItemType
        {
            ListType,
            SingleType
        }

        /// <summary>
        /// Read only inside UpdateLayout, so SetItemType must be called before InitItem (or before
        /// the next redraw) to take effect.
        /// </summary>
        ItemType m_ItemType = ItemType.ListType;

        [SerializeField]
        private UIButtonHelper m_OneButtonHelper;

        [SerializeField]
        public Button UpButton;

        [SerializeField]
        public Button DownButton;

        [SerializeField]
        public Text UpDownText;

        //ColorGradient for undone

        [Header("Undone")]
        [SerializeField]
        Color UndoneColorTop;

        [SerializeField]
        Color UndoneColorButtom;

        [SerializeField]
        Color UndoneColorLeft;

        [SerializeField]
        Color UndoneColorRight;

        //ColorGradient for done

        [Header("Done")]
        [SerializeField]
        Color DoneColorTop;

        [SerializeField]
        Color DoneColorButtom;

        [SerializeField]
        Color DoneColorLeft;

        [SerializeField]
        Color DoneColorRight;

        //ColorGradient for reward

        [Header("Reward")]
        [SerializeField]
        Color RewardColorTop;

        [SerializeField]
        Color RewardColorButtom;

        [SerializeField]
        Color RewardColorLeft;

        [SerializeField]
        Color RewardColorRight;

        [SerializeField]
        UnityEngine.UI.Image m_BackgroundLineImage;

        [SerializeField]
        Color UnRewardLineColor;

        [SerializeField]
        Color RewardLineColor;

        //m_AchievementIcon

        [SerializeField]
        UnityEngine.UI.Image m_AchievementIcon;

        [SerializeField]
        Sprite m_NonRewardIconSprite;

        [SerializeField]
        Sprite m_RewardIconSprite;
        

        [SerializeField]
        GameObject m_FinishImage;

        /// <summary>
        /// Raised by OnRewardItemClick whenever a click on one of the reward slots initialised in
        /// InitItem is forwarded.
        /// </summary>
        public event Action<RewardItem> RewardItemClickHandler;
        /// <summary>
        /// Fixed reward slots: slot i shows info.ItemList[i], and slots beyond the list's count are
        /// hidden.
        /// </summary>
        [SerializeField]
        StoreRewardItem[] m_RewardItemList;

        AchievementInfo m_AchievementInfo;
        /// <summary>
        /// Single-element request buffer: RewardAchievement overwrites element 0 with the
        /// achievement id before each request, so every request asks for exactly one achievement.
        /// </summary>
        List<int> m_RewardList = new List<int>(1) { 0 };

        /// <summary>
        /// Raised after the server confirms the reward and before the row is redrawn; InitItem
        /// drops all subscribers.
        /// </summary>
        public event Action ReceivedSuccessedHandler;

        /// <summary>
        /// Kept so the success path can destroy the connection's GameObject once the reward content
        /// has loaded.
        /// </summary>
        ServerConnection m_Connection;

        /// <summary>
        /// Counts timeouts for the current request; reset to 0 each time RewardAchievement opens a
        /// connection.
        /// </summary>
        int m_RetryCounter = 0;

        public void SetItemType(ItemType type)
        {
            m_ItemType = type;
        }

        /// <summary>
        /// Returns false and changes nothing for a null info. Otherwise both public events are
        /// cleared, so any subscriber must attach after this call. Example: with 4 slots and an
        /// ItemList of 2, slots 0 and 1 are shown and 2 and 3 are hidden.
        /// </summary>
        public bool InitItem(AchievementInfo info)
        {
            if (info == null)
            {
                return false;
            }

            //First, Clear listener
            RewardItemClickHandler = null;
            ReceivedSuccessedHandler = null;

            m_AchievementInfo = info;
            UpdateLayout();

            if (m_RewardItemList != null)
            {
                for (int i = 0; i < m_RewardItemList.Length; ++i)
                {
                    StoreRewardItem target = m_RewardItemList[i];
                    if (target != null)
                    {
                        //if i < list count, than init target
                        if (info.ItemList != null && info.ItemList.Count > i)
                        {
                            target.Init(info.ItemList[i], true);
                            // Init clears ItemClickHandler, so calling InitItem repeatedly on the
                            // same row keeps a single subscription on each StoreRewardItem.
                            target.ItemClickHandler += OnRewardItemClick;
                            target.gameObject.SetActive(true);
                        }
                        else //else close gameobject
                        {
                            target.gameObject.SetActive(false);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Retries a failed connection only for error ids of zero or below; any positive error id
        /// is not retried.
        /// </summary>
        bool CanConnectionFailedRetryDelegate(int errorID)
        {
            return errorID <= 0;
        }

        /// <summary>
        /// The counter is raised before the test. Example: the first timeout gives 1 and the second
        /// gives 2, so both retry; the third gives 3 and stops retrying.
        /// </summary>
        bool CanTimeOutRetryDelegate()
        {
            m_RetryCounter++;
            return (m_RetryCounter < 3);
        }

        /// <summary>
        /// Only the heading of the retry message box is replaced; the rest of the option is left as
        /// the connection built it.
        /// </summary>
        void UpdateRetryConnectionMessageDelegate(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = "id_mail_page_retry_connection_read_mail_title";
        }

        /// <summary>
        /// With a full bag only the error page is shown and no request is sent.
        /// </summary>
        void RewardAchievement(AchievementInfo info)
        {
            if (BagSystem.Instance.IsBagFull())
            {
                UIUtility.ShowOKPage("id_bag_full_title",
                    "id_bag_full_content",
                    null,
                    MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
            else
            {
                m_RewardList[0] = info.AchievementContent.id;

                m_Connection = ServerConnection.CreateServerConnectionUI(new RequestAchievementGetReward(m_RewardList), null, true);
                if (m_Connection != null)
                {
                    // With self-destruction off, the connection's GameObject is destroyed inside
                    // the LoadGo callback of GetRewardConnectionSucceededDelegate.
                    m_Connection.SetDestroySelf(false);
                    m_RetryCounter = 0;
                    m_Connection.ConnectionSucceededHandler = GetRewardConnectionSucceededDelegate;
                    m_Connection.CanConnectionFailedRetryHandler = CanConnectionFailedRetryDelegate;
                    m_Connection.CanTimeOutRetryHandler = CanTimeOutRetryDelegate;
                    m_Connection.UpdateRetryConnectionMessageHandler = UpdateRetryConnectionMessageDelegate;
                }
            }
        }

        /// <summary>
        /// Only the first entry of AchievementRewardList is handled. Its achievement is looked up
        /// by the replied ID rather than taken from m_AchievementInfo, and nothing happens if the
        /// reply is missing or the lookup fails.
        /// </summary>
        void GetRewardConnectionSucceededDelegate(ServerRepliedPacketGroup group)
        {
            if (group != null)
            {
                if (group.Contains<ReplyAchievementReward>())
                {
                    ReplyAchievementRewardSchema replyPacket = group.ReplyPacket<ReplyAchievementReward>().Data;

                    if (replyPacket.AchievementRewardList.Count > 0 && replyPacket.AchievementRewardList[0] != null)
                    {

                        AchievementInfo info = AchievementSystem.Instance.GetAchievementInfoByID(replyPacket.AchievementRewardList[0].ID);

                        if (info != null)
                        {
                            info.SetGetReward(true);

                            if (ReceivedSuccessedHandler != null)
                            {
                                ReceivedSuccessedHandler();
                            }

                            // UpdateLayout redraws from m_AchievementInfo, so the row shows the
                            // rewarded state when that is the same object just marked by
                            // SetGetReward.
                            UpdateLayout();

                            // Queues every rewarded item for content loading before LoadGo starts,
                            // so the reward page opens only after these are available.
                            for (int i = 0; i < replyPacket.AchievementRewardList[0].ItemList.Count; i++)
                            {
                                ContentLoaderScheduler.Instance.AddLoadContent(replyPacket.AchievementRewardList[0].ItemList[i].ItemID, replyPacket.AchievementRewardList[0].ItemList[i].ItemType, true);
                            }

                            ContentLoaderScheduler.Instance.LoadGo(delegate
                            {
                                Destroy(m_Connection.gameObject);

                                // Element order matters:
                                // AchievementRewardContentView.InitPageContent casts index 0 to
                                // AchievementInfo and index 1 to the item list.
                                ArrayList RewardContent = new ArrayList();
                                RewardContent.Add(info);
                                RewardContent.Add(replyPacket.AchievementRewardList[0].ItemList);

                                UIPageManager.Instance.GetPageSystem("Content").PushPage(
                                    "AchievementRewardContent",
                                    "AchievementRewardContent",
                                    true,
                                    RewardContent);
                            }, true, "id_loading_progress_achievement");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the whole row from m_AchievementInfo and does nothing while it is null. Each
        /// optional widget is updated only when assigned, and the state is read in priority order:
        /// rewarded, then unlocked, then undone.
        /// </summary>
        void UpdateLayout()
        {
            if (m_AchievementInfo != null)
            {
                //Achievement Name
                if (m_AchievementName != null)
                {
                    m_AchievementName.text = m_AchievementInfo.GetName();
                }

                //Achievement Description
                if(m_AchievementDescription != null)
                {
                    m_AchievementDescription.text = m_AchievementInfo.GetDescription();
                }

                //One reward Button
                if(m_OneButtonHelper != null)
                {
                    // Listeners are removed before any are added, so repeated redraws never stack
                    // claim handlers.
                    m_OneButtonHelper.RemoveAllListeners();
                    // The claim button exists only while the achievement is unlocked and its
                    // reward not yet taken.
                    if (m_AchievementInfo.IsUnlock && m_AchievementInfo.IsGetReward == false)
                    {
                        m_OneButtonHelper.gameObject.SetActive(true);
                        // The lambda reads m_AchievementInfo when clicked, so it claims whatever
                        // achievement the row holds at that time.
                        m_OneButtonHelper.AddListener(() => {
                            RewardAchievement(m_AchievementInfo);
                        });
                    }
                    else
                    {
                        m_OneButtonHelper.gameObject.SetActive(false);
                    }
                }

                //gradient color
                if(m_BGColor != null)
                {
                    // Rewarded takes precedence over unlocked, so a rewarded achievement always
                    // gets the reward gradient.
                    if (m_AchievementInfo.IsGetReward == true)
                    {
                        m_BGColor.colorTop = RewardColorTop;
                        m_BGColor.colorBottom = RewardColorButtom;
                        m_BGColor.colorLeft = RewardColorLeft;
                        m_BGColor.colorRight = RewardColorRight;
                    }
                    else if (m_AchievementInfo.IsUnlock == true)
                    {
                        m_BGColor.colorTop = DoneColorTop;
                        m_BGColor.colorBottom = DoneColorButtom;
                        m_BGColor.colorLeft = DoneColorLeft;
                        m_BGColor.colorRight = DoneColorRight;
                    }
                    else
                    {
                        m_BGColor.colorTop = UndoneColorTop;
                        m_BGColor.colorBottom = UndoneColorButtom;
                        m_BGColor.colorLeft = UndoneColorLeft;
                        m_BGColor.colorRight = UndoneColorRight;
                    }

                    // The gradient's colour fields are set first and then applied together by
                    // Refresh.
                    m_BGColor.Refresh();
                }

                //BackgroundLine Color
                if(m_BackgroundLineImage != null)
                {
                    m_BackgroundLineImage.color = (m_AchievementInfo.IsGetReward == false) ? UnRewardLineColor : RewardLineColor;
                }

                //Icon
                if(m_AchievementIcon != null && m_NonRewardIconSprite != null && m_RewardIconSprite != null)
                {
                    m_AchievementIcon.sprite = (m_AchievementInfo.IsGetReward == false) ? m_NonRewardIconSprite : m_RewardIconSprite;
                }

                //Finish Image
                if(m_FinishImage != null)
                {
                    m_FinishImage.SetActive(m_AchievementInfo.IsGetReward);
                }

                if (m_ItemType == ItemType.ListType)
                {
                    m_OneButtonLayout.SetActive(true);
                    m_UpDownButtonLayout.SetActive(false);
                }
                else
                {
                    m_OneButtonLayout.SetActive(false);
                    m_UpDownButtonLayout.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Relays reward slot clicks from the StoreRewardItem handlers attached in InitItem to this
        /// row's own event.
        /// </summary>
        void OnRewardItemClick(RewardItem item)
        {
            if (RewardItemClickHandler != null)
            {
                RewardItemClickHandler(item);
            }
        }
    }
}
