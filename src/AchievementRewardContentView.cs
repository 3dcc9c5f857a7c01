/*
 * Shows the rewards of a claimed achievement and reveals them one at a time. InitPageContent takes
 * an ArrayList holding the AchievementInfo followed by the received bag items, and Init fills the
 * reward slots. Init then starts PlayItemAnim after 0.3 seconds. Each PlayItemAnim call plays the
 * animation for reward m_Counter and advances the counter. The next reveal comes either from a 0.5
 * second coroutine or from PlayNextAnimation, which a hero effect calls back; either way it stops
 * at m_MaxRewardCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class AchievementRewardContentView : UIPage
    {        
        [SerializeField]
        StoreRewardItem[] m_RewardItemList;
        [SerializeField]
        List<Animator> ItemAnim;
        [SerializeField]
        AchievementGetHeroEffectComponent HeroTemplate;
        /// <summary>
        /// Its ItemList is the sequence PlayItemAnim walks through, indexed by m_Counter.
        /// </summary>
        AchievementInfo m_AchievementInfo;

        /// <summary>
        /// Used by the hero-type branch to find which received hero matches a reward class.
        /// </summary>
        List<BagItemSchema> m_BagItemList;
        /// <summary>
        /// Upper bound on reveals: once m_Counter reaches 4, neither the timer path nor
        /// PlayNextAnimation continues.
        /// </summary>
        readonly static int m_MaxRewardCount = 4;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if(pageContent != null && pageContent.Count > 0)
            {
                Init((AchievementInfo)pageContent[0], (List<BagItemSchema>)pageContent[1]);
            }
        }

        public void Init(AchievementInfo info, List<BagItemSchema> bagitemlist)
        {
            if(info == null)
            {
                return;
            }

            m_AchievementInfo = info;
            m_BagItemList = bagitemlist;

            // Slots past the end of ItemList are hidden. A null ItemList leaves all slots
            // untouched, while the animation is still scheduled.
            if(m_RewardItemList != null && info.ItemList != null)
            {
                for (int i = 0; i < m_RewardItemList.Length; i++)
                {
                    if (m_RewardItemList[i] != null && info.ItemList.Count > i)
                    {
                        m_RewardItemList[i].Init(info.ItemList[i], false);
                        m_RewardItemList[i].gameObject.SetActive(true);
                    }   
                    else if (m_RewardItemList[i] != null)
                    {
                        m_RewardItemList[i].gameObject.SetActive(false);
                    }
                }
            }

            StartCoroutine(PlayRewardItemAnim(0.3f));
        }

        IEnumerator PlayRewardItemAnim(float time)
        {
            yield return new WaitForSeconds(time);
            PlayItemAnim();
        }

        /// <summary>
        /// Index of the next reward to reveal; it indexes ItemAnim and ItemList in step.
        /// </summary>
        int m_Counter = 0;
        /// <summary>
        /// Every early return ends the reveal chain, because no further coroutine is scheduled.
        /// Example: with 3 rewards, the third call leaves m_Counter at 3 and schedules a fourth
        /// call. That call returns at the ItemList count check, so nothing more plays.
        /// </summary>
        public void PlayItemAnim()
        {
            if (m_Counter < 0)
                return;

            if (m_BagItemList == null)
                return;

            // The animator at the current index must exist and be active, or the chain stops at
            // this reward.
            if (ItemAnim == null || ItemAnim.Count <= m_Counter || ItemAnim[m_Counter] == null || !ItemAnim[m_Counter].gameObject.activeSelf)
                return;

            if (m_AchievementInfo == null || m_AchievementInfo.ItemList == null || m_Counter >= m_AchievementInfo.ItemList.Count)
                return;

            RewardItem rewardItem = m_AchievementInfo.ItemList[m_Counter];
            if (rewardItem == null)
                return;

            bool heroEffectStarted = false;

            switch ((ItemType)rewardItem.type)
            {
                case ItemType.REWARD_ITEM_ITEM:
                    ItemContent itemContent = ContentManager.Instance.GetItemContent(rewardItem.id);
                    // Items above four stars get the high animation. Example: star 5 plays
                    // "AchiRewardEquipHigh", and star 4 plays "AchiRewardEquipLow".
                    if (itemContent != null && itemContent.star > 4)
                    {
                        ItemAnim[m_Counter].Play("AchiRewardEquipHigh");
                    }
                    else
                    {
                        ItemAnim[m_Counter].Play("AchiRewardEquipLow");
                    }
                    break;
                case ItemType.REWARD_ITEM_HEROTYPE:
                    if (HeroTemplate != null)
                    {
                        AchievementGetHeroEffectComponent getHeroEffectComponent = Instantiate(HeroTemplate);
                        if (getHeroEffectComponent != null)
                        {
                            getHeroEffectComponent.transform.SetParent(this.transform, false);

                            // Scans the received bag items for heroes whose class list contains
                            // the reward id. Each match initialises the same effect with that
                            // hero's item ID and PlayNextAnimation as its completion callback.
                            for (int i = 0; i < m_BagItemList.Count; ++i)
                            {
                                if (m_BagItemList[i] != null && m_BagItemList[i].ItemType == (int)ItemType.ITEMDATA_ITEMTYPE_HERO)
                                {
                                    HeroContent heroContent = ContentManager.Instance.GetHeroContent(m_BagItemList[i].ItemID);
                                    if (heroContent != null)
                                    {
                                        if (heroContent.classList != null && heroContent.classList.Contains(rewardItem.id))
                                        {
                                            getHeroEffectComponent.Init(m_BagItemList[i].ItemID, rewardItem.id, PlayNextAnimation);
                                            heroEffectStarted = true;
                                        }
                                    }
                                }
                            }
                            
                        }
                    }
                    ItemAnim[m_Counter].Play("AchievementRewardHero");
                    break;
                case ItemType.REWARD_ITEM_ENERGY:
                    ItemAnim[m_Counter].Play("AchievementRewardItem");
                    break;
                case ItemType.REWARD_ITEM_COINS:
                    ItemAnim[m_Counter].Play("AchievementRewardItem");
                    break;
                case ItemType.REWARD_ITEM_PLAYER:
                    if (HeroTemplate != null)
                    {
                        AchievementGetHeroEffectComponent getHeroEffectComponent = Instantiate(HeroTemplate);
                        if (getHeroEffectComponent != null)
                        {
                            getHeroEffectComponent.transform.SetParent(this.transform, false);

                            // Reads the hero's cached rank to pick its class from the hero
                            // content's class list.
                            HeroInfo heroInfo = BagSystem.Instance.BagInfoObject.GetCachedHeroInfoByContentID(rewardItem.id);
                            HeroContent heroContent = ContentManager.Instance.GetHeroContent(rewardItem.id);
                            if (heroInfo != null && heroContent != null && heroContent.classList != null)
                            {
                                // Rank is 1-based. Example: rank 2 with three classes selects
                                // classList[1], while rank 0 or a rank above the class count
                                // starts no effect.
                                if (heroContent.classList.Count >= heroInfo.Rank && heroInfo.Rank > 0)
                                {
                                    getHeroEffectComponent.Init(rewardItem.id, heroContent.classList[heroInfo.Rank - 1], PlayNextAnimation);
                                    heroEffectStarted = true;
                                }
                            }
                            if (!heroEffectStarted)
                            {
                                // When no hero effect could be started, the instantiated effect is
                                // removed, and this reward continues on the timer.
                                Destroy(getHeroEffectComponent.gameObject);
                            }
                        }
                    }
                    ItemAnim[m_Counter].Play("AchievementRewardHero");
                    break;
            }

            m_Counter++;
            // Rewards whose hero effect was started do not schedule the next reveal here, because
            // the hero effect resumes the chain through PlayNextAnimation; other hero-type and
            // player rewards continue on the 0.5 second timer.
            if (m_Counter < m_MaxRewardCount && !heroEffectStarted && rewardItem.type != (int)ItemType.REWARD_ITEM_HERO)
            {
                StartCoroutine(PlayRewardItemAnim(0.5f));
            }
        }

        /// <summary>
        /// Completion callback given to the hero effect. It resumes the chain at the current
        /// m_Counter under the same four-reward cap as the timer path.
        /// </summary>
        void PlayNextAnimation()
        {
            if (m_Counter < m_MaxRewardCount)
            {
                PlayItemAnim();
            }
        }
    }
}
