using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The "Equip_Info" page a team member's hero page pushes for one equipment slot: it lists the
    /// bag's equipment of that slot that the member's class can wear, and the chosen item goes
    /// into the slot. The hero page sends the change to the server when it is left.
    /// </summary>
    public class EquipPage : UIPage
    {
        [SerializeField]
        private VerticalInfiniteScrollWindow m_ScrollWindow;
        [SerializeField]
        EquipmentItemController EquipmentInfoButtonTemplate;

        private int m_Slot;
        private TeamInfo.MemberInfo m_MemberInfo;
        private EquipmentInfo m_CurrentEquipmentInfo;
        private int m_TeamIndex;
        private EquipmentItemController m_EquipmentControllerItem;
        private EquipmentItem m_ShownEquipmentItem;
        private List<EquipmentInfo> m_EquipmentInfoList = new List<EquipmentInfo>();

        /// <summary>
        /// Content: slot index (0 weapon, 1 armor), member, the member's item in that slot (or
        /// null) and the active team index, as MemberDetailView pushes them.
        /// </summary>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            m_Slot = (int)pageContent[0];
            m_MemberInfo = (TeamInfo.MemberInfo)pageContent[1];
            m_CurrentEquipmentInfo = pageContent[2] as EquipmentInfo;
            m_TeamIndex = (int)pageContent[3];

            // Weapons are ItemType 1 and armor ItemType 2, as EquipmentPage filters them.
            foreach (EquipmentInfo myitem in BagSystem.Instance.BagInfoObject.EquipmentList)
            {
                if (myitem.ItemType == m_Slot + 1 && m_MemberInfo.CurrentClassInfo.CanEquip(myitem))
                {
                    m_EquipmentInfoList.Add(myitem);
                }
            }
            m_ScrollWindow.Init(m_EquipmentInfoList, SetItem);
        }

        private void SetItem(int i, GameObject myObj)
        {
            EquipmentItem obj_equip = myObj.GetComponent<EquipmentItem>();
            obj_equip.InitEquipItem(m_EquipmentInfoList[i]);
            obj_equip.SetSelectRingActive(m_EquipmentInfoList[i] == m_CurrentEquipmentInfo);

            UIButtonHelper equipButton = obj_equip.ClickButton.GetComponent<UIButtonHelper>();
            equipButton.RemoveAllListeners();
            equipButton.AddListener(() =>
            {
                ShowEquipInfoButton(obj_equip);
            });
        }

        private void ShowEquipInfoButton(EquipmentItem equipmentItem)
        {
            if (m_EquipmentControllerItem == null)
            {
                m_EquipmentControllerItem = (EquipmentItemController)Instantiate(EquipmentInfoButtonTemplate);
                m_EquipmentControllerItem.transform.SetParent(transform, false);
            }
            m_EquipmentControllerItem.gameObject.SetActive(true);
            m_EquipmentControllerItem.transform.position = equipmentItem.transform.position;
            m_EquipmentControllerItem.InitEquipItem(equipmentItem, EquipmentItemController.ControllerType.Equip);
            // The handler is removed before it is added, so the controller holds it only once and
            // it equips the item shown last.
            m_ShownEquipmentItem = equipmentItem;
            m_EquipmentControllerItem.EquipButtonHandler -= OnEquipInfoButtonClick;
            m_EquipmentControllerItem.EquipButtonHandler += OnEquipInfoButtonClick;
        }

        private void OnEquipInfoButtonClick()
        {
            OnEquipButtonClick(m_ShownEquipmentItem);
        }

        /// <summary>
        /// An item another member of the team wears in this slot moves only after the player
        /// agrees; that member's slot is emptied first.
        /// </summary>
        private void OnEquipButtonClick(EquipmentItem equipmentItem)
        {
            TeamInfo.MemberInfo owner = null;
            foreach (TeamInfo.MemberInfo member in TeamSystem.Instance.TeamList[m_TeamIndex].MemberList)
            {
                if (member != m_MemberInfo && member.GetEquipment(m_Slot) == equipmentItem.EquipmentInfo)
                {
                    owner = member;
                }
            }

            if (owner == null)
            {
                Equip(equipmentItem.EquipmentInfo);
                return;
            }

            UIUtility.ShowYesNoPage("id_equipment_in_used_title", string.Empty, "EquipChangeContent",
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                delegate
                {
                    owner.Equip(null, m_Slot);
                    Equip(equipmentItem.EquipmentInfo);
                }, null,
                delegate (MessageBoxComponent messageBoxComponent)
                {
                    messageBoxComponent.GetContentGameObject().GetComponent<EquipmentChangeContentView>().Init(equipmentItem, owner, m_MemberInfo);
                });
        }

        private void Equip(EquipmentInfo equipmentInfo)
        {
            m_MemberInfo.Equip(equipmentInfo, m_Slot);
            PopLastPage();
        }
    }
}
