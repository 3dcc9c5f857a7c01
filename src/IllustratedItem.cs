/*
 * Fills one row of a collection list from a CollectionGroup and lets the player claim that group's
 * reward. InitItem copies the group's ItemMap into a fixed pool of StoreRewardItem slots. Entries
 * marked true show the real item; entries marked false show m_UnGetIcon, with an optional source
 * popup. Unused slots are hidden, and the claim button is styled according to the reward status.
 * The group ID is stored so that OnClaimButtonClick can ask CollectionSystem to claim. The reply
 * switches the row to its claimed state and opens a reward message box listing every reward in the
 * reply.
 */
using GalriVo.Inverse;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class IllustratedItem : MonoBehaviour
    {
        [SerializeField]
        private Sprite m_UnGetIcon;

        [SerializeField]
        private Button m_ReceiveButton;

        [SerializeField]
        private Image m_ReceiveButtonImage;

        [SerializeField]
        private GameObject m_ClaimedObject;

        [SerializeField]
        private Text m_RewardText;

        /// <summary>
        /// InitItem sets this value, and OnClaimButtonClick sends it. Until InitItem receives a
        /// non-null group, it holds the int default of 0.
        /// </summary>
        private int m_CollectionGropID;

        [SerializeField]
        private List<StoreRewardItem> m_ItemList = new List<StoreRewardItem>();

        public void InitItem(CollectionSystem.CollectionGroup collectionGroup)
        {
            // A null group changes nothing, so the slots keep whatever they showed before.
            if (collectionGroup != null)
            {
                m_CollectionGropID = collectionGroup.ID;
                // Serves both as the index of the next slot and as the number of slots filled.
                // ItemMap entries are paired with slots in enumeration order.
                int itemCounter = 0;
                foreach (KeyValuePair<int, bool> item in collectionGroup.ItemMap)
                {
                    if (item.Value)
                    {
                        RewardItem rewardItem = new RewardItem();
                        // Hero groups produce type 5 and item groups produce type 1. If neither
                        // flag is set, type keeps RewardItem's default.
                        if (collectionGroup.IsHero)
                        {
                            rewardItem.type = 5;
                        }
                        else if (collectionGroup.IsItem)
                        {
                            rewardItem.type = 1;
                        }
                        rewardItem.id = item.Key;
                        m_ItemList[itemCounter].gameObject.SetActive(true);
                        m_ItemList[itemCounter].Init(rewardItem, false);
                    }
                    else
                    {
                        m_ItemList[itemCounter].gameObject.SetActive(true);
                        m_ItemList[itemCounter].SetUnkonwIconSprite(m_UnGetIcon);
                        // A click handler is attached only when the group has non-empty source
                        // text for this key. Otherwise the placeholder slot does nothing when
                        // clicked.
                        if (!string.IsNullOrEmpty(collectionGroup.SourceMap[item.Key]))
                        {
                            // SetUnkonwIconSprite above has cleared the slot's handlers, so only
                            // this one is attached.
                            m_ItemList[itemCounter].ItemSourceClickHandler += (() =>
                            {
                                // The lambda captures the group and the entry, so the source text
                                // is looked up when the player clicks, not when the row is built.
                                UIUtility.ShowOKPage("id_collection_source_title", collectionGroup.SourceMap[item.Key]);
                            });
                        }
                    }

                    itemCounter++;

                    // Stops once every slot is used. With 6 entries and 4 slots, only the first 4
                    // entries in enumeration order are shown.
                    if (itemCounter >= m_ItemList.Count)
                    {
                        break;
                    }
                }

                // Hides the slots this group does not fill. With 2 entries and 4 slots, slots 2
                // and 3 are hidden, so leftovers from an earlier, larger group do not stay
                // visible.
                for (int i = itemCounter; i < m_ItemList.Count; i++)
                {
                    m_ItemList[i].gameObject.SetActive(false);
                }

                if (m_RewardText != null)
                {
                    // Only the first reward's quantity is shown, so Rewards must hold at least one
                    // entry. A qty of 20 displays as "x20".
                    m_RewardText.text = string.Format("x{0}", collectionGroup.Rewards[0].qty);
                }

                // Lock shows a grayed button with its Button component disabled, so it ignores
                // clicks. Unlock shows the normal material and enables the button. Claimed hides
                // the button and shows the claimed marker. Any other status leaves the button and
                // marker unchanged.
                switch (collectionGroup.Status)
                {
                    case CollectionSystem.CollectionGroup.RewardStatus.Lock:
                        m_ClaimedObject.SetActive(false);
                        m_ReceiveButtonImage.material = UISharedMaterial.GrayOutMaterial();
                        m_ReceiveButton.gameObject.SetActive(true);
                        m_ReceiveButton.enabled = false;
                        break;
                    case CollectionSystem.CollectionGroup.RewardStatus.Unlock:
                        m_ClaimedObject.SetActive(false);
                        m_ReceiveButtonImage.material = UISharedMaterial.NoneGrayOutMaterial();
                        m_ReceiveButton.gameObject.SetActive(true);
                        m_ReceiveButton.enabled = true;
                        break;
                    case CollectionSystem.CollectionGroup.RewardStatus.Claimed:
                        m_ClaimedObject.SetActive(true);
                        m_ReceiveButton.gameObject.SetActive(false);
                        break;
                    default:
                        break;
                }
            }
        }

        public void OnClaimButtonClick()
        {
            // The row changes to claimed only inside the reply callback, so if no reply arrives
            // the button stays as it is.
            CollectionSystem.Instance.ClaimReward(m_CollectionGropID, (ReplyNewlyAddedRewardSchema schema) =>
            {
                m_ClaimedObject.SetActive(true);
                m_ReceiveButton.gameObject.SetActive(false);

                // The message box content is built from "IllustratedRewardContent". The last
                // callback receives the box so its content view can be filled.
                UIUtility.ShowOKPage("id_received", string.Empty, "IllustratedRewardContent", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD, (MessageBoxComponent messageBoxComponent) =>
                {
                    if (messageBoxComponent != null)
                    {
                        messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
                        GameObject gameobj = messageBoxComponent.GetContentGameObject();
                        if (gameobj != null)
                        {
                            IllustratedRewardContentView IllustratedRewardContentView = gameobj.GetComponent<IllustratedRewardContentView>();
                            if (IllustratedRewardContentView != null)
                            {
                                List<RewardItem> rewardItemList = new List<RewardItem>();
                                // Each RewardSchema is flattened in a fixed order: crystal, gold,
                                // gacha tickets, consumptive items, then bag items. For example,
                                // Crystal 100 and Gold 500 become two entries: type 3 with qty
                                // 100, then type 6 with qty 500.
                                for (int i = 0; i < schema.RewardList.Count; ++i)
                                {
                                    RewardSchema rewardSchema = schema.RewardList[i];
                                    if (rewardSchema.Crystal > 0)
                                    {
                                        RewardItem rewardItem = new RewardItem();
                                        rewardItem.type = 3;
                                        rewardItem.qty = (int)rewardSchema.Crystal;
                                        rewardItemList.Add(rewardItem);
                                    }

                                    if (rewardSchema.Gold > 0)
                                    {
                                        RewardItem rewardItem = new RewardItem();
                                        rewardItem.type = 6;
                                        rewardItem.qty = (int)rewardSchema.Gold;
                                        rewardItemList.Add(rewardItem);
                                    }

                                    if (rewardSchema.GachaTickets.Count > 0)
                                    {
                                        for (int j = 0; j < rewardSchema.GachaTickets.Count; j++)
                                        {
                                            GachaTicketSchema saleItem = rewardSchema.GachaTickets[j];
                                            RewardItem rewardItem = new RewardItem();
                                            rewardItem.type = 4;
                                            rewardItem.id = saleItem.ID;
                                            rewardItem.qty = saleItem.Qty;
                                            rewardItemList.Add(rewardItem);
                                        }
                                    }

                                    if (rewardSchema.ConsumptiveItems.Count > 0)
                                    {
                                        for (int j = 0; j < rewardSchema.ConsumptiveItems.Count; j++)
                                        {
                                            ReplyConsumptiveItemSchema replyConsumptiveItemSchema = rewardSchema.ConsumptiveItems[j];
                                            RewardItem rewardItem = new RewardItem();
                                            // Unlike crystal, gold and tickets, consumptive items
                                            // carry their own reward type, which is copied as it
                                            // is.
                                            rewardItem.type = replyConsumptiveItemSchema.Type;
                                            rewardItem.id = replyConsumptiveItemSchema.ID;
                                            rewardItem.qty = replyConsumptiveItemSchema.Qty;
                                            rewardItemList.Add(rewardItem);
                                        }
                                    }

                                    if (rewardSchema.RewardList.Count > 0)
                                    {
                                        for (int j = 0; j < rewardSchema.RewardList.Count; j++)
                                        {
                                            BagItemSchema bagItem = rewardSchema.RewardList[j];
                                            RewardItem rewardItem = new RewardItem();
                                            // Bag items have their content type converted to a
                                            // reward type by StoreSystem. Count is cast to int.
                                            rewardItem.type = StoreSystem.Instance.GetRewardTypeFromContentType(bagItem.ItemType);
                                            rewardItem.id = bagItem.ItemID;
                                            rewardItem.qty = (int)bagItem.Count;
                                            rewardItemList.Add(rewardItem);
                                        }
                                    }
                                }


                                // If the reply yields no rewards, the view is not initialized, and
                                // the box shows its content prefab unfilled.
                                if (rewardItemList.Count > 0)
                                {
                                    IllustratedRewardContentView.Init(rewardItemList);
                                }
                            }
                        }
                    }
                });
            });
        }
    }
}
