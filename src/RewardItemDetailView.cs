/*
 * Fills a reward item detail panel from one of two sources: a reward type and ID pair, or an item
 * content record. The pair overload picks the icon, name and description for each type, then hides
 * the star badge and resets the frame to a default sprite. The record overload derives the frame,
 * star color and star count from the record's star value. Both overloads return without changes if
 * the item image, name or description reference is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class RewardItemDetailView : MonoBehaviour
    {
        [SerializeField] private Image m_ItemImage;
        [SerializeField] private Text m_ItemName;
        [SerializeField] private Text m_ItemDescription;
        /// <summary>
        /// The star image and rank text are optional; each overload checks them before use.
        /// </summary>
        [SerializeField] private Image m_StarImage;
        [SerializeField] private Text m_StarRankText;
        [SerializeField] private Image m_ItemFrameImage;
        [SerializeField] private Sprite m_DefaultItemFrame;

        public void InitRewardItemDetail(int itemType,int itemID)
        {

            if (m_ItemImage == null || m_ItemName == null || m_ItemDescription == null)
                return;

            // These type checks are independent ifs; a type matching none of the five leaves the
            // icon, name and description from any earlier call, though the star and frame below
            // are still reset.
            if (itemType == (int)RewardType.GACHA_TICKET)
            {
                ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(BagSystem.Instance.GetGachaTicketContent(itemID).imageID), m_ItemImage);
                m_ItemName.text = ContentLocaleTable.GetGachaTicketName(itemID);
                m_ItemDescription.text = ContentLocaleTable.GetGachaTicketDescription(itemID);
            }
            if (itemType == (int)RewardType.EXP_ITEM)
            {
                ContentResLoadManager.Instance.LoadImage(BagSystem.Instance.BagInfoObject.GetExperienceItemInfoByID(itemID).ImageName, m_ItemImage);
                m_ItemName.text = ContentLocaleTable.GetExpItemName(itemID);
                m_ItemDescription.text = ContentLocaleTable.GetExpItemDescription(itemID);
            }
            if (itemType == (int)RewardType.STAMINA_ITEM)
            {
                ContentResLoadManager.Instance.LoadImage(BagSystem.Instance.BagInfoObject.GetStaminaItemInfoByID(itemID).ImageName, m_ItemImage);
                m_ItemName.text = ContentLocaleTable.GetStaminaItemName(itemID);
                m_ItemDescription.text = ContentLocaleTable.GetStaminaItemDescription(itemID);
            }
            if (itemType == (int)RewardType.COIN)
            {
                // Coins and crystals use fixed sprites and localization keys, so itemID is ignored
                // for them.
                m_ItemImage.sprite =  SpriteManager.Instance.GetSprite(SpriteManager.GoldSprite);
                m_ItemName.text = SSLocalization.Instance.GetString("id_rewarditem_coin_name");
                m_ItemDescription.text = SSLocalization.Instance.GetString("id_rewarditem_coin_description");
            }
            if (itemType == (int)RewardType.CRYSTAL)
            {
                m_ItemImage.sprite = SpriteManager.Instance.GetSprite(SpriteManager.CrystalSprite);
                m_ItemName.text = SSLocalization.Instance.GetString("id_rewarditem_crystal_name");
                m_ItemDescription.text = SSLocalization.Instance.GetString("id_rewarditem_crystal_description");
            }

            // Rewards shown through this overload carry no star rank, so the badge is hidden.
            if (m_StarImage != null)
            {
                m_StarImage.gameObject.SetActive(false);
            }
            // Without a default sprite, the frame keeps whatever sprite it last had.
            if (m_ItemFrameImage != null && m_DefaultItemFrame != null)
            {
                m_ItemFrameImage.sprite = m_DefaultItemFrame;
            }
        }

        public void InitRewardItemDetail(ItemContent itemContent)
        {

            if (itemContent == null ||  m_ItemImage == null ||  m_ItemName == null ||  m_ItemDescription == null)
                return;

            ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetImageName(itemContent.iconImage), m_ItemImage);
            if (m_ItemFrameImage != null)
            {
                // The frame is set even when the star widgets are missing.
                m_ItemFrameImage.sprite = SpriteManager.Instance.GetRankFrameFromStar(itemContent.star);
            }
            m_ItemName.text = ContentLocaleTable.GetItemName(itemContent.baseContent.id);

            // Both star references must be assigned; if either is missing, the badge keeps its
            // earlier active state, such as hidden after a type and ID call.
            if (m_StarImage != null && m_StarRankText != null)
            {
                m_StarImage.gameObject.SetActive(true);
                m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(itemContent.star);
                m_StarRankText.text = itemContent.star.ToString();
            }

            m_ItemDescription.text = ContentLocaleTable.GetItemDesc(itemContent.baseContent.id);
        }

        public void OnBackButtonClick()
        {
            // Deactivates the panel's game object, so it can be filled and shown again later.
            this.gameObject.SetActive(false);
        }
    }
}
