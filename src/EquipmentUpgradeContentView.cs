/*
 * Plays the equipment-upgrade result: the fixed material slots show the consumed items, and the
 * frame, portrait and star show the upgraded piece. When Status is nonzero, the first stat that
 * rose is shown with its before and after values and its increase. The animator then plays with
 * Status as its parameter. OnClick is a two-step close: a click before the animation finishes
 * skips to the result, and the next click raises OnClickHandler, silences the sound components and
 * hides the view. SetAnimationFinish sets the same flag a skip sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GalriVo.Utility;

namespace GalriVo.Inverse
{
    public class EquipmentUpgradeContentView : MonoBehaviour 
    {
        #region Public / Private Field
        public event Action OnClickHandler;
        [SerializeField] private Image m_EquipmentFrame;   
        [SerializeField] private Image m_EquipmentPotrait;
        [SerializeField] private Image m_StarImage;
        [SerializeField] private Text m_StarRankText;   
        [SerializeField] private Text m_UpgradeEffectText;
        [SerializeField] private Text m_UpgradeEffectValueText;
        [SerializeField] private Text m_BeforeQuality;
        [SerializeField] private Text m_AfterQuality;
        [SerializeField] private Animator m_Animator;
        [SerializeField] private List<EquipmentItem> m_SelectEquipment  = new List<EquipmentItem>();
        [SerializeField] private List<SeedSoundEffectComponent> m_SoundComponent = new List<SeedSoundEffectComponent>();
        /// <summary>
        /// Set by a skip or by SetAnimationFinish; while it is false, OnClick only skips the
        /// animation.
        /// </summary>
        private bool FinishAinmation;
        /// <summary>
        /// Indexed by the same field position i as UpgradedFields, so the order of this array must
        /// match that list.
        /// </summary>
        private readonly string[] m_LocalizationText = new string[]{"id_equipment_info_hp","id_equipment_info_dmg","id_equipment_info_spower","id_equipment_info_def"};
        #endregion Public / Private Field

        #region Public Void Function

        /// <summary>
        /// Nothing is shown if the reply has no Equipment. Slots without a matching entry in
        /// selectEquipment, or whose entry has no EquipmentInfo, are hidden.
        /// </summary>
        public void Init(ReplyUpgradeEquipmentSchema upgradeEquipment, List<EquipmentItem> selectEquipment)
        {
            if (upgradeEquipment.Equipment != null) 
            {
                for (int i = 0; i < m_SelectEquipment.Count;i++)
                {
                    if(CommonUtility.CheckListItemValid(selectEquipment,i) && selectEquipment[i].EquipmentInfo != null)
                    {
                        m_SelectEquipment[i].gameObject.SetActive(true);
                        m_SelectEquipment[i].InitEquipItem(selectEquipment[i].EquipmentInfo);
                    }else{
                        m_SelectEquipment[i].gameObject.SetActive(false);
                    }
                }
                // Subscribers are cleared on every Init, so handlers must be added after calling
                // it.
                OnClickHandler                     = null;
                // The bag copy is looked up by GUID, and its current stats are read as the
                // after-upgrade values below.
                EquipmentInfo equipmentUpgrade     = BagSystem.Instance.BagInfoObject.GetEquipmentByGUID(upgradeEquipment.Equipment.GUID);
                m_EquipmentFrame.sprite            = SpriteManager.Instance.GetRankFrameFromStar(equipmentUpgrade.Star);
                ContentResLoadManager.Instance.LoadImage(equipmentUpgrade.Image, m_EquipmentPotrait, null);
                if(upgradeEquipment.Status !=  0)
                {
                    for(int i = 0; i < upgradeEquipment.UpgradedFields.Count; i++)
                    {
                        if(upgradeEquipment.UpgradedFields[i] > 0 )
                        {
                            int beforeValue = 0;
                            // The field index is cast straight to UpgradeFieldType, so position i
                            // in UpgradedFields decides which stat is read.
                            switch((EquipmentInfo.UpgradeFieldType)i)
                            {
                            case EquipmentInfo.UpgradeFieldType.HP:
                                beforeValue = equipmentUpgrade.GetMaxHp();
                                break;
                            case EquipmentInfo.UpgradeFieldType.Attack:
                                beforeValue = equipmentUpgrade.GetAttack();
                                break;
                            case EquipmentInfo.UpgradeFieldType.Defense:
                                beforeValue = equipmentUpgrade.GetDefense();
                                break;
                            case EquipmentInfo.UpgradeFieldType.SkillPower:
                                beforeValue = equipmentUpgrade.GetSkillPower();
                                break;
                            }
                            if(m_AfterQuality != null) 
                            {
                                m_AfterQuality.text = beforeValue.ToString();
                            }
                            if(m_BeforeQuality != null) 
                            {
                                // The before value is worked backwards: with a current attack of
                                // 150 and an increase of 12.7, it floors to 12 and shows 138.
                                m_BeforeQuality.text = (beforeValue - MathUtility.FloorToInt(upgradeEquipment.UpgradedFields[i])).ToString();
                            }
                            if (m_UpgradeEffectText != null) 
                            {
                                m_UpgradeEffectText.text = SSLocalization.Instance.GetString(m_LocalizationText[i]);
                            }
                            if (m_UpgradeEffectValueText != null) 
                            {  
                                m_UpgradeEffectValueText.text = string.Format("+{0}", MathUtility.FloorToInt(upgradeEquipment.UpgradedFields[i]));
                            }
                            // Only the first field with a positive increase is displayed; any
                            // later ones are skipped.
                            break;
                        }
                    }
                }

				if (m_StarImage != null && m_StarRankText != null)
				{
					m_StarImage.color = SpriteManager.Instance.GetRankColorFromStar(equipmentUpgrade.Star);
					m_StarRankText.text = equipmentUpgrade.Star.ToString();
				}

                if (m_Animator != null) 
                {
                    //Judge upgrade is success or fail;
                    m_Animator.SetInteger("UpgradeStatus",upgradeEquipment.Status);
                    // The Status value set above decides which result branch the animator takes
                    // after this state.
                    m_Animator.Play("EquipUpgradeComing");
                }
            }
        }

        public void SetAnimationFinish()
        {
            FinishAinmation = true;
        }
        public void OnClick()
        {
            if(FinishAinmation)
            {
                if(OnClickHandler!=null)
                {
                    OnClickHandler();
                }
                // The flag is reset so that reopening the view starts again in skip mode.
                FinishAinmation = false;
                for(int i=0;i<m_SoundComponent.Count;i++)
                {
                    // Unity's bool conversion also skips components that have been destroyed.
                    if(m_SoundComponent[i])
                    {
                        m_SoundComponent[i].enabled = false;
                    }
                }
                this.gameObject.SetActive(false);
            }else{
                //跳過動畫直接顯示結果
                m_Animator.SetTrigger("SkipAnimationTrigger");
                FinishAinmation = true;

            }
        }
        #endregion Public Void Function
    }

}
