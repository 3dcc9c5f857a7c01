/*
 * Wraps Unity Ads placements for the game in a singleton component. On first access it initializes
 * the ads SDK, registers for server reply packets and builds per-placement records from the
 * server's advertisement list. Callers check IsAvailableToShowAdvertisement and then call
 * ShowAdvertisement, which snapshots the player's crystal, stamina and bag capacity before the ad
 * plays. When the SDK reports a finished view, a claim request goes to the server, and the reply
 * is compared with those snapshots to choose a reward dialog; pressing OK on that dialog runs the
 * caller's callback. A placement is available when its claim count is under the configured limit
 * and its configured cooldown has passed.
 */
namespace GalriVo.Inverse
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Advertisements;

    /// <summary>
    /// Implements IPacketProcessable so PacketActionManager can hand it reply groups through
    /// Process; the Instance getter does the registration.
    /// </summary>
    public class AdvertisementSystem : MonoBehaviour, IPacketProcessable
    {
        /// <summary>
        /// Ads game identifier passed to Advertisement.Initialize when the singleton is first
        /// created; it is assigned in the static constructor.
        /// </summary>
        private static readonly string m_GameID;
        private static AdvertisementSystem m_Instance;
        /// <summary>
        /// These three values are captured in ShowAdvertisement just before an ad plays. The claim
        /// reply handler compares server values against them, so a reward dialog appears only when
        /// the matching value actually grew.
        /// </summary>
        private uint m_OriginalCrystal;
        private int m_OriginalStamina;
        private uint m_OriginalBagSlot;
        /// <summary>
        /// Created on the first show and reused afterwards; its result callback always routes to
        /// HandleShowResult.
        /// </summary>
        private ShowOptions m_Options;
        /// <summary>
        /// The record most recently passed to the SDK. HandleShowResult, ClaimAdvertisementReward
        /// and HandleAdvertisementCallback all read it, so another ShowAdvertisement before the OK
        /// button is pressed changes the callback that button runs.
        /// </summary>
        private AdvertisementInfo m_CurrentAdvertisementInfo;

        static AdvertisementSystem()
        {
            m_GameID = "UNITY_ADS_GAME_ID";
        }

        /// <summary>
        /// Records are kept in server order; lookups by type or placement id return the first
        /// match.
        /// </summary>
        private readonly List<AdvertisementInfo> m_AdvertisementInfoList = new List<AdvertisementInfo>();

        public static AdvertisementSystem Instance
        {
            get
            {
                // On first access this creates a host GameObject, adds this component, initializes
                // the SDK, hands the object to ManagerList and registers for packets. Later
                // accesses return the same instance.
                if (m_Instance == null)
                {
                    GameObject gameObject = new GameObject("AdvertisementManager");
                    m_Instance = gameObject.AddComponent<AdvertisementSystem>();
                    Advertisement.Initialize(m_GameID);
                    ManagerList.Instance.AddInToList(gameObject);
                    PacketActionManager.Instance.Register(m_Instance);
                }

                return m_Instance;
            }
        }

        public int Priority
        {
            get
            {
                return PacketActionManager.Process_Priority_DEFAULT;
            }
        }

        public bool IsReady
        {
            get
            {
                return Advertisement.IsReady();
            }
        }

        /// <summary>
        /// Returns true and does no other work.
        /// </summary>
        public bool Initialize()
        {
            return true;
        }

        public void Process(ServerRepliedPacketGroup group)
        {
            // Only groups carrying a ReplyAdvertisementPacket are handled; all others are ignored.
            if (group.Contains<ReplyAdvertisementPacket>())
            {
                ReplyAdvertisementPacket packet = group.ReplyPacket<ReplyAdvertisementPacket>();
                if (packet != null && packet.Data != null)
                {
                    // Status 0 replaces every existing record. Any other status merges entries by
                    // placement id and keeps records that the reply does not mention.
                    if (packet.Data.Status == 0)
                    {
                        LoadAdvertisementListFromServer(packet.Data.AdvertisementList);
                    }
                    else
                    {
                        UpdateAdvertisementListFromServer(packet.Data.AdvertisementList);
                    }
                }
            }
        }

        public bool IsAvailableToShowAdvertisement(AdvertisementType advertisementType)
        {
            AdvertisementInfo info = GetAdvertisementByType(advertisementType);
            // Needs a record for the type, an SDK-ready ad, and the record's own limit and
            // cooldown check. ShowAdvertisement repeats the same test.
            return info != null && IsReady && info.IsAvailabled;
        }

        public void ShowAdvertisement(AdvertisementType advertisementType, Action callback, string parameter)
        {
            AdvertisementInfo info = GetAdvertisementByType(advertisementType);
            // When any condition fails nothing happens: no ad is shown, no callback runs and the
            // caller gets no result.
            if (info != null && IsReady && info.IsAvailabled)
            {
                // Snapshots are taken before the ad plays so the claim reply can be compared with
                // the values from before the reward.
                m_OriginalCrystal = BagSystem.Instance.Crystal;
                m_OriginalStamina = PlayerSystem.Instance.Stamina;
                m_OriginalBagSlot = BagSystem.Instance.CurrentBagCapacity;

                m_CurrentAdvertisementInfo = info;
                // The callback and parameter are stored on the shared record. They stay there
                // after this show and are overwritten by the next one.
                m_CurrentAdvertisementInfo.Callback = callback;
                m_CurrentAdvertisementInfo.PacketParameter = parameter;

                if (m_Options == null)
                {
                    m_Options = new ShowOptions { resultCallback = HandleShowResult };
                }
                Advertisement.Show(m_CurrentAdvertisementInfo.PlacementID, m_Options);
            }
        }

        void HandleShowResult(ShowResult result)
        {
            // Ignores a result that arrives when no placement has been shown through
            // ShowAdvertisement.
            if (m_CurrentAdvertisementInfo == null)
            {
                return;
            }

            // Only Finished leads to a claim. Skipped and Failed both show the failure dialog, and
            // the caller's callback is not run in either case.
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log(string.Format("The ad was successfully shown, placement id: {0}", m_CurrentAdvertisementInfo.PlacementID));
                    ClaimAdvertisementReward();
                    break;

                case ShowResult.Skipped:
                case ShowResult.Failed:
                    Debug.Log(string.Format("Failed to show ad, placement id: {0}, reason: {1}", m_CurrentAdvertisementInfo.PlacementID, result.ToString()));
                    UIUtility.ShowOKPage("id_show_ad_failed_title", "id_show_ad_failed_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD);
                    break;
            }
        }

        void ClaimAdvertisementReward()
        {
            if (m_CurrentAdvertisementInfo != null)
            {
                // The server works out the reward from the placement id and the caller's
                // parameter; the client only reads the resulting values.
                RequestClaimAdvertisementReward request = new RequestClaimAdvertisementReward(m_CurrentAdvertisementInfo.PlacementID, m_CurrentAdvertisementInfo.PacketParameter);
                ServerConnection connection = ServerConnection.CreateServerConnectionUI(request, null, true);
                if (connection != null)
                {
                    int retry_counter = 0;
                    // A connection failure is retried only for error ids of zero or below. A
                    // timeout is retried while the counter stays under 3: calls 1 and 2 return
                    // true and call 3 returns false, which allows two retries. Running out of
                    // retries does not force a relogin.
                    connection.SetForceReloginWhenRetryFailed(false);
                    connection.CanConnectionFailedRetryHandler = errorID =>
                    {
                        return errorID <= 0;
                    };
                    connection.CanTimeOutRetryHandler = () =>
                    {
                        retry_counter++;
                        return retry_counter < 3;
                    };
                    // Blanks the heading of the retry message box.
                    connection.UpdateRetryConnectionMessageHandler = HandleUpdateRetryConnectionMessage;
                    // The reply is checked for crystal, stamina and bag packets in that order, and
                    // only the first one present is handled, so a group carrying several reports
                    // one reward.
                    connection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup2)
                    {
                        if (packetGroup2.Contains<ReplyBagCrystal>())
                        {
                            ReplyBagCrystal packet = packetGroup2.ReplyPacket<ReplyBagCrystal>();
                            if (packet != null && packet.Data != null)
                            {
                                // Example: 100 crystals before the ad and 150 in the reply shows
                                // the dialog with one reward entry of quantity 50. An equal or
                                // lower value shows nothing, so the callback never runs.
                                if (packet.Data.Crystal > m_OriginalCrystal)
                                {
                                    // The setup delegate runs once the box is built. It enlarges
                                    // the frame and fills the StoreItemsContentView with the
                                    // crystal gain, and pressing OK runs
                                    // HandleAdvertisementCallback.
                                    UIUtility.ShowOKPage("id_show_ad_success_title", string.Empty, "StoreItemsContent", new MessageBoxComponent.HandleOKEvent(HandleAdvertisementCallback), MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD, delegate (MessageBoxComponent messageBoxComponent)
                                {
                                    if (messageBoxComponent != null)
                                    {
                                        messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
                                        GameObject contentGameObject = messageBoxComponent.GetContentGameObject();
                                        if (contentGameObject != null)
                                        {
                                            StoreItemsContentView storeItemsContentView = contentGameObject.GetComponent<StoreItemsContentView>();
                                            if (storeItemsContentView != null)
                                            {
                                                List<RewardItem> rewardItems = new List<RewardItem>();
                                                if (packet.Data.Crystal - m_OriginalCrystal > 0)
                                                {
                                                    RewardItem crystalRewardItem = new RewardItem();
                                                    // The entry's type is fixed at 3. Its quantity is
                                                    // the unsigned crystal difference cast to int, and
                                                    // that difference is positive here because of the
                                                    // outer check.
                                                    crystalRewardItem.type = 3;
                                                    crystalRewardItem.qty = (int)(packet.Data.Crystal - m_OriginalCrystal);
                                                    rewardItems.Add(crystalRewardItem);
                                                }

                                                if (rewardItems.Count > 0)
                                                {
                                                    storeItemsContentView.Init(rewardItems, false);
                                                }
                                            }
                                        }
                                    }
                                }, "id_ok");
                                }
                            }
                        }
                        else if (packetGroup2.Contains<NotifyStaminaUpdatePacket>())
                        {
                            NotifyStaminaUpdatePacket packet = packetGroup2.ReplyPacket<NotifyStaminaUpdatePacket>();
                            if (packet != null && packet.Data != null)
                            {
                                // The localized stamina message is formatted with the gain; for
                                // example, 20 before and 25 after formats 5.
                                if (packet.Data.Stamina > m_OriginalStamina)
                                {
                                    UIUtility.ShowOKPage("id_show_ad_success_title", string.Format(SSLocalization.Instance.GetString("id_ad_increase_stamina_content"), (packet.Data.Stamina - m_OriginalStamina)), new MessageBoxComponent.HandleOKEvent(HandleAdvertisementCallback), MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD);
                                }
                            }
                        }
                        else if (packetGroup2.Contains<ReplyBagExpand>())
                        {
                            ReplyBagExpand packet = packetGroup2.ReplyPacket<ReplyBagExpand>();
                            if (packet != null && packet.Data != null)
                            {
                                // Unlike the other branches, this one reads capacity from
                                // BagSystem rather than from the packet, and the message shows the
                                // new total capacity rather than the increase.
                                if (BagSystem.Instance.CurrentBagCapacity > m_OriginalBagSlot)
                                {
                                    UIUtility.ShowOKPage("id_show_ad_success_title", string.Format(SSLocalization.Instance.GetString("id_ad_expand_bag_content"), BagSystem.Instance.CurrentBagCapacity), new MessageBoxComponent.HandleOKEvent(HandleAdvertisementCallback), MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD);
                                }
                            }
                        }
                    };
                }
            }
        }

        void HandleAdvertisementCallback()
        {
            // Runs the callback stored on the current record, if there is one. It is reached only
            // from the OK button of a success dialog.
            if (m_CurrentAdvertisementInfo != null && m_CurrentAdvertisementInfo.Callback != null)
            {
                m_CurrentAdvertisementInfo.Callback();
            }
        }

        void LoadAdvertisementListFromServer(List<AdvertisementSchema> advertisementList)
        {
            // The list is cleared first, so a null list leaves no records at all.
            m_AdvertisementInfoList.Clear();
            if (advertisementList != null)
            {
                for (int i = 0; i < advertisementList.Count; i++)
                {
                    AdvertisementInfo newInfo = new AdvertisementInfo(advertisementList[i]);
                    if (newInfo != null)
                    {
                        m_AdvertisementInfoList.Add(newInfo);
                    }
                }
            }
        }

        public AdvertisementInfo GetAdvertisementByType(AdvertisementType type)
        {
            // Linear search that returns the first record of the given type. A later placement
            // that maps to the same type, including Unknown, is never returned here.
            for (int i = 0; i < m_AdvertisementInfoList.Count; i++)
            {
                if (m_AdvertisementInfoList[i].Type == type)
                {
                    return m_AdvertisementInfoList[i];
                }
            }

            return null;
        }

        AdvertisementInfo GetAdvertisementByPlacementID(string placementID)
        {
            // A null or empty id never matches.
            if (!string.IsNullOrEmpty(placementID))
            {
                for (int i = 0; i < m_AdvertisementInfoList.Count; i++)
                {
                    if (m_AdvertisementInfoList[i].PlacementID == placementID)
                    {
                        return m_AdvertisementInfoList[i];
                    }
                }
            }

            return null;
        }

        void UpdateAdvertisementListFromServer(List<AdvertisementSchema> advertisementList)
        {
            if (advertisementList != null)
            {
                for (int i = 0; i < advertisementList.Count; i++)
                {
                    // Existing records are updated in place, so anyone holding the object sees the
                    // new data. Unknown placement ids are appended, and entries missing from the
                    // reply are left as they are.
                    AdvertisementInfo advInfo = GetAdvertisementByPlacementID(advertisementList[i].PlacementID);
                    if (advInfo == null)
                    {
                        advInfo = new AdvertisementInfo(advertisementList[i]);
                        m_AdvertisementInfoList.Add(advInfo);
                    }
                    else
                    {
                        advInfo.UpdateWithSchema(advertisementList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Matches the connection's retry-message hook; it clears the heading and leaves the rest
        /// of the option as given.
        /// </summary>
        static void HandleUpdateRetryConnectionMessage(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
        {
            messageboxOption.heading = string.Empty;
        }

        /// <summary>
        /// Member names are matched case-insensitively against placement ids. For example, a
        /// placement id of "IncreaseStamina" or "increasestamina" maps to IncreaseStamina.
        /// </summary>
        public enum AdvertisementType
        {
            Unknown = 0,
            General,
            IncreaseStamina,
            ExpandBagSlots
        }

        public class AdvertisementInfo
        {
            public AdvertisementType Type;
            public string PlacementID;

            /// <summary>
            /// Claim limit taken from config; IsAvailabled treats 0 as no limit.
            /// </summary>
            int m_AvaliableClaimTimes;
            public int ClaimedTimes;
            /// <summary>
            /// Last claim time plus the configured cooldown in minutes; it stays null while the
            /// server has never sent a last claim time.
            /// </summary>
            DateTime? m_NextClaimingTime;
            public DateTime? LastClaimingTime;
            public Action Callback;
            public string PacketParameter;

            public AdvertisementInfo(AdvertisementSchema schema)
            {
                UpdateWithSchema(schema);
            }

            public bool IsAvailabled
            {
                get
                {
                    // Available when the limit is 0 or not yet reached, and the cooldown has
                    // passed or none applies. Example: limit 3, 2 claimed, last claim at 10:00 and
                    // cd 30 means available from 10:30 server time.
                    return (m_AvaliableClaimTimes == 0 || m_AvaliableClaimTimes > ClaimedTimes) && (!m_NextClaimingTime.HasValue || ServerTimeSystem.CurrentServerTime >= m_NextClaimingTime.Value);
                }
            }

            /// <summary>
            /// The next claim time and the limit are assigned only inside the branches below. An
            /// update with no last claim time, or no matching config section, therefore keeps the
            /// earlier values.
            /// </summary>
            public void UpdateWithSchema(AdvertisementSchema schema)
            {
                if (schema != null)
                {
                    PlacementID = schema.PlacementID;
                    ClaimedTimes = schema.ClaimedTimes;
                    LastClaimingTime = UIUtility.GetDateFromString(schema.LastClaimingTime);
                    // The type comes from the placement id and selects which config section
                    // supplies the cooldown and limit; Unknown uses none.
                    Type = GetAdvertisementTypeByPlacementID(PlacementID);

                    ConfigContent configContent = ContentManager.Instance.GetConfigContent();
                    if (configContent != null && configContent.adsSetting != null)
                    {
                        if (Type == AdvertisementType.General && configContent.adsSetting.map != null)
                        {
                            if (LastClaimingTime.HasValue)
                            {
                                m_NextClaimingTime = LastClaimingTime.Value.AddMinutes(configContent.adsSetting.map.cd);
                            }
                            m_AvaliableClaimTimes = configContent.adsSetting.map.limit;
                        }
                        else if (Type == AdvertisementType.IncreaseStamina && configContent.adsSetting.stamina != null)
                        {
                            if (LastClaimingTime.HasValue)
                            {
                                m_NextClaimingTime = LastClaimingTime.Value.AddMinutes(configContent.adsSetting.stamina.cd);
                            }
                            m_AvaliableClaimTimes = configContent.adsSetting.stamina.limit;
                        }
                        else if (Type == AdvertisementType.ExpandBagSlots && configContent.adsSetting.bag != null)
                        {
                            if (LastClaimingTime.HasValue)
                            {
                                m_NextClaimingTime = LastClaimingTime.Value.AddMinutes(configContent.adsSetting.bag.cd);
                            }
                            m_AvaliableClaimTimes = configContent.adsSetting.bag.limit;
                        }
                    }
                }
            }

            AdvertisementType GetAdvertisementTypeByPlacementID(string placementID)
            {
                if (!string.IsNullOrEmpty(placementID))
                {
                    // Indices 0 to count-1 are cast to the enum; they match its members because
                    // the members run consecutively from 0.
                    int typeCount = Enum.GetNames(typeof(AdvertisementType)).Length;
                    // Both sides are lower-cased, which makes the comparison case-insensitive.
                    string targetType = placementID.ToLower();
                    for (int i = 0; i < typeCount; i++)
                    {
                        AdvertisementType type = (AdvertisementType)i;
                        if (targetType == type.ToString().ToLower())
                        {
                            return type;
                        }
                    }
                }

                return AdvertisementType.Unknown;
            }
        }
    }
}
