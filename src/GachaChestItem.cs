/*
 * Shows one chest slot in the gacha chest view. It always sets the closed-chest sprite, and when
 * an opened chest holds a demon egg it loads that egg's content and shows its portrait, rank
 * frame, star colour, star count and a ring chosen by star count. Clicks and animations go through
 * ChooseChest and PlayAnimation to whoever subscribed to ChooseChestEventHandler.
 */
using System;
using GalriVo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class GachaChestItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_ItemPotrait;
        [SerializeField]
        private Image m_ItemFrame;
        [SerializeField]
        private Image m_ItemChest;
        [SerializeField]
        private Text m_ItemChestCount;
        [SerializeField]
        private GameObject m_ItemCountObj;

        [SerializeField]
        private Animator m_ChestAnimator;

        [SerializeField]
        private Image m_StarImage;
        [SerializeField]
        private Text m_StarRankText;

        [SerializeField]
        private GameObject m_ItemHighRing;
        [SerializeField]
        private GameObject m_ItemLowRing;

        [SerializeField]
        private GameObject m_HeroFrame;

        public GameObject ItemGet;

        public event Action ChooseChestEventHandler;

        /// <summary>
        /// The chest image is cut from the given texture and its JSON layout by sprite name,
        /// whatever the chest holds.
        /// </summary>
        public void SetChest(GachaInfo.ChestInfo info, Texture2D chestSprite, string jsonString)
        {
            if (null != m_ItemChest)
            {
                m_ItemChest.sprite = CommonUtility.GetSpriteFromTextureJsonByName(chestSprite, jsonString, "LightBallIn.png");
            }

            // Only an opened chest containing a demon egg gets the detailed display; any other
            // chest leaves portrait, frame, rings and star widgets as they were.
            if (info.isOpen && (int)ItemIndexes.DEMONEGG == info.ItemType)
            {
                if (null != m_ItemCountObj)
                {
                    m_ItemCountObj.SetActive(false);
                }

                if (null != m_HeroFrame)
                {
                    m_HeroFrame.SetActive(false);
                }

                // The egg's content is queued and loaded first, and the display is filled in the
                // load callback, so the item data is read only after loading finishes.
                ContentLoaderScheduler.Instance.AddLoadContent(info.ItemID, info.ItemType);
                ContentLoaderScheduler.Instance.LoadGo(() =>
                {
                    ItemContent demonEgg = ContentManager.Instance.GetItemContent(info.ItemID);

                    if (null != m_ItemHighRing && null != m_ItemLowRing)
                    {
                        // Ring tiers by star count: above 20 shows the high ring, 16 to 20 the low
                        // ring, and anything lower neither; for example 18 stars shows only the
                        // low ring.
                        if (demonEgg.star > 20)
                        {
                            m_ItemHighRing.SetActive(true);
                            m_ItemLowRing.SetActive(false);
                        }
                        else if (demonEgg.star > 15 && demonEgg.star <= 20)
                        {
                            m_ItemHighRing.SetActive(false);
                            m_ItemLowRing.SetActive(true);
                        }
                        else
                        {
                            m_ItemHighRing.SetActive(false);
                            m_ItemLowRing.SetActive(false);
                        }
                    }

                    ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(demonEgg.iconImage), m_ItemPotrait);
                    if (null != m_ItemFrame)
                    {
                        m_ItemFrame.sprite = SpriteManager.Instance.GetRankFrameFromStar(demonEgg.star);
                    }

                    if (null != m_StarImage && null != m_StarRankText)
                    {
                        m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(demonEgg.star);
                        m_StarRankText.text = demonEgg.star.ToString();
                    }
                }, true, "id_loading_progress_gacha_chest");
            }
        }

        /// <summary>
        /// Raises the chest-choice event if anyone subscribed; the chest itself is not changed
        /// here.
        /// </summary>
        public void ChooseChest()
        {
            if (null != ChooseChestEventHandler)
            {
                ChooseChestEventHandler();
            }
        }

        /// <summary>
        /// Jumps the animator straight to the named state; a missing animator makes this a no-op.
        /// </summary>
        public void PlayAnimation(string animState)
        {
            if (null != m_ChestAnimator)
            {
                m_ChestAnimator.Play(animState);
            }
        }
    }
}
