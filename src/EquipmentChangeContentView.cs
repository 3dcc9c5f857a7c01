/*
 * Fills a panel that shows one equipment item passing from one hero to another. Init copies the
 * frame and portrait sprites that a given EquipmentItem slot is currently showing, colours and
 * labels the star badge from that slot's EquipmentInfo, toggles the max marker, and asks
 * ContentResLoadManager to load the class icons of the current and new owner. SetMessageText sets
 * the headline text on its own and can be called before or after Init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EquipmentChangeContentView : MonoBehaviour
    {
        [SerializeField]
        private Text MessageText;       // 큰글자(n차, 크기별 등)
        [SerializeField]
        private Image EquipmentFrame;   // 등급별 프레임
        [SerializeField]
        private Image EquipmentPotrait; // 무기 이미지
        [SerializeField]
        private Image m_StarImage;      // 별
        [SerializeField]
        private Text m_StarRankText;    // 등급
        [SerializeField]
        private GameObject m_EquipmentIsMaxObject;
        [SerializeField]
        private Image m_HeroPortrait;
        [SerializeField]
        private Image m_NewOwnerHeroPortrait;

        /// <summary>
        /// Frame and portrait are read from the slot's Image components rather than from
        /// EquipmentInfo, so the slot should already have been filled by InitEquipItem; a slot
        /// reset by SetNonEquipment passes its default portrait.
        /// </summary>
        public void Init(EquipmentItem equipmentItem, TeamInfo.MemberInfo owner, TeamInfo.MemberInfo newOwner)
        {
            if (equipmentItem != null)
            {
                if (EquipmentFrame != null)
                {
                    EquipmentFrame.sprite = equipmentItem.GetFrameSprite();
                }

                if (EquipmentPotrait != null)
                {
                    EquipmentPotrait.sprite = equipmentItem.GetPotraitSprite();
                }

                // All three of info, star image and rank text must be present, or the badge keeps
                // whatever the prefab or a previous Init left there.
                if (equipmentItem.EquipmentInfo != null && m_StarImage != null && m_StarRankText != null)
                {
                    m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(equipmentItem.EquipmentInfo.Star);
                    m_StarRankText.text = equipmentItem.EquipmentInfo.Star.ToString();
                }

                if (m_EquipmentIsMaxObject != null)
                {
                    // The marker is hidden when the slot has no EquipmentInfo, so an empty slot
                    // never shows max.
                    m_EquipmentIsMaxObject.SetActive(equipmentItem.EquipmentInfo != null && equipmentItem.EquipmentInfo.IsMax);
                }
            }

            // A null owner or class leaves that portrait unchanged from the prefab or the previous
            // Init.
            if (owner != null && owner.CurrentClassInfo != null)
            {
                ContentResLoadManager.Instance.LoadImage(owner.CurrentClassInfo.IconImageName, m_HeroPortrait, null);
            }

            if (newOwner != null && newOwner.CurrentClassInfo != null)
            {
                ContentResLoadManager.Instance.LoadImage(newOwner.CurrentClassInfo.IconImageName, m_NewOwnerHeroPortrait, null);
            }
        }

        public void SetMessageText(string text)
        {
            if (MessageText != null)
            {
                MessageText.text = text;
            }
        }
    }
}
