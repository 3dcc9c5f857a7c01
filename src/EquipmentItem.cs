/*
 * Drives one inventory slot for an equipment item. InitEquipItem binds an EquipmentInfo, first
 * clears the transient overlays (choose, sell slot, selection ring, item text) and restores the
 * in-use sprite, then sets frame, star badge, portrait and the lock, new and in-use markers from
 * the info. SetNonEquipment unbinds the slot and shows a default portrait. The small Set and Get
 * methods toggle or read single overlays, so callers can copy a slot's look elsewhere, as
 * EquipmentChangeContentView does with the frame and portrait. Every serialized reference is
 * null-checked, and getters fall back to null, false or an empty string when it is unassigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EquipmentItem : MonoBehaviour
    {
        [SerializeField]
        private Image Frame;
        [SerializeField]
        private Image Potrait;
        [SerializeField]
        private GameObject SelectRing;
        [SerializeField]
        private GameObject IsLock;
        [SerializeField]
        private Image IsUseImg;
        [SerializeField]
        private GameObject IsNew;
        [SerializeField]
        private GameObject IsMax;
        [SerializeField]
        private GameObject IsSell;
        [SerializeField]
        private GameObject SellSlot;    
        [SerializeField]
        private Text ItemText;
        [SerializeField]
        private GameObject ItemTextObj;
        [SerializeField]
        public Button ClickButton;

        [SerializeField]
        private Image m_StarImage;
        [SerializeField]
        private Text m_StarRankText;

        [SerializeField]
        private Sprite m_DefaultPotrait;

        [SerializeField]
        private GameObject m_UpgradeRing;
        [SerializeField]
        private Text m_UpgradeIndexText;

        /// <summary>
        /// Non-null only after InitEquipItem with a non-null argument; SetNonEquipment sets it back
        /// to null.
        /// </summary>
        public EquipmentInfo EquipmentInfo { get; private set; }

        /// <summary>
        /// Sprite the in-use image had when Awake ran; stays null if IsUseImg is unassigned.
        /// </summary>
        private Sprite m_UseSprite = null;

        /// <summary>
        /// Must run before the first InitEquipItem, or m_UseSprite is still null and InitEquipItem
        /// would set the in-use image's sprite to null.
        /// </summary>
        private void Awake()
        {
            if (IsUseImg != null)
            {
                m_UseSprite = IsUseImg.sprite;
            }
        }

        public void InitEquipItem(EquipmentInfo equipmentInfo)
        {
            // A null argument changes nothing, so the slot keeps its previous item and visuals.
            if (equipmentInfo == null)
                return;

            EquipmentInfo = equipmentInfo;
            // 초기화
            SetIsMaxActve(EquipmentInfo.IsMax);
            SetIsChooseActive(false);
            SetSellSlotActive(false);
            SetSelectRingActive(false);
            SetItemTextActive(false);
            // Undoes any earlier SetUseSprite call on this slot.
            SetUseSprite(m_UseSprite);
            
            if (Frame != null)
            {
                Frame.sprite = SpriteManager.Instance.GetRankFrameFromStar(equipmentInfo.Star);
            }

            if (m_StarImage != null && m_StarRankText != null)
            {
                // Re-shown here because SetNonEquipment or SetStarRankActive(false) may have
                // hidden it.
                m_StarImage.gameObject.SetActive(true);
                m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(equipmentInfo.Star);
                m_StarRankText.text = equipmentInfo.Star.ToString();
            }

            // The portrait is loaded by the info's image name with no completion callback.
            ContentResLoadManager.Instance.LoadImage(EquipmentInfo.Image, Potrait, null);
            
            SetIsLockActive(EquipmentInfo.IsLock);
            SetIsNewActve(EquipmentInfo.IsNew);
            // The in-use marker shows if any one of the three use flags is set.
            SetIsUseActive(equipmentInfo.IsUse1 || equipmentInfo.IsUse2 || equipmentInfo.IsUse3);
        }

        /// <summary>
        /// Only the star badge, portrait, in-use, lock, choose and max markers are reset; frame,
        /// new marker, selection ring, sell slot and item text keep their current state.
        /// </summary>
        public void SetNonEquipment()
        {
            EquipmentInfo = null;

            if (m_StarImage != null)
            {
                m_StarImage.gameObject.SetActive(false);
            }

            if (Potrait != null && m_DefaultPotrait != null)
            {
                Potrait.sprite = m_DefaultPotrait;
            }

            SetIsUseActive(false);
            SetIsLockActive(false);
            SetIsChooseActive(false);
            SetIsMaxActve(false);
        }

        public void SetSelectRingActive(bool active)
        {
            if (SelectRing != null)
            {
                SelectRing.SetActive(active);
            }
        }

        public void SetSellSlotActive(bool active)
        {
            if (SellSlot != null)
            {
                SellSlot.SetActive(active);
            }
        }

        /// <summary>
        /// Toggles the IsSell object; SellSlot is a separate object driven by SetSellSlotActive.
        /// </summary>
        public void SetIsChooseActive(bool active)
        {
            if (IsSell != null)
            {
                IsSell.SetActive(active);
            }
        }

        public void SetStarRankActive(bool active)
        {
            if (m_StarImage != null)
            {
                m_StarImage.gameObject.SetActive(active);
            }
        }

        public void SetItemTextActive(bool active)
        {
            if (ItemTextObj != null)
            {
                ItemTextObj.SetActive(active);
            }
        }

        public void SetIsNewActve(bool active)
        {
            if (IsNew != null)
            {
                IsNew.SetActive(active);
            }
        }

        public void SetIsMaxActve(bool active)
        {
            if (IsMax != null)
            {
                IsMax.SetActive(active);
            }
        }

        public void SetIsLockActive(bool active)
        {
            if (IsLock != null)
            {
                IsLock.SetActive(active);
            }
        }

        public void SetIsUseActive(bool active)
        {
            if (IsUseImg != null)
            {
                IsUseImg.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// InitEquipItem restores the sprite captured in Awake, so a replacement lasts only until
        /// the next InitEquipItem.
        /// </summary>
        public void SetUseSprite( Sprite sprite)
        {
            if (IsUseImg != null)
            {
                IsUseImg.sprite = sprite;
            }
        }

        public Sprite GetUseSprite()
        {
            if (IsUseImg != null)
            {
                return IsUseImg.sprite;
            }

            return null;
        }

        /// <summary>
        /// activeSelf reports this object's own flag, so it can be true while a hidden parent keeps
        /// the marker off screen.
        /// </summary>
        public bool GetUseActive()
        {
            if (IsUseImg != null)
            {
                return IsUseImg.gameObject.activeSelf;
            }

            return false;
        }

        public bool GetMaxActive()
        {
            if (IsMax != null)
            {
                return IsMax.activeSelf;
            }

            return false;
        }

        public void SetItemText(string text)
        {
            if (ItemText != null)
            {
                ItemText.text = text;
            }
        }

        public string GetItemText()
        {
            if (ItemText != null)
            {
                return ItemText.text;
            }

            return string.Empty;
        }

        public bool GetItemTextActive()
        {
            if (ItemTextObj != null)
            {
                return ItemTextObj.activeSelf;
            }

            return false;
        }

        public bool GetStarRankActive()
        {
            if (m_StarImage != null)
            {
                return m_StarImage.gameObject.activeSelf;
            }

            return false;
        }

        /// <summary>
        /// Returns the sprite currently shown, which is the rank frame after InitEquipItem and the
        /// prefab's frame otherwise.
        /// </summary>
        public Sprite GetFrameSprite()
        {
            if (Frame != null)
            {
                return Frame.sprite;
            }

            return null;
        }

        public Sprite GetPotraitSprite()
        {
            if (Potrait != null)
            {
                return Potrait.sprite;
            }

            return null;
        }

        /// <summary>
        /// The index text is written even when hiding, so SetUpgradeRingActive(false) sets it to
        /// "0", while (true, 3) shows the ring labelled "3".
        /// </summary>
        public void SetUpgradeRingActive(bool active, int index = 0)
        {
            if (m_UpgradeRing != null)
            {
                m_UpgradeRing.SetActive(active);
            }

            if (m_UpgradeIndexText != null)
            {
                m_UpgradeIndexText.text = index.ToString();
            }
        }
    }
}
