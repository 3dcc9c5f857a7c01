/*
 * Fills the reward slots inside a claim message box and animates them one after another. Init
 * fills the slots and starts the first animation after 0.3 seconds. PlayItemAnim animates the item
 * at m_Counter, advances, and schedules itself again 0.5 seconds later. When a hero effect was
 * started, the effect's completion callback, PlayNextAnimation, continues the chain instead.
 * m_MaxRewardCount caps the chain at three items. The canvas transform is found by name and cached
 * in a static field shared by every instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class IllustratedRewardContentView : MonoBehaviour
    {
        [SerializeField]
        private StoreRewardItem[] m_StoreRewardItemList;

        [SerializeField]
        private List<Animator> ItemAnim;

        [SerializeField]
        private AchievementGetHeroEffectComponent HeroTemplate;

        /// <summary>
        /// Because the field is static, one lookup serves every view. Unity's null check treats a
        /// destroyed transform as null, so the lookup runs again after the canvas is destroyed.
        /// </summary>
        private static Transform m_MessageBoxCanvasTransform;

        private Transform MessageBoxCanvasTransform
        {
            get
            {
                if (null == m_MessageBoxCanvasTransform)
                {
                    GameObject messageBoxCanvas = GameObject.Find("MessageBoxCanvas");
                    if (null != messageBoxCanvas)
                    {
                        m_MessageBoxCanvasTransform = messageBoxCanvas.transform;
                    }
                }
            
                return m_MessageBoxCanvasTransform;
            }
        }

        private static readonly int m_MaxRewardCount = 3;

        /// <summary>
        /// Index of the next reward to animate. It points into both ItemAnim and m_RewardItemList.
        /// </summary>
        private int m_Counter = 0;

        private List<RewardItem> m_RewardItemList;

        public void Init(List<RewardItem> rewardItemList)
        {
            // An empty list returns before anything is stored, so slots and animations keep their
            // previous state.
            if (rewardItemList.Count <= 0)
            {
                return;
            }

            m_RewardItemList = rewardItemList;

            if (m_StoreRewardItemList!=null &&  rewardItemList!=null)
            {
                // Slot i shows reward i. With 2 rewards and 4 slots, slots 0 and 1 are shown and
                // slots 2 and 3 are hidden.
                for (int i = 0; i < m_StoreRewardItemList.Length; ++i)
                {
                    if (m_StoreRewardItemList[i] != null && rewardItemList.Count > i)
                    {
                        m_StoreRewardItemList[i].Init(rewardItemList[i], true);
                        m_StoreRewardItemList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        m_StoreRewardItemList[i].gameObject.SetActive(false);
                    }
                }
            }

            StartCoroutine(PlayRewardItemAnim(0.3f));
        }

        private IEnumerator PlayRewardItemAnim(float time)
        {
            yield return new WaitForSeconds(time);

            PlayItemAnim();
        }

        public void PlayItemAnim()
        {
            // The chain stops quietly when there is no animator for the current index, the
            // animator is missing, or its slot is inactive. Hidden slots therefore end the
            // sequence.
            if (m_Counter >= 0 && ItemAnim!=null && ItemAnim.Count > m_Counter && ItemAnim[m_Counter] != null && ItemAnim[m_Counter].gameObject.activeSelf)
            {
                RewardItem rewardItem = m_RewardItemList[m_Counter];
                // A null reward ends the chain without advancing m_Counter.
                if (rewardItem == null)
                {
                    return;
                }
                bool advancedByEffect = false;
                switch (rewardItem.type)
                {
                    case 1: // Equipment
                        ItemContent itemContent = ContentManager.Instance.GetItemContent(rewardItem.id);
                        // Equipment with more than 4 stars plays the high animation; a 5-star item
                        // plays "AchiRewardEquipHigh". Missing content falls back to the low
                        // animation.
                        if (itemContent != null && itemContent.star > 4)
                        {
                            ItemAnim[m_Counter].Play("AchiRewardEquipHigh");
                        }
                        else
                        {
                            ItemAnim[m_Counter].Play("AchiRewardEquipLow");
                        }
                        break;
                    // For type 26, each type 25 reward whose hero content lists this item's id in
                    // classList initializes the same effect with that hero's id and this id. A
                    // match hands the next step to the effect.
                    case 26:
                        {
                            if (HeroTemplate != null)
                            {
                                AchievementGetHeroEffectComponent heroEffect = Instantiate(HeroTemplate);
                                if (heroEffect != null)
                                {
                                    heroEffect.transform.SetParent(MessageBoxCanvasTransform, false);
                                    for (int index = 0; index < m_RewardItemList.Count; index++)
                                    {
                                        if (m_RewardItemList[index] != null && m_RewardItemList[index].type == 25)
                                        {
                                            HeroContent itemToGetInfo = ContentManager.Instance.GetHeroContent(m_RewardItemList[index].id);
                                            if (itemToGetInfo != null && itemToGetInfo.classList != null && itemToGetInfo.classList.Contains(rewardItem.id))
                                            {
                                                heroEffect.Init(m_RewardItemList[index].id, rewardItem.id, PlayNextAnimation);
                                                advancedByEffect = true;
                                            }
                                        }
                                    }
                                }
                            }
                            ItemAnim[m_Counter].Play("AchievementRewardHero");
                        }
                        break;
                    // Types 3 and 4 share the generic item animation.
                    case 3:
                        {
                            ItemAnim[m_Counter].Play("AchievementRewardItem");
                        }
                        break;
                    case 4:
                        {
                            ItemAnim[m_Counter].Play("AchievementRewardItem");
                        }
                        break;
                    case 5:
                        {
                            if (HeroTemplate != null)
                            {
                                AchievementGetHeroEffectComponent heroEffect = Instantiate(HeroTemplate);
                                if (heroEffect != null)
                                {
                                    heroEffect.transform.SetParent(MessageBoxCanvasTransform, false);
                                    HeroInfo heroInfo = BagSystem.Instance.BagInfoObject.GetCachedHeroInfoByContentID(rewardItem.id);
                                    HeroContent heroContent = ContentManager.Instance.GetHeroContent(rewardItem.id);
                                    // The cached hero's Rank picks its class entry, so Rank 2 uses
                                    // classList[1]. Rank must be between 1 and the list's count;
                                    // otherwise the effect is destroyed and only the slot
                                    // animation plays.
                                    if (heroInfo != null && heroContent != null && heroContent.classList != null && heroContent.classList.Count >= heroInfo.Rank && heroInfo.Rank > 0)
                                    {
                                        heroEffect.Init(rewardItem.id, heroContent.classList[heroInfo.Rank - 1], PlayNextAnimation);
                                        advancedByEffect = true;
                                    }
                                    else
                                    {
                                        Destroy(heroEffect.gameObject);
                                    }
                                }
                            }
                            ItemAnim[m_Counter].Play("AchievementRewardHero");
                        }
                        break;
                }

                // Advances even for types no case handles, so such rewards are skipped without an
                // animation.
                m_Counter++;

                // Rewards whose hero effect was started do not chain on a timer; the hero effect calls
                // PlayNextAnimation when it finishes.
                if (m_Counter < m_MaxRewardCount && rewardItem.type!=2 && !advancedByEffect)
                {
                    // Chains the next reward after 0.5 seconds while under the cap of 3. A type 2
                    // reward ends the chain here.
                    StartCoroutine(PlayRewardItemAnim(0.5f));
                }
            }
        }

        /// <summary>
        /// Passed to the hero effect as its completion callback. m_Counter has already advanced, so
        /// this continues with the next reward while under the cap.
        /// </summary>
        private void PlayNextAnimation()
        {
            if (m_Counter < m_MaxRewardCount)
            {
                PlayItemAnim();
            }
        }
    }
}
