/*
 * Builds the in-game store from the store content and the server's store list, and tracks when
 * each item was last shown. Purchases go to the server and their replies update the areas. Replies
 * arrive through Process, because the singleton registers itself with PacketActionManager. In-app
 * purchases move through IAPState: BuyIAPProduct starts a purchase only from IDLE, and Update
 * polls the native bridge until it finishes. VerifyReceipt sends the receipt, and every ending
 * (success, failure, timeout, no connection, empty receipt) returns the state to IDLE. Shown times
 * persist in PlayerPrefs, so the "new" tag survives restarts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The store: builds the store areas from the store content and the server's store list, keeps
    /// when items were last shown (for the "new" tag), and runs purchases. Crystal and gold purchases
    /// are confirmed and then requested from the server; in-app purchases go through the native
    /// store bridge (IAPAppStore), and only a receipt it hands back is sent for verification.
    /// </summary>
    public class StoreSystem : MonoBehaviour, IPacketProcessable
    {
        /// <summary>
        /// Guards against overlapping native purchases. BuyIAPProduct refuses to start unless the
        /// state is IDLE, and Update only polls while it is PURCHASING.
        /// </summary>
        public enum InAPPPurchaseState
        {
            IDLE,
            INITIALIZING,
            PURCHASING,
            VERIFYING,
        }

        /// <summary>
        /// Shown instead of a countdown when no sale window is active.
        /// </summary>
        public static readonly string DEFAULT_TIME_SPAN = "--:--:--";

        /// <summary>
        /// The two item keys hold a JSON dictionary of item ID to shown time. The notification key
        /// holds DateTime ticks as a decimal string.
        /// </summary>
        private static readonly string STORE_ITEM_NEW_KEY = "StoreItemNewKey";
        private static readonly string GACHA_ITEM_NEW_KEY = "GachaItemNewKey";
        private static readonly string NOTIFICATION_EFFECT_KEY = "StoreNotificationEffectKey";

        private static StoreSystem m_Instance;
        /// <summary>
        /// The first access creates a GameObject, adds it to ManagerList and registers with
        /// PacketActionManager; without that registration Process would receive no replies.
        /// </summary>
        public static StoreSystem Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject obj_store_sys = new GameObject("StoreSystem");
                    m_Instance = obj_store_sys.AddComponent<StoreSystem>();
                    ManagerList.Instance.AddInToList(obj_store_sys);
                    PacketActionManager.Instance.Register(m_Instance);
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Set whenever the areas or a product's schedule change; StorePage rebuilds and clears it.
        /// </summary>
        public bool IsStoreItemsDirty;
        /// <summary>
        /// BuildStoreAreas replaces these wholesale, so InitIAP can only fill price info for
        /// products that already exist when it runs.
        /// </summary>
        public List<StoreArea> StoreAreas = new List<StoreArea>();
        public InAPPPurchaseState IAPState = InAPPPurchaseState.IDLE;

        /// <summary>
        /// Null until Initialize runs. IsNew then returns false and SaveShownTime does nothing, so
        /// no item shows as new.
        /// </summary>
        private Dictionary<int, DateTime> m_StoreItemShownTimeMap;
        private Dictionary<int, DateTime> m_GachaItemShownTimeMap;
        private DateTime m_NotificationEffectShownTime;
        /// <summary>
        /// Starts at 0, so the first schedule check runs once game time passes 30 seconds.
        /// </summary>
        private float m_Timer;

        #region Area IDs
        /// <summary>
        /// The areas the store page scrolls to when the player asks for more stamina, gold or
        /// crystal.
        /// </summary>
        public int StaminaAreaID
        {
            // Each of these area IDs is 0 when no store content is loaded.
            get { StoreContent content = ContentManager.Instance.GetStoreContent(); return content != null ? content.linkToStamina : 0; }
        }
        public int GoldAreaID
        {
            get { StoreContent content = ContentManager.Instance.GetStoreContent(); return content != null ? content.linkToGold : 0; }
        }
        public int CrystalAreaID
        {
            get { StoreContent content = ContentManager.Instance.GetStoreContent(); return content != null ? content.linkToCrystal : 0; }
        }
        #endregion

        public int Priority
        {
            get { return PacketActionManager.Process_Priority_DEFAULT; }
        }

        /// <summary>
        /// A missing or unparsable ticks string gives DateTime.MinValue, so the notification effect
        /// shows. The areas stay empty until a ReplyStoreList arrives.
        /// </summary>
        public bool Initialize()
        {
            m_StoreItemShownTimeMap = LoadShownTimeMap(STORE_ITEM_NEW_KEY);
            m_GachaItemShownTimeMap = LoadShownTimeMap(GACHA_ITEM_NEW_KEY);
            long ticks;
            m_NotificationEffectShownTime = long.TryParse(PlayerPrefs.GetString(NOTIFICATION_EFFECT_KEY), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
            StoreAreas.Clear();
            IsStoreItemsDirty = true;
            return true;
        }

        void Update()
        {
            // Sale windows are rechecked at most every 30 seconds, as GachaSystem does.
            if (Time.time - m_Timer > 30.0f)
            {
                for (int i = 0; i < StoreAreas.Count; ++i)
                {
                    StoreAreas[i].UpdateScheduledStoreProduct();
                }
                m_Timer = Time.time;
            }

            // A native purchase runs until the bridge leaves its busy state; a bought product's
            // receipt then goes to the server.
            if (IAPState == InAPPPurchaseState.PURCHASING && IAPAppStore._GetIAPState() == 0)
            {
                // Only a result of 1 counts as bought; any other value is reported as a failed
                // purchase.
                if (IAPAppStore._GetIAPResult() == 1)
                {
                    // VerifyReceipt leaves PURCHASING (for VERIFYING, or IDLE on an empty
                    // receipt), which stops this branch from firing again next frame.
                    VerifyReceipt(IAPAppStore._GetReceipt());
                }
                else
                {
                    IAPState = InAPPPurchaseState.IDLE;
                    UIUtility.ShowOKPage("id_purchase_failed_title", "id_purchase_failed_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                }
            }
        }

        /// <summary>
        /// Each reply type is checked on its own, in this order. A group carrying both a list and
        /// updates therefore rebuilds first and then applies the updates to the new products.
        /// </summary>
        public void Process(ServerRepliedPacketGroup group)
        {
            if (group == null)
            {
                return;
            }
            if (group.Contains<ReplyStoreList>())
            {
                BuildStoreAreas(group.ReplyPacket<ReplyStoreList>().Data.StoreItemList);
            }
            if (group.Contains<ReplyStoreUpdateItem>())
            {
                List<StoreItemSchema> items = group.ReplyPacket<ReplyStoreUpdateItem>().Data.UpdateStoreItemList;
                for (int i = 0; i < items.Count; ++i)
                {
                    // An update for an item ID in no area is skipped silently.
                    StoreProduct product = GetProduct(items[i].ID);
                    if (product != null)
                    {
                        product.UpdateSchedule(items[i]);
                    }
                }
                IsStoreItemsDirty = true;
            }
            if (group.Contains<ReplyStoreBuyItem>())
            {
                IsStoreItemsDirty = true;
            }
            if (group.Contains<ReplyReceiptVerify>())
            {
                // Clears the verifying state when the reply arrives, alongside the success handler
                // set in VerifyReceipt.
                IAPState = InAPPPurchaseState.IDLE;
            }
        }

        /// <summary>
        /// Every sale area of the store content becomes an area holding the items the server lists;
        /// gacha areas stay empty, their content comes from GachaSystem.
        /// </summary>
        private void BuildStoreAreas(List<StoreItemSchema> itemList)
        {
            StoreAreas.Clear();
            StoreContent content = ContentManager.Instance.GetStoreContent();
            if (content != null)
            {
                // If the server lists an ID twice, the last entry wins.
                Dictionary<int, StoreItemSchema> schemaMap = new Dictionary<int, StoreItemSchema>();
                for (int i = 0; i < itemList.Count; ++i)
                {
                    schemaMap[itemList[i].ID] = itemList[i];
                }
                for (int i = 0; i < content.saleAreaList.Count; ++i)
                {
                    StoreContent.SaleArea saleArea = content.saleAreaList[i];
                    StoreArea area = new StoreArea();
                    area.ID = saleArea.id;
                    area.AreaName = saleArea.name;
                    // The number is cast without checking, so a type outside the enum still
                    // produces an area.
                    area.AreaType = (StoreAreaType)saleArea.type;
                    area.IsRemainTimeVisible = saleArea.timeVisible;
                    area.Items = new List<StoreProduct>();
                    area.SortDirty = true;
                    foreach (StoreContent.SaleGroup group in saleArea.saleGroupList)
                    {
                        foreach (StoreContent.StoreItem item in group.storeItems)
                        {
                            StoreItemSchema schema;
                            // A content item with no server entry is left out. The server list
                            // therefore decides which items appear, and the content decides their
                            // area and order.
                            if (schemaMap.TryGetValue(item.id, out schema))
                            {
                                area.Items.Add(CreateProduct(area.AreaType, item, schema));
                            }
                        }
                    }
                    StoreAreas.Add(area);
                }
            }
            IsStoreItemsDirty = true;
        }

        private StoreProduct CreateProduct(StoreAreaType areaType, StoreContent.StoreItem item, StoreItemSchema schema)
        {
            // An IAP charge type takes precedence over the area type, so an in-app item in a
            // stamina area still becomes a StoreIAPProduct.
            if ((ChargeType)item.costType == ChargeType.IAP)
            {
                return new StoreIAPProduct(item, schema);
            }
            if (areaType == StoreAreaType.Stamina)
            {
                return new StoreStaminaProduct(item, schema);
            }
            if (areaType == StoreAreaType.BagSlot)
            {
                return new StoreBagProduct(item, schema);
            }
            return new StoreProduct(item, schema);
        }

        /// <summary>
        /// Searches the areas in order and returns the first match, so an item ID present in two
        /// areas resolves to the earlier one only.
        /// </summary>
        private StoreProduct GetProduct(int storeItemID)
        {
            for (int i = 0; i < StoreAreas.Count; ++i)
            {
                StoreProduct product = StoreAreas[i].Items.Find(p => p.StoreItemID == storeItemID);
                if (product != null)
                {
                    return product;
                }
            }
            return null;
        }

        #region new ========================================================
        public void UpdateStoreItemShownTime(int id)
        {
            SaveShownTime(m_StoreItemShownTimeMap, id, STORE_ITEM_NEW_KEY);
        }

        public void UpdateGachaItemShownTime(int id)
        {
            SaveShownTime(m_GachaItemShownTimeMap, id, GACHA_ITEM_NEW_KEY);
        }

        /// <summary>
        /// New while the item was never shown, or last shown outside its current sale window.
        /// </summary>
        public bool IsStoreItemNew(int id, ProductSchedule schedule)
        {
            return IsNew(m_StoreItemShownTimeMap, id, schedule);
        }

        public bool IsGachaItemNew(int id, ProductSchedule schedule)
        {
            return IsNew(m_GachaItemShownTimeMap, id, schedule);
        }

        /// <summary>
        /// The store's notification effect shows once a day, until the store page has been seen.
        /// </summary>
        public bool ShouldShowNotificationEffect
        {
            get { return m_NotificationEffectShownTime.Date < ServerTimeSystem.CurrentServerTime.Date; }
        }

        public void UpdateNotificationEffectShownTime()
        {
            m_NotificationEffectShownTime = ServerTimeSystem.CurrentServerTime;
            PlayerPrefs.SetString(NOTIFICATION_EFFECT_KEY, m_NotificationEffectShownTime.Ticks.ToString());
            PlayerPrefs.Save();
        }

        private static bool IsNew(Dictionary<int, DateTime> map, int id, ProductSchedule schedule)
        {
            if (schedule == null || map == null)
            {
                return false;
            }
            // Example: an item shown at time T whose sale window restarts after T fails
            // IsInSchedule(T) and counts as new again.
            return !map.ContainsKey(id) || !schedule.IsInSchedule(map[id]);
        }

        private static void SaveShownTime(Dictionary<int, DateTime> map, int id, string key)
        {
            if (map == null)
            {
                return;
            }
            map[id] = ServerTimeSystem.CurrentServerTime;
            // Rewrites the whole map on every call, and saves immediately.
            PlayerPrefs.SetString(key, Newtonsoft.Json.JsonConvert.SerializeObject(map));
            PlayerPrefs.Save();
        }

        private static Dictionary<int, DateTime> LoadShownTimeMap(string key)
        {
            Dictionary<int, DateTime> map = null;
            string timeString = PlayerPrefs.GetString(key);
            if (!string.IsNullOrEmpty(timeString))
            {
                try
                {
                    // Unreadable JSON is ignored and falls through to an empty map, which makes
                    // every item count as new.
                    map = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, DateTime>>(timeString);
                }
                catch
                {
                }
            }
            return map ?? new Dictionary<int, DateTime>();
        }
        #endregion

        #region Purchase
        /// <summary>
        /// Currency is checked once, before the confirmation page, and not again when the player
        /// confirms. Without store content the reward list is empty.
        /// </summary>
        public void BuyProduct(StoreProduct product)
        {
            if (product == null || !CheckCurrency(product.ChargeType, product.ChargePrice, null))
            {
                return;
            }
            StoreContent.StoreItem item = ContentManager.Instance.GetStoreItem(product.StoreItemID);
            List<RewardItem> rewards = item != null ? item.items : new List<RewardItem>();
            UIUtility.ShowStoreYesNoPage(product.Name, string.Empty, "StoreItemsContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                delegate ()
                {
                    SendRequest(new RequestStoreBuyItem(product.StoreItemID), delegate (ServerRepliedPacketGroup packetGroup)
                    {
                        // The success page reuses the content view with a null product, so the
                        // view shows the rewards only.
                        UIUtility.ShowOKPage("id_purchase_successful_title", string.Empty, "StoreItemsContent", null,
                            MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD,
                            (messageBoxComponent) => InitStoreItemsContent(messageBoxComponent, null, rewards), "id_ok");
                    });
                }, null,
                product.ChargePrice.ToString(), GetIconType(product.ChargeType),
                (messageBoxComponent) => InitStoreItemsContent(messageBoxComponent, product, rewards));
        }

        /// <summary>
        /// Buys count stamina packages at the product's price each. failedCallback runs once the
        /// player has closed the result (or the shortage) message, so a level entry can start over.
        /// </summary>
        public void BuyStamina(StoreStaminaProduct product, MessageBoxComponent.HandleOKEvent failedCallback, int count)
        {
            if (product == null || count <= 0)
            {
                return;
            }
            // Example: three packages at 50 each check and charge 150. The recovered amount shown
            // is MaxStamina times count.
            int price = product.ChargePrice * count;
            if (!CheckCurrency(product.ChargeType, price, failedCallback))
            {
                return;
            }
            UIUtility.ShowStoreYesNoPage("id_buy_stamina_title", string.Empty, null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                delegate ()
                {
                    SendRequest(new RequestStaminaRecover(count), delegate (ServerRepliedPacketGroup packetGroup)
                    {
                        UIUtility.ShowOKPage("id_stamina_has_recovered_title", "id_stamina_has_recovered_content", failedCallback,
                            MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD, (PlayerSystem.Instance.MaxStamina * count).ToString());
                    });
                }, null,
                price.ToString(), GetIconType(product.ChargeType),
                (messageBoxComponent) => messageBoxComponent.SetContentText("id_buy_stamina_content", count.ToString()));
        }

        public void BuyBagSlot(StoreBagProduct product)
        {
            // A sold-out product returns without any message.
            if (product == null || product.IsSoldOut || !CheckCurrency(product.ChargeType, product.ChargePrice, null))
            {
                return;
            }
            UIUtility.ShowStoreYesNoPage(product.Name, string.Empty, "BagbuyContent", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                delegate ()
                {
                    // No success handler is attached, so no message follows this request.
                    SendRequest(new RequestBagExpand(), null);
                }, null,
                product.ChargePrice.ToString(), GetIconType(product.ChargeType),
                delegate (MessageBoxComponent messageBoxComponent)
                {
                    GameObject content = messageBoxComponent.GetContentGameObject();
                    TextModifyComponent modify = content != null ? content.GetComponent<TextModifyComponent>() : null;
                    if (modify != null)
                    {
                        // Shows the current capacity, the capacity after expanding and the
                        // increase; for example 100, 120 and "+20" with a slot size of 20.
                        modify.SetText(new string[] { BagSystem.Instance.CurrentBagCapacity.ToString(),
                            (BagSystem.Instance.CurrentBagCapacity + BagSystem.Instance.BagInfoObject.BagSlotSize).ToString(),
                            "+" + BagSystem.Instance.BagInfoObject.BagSlotSize.ToString() });
                    }
                });
        }

        /// <summary>
        /// Asks the native store to buy the product. Nothing is credited here: only a receipt the
        /// store hands back is sent to the server, which decides what the player gets.
        /// </summary>
        public void BuyIAPProduct(StoreIAPProduct product)
        {
            if (product == null || IAPState != InAPPPurchaseState.IDLE || string.IsNullOrEmpty(product.ProductID))
            {
                return;
            }
            // Set before calling the bridge so Update starts polling; both failure paths put it
            // back to IDLE so another purchase can start.
            IAPState = InAPPPurchaseState.PURCHASING;
            if (!IAPAppStore._ReadyState() || !IAPAppStore._BuyProduct(product.ProductID))
            {
                IAPState = InAPPPurchaseState.IDLE;
                UIUtility.ShowOKPage("id_purchase_failed_title", "id_purchase_failed_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
        }

        /// <summary>
        /// Starts the native store with the store's product IDs, fills the IAP products' price info
        /// and sends a purchase left unverified by an earlier session. A store that is not ready
        /// leaves nothing to verify.
        /// </summary>
        public void InitIAP()
        {
            IAPState = InAPPPurchaseState.INITIALIZING;
            StoreContent content = ContentManager.Instance.GetStoreContent();
            List<string> productIDs = new List<string>();
            if (content != null)
            {
                // Collects every item that has an Android product ID, whatever its charge type, in
                // content order. The IDs are joined with commas for the bridge.
                foreach (StoreContent.SaleArea area in content.saleAreaList)
                    foreach (StoreContent.SaleGroup group in area.saleGroupList)
                        foreach (StoreContent.StoreItem item in group.storeItems)
                            if (item.costProduct != null && !string.IsNullOrEmpty(item.costProduct.android))
                                productIDs.Add(item.costProduct.android);
            }
            string skus = string.Join(",", productIDs.ToArray());
            IAPAppStore._InitWithProductIdentifiers(skus);
            if (!IAPAppStore._ReadyState())
            {
                Debug.Log("StoreSystem: the native store is not ready, no purchase to verify.");
                IAPState = InAPPPurchaseState.IDLE;
                return;
            }
            string itemsJson = IAPAppStore._RequestIAPItems(skus);
            List<ProductInfo> infos = string.IsNullOrEmpty(itemsJson) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<List<ProductInfo>>(itemsJson);
            if (infos != null)
            {
                foreach (StoreArea area in StoreAreas)
                {
                    foreach (StoreProduct product in area.Items)
                    {
                        StoreIAPProduct iapProduct = product as StoreIAPProduct;
                        if (iapProduct != null)
                        {
                            // A product with no matching identifier gets null info.
                            iapProduct.IAPProductInfo = infos.Find(info => info.productIdentifier == iapProduct.ProductID);
                        }
                    }
                }
                IsStoreItemsDirty = true;
            }
            // An empty result from the bridge makes VerifyReceipt return the state to IDLE.
            VerifyReceipt(IAPAppStore._GetLastUnverifiedPurchaseData());
        }

        private void VerifyReceipt(string receipt)
        {
            if (string.IsNullOrEmpty(receipt))
            {
                IAPState = InAPPPurchaseState.IDLE;
                return;
            }
            IAPState = InAPPPurchaseState.VERIFYING;
            // The success handler only resets the state; what the purchase grants comes through
            // the reply packets.
            ServerConnection sc = SendRequest(new RequestReceiptVerify(Platform.GetPlatform(), receipt), delegate (ServerRepliedPacketGroup packetGroup)
            {
                IAPState = InAPPPurchaseState.IDLE;
            });
            // If no connection could be created, the state is reset here, since no handler would
            // ever fire.
            if (sc == null)
            {
                IAPState = InAPPPurchaseState.IDLE;
                return;
            }
            sc.ConnectionFailedHandler = delegate (int errorID, string errorMessage) { IAPState = InAPPPurchaseState.IDLE; };
            sc.ConnectionTimeOutHandler = delegate () { IAPState = InAPPPurchaseState.IDLE; };
        }

        private static ServerConnection SendRequest(ClientRequester request, ServerConnection.ConnectionSucceededDelegate succeeded)
        {
            // The success handler is attached after creation, and only when a connection exists;
            // callers must handle a null return.
            ServerConnection sc = ServerConnection.CreateServerConnectionUI(request, null, true);
            if (sc != null)
            {
                sc.ConnectionSucceededHandler = succeeded;
            }
            return sc;
        }

        /// <summary>
        /// Shows the shortage message and returns false when the player cannot pay the price.
        /// </summary>
        private static bool CheckCurrency(ChargeType chargeType, int price, MessageBoxComponent.HandleOKEvent closedCallback)
        {
            // The comparison is strict, so a balance equal to the price passes. Charge types other
            // than Crystal and Coin are never checked here.
            if (chargeType == ChargeType.Crystal && BagSystem.Instance.Crystal < price)
            {
                UIUtility.ShowOKPage("id_gacha_crystal_failded_title", "id_gacha_crystal_failded_content", closedCallback, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                return false;
            }
            if (chargeType == ChargeType.Coin && BagSystem.Instance.Gold < price)
            {
                UIUtility.ShowOKPage("id_not_enough_gold_title", "id_not_enough_gold_content", closedCallback, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                return false;
            }
            return true;
        }

        private static MessageBoxComponent.MessageButtonIconType GetIconType(ChargeType chargeType)
        {
            // Every charge type except Coin shows the crystal icon.
            return chargeType == ChargeType.Coin ? MessageBoxComponent.MessageButtonIconType.BUTTON_ICON_TYPE_GOLD : MessageBoxComponent.MessageButtonIconType.BUTTON_ICON_TYPE_CRYSTAL;
        }

        private static void InitStoreItemsContent(MessageBoxComponent messageBoxComponent, StoreProduct product, List<RewardItem> rewards)
        {
            messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
            GameObject content = messageBoxComponent.GetContentGameObject();
            StoreItemsContentView view = content != null ? content.GetComponent<StoreItemsContentView>() : null;
            if (view != null)
            {
                // The product and reward inits both run. A null product tells the reward init that
                // this is the result page, not the confirmation.
                view.Init(product);
                view.Init(rewards, product != null);
            }
        }
        #endregion

        /// <summary>
        /// The reward type a bag item of the given content type is shown as (RewardInfo.RewardType).
        /// </summary>
        public int GetRewardTypeFromContentType(int contentType)
        {
            switch ((BaseContent.ContentType)contentType)
            {
                case BaseContent.ContentType.Equipment:
                    return (int)RewardInfo.RewardType.Equipment;
                case BaseContent.ContentType.HeroClass:
                    return (int)RewardInfo.RewardType.HeroClass;
                case BaseContent.ContentType.GachaTicket:
                    return (int)RewardInfo.RewardType.GachaTicket;
                case BaseContent.ContentType.Hero:
                    return (int)RewardInfo.RewardType.Hero;
                case BaseContent.ContentType.ConsumableItemExp:
                    return (int)RewardInfo.RewardType.Experience;
                case BaseContent.ContentType.ConsumableItemStamina:
                    return (int)RewardInfo.RewardType.Stamina;
            }
            // A content type with no case here is returned unchanged and used as the reward type
            // number.
            return contentType;
        }
    }
}
