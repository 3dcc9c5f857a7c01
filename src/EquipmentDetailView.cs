/*
 * Fills the panel from one EquipmentInfo in InitEquipInfo, or switches to the empty state when
 * given null. The shown item is kept so that a lock-button click can reread its lock state after
 * the handler runs. Awake wires the button once and SetLockButtonHandler picks the handler it
 * forwards to. Every serialized reference is null-checked, so a prefab that lacks any of them
 * still works with those parts skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Detail panel of one equipment: picture, rank frame and stars, name, level and the four stat
    /// bonuses, with a lock button. SetNonEquip shows the empty state instead.
    /// </summary>
    public class EquipmentDetailView : MonoBehaviour
    {
        [SerializeField] private GameObject m_InfoObject;
        [SerializeField] private GameObject m_NonEquipObject;
        [SerializeField] private Image m_ItemImage;
        [SerializeField] private Image m_FrameImage;
        [SerializeField] private Image m_StarImage;
        [SerializeField] private Text m_StarRankText;
        [SerializeField] private Text m_NameText;
        [SerializeField] private Text m_LevelText;
        [SerializeField] private Text m_HPText;
        [SerializeField] private Text m_AttackText;
        [SerializeField] private Text m_SkillPowerText;
        [SerializeField] private Text m_DefenseText;
        [SerializeField] private Button m_LockButton;
        [SerializeField] private GameObject m_LockedIcon;

        /// <summary>
        /// Item on display; null in the empty state, so a click there leaves the lock icon
        /// unchanged.
        /// </summary>
        private EquipmentInfo m_EquipmentInfo;
        /// <summary>
        /// Only one handler is held; a later SetLockButtonHandler call replaces the earlier one.
        /// </summary>
        private Action m_LockButtonHandler;

        void Awake()
        {
            if (m_LockButton != null)
            {
                m_LockButton.onClick.AddListener(OnLockButtonClick);
            }
        }

        public void SetLockButtonHandler(Action handler)
        {
            m_LockButtonHandler = handler;
        }

        public void InitEquipInfo(EquipmentInfo equipmentInfo, bool activeLockButton)
        {
            m_EquipmentInfo = equipmentInfo;
            if (equipmentInfo == null)
            {
                SetNonEquip();
                return;
            }
            // Both objects are switched here because an earlier call may have left the panel in
            // the empty state.
            SetActive(m_InfoObject, true);
            SetActive(m_NonEquipObject, false);
            if (m_ItemImage != null)
            {
                ContentResLoadManager.Instance.LoadImage(equipmentInfo.Image, m_ItemImage);
            }
            if (m_FrameImage != null)
            {
                m_FrameImage.sprite = SpriteManager.Instance.GetRankFrameFromStar(equipmentInfo.Star);
            }
            if (m_StarImage != null)
            {
                m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(equipmentInfo.Star);
            }
            SetText(m_StarRankText, equipmentInfo.Star.ToString());
            SetText(m_NameText, equipmentInfo.Name);
            // Current over maximum level, e.g. TotalLevel 12 and MaxLevel 40 give "12/40".
            SetText(m_LevelText, string.Format("{0}/{1}", equipmentInfo.TotalLevel, equipmentInfo.MaxLevel));
            SetText(m_HPText, Signed(equipmentInfo.GetMaxHp()));
            SetText(m_AttackText, Signed(equipmentInfo.GetAttack()));
            SetText(m_SkillPowerText, Signed(equipmentInfo.GetSkillPower()));
            SetText(m_DefenseText, Signed(equipmentInfo.GetDefense()));
            // The lock button's visibility is set only on this path; SetNonEquip touches neither
            // it nor the locked icon.
            if (m_LockButton != null)
            {
                m_LockButton.gameObject.SetActive(activeLockButton);
            }
            SetActive(m_LockedIcon, equipmentInfo.IsLock);
        }

        public void SetNonEquip()
        {
            m_EquipmentInfo = null;
            SetActive(m_InfoObject, false);
            SetActive(m_NonEquipObject, true);
        }

        /// <summary>
        /// The handler toggles the lock; the icon then follows the item's new state.
        /// </summary>
        private void OnLockButtonClick()
        {
            if (m_LockButtonHandler != null)
            {
                m_LockButtonHandler();
            }
            if (m_EquipmentInfo != null)
            {
                SetActive(m_LockedIcon, m_EquipmentInfo.IsLock);
            }
        }

        /// <summary>
        /// Prefixes a plus sign to zero and positive values: 35 gives "+35", 0 gives "+0", and -5
        /// stays "-5" because int.ToString already writes the minus.
        /// </summary>
        private static string Signed(int value)
        {
            return value >= 0 ? "+" + value : value.ToString();
        }

        private static void SetText(Text text, string value)
        {
            if (text != null)
            {
                text.text = value;
            }
        }

        private static void SetActive(GameObject obj, bool active)
        {
            if (obj != null)
            {
                obj.SetActive(active);
            }
        }
    }
}
