/*
 * Shows one drop on a result screen. Init reduces a RewardSchema to a single RewardItem that the
 * base StoreRewardItem displays. For equipment, Init also rewires the button to raise
 * EquipmentItemClickHandler with the equipment found in the bag. PlayAnim and SetAnimToFinish pick
 * an Animator state from the first reward entry's type and star value, and both enable the item
 * button. Both read the schema saved by Init, so Init has to run before them.
 */
using UnityEngine;

using System;

using EavyBookData;

namespace GalriVo.Inverse
{
    public class ResultDropItem : StoreRewardItem
    {
        [SerializeField]
        private Animator ItemAnim = null;

        private RewardSchema m_RewardSchema = null;

        /// <summary>
        /// Raised with the bag equipment found by the first reward's GUID, and with false as the
        /// second argument.
        /// </summary>
        public event Action<EquipmentInfo, bool> EquipmentItemClickHandler;

        /// <summary>
        /// 初始化掉落物品
        /// </summary>
        public void Init(RewardSchema rewards)
        {
            m_RewardSchema = rewards;

            RewardItem t_Reward = CreatItem(rewards);

            Init(t_Reward, true);

            if (CommonUtility.CheckListItemValid(rewards.RewardList, 0) && rewards.RewardList[0].ItemType == EavyBookData.ItemType.Equipment)
            {
                var t_Button = m_ItemButton.GetComponent<UIButtonHelper>();
                if (t_Button != null)
                {
                    // Clears the button's existing listeners so that a click raises only the
                    // equipment event.
                    t_Button.RemoveAllListeners();
                    // The lambda captures rewards, so the equipment is looked up by GUID when the
                    // button is clicked, not when Init runs.
                    t_Button.AddListener(() => {
                        if (EquipmentItemClickHandler != null)
                            EquipmentItemClickHandler(BagSystem.Instance.BagInfoObject.GetEquipmentByGUID(rewards.RewardList[0].GUID), false);
                    });
                }
            }
        }

        /// <summary>
        /// Checks each kind of reward in a fixed order, and each match overwrites type, id and qty,
        /// so the last kind present wins. The order is crystal, gold, gacha tickets, consumables,
        /// then the first RewardList entry. For example, gold 500 plus one RewardList item yields
        /// the item, not gold. Inside the ticket and consumable loops the last element wins. With
        /// nothing set, a default RewardItem is returned.
        /// </summary>
        private RewardItem CreatItem(RewardSchema rewards)
        {
            RewardItem t_Reward = new RewardItem();
            if (rewards != null)
            {
                if (rewards.Crystal > 0)
                {
                    t_Reward.type = EavyBookData.RewardType.Crystal;
                    t_Reward.qty = (int)rewards.Crystal;
                }

                if (rewards.Gold > 0)
                {
                    t_Reward.type = EavyBookData.RewardType.Gold;
                    t_Reward.qty = (int)rewards.Gold;
                }

                if (rewards.GachaTickets.Count > 0)
                {
                    for (int i = 0; i < rewards.GachaTickets.Count; i++)
                    {
                        GachaTicketSchema t_GachaTicket = rewards.GachaTickets[i];
                        t_Reward.type = EavyBookData.RewardType.GachaTicket;
                        t_Reward.id = t_GachaTicket.ID;
                        t_Reward.qty = t_GachaTicket.Qty;
                    }
                }

                if (rewards.ConsumptiveItems.Count > 0)
                {
                    for (int i = 0; i < rewards.ConsumptiveItems.Count; i++)
                    {
                        ReplyConsumptiveItemSchema t_ConsumptiveItem = rewards.ConsumptiveItems[i];
                        t_Reward.type = t_ConsumptiveItem.Type;
                        t_Reward.id = t_ConsumptiveItem.ID;
                        t_Reward.qty = t_ConsumptiveItem.Qty;
                    }
                }

                if (rewards.RewardList.Count > 0 && CommonUtility.CheckListItemValid(rewards.RewardList, 0))
                {
                    BagItemSchema t_GameItem = rewards.RewardList[0];
                    // The store system maps the item's content type to a reward type.
                    t_Reward.type = StoreSystem.Instance.GetRewardTypeFromContentType(t_GameItem.ItemType);
                    t_Reward.id = t_GameItem.ItemID;
                    t_Reward.qty = (int)t_GameItem.Count;
                }
            }

            return t_Reward;
        }

        /// <summary>
        /// Does nothing when there is no Animator, when the object is inactive, or when the name is
        /// empty.
        /// </summary>
        private void PlayAnimation(string name)
        {
            if (ItemAnim != null && isActiveAndEnabled)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    ItemAnim.Play(name);
                }
            }
        }

        public void SetAnimToIdle()
        {
            // Always uses the zero-tier idle state, whatever the reward is.
            PlayAnimation("ResultZeroItemIdleAni");
        }

        public void PlayAnim()
        {
            if (CommonUtility.CheckListItemValid(m_RewardSchema.RewardList, 0))
            {
                if (m_RewardSchema.RewardList[0].ItemType == EavyBookData.ItemType.Equipment)
                {
                    ItemContent itemContent = ContentManager.Instance.GetItemContent(m_RewardSchema.RewardList[0].ItemID);
                    // Equipment tiers: star above 20 plays the high clip, above 15 up to 20 the
                    // low clip, and anything else the zero clip. For example, star 18 plays
                    // ResultLowItemAni. Non-equipment rewards use the high clip, and an invalid
                    // first entry uses the zero clip.
                    if (itemContent.star > 20)
                    {
                        PlayAnimation("ResultHightItemAni");
                    }
                    else if (itemContent.star > 15 && itemContent.star <= 20)
                    {
                        PlayAnimation("ResultLowItemAni");
                    }
                    else
                    {
                        PlayAnimation("ResultZeroItemAni");
                    }
                }
                else
                {
                    PlayAnimation("ResultHightItemAni");
                }
            }
            else
            {
                PlayAnimation("ResultZeroItemAni");
            }

            if(m_ItemButton != null)
            {
                m_ItemButton.enabled = true;
            }
        }

        public void SetAnimToFinish()
        {
            // Uses the same tiers as PlayAnim but selects the stop clips, so the item can be set
            // straight to its end state.
            if (CommonUtility.CheckListItemValid(m_RewardSchema.RewardList, 0))
            {
                if (m_RewardSchema.RewardList[0].ItemType == EavyBookData.ItemType.Equipment)
                {
                    ItemContent itemContent = ContentManager.Instance.GetItemContent(m_RewardSchema.RewardList[0].ItemID);
                    if (itemContent.star > 20)
                    {
                        PlayAnimation("ResultHightItemStopAni");
                    }
                    else if (itemContent.star > 15 && itemContent.star <= 20)
                    {
                        PlayAnimation("ResultLowItemStopAni");
                    }
                    else
                    {
                        PlayAnimation("ResultZeroItemStopAni");
                    }
                }
                else
                {
                    PlayAnimation("ResultHightItemStopAni");
                }
            }
            else
            {
                PlayAnimation("ResultZeroItemStopAni");
            }

            if (m_ItemButton != null)
            {
                m_ItemButton.enabled = true;
            }
        }
    }
}
