/*
 * Lets the player pick bag equipment of the same item type to consume when upgrading one base
 * piece. It shows the gold cost and per-stat upgrade chances, and sends lock, unequip and upgrade
 * requests to the server. InitPageContent takes the base equipment and a pending lock list, builds
 * the function bar and calls UpdatePage. UpdatePage rebuilds the filtered, sorted candidate list
 * through GetList and feeds it to the scroll window, whose SetItem callback wires the click and
 * long-press handlers of each row. Selection lives in the m_SelectEquipment slot views plus
 * m_SelectEquipmentCount, and each change is followed by SetCost, SetProbability and a refresh of
 * the confirm button. Pending lock toggles are sent to the server before the page is left or
 * before an upgrade request.
 */
using Shared;
using SSUI;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GalriVo.Inverse
{

    /// <summary>
    /// Page for upgrading one base equipment by consuming other equipment of the same ItemType,
    /// which is picked into a fixed set of slot views.
    /// </summary>
    public class EquipmentUpgradePage:UIPage
    {
        // Pattern Info
        private EquipmentInfo m_BaseEquipmentInfo;

        [SerializeField]
        private EquipmentDetailView m_EquipmentDetail;

        [SerializeField]
        private RewardItemDetail m_RewardItemDetail;

        [SerializeField]
        private Text m_CostText;

        /// <summary>
        /// Gold cost per consumed item, read from the config rank table for the base item's star;
        /// the displayed and checked total is this times m_SelectEquipmentCount.
        /// </summary>
        private int m_MoneyCost = 0;

        /// <summary>
        /// Slot views filled in order; a slot whose EquipmentInfo is null is empty, so the number
        /// of slots set in the inspector caps how many items can be consumed at once.
        /// </summary>
        [SerializeField]
        private List<EquipmentItem> m_SelectEquipment = new List<EquipmentItem>();

        [SerializeField]
        private Text m_AddHpProbability;
        [SerializeField]
        private Text m_AddDefProbability;
        [SerializeField]
        private Text m_AddDmgProbability;
        [SerializeField]
        private Text m_AddSpProbability;

        [SerializeField]
        private Text m_EquipmentFoundText;

        [SerializeField]
        private Text m_SequenceShowText;

        [SerializeField]
        private GameObject m_DisplayButtonLight;

        [SerializeField]
        private Transform[] m_DisplayLightPoint;

        /// <summary>
        /// Number of filled slots, kept in step by hand with every InitEquipItem and
        /// SetNonEquipment call on m_SelectEquipment; it drives the cost and whether confirm button
        /// index 1 is interactable.
        /// </summary>
        private int m_SelectEquipmentCount = 0;

        // Lock button
        private List<EquipmentInfo> m_LockEquipmentList = new List<EquipmentInfo>();

        // For set the RequestLockItem packet
        private List<ItemLockStatus> m_StatusList = new List<ItemLockStatus>();

        // for sort
        [SerializeField]
        private Transform SortRankImage;

        // for DisplaySequence
        [SerializeField]
        private GameObject m_DisplaySequence;
        [SerializeField]
        private GameObject m_SequenceBackGround;

        /// <summary>
        /// Result view for a finished upgrade, created lazily from Resources on the first
        /// successful reply and reused afterwards.
        /// </summary>
        EquipmentUpgradeContentView m_EquipmentUpgradeContentPage;

        // Container
        [SerializeField]
        private VerticalInfiniteScrollWindow m_ScrollWindow;

        [SerializeField]
        private FunctionBar FunctionBarTemplate;

        /// <summary>
        /// Popup text instance created lazily from the TextOut template by ShowTextOut and reused
        /// for later messages.
        /// </summary>
        private TextPopEffectComponent m_TextPopEffectComponent;
        [SerializeField]
        private TextPopEffectComponent TextOut;
        /// <summary>
        /// Instance of FunctionBarTemplate made in SetFunctionBar; button 0 is back and button 1 is
        /// confirm.
        /// </summary>
        private FunctionBar m_FunctionBarController;

        // Descending layer refresh list
        private List<EquipmentInfo> m_EquipmentInfoList = new List<EquipmentInfo>();

        /// <summary>
        /// Comparer used when m_SortCount is even.
        /// </summary>
        private EquipmentInfoRank_Mts m_EquipmentInfoRank_Mts = new EquipmentInfoRank_Mts();
        /// <summary>
        /// Comparer used when m_SortCount is odd.
        /// </summary>
        private EquipmentInfoRank_stM m_EquipmentInfoRank_stM = new EquipmentInfoRank_stM();
        /// <summary>
        /// Only its parity matters: each sort click increments it, flipping between the two
        /// comparers and the two rotations of SortRankImage.
        /// </summary>
        private int m_SortCount = 0;
        /// <summary>
        /// Tab filter for GetList: 0 shows all, 1 shows LARGE and MID_LARGE subtypes, 2 shows
        /// MID_SMALL and SMALL; any other value matches no case and yields an empty list.
        /// </summary>
        private int m_DisplayType = 0;

        /// <summary>
        /// Localization keys for weapon tabs, in tab order; entry 0 names tab 1 (large subtypes,
        /// which add to damage chance in SetProbability) and entry 1 names tab 2 (small subtypes,
        /// which add to the spower chance).
        /// </summary>
        private readonly string[] m_WeaponSubType = new string[]
        {
                                                 "id_equipment_info_dmg",
                                                 "id_equipment_info_spower"
        };

        /// <summary>
        /// Localization keys for armor tabs; entry 0 names tab 1 (large subtypes, defense chance)
        /// and entry 1 names tab 2 (small subtypes, HP chance).
        /// </summary>
        private readonly string[] m_ArmorSubType = new string[]
        {
                                              "id_equipment_info_def",
                                              "id_equipment_info_hp"
        };

        /// <summary>
        /// Tab labels; each index i is filled from the armor or weapon key array at the same index.
        /// </summary>
        [SerializeField]
        private List<Text> m_SubTypeText = new List<Text>();
        /// <summary>
        /// Expects pageContent[0] to be the base EquipmentInfo and pageContent[1] a List of
        /// EquipmentInfo with lock changes still to be sent. The order of the steps matters:
        /// OnItemUpdate must be set before UpdatePage fills the scroll window, UpdateDisplayType
        /// must set the filter before GetList runs, and SetFunctionBar must create the bar before
        /// UpdatePage sets the confirm button state.
        /// </summary>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            m_BaseEquipmentInfo = (EquipmentInfo)pageContent[0];

            m_LockEquipmentList = (List<EquipmentInfo>)pageContent[1];
            // Plays the entry animation; PopLastPage(float) plays the matching exit animation.
            gameObject.GetComponent<Animator>().Play("StaDiffReadyInfoAniTop");
            m_ScrollWindow.OnItemUpdate = SetItem;

            // get item config
            if (m_BaseEquipmentInfo != null)
            {
                ConfigContent configContent = ContentManager.Instance.GetConfigContent();
                // Star is 1-based while the rank list is 0-based, so a 3-star base reads
                // itemRankList[2]; if that index is not valid, m_MoneyCost stays at its current
                // value.
                if (CommonUtility.CheckListItemValid(configContent.itemRankList, m_BaseEquipmentInfo.Star - 1))
                {
                    m_MoneyCost = configContent.itemRankList[m_BaseEquipmentInfo.Star - 1].costGold;
                }
            }
            // Set tab bar texts
            for (int i = 0; i < m_SubTypeText.Count; ++i)
            {
                if (CommonUtility.CheckListItemValid(m_SubTypeText, i))
                {
                    // Armor bases get the armor keys; every other item type, weapons included,
                    // gets the weapon keys.
                    if (m_BaseEquipmentInfo.ItemType == (int)ItemType.ITEM_TYPE_ARMOR)
                    {
                        m_SubTypeText[i].text = SSLocalization.Instance.GetString(m_ArmorSubType[i]);
                    }
                    else
                    {
                        m_SubTypeText[i].text = SSLocalization.Instance.GetString(m_WeaponSubType[i]);
                    }
                }
            }
            // Starts on the "all" tab so the first list built holds every candidate of the base
            // item's type.
            UpdateDisplayType(0);
            // Set functionbar
            SetFunctionBar();
            UpdatePage();
        }
        /// <summary>
        /// Full refresh after opening or after an upgrade: redraws the base item detail, cost and
        /// chances, rebuilds the candidate list from the bag and scrolls back to the first row. The
        /// confirm button is enabled only while at least one slot is filled.
        /// </summary>
        private void UpdatePage()
        {
            m_EquipmentDetail.InitEquipInfo(m_BaseEquipmentInfo, false);
            SetCost();
            m_EquipmentInfoList = GetList();
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.UpdateData(m_EquipmentInfoList);
            }
            if (m_FunctionBarController != null)
            {
                m_FunctionBarController.SetInteractableByIndex(1, !(m_SelectEquipmentCount == 0));
            }
            SetProbability();
        }

        /// <summary>
        /// Builds the candidate list from the bag's EquipmentList: same ItemType as the base, never
        /// the base itself, then narrowed by the m_DisplayType tab. The list is sorted by one of
        /// the two comparers according to m_SortCount parity, and the "found" label shows its
        /// count. With no base equipment the list stays empty but is still sorted and counted.
        /// </summary>
        public List<EquipmentInfo> GetList()
        {
            List<EquipmentInfo> tmpList = new List<EquipmentInfo>();
            if (m_BaseEquipmentInfo != null)
            {
                switch (m_DisplayType)
                {
                    //All
                    case 0:
                        foreach (EquipmentInfo info in BagSystem.Instance.BagInfoObject.EquipmentList)
                        {
                            // The comparison uses object identity, so only this exact base
                            // instance is skipped.
                            if (info.ItemType == m_BaseEquipmentInfo.ItemType && info != m_BaseEquipmentInfo)
                            {
                                tmpList.Add(info);
                            }
                        }
                        break;
                    //First two
                    case 1:
                        foreach (EquipmentInfo info in BagSystem.Instance.BagInfoObject.EquipmentList)
                        {
                            if (info.ItemType == m_BaseEquipmentInfo.ItemType && info != m_BaseEquipmentInfo)
                            {
                                if (info.ItemSubType == (int)ItemSubType.ITEM_SUBTYPE_LARGE ||
                                    info.ItemSubType == (int)ItemSubType.ITEM_SUBTYPE_MID_LARGE)
                                {
                                    tmpList.Add(info);
                                }
                            }
                        }
                        break;
                    //rear two
                    case 2:
                        foreach (EquipmentInfo info in BagSystem.Instance.BagInfoObject.EquipmentList)
                        {
                            if (info.ItemType == m_BaseEquipmentInfo.ItemType && info != m_BaseEquipmentInfo)
                            {
                                if (info.ItemSubType == (int)ItemSubType.ITEM_SUBTYPE_MID_SMALL ||
                                    info.ItemSubType == (int)ItemSubType.ITEM_SUBTYPE_SMALL)
                                {
                                    tmpList.Add(info);
                                }
                            }
                        }
                        break;
                }
            }
            // Even counts (including the initial 0) use the Mts comparer and odd counts use stM.
            if (m_SortCount % 2 == 0)
            {
                tmpList.Sort(m_EquipmentInfoRank_Mts);
            }
            else
            {
                tmpList.Sort(m_EquipmentInfoRank_stM);
            }
            if (m_EquipmentFoundText != null)
            {
                m_EquipmentFoundText.text = string.Format("{0}:{1}",
                                                           SSLocalization.Instance.GetString("id_equipment_found"),
                                                           tmpList.Count);
            }
            return tmpList;
        }
        /// <summary>
        /// Flips the sort order, rebuilds the list, scrolls to the top and turns the sort icon: 180
        /// degrees on X for even counts, 0 for odd, both with 90 on Z.
        /// </summary>
        public void OnSortButtonClick()
        {
            ++m_SortCount;
            m_EquipmentInfoList = GetList();
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.UpdateData(m_EquipmentInfoList);
            }
            if (SortRankImage != null)
            {
                if (m_SortCount % 2 == 0)
                {
                    SortRankImage.localEulerAngles = new Vector3(180, 0, 90);
                }
                else
                {
                    SortRankImage.localEulerAngles = new Vector3(0, 0, 90);
                }
            }
        }
        // update window,for vertical window
        private void SetItem(int i, GameObject myObj)
        {
            EquipmentItem obj_equip = myObj.GetComponent<EquipmentItem>();
            EquipmentInfo obj_equip_info = m_EquipmentInfoList[i];
            if (obj_equip == null || obj_equip_info == null)
            {
                return;
            }
            obj_equip.InitEquipItem(obj_equip_info);
            // A ButtonLongPress component is added on first use so every row supports both click
            // and long press.
            ButtonLongPress m_ButtonLongPress = obj_equip.GetComponent<ButtonLongPress>();
            if (m_ButtonLongPress == null)
            {
                m_ButtonLongPress = obj_equip.gameObject.AddComponent<ButtonLongPress>();
            }
            if (m_ButtonLongPress != null)
            {
                // The same GameObject can be handed in again for another index, so old listeners
                // are dropped first; otherwise one tap would act on earlier infos as well.
                m_ButtonLongPress.onLongPress.RemoveAllListeners();
                m_ButtonLongPress.onClick.RemoveAllListeners();
                // A long press opens the detail panel. The flag passed to ShowRewardItemDetail is
                // false when the item already sits in a slot and true otherwise. The panel's lock
                // button is routed to OnLockButtonClick, and the item is marked as no longer new.
                m_ButtonLongPress.onLongPress.AddListener(delegate ()
                {
                    if (m_RewardItemDetail != null)
                    {
                        bool isShow = true;
                        for (int j = 0; j < m_SelectEquipment.Count; j++)
                        {
                            if (CommonUtility.CheckListItemValid(m_SelectEquipment, j) &&
                            m_SelectEquipment[j].EquipmentInfo == obj_equip_info)
                            {
                                isShow = false;
                                break;
                            }
                        }
                        m_RewardItemDetail.ShowRewardItemDetail(obj_equip_info, isShow);
                        m_RewardItemDetail.SetEquipmentDetailLockButtonHandler(delegate
                        {
                            OnLockButtonClick(obj_equip, obj_equip_info);
                        });

                        //set item old
                        SetItemOld(obj_equip_info, obj_equip);
                    }
                });
                // A tap toggles selection of the item and clears its new mark.
                m_ButtonLongPress.onClick.AddListener(delegate
                {
                    SelectEquipment(obj_equip, obj_equip_info);
                    SetItemOld(obj_equip_info, obj_equip);

                });
            }
            // The ring shows the 1-based slot number, for example 2 when the item is in
            // m_SelectEquipment[1]; 0 with a hidden ring means not selected.
            bool m_IsSelected = false;
            int m_SelectIndex = 0;
            for (int i2 = 0; i2 < m_SelectEquipment.Count; i2++)
            {
                if (CommonUtility.CheckListItemValid(m_SelectEquipment, i2))
                {
                    if (m_SelectEquipment[i2].EquipmentInfo == obj_equip_info)
                    {
                        m_IsSelected = true;
                        m_SelectIndex = i2 + 1;
                    }
                }
            }
            obj_equip.SetUpgradeRingActive(m_IsSelected, m_SelectIndex);
        }
        /// <summary>
        /// Toggles one candidate in or out of the slots. A locked item only shows a message. An
        /// item already in a slot is removed from it. An item equipped by a team first needs the
        /// unequip dialog. Otherwise it goes into the first empty slot.
        /// </summary>
        private void SelectEquipment(EquipmentItem item, EquipmentInfo info)
        {
            if (info != null && item != null)
            {
                if (info.IsLock)
                {
                    ShowTextOut(SSLocalization.Instance.GetString("id_sell_lock_equipment"));
                    return;
                }
                // Deselect path: the matching slot is emptied, the counter drops, the cost and
                // chances are recalculated and the method returns before any add logic runs.
                for (int i = 0;i < m_SelectEquipment.Count;++i)
                {
                    if (CommonUtility.CheckListItemValid(m_SelectEquipment, i) &&
                        m_SelectEquipment[i].EquipmentInfo == info)
                    {
                        m_SelectEquipment[i].SetNonEquipment();
                        --m_SelectEquipmentCount;
                        item.SetUpgradeRingActive(false, i + 1);
                        SetCost();
                        SetProbability();
                        if (m_FunctionBarController != null)
                        {
                            m_FunctionBarController.SetInteractableByIndex(1, !(m_SelectEquipmentCount == 0));
                        }
                        return;
                    }
                }
                // IsUse1 to IsUse3 mark the item as equipped; the Yes button of the dialog runs
                // OnSelectUseItemYes, which unequips it on the server before selecting it.
                if (info.IsUse1 || info.IsUse2 || info.IsUse3)
                {
                    UIUtility.ShowYesNoPage(
                        "id_equipment_in_used_title",
                        string.Empty,
                        "UnEquipContent",
                        MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION,
                        delegate
                        {
                            OnSelectUseItemYes(item, info);
                        }, null,
                        delegate (MessageBoxComponent messageBoxComponent)
                        {
                            // Sets up the dialog body with the item, a larger frame and
                            // unequip/cancel button texts.
                            messageBoxComponent.GetContentGameObject().GetComponent<UnEquipContentView>().InitContentView(info);
                            messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
                            messageBoxComponent.SetYesButtonText("id_unequip");
                            messageBoxComponent.SetNoButtonText("id_cancel");
                        });
                }
                //aovid setting same item twice
                else
                {
                    // Only the first empty slot is filled; if every slot is full the item is not
                    // added, but the labels are still refreshed.
                    for (int i = 0; i < m_SelectEquipment.Count; ++i)
                    {
                        if (CommonUtility.CheckListItemValid(m_SelectEquipment, i) &&
                            m_SelectEquipment[i].EquipmentInfo == null)
                        {
                            m_SelectEquipment[i].InitEquipItem(info);
                            item.SetUpgradeRingActive(true, i + 1);
                            ++m_SelectEquipmentCount;
                            break;
                        }
                    }
                    SetProbability();
                    SetCost();
                    if (m_FunctionBarController != null)
                    {
                        m_FunctionBarController.SetInteractableByIndex(1, !(m_SelectEquipmentCount == 0));
                    }
                }
            }
        }
        /// <summary>
        /// Shows the total gold cost; for example a costGold of 100 with 3 filled slots formats 300
        /// into the localized cost string.
        /// </summary>
        private void SetCost()
        {
            if (m_CostText != null)
            {
                m_CostText.text = string.Format(SSLocalization.Instance.GetString("id_equipment_upgrade_cost"),
                                                                               m_MoneyCost * m_SelectEquipmentCount);
            }
        }
        /// <summary>
        /// Sends RequestUnequipment for the item. On success it removes the item from every slot of
        /// every team member that holds the same GUID, clears its IsUse flags and in-use icon, and
        /// places it into the first empty slot the same way SelectEquipment does.
        /// </summary>
        private void OnSelectUseItemYes(EquipmentItem item, EquipmentInfo info)
        {
            ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestUnequipment(info.GUID));

            // Click confirm button
            if (serverConnection != null)
            {
                // Setting canConnectionFailedRetryHandler
                //	Retry when communication fail
                int retry_counter = 0;
                // Connection failures are retried only when the error ID is zero or negative.
                serverConnection.CanConnectionFailedRetryHandler = delegate (int errorID) { return errorID <= 0; };
                //	Can time out retry (max retry 3)
                serverConnection.CanTimeOutRetryHandler = delegate { retry_counter++; return retry_counter < 3; };

                // Clears the heading of the retry message box.
                serverConnection.UpdateRetryConnectionMessageHandler = delegate (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
                {
                    messageboxOption.heading = string.Empty;
                };
                // Communication success
                serverConnection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup2)
                {
                    AudioManager.Instance.PlaySoundByID(1029);
                    foreach (TeamInfo teamItem in TeamSystem.Instance.TeamList)
                    {
                        foreach (TeamInfo.MemberInfo teamMemberItem in teamItem.MemberList)
                        {
                            // Checks the three equipment positions 0 to 2 of each member, the same
                            // count as the IsUse1 to IsUse3 flags.
                            for (int i = 0; i < 3; ++i)
                            {
                                if (teamMemberItem.GetEquipment(i) != null)
                                {
                                    if (teamMemberItem.GetEquipment(i).GUID == info.GUID)
                                    {
                                        teamMemberItem.Equip(null, i);
                                    }
                                }
                            }
                        }
                    }
                    if (info != null)
                    {
                        info.IsUse1 =
                        info.IsUse2 =
                        info.IsUse3 = false;
                        item.SetIsUseActive(false);
                        //aovid setting same item twice
                        for (int i = 0; i < m_SelectEquipment.Count; ++i)
                        {
                            if (m_SelectEquipment[i].EquipmentInfo == null)
                            {
                                m_SelectEquipment[i].InitEquipItem(info);
                                item.SetUpgradeRingActive(true, i + 1);
                                ++m_SelectEquipmentCount;
                                break;
                            }
                        }
                        SetProbability();
                        SetCost();
                        if (m_FunctionBarController != null)
                        {
                            m_FunctionBarController.SetInteractableByIndex(1, !(m_SelectEquipmentCount == 0));
                        }
                    }
                };
            }

        }
        /// <summary>
        /// Empties the slot at the given index, for use by the slot views themselves. The scroll
        /// window is refreshed so SetItem redraws the rings and the removed item's row loses its
        /// mark. An index that is already empty changes nothing but the button state and cost
        /// label.
        /// </summary>
        public void RemoveEquipment(int index)
        {
            if (m_SelectEquipment[index].EquipmentInfo != null)
            {
                m_SelectEquipment[index].SetNonEquipment();
                SetProbability();
                --m_SelectEquipmentCount;
                m_ScrollWindow.UpdateData(m_EquipmentInfoList);
            }
            if (m_FunctionBarController != null)
            {
                m_FunctionBarController.SetInteractableByIndex(1, !(m_SelectEquipmentCount == 0));
            }
            SetCost();
        }
        /// <summary>
        /// Sums upgrade chances per stat over filled slots. Each consumed item adds 25 minus a
        /// penalty into one bucket. The penalty is the bag's failure rate for the star gap
        /// (consumed star minus base star) times 100 times 0.25; a rate of 0.2 gives 5, so that
        /// item adds 20. The large subtypes feed damage for weapons and defense otherwise, and the
        /// small subtypes feed spower for weapons and HP otherwise. Labels whose total is exactly 0
        /// are hidden.
        /// </summary>
        private void SetProbability()
        {
            float hpPercent = 0;
            float defPercent = 0;
            float dmgPercent = 0;
            float spPercent = 0;
            for (int i = 0; i < m_SelectEquipment.Count; i++)
            {
                if (CommonUtility.CheckListItemValid(m_SelectEquipment, i))
                {
                    if (m_SelectEquipment[i].EquipmentInfo == null)
                    {
                        continue;
                    }
                    // Positive when the consumed item has more stars than the base, negative when
                    // it has fewer.
                    int starDifferential = m_SelectEquipment[i].EquipmentInfo.Star - m_BaseEquipmentInfo.Star;
                    float downRate = BagSystem.Instance.BagInfoObject.GetEquipmentUpgradeFailureRateByRankGap(starDifferential) * 100 * 0.25f;

                    switch (m_SelectEquipment[i].EquipmentInfo.ItemSubType)
                    {
                        case (int)ItemSubType.ITEM_SUBTYPE_LARGE:
                            if (m_SelectEquipment[i].EquipmentInfo.ItemType == (int)ItemType.ITEM_TYPE_WEAPON)
                            {
                                dmgPercent += 25 - downRate;
                            }
                            else
                            {
                                defPercent += 25 - downRate;
                            }
                            break;
                        case (int)ItemSubType.ITEM_SUBTYPE_MID_LARGE:
                            if (m_SelectEquipment[i].EquipmentInfo.ItemType == (int)ItemType.ITEM_TYPE_WEAPON)
                            {
                                dmgPercent += 25 - downRate;
                            }
                            else
                            {
                                defPercent += 25 - downRate;
                            }
                            break;
                        case (int)ItemSubType.ITEM_SUBTYPE_MID_SMALL:
                            if (m_SelectEquipment[i].EquipmentInfo.ItemType == (int)ItemType.ITEM_TYPE_WEAPON)
                            {
                                spPercent += 25 - downRate;
                            }
                            else
                            {
                                hpPercent += 25 - downRate;
                            }
                            break;
                        case (int)ItemSubType.ITEM_SUBTYPE_SMALL:
                            if (m_SelectEquipment[i].EquipmentInfo.ItemType == (int)ItemType.ITEM_TYPE_WEAPON)
                            {
                                spPercent += 25 - downRate;
                            }
                            else
                            {
                                hpPercent += 25 - downRate;
                            }
                            break;
                    }
                }
            }
            if (m_AddHpProbability != null)
            {
                m_AddHpProbability.text = string.Format("{0}%", hpPercent);

                m_AddHpProbability.gameObject.SetActive(hpPercent != 0);
            }
            if (m_AddDefProbability != null)
            {
                m_AddDefProbability.text = string.Format("{0}%", defPercent);
                m_AddDefProbability.gameObject.SetActive(defPercent != 0);
            }
            if (m_AddDmgProbability != null)
            {
                m_AddDmgProbability.text = string.Format("{0}%", dmgPercent);
                m_AddDmgProbability.gameObject.SetActive(dmgPercent != 0);
            }
            if (m_AddSpProbability != null)
            {
                m_AddSpProbability.text = string.Format("{0}%", spPercent);
                m_AddSpProbability.gameObject.SetActive(spPercent != 0);
            }
        }
        /// <summary>
        /// Instantiates the two-button bar under this page; index 0 runs OnBackButtonClick and
        /// index 1 runs OnConfirmButtonClick, with sound 1021 on confirm. Other methods enable
        /// index 1 only while a slot is filled.
        /// </summary>
        private void SetFunctionBar()
        {
            m_FunctionBarController = Instantiate(FunctionBarTemplate);
            if (m_FunctionBarController != null)
            {
                m_FunctionBarController.transform.SetParent(this.transform, false);
                m_FunctionBarController.transform.localScale = Vector3.one;
                m_FunctionBarController.SetTwoButtonLayout();
                m_FunctionBarController.SetButtonByIndex(0,
                                                         "id_functionbar_back",
                                                         SpriteManager.FunctionBarBackSprite,
                                                         SpriteManager.FunctionBarBackGraySprite,
                                                         delegate ()
                                                         {
                                                             OnBackButtonClick();
                                                         });
                m_FunctionBarController.SetButtonByIndex(1,
                                                         "id_confirm",
                                                         SpriteManager.FunctionBarConfirmSprite,
                                                         SpriteManager.FunctionBarConfirmGraySprite,
                                                         delegate ()
                                                         {
                                                             OnConfirmButtonClick();
                                                         });
                m_FunctionBarController.SetButtonSoundByIndex(1, 1021);
            }
        }

        // For set the RequestLockItem packet
        // This function can let ui to record user's lock button modification action.
        public void OnLockButtonClick(EquipmentItem item, EquipmentInfo info)
        {
            if (info != null)
            {
                // For ui display.
                info.IsLock = !info.IsLock;
            }
            if (item != null)
            {
                item.SetIsLockActive(info.IsLock);
            }
            if (m_LockEquipmentList.Contains(info))
            {
                m_LockEquipmentList.Remove(info);
            }
            else
            {
                m_LockEquipmentList.Add(info);
            }
        }

        /// <summary>
        /// Leaves the page. With pending lock changes it first sends them all in one
        /// RequestLockItem and pops only after success, clearing the list. The failure handler does
        /// nothing, so after a failed request the page stays open with the list intact.
        /// </summary>
        private void OnBackButtonClick()
        {
            // If it has item's lock status is changed.
            if (m_LockEquipmentList.Count > 0)
            {
                m_StatusList.Clear();
                // Each pending item is turned into a GUID plus its current lock state.
                for (int i = 0; i < m_LockEquipmentList.Count; ++i)
                {
                    EquipmentInfo info = m_LockEquipmentList[i];
                    ItemLockStatus status = new ItemLockStatus();
                    status.GUID = info.GUID;
                    status.Lock = info.IsLock;
                    m_StatusList.Add(status);
                }

                ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestLockItem(m_StatusList));

                if (serverConnection != null)
                {
                    // Setting canConnectionFailedRetryHandler
                    //	Retry when communication fail
                    int retry_counter = 0;
                    serverConnection.CanConnectionFailedRetryHandler = delegate (int errorID) { return errorID <= 0; };
                    //	Can time out retry (max retry 3)
                    serverConnection.CanTimeOutRetryHandler = delegate { retry_counter++; return retry_counter < 3; };

                    serverConnection.ConnectionFailedHandler = delegate (int erroID, string erroMessage)
                    {
                    };

                    serverConnection.UpdateRetryConnectionMessageHandler = delegate (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
                    {
                        messageboxOption.heading = string.Empty;
                    };
                    // Communication success
                    serverConnection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup2)
                    {
                        //clear list
                        m_LockEquipmentList.Clear();
                        StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
                    };
                }
            }
            else
            {
                StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
            }
        }
        /// <summary>
        /// Plays the exit animation, waits the given seconds so it can run, then calls the
        /// parameterless PopLastPage.
        /// </summary>
        private IEnumerator PopLastPage(float waitSecond)
        {
            gameObject.GetComponent<Animator>().Play("StaDiffReadyInfoAniDown");
            yield return new WaitForSeconds(waitSecond);
            PopLastPage();
        }
        /// <summary>
        /// Upgrade entry point. If gold is below cost per item times the number of filled slots,
        /// only a warning is shown. Otherwise pending lock changes are sent first and the upgrade
        /// follows their success through DelayUpgradeItems; with no pending changes the upgrade is
        /// requested at once.
        /// </summary>
        private void OnConfirmButtonClick()
        {
            // no money
            if ((long)BagSystem.Instance.Gold < (m_MoneyCost * m_SelectEquipmentCount))
            {
                // Warning
                ShowTextOut(SSLocalization.Instance.GetString("id_text_out_nomoney"));
            }
            else if (m_LockEquipmentList.Count > 0)
            {
                m_StatusList.Clear();
                for (int i = 0; i < m_LockEquipmentList.Count; ++i)
                {
                    EquipmentInfo info = m_LockEquipmentList[i];
                    ItemLockStatus status = new ItemLockStatus();
                    status.GUID = info.GUID;
                    status.Lock = info.IsLock;
                    m_StatusList.Add(status);
                }

                ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestLockItem(m_StatusList));

                if (serverConnection != null)
                {
                    // Setting canConnectionFailedRetryHandler
                    //	Retry when communication fail
                    int retry_counter = 0;
                    serverConnection.CanConnectionFailedRetryHandler = delegate (int errorID) { return errorID <= 0; };
                    //	Can time out retry (max retry 3)
                    serverConnection.CanTimeOutRetryHandler = delegate { retry_counter++; return retry_counter < 3; };

                    serverConnection.ConnectionFailedHandler = delegate (int erroID, string erroMessage)
                    {
                    };

                    serverConnection.UpdateRetryConnectionMessageHandler = delegate (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
                    {
                        messageboxOption.heading = string.Empty;
                    };
                    // Communication success
                    serverConnection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup2)
                    {
                        //clear list
                        m_LockEquipmentList.Clear();
                        StartCoroutine(DelayUpgradeItems());
                    };
                }
            }
            else
            {
                ConfirmUpgrade();
            }
        }
        /// <summary>
        /// Turns off UI input for 0.1 seconds between the lock reply and the upgrade request, then
        /// turns it back on and calls ConfirmUpgrade.
        /// </summary>
        private IEnumerator DelayUpgradeItems()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;
            yield return new WaitForSeconds(0.1f);
            UIPageManager.Instance.UIEventSystem.enabled = true;
            ConfirmUpgrade();
        }
        /// <summary>
        /// Sends the base GUID and the GUIDs of all filled slots as RequestUpgradeEquipment. On a
        /// reply holding ReplyUpgradeEquipment it shows the result view, then empties every slot,
        /// resets the counter and calls UpdatePage so the list, cost and chances are rebuilt.
        /// </summary>
        private void ConfirmUpgrade()
        {
            List<ulong> m_ConsumeItemID = new List<ulong>();
            for (int i = 0; i < m_SelectEquipment.Count; i++)
            {
                if (CommonUtility.CheckListItemValid(m_SelectEquipment, i))
                {
                    if (m_SelectEquipment[i].EquipmentInfo != null)
                    {
                        m_ConsumeItemID.Add(m_SelectEquipment[i].EquipmentInfo.GUID);
                    }
                }
            }
            ServerConnection serverConnection = ServerConnection.CreateServerConnectionUI(new RequestUpgradeEquipment(m_BaseEquipmentInfo.GUID, m_ConsumeItemID));

            if (serverConnection != null)
            {
                // Setting canConnectionFailedRetryHandler
                //	Retry when communication fail
                int retry_counter = 0;
                serverConnection.CanConnectionFailedRetryHandler = delegate (int errorID) { return errorID <= 0; };
                //	Can time out retry (max retry 3)
                serverConnection.CanTimeOutRetryHandler = delegate { retry_counter++; return retry_counter < 3; };

                serverConnection.ConnectionFailedHandler = delegate (int erroID, string erroMessage)
                {
                };

                serverConnection.UpdateRetryConnectionMessageHandler = delegate (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption)
                {
                    messageboxOption.heading = string.Empty;
                };

                // Communication success
                serverConnection.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup2)
                {
                    // Only a reply group holding ReplyUpgradeEquipment updates the page; any other
                    // success reply leaves the selection as it is.
                    if (packetGroup2.Contains<ReplyUpgradeEquipment>() == true)
                    {
                        ReplyUpgradeEquipment reply = packetGroup2.ReplyPacket<ReplyUpgradeEquipment>();

                        if (m_EquipmentUpgradeContentPage == null)
                        {
                            m_EquipmentUpgradeContentPage = Instantiate
                            (
                                Resources.Load<EquipmentUpgradeContentView>(Path.Combine(PathConfig.UI_PAGES_PATH, "EquipUpgradeContent"))
                            );
                        }

                        if (m_EquipmentUpgradeContentPage != null)
                        {
                            m_EquipmentUpgradeContentPage.transform.SetParent(this.transform, false);
                            m_EquipmentUpgradeContentPage.gameObject.SetActive(true);

                            // Init gets the slots while they are still filled; the slots are
                            // emptied only after this call.
                            m_EquipmentUpgradeContentPage.Init(reply.Data, m_SelectEquipment);

                            // When the result view is clicked and the reply says the equipment
                            // reached max level, an OK page is shown and this page is popped after
                            // it.
                            m_EquipmentUpgradeContentPage.OnClickHandler += delegate ()
                            {
                                // popPage in max condition
                                if (reply.Data.Equipment.EquipmentData.IsMax)
                                {
                                    UIUtility.ShowOKPage("id_equipment_maxlevel_title", "id_equipment_maxlevel_content", PopLastPage);
                                }
                            };
                        }

                        for (int i2 = 0; i2 < m_SelectEquipment.Count; ++i2)
                        {
                            m_SelectEquipment[i2].SetNonEquipment();
                        }
                        m_SelectEquipmentCount = 0;
                        UpdatePage();
                    }
                };
            }
        }

        /// <summary>
        /// Clears the new flag once for an item that is still new: in the bag system, on the info
        /// object and on its row view. Items already old are left as they are.
        /// </summary>
        public void SetItemOld(EquipmentInfo equipmentInfo, EquipmentItem equipmentItem)
        {
            if (equipmentInfo != null && equipmentItem != null && equipmentInfo.IsNew)
            {
                BagSystem.Instance.SetItemIsOld(equipmentInfo.GUID);
                equipmentInfo.IsNew = false;
                equipmentItem.SetIsNewActve(false);
            }
        }
        /// <summary>
        /// Shows a short message through one popup instance made from TextOut the first time it is
        /// needed and reused for later messages.
        /// </summary>
        private void ShowTextOut(string text)
        {
            if (m_TextPopEffectComponent == null)
            {
                m_TextPopEffectComponent = Instantiate(TextOut);
                if (m_TextPopEffectComponent != null)
                {
                    m_TextPopEffectComponent.transform.SetParent(this.transform, false);
                }
            }
            if (m_TextPopEffectComponent != null)
            {
                m_TextPopEffectComponent.SetText(text);
            }
        }
        
        // For tab bar
        public void ShowItemByType(int type)
        {
            UpdateDisplayType(type);
            m_EquipmentInfoList = GetList();
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.UpdateData(m_EquipmentInfoList);
            }
        }
        /// <summary>
        /// Stores the tab index, then updates the label and highlight only for non-negative values.
        /// Tab 0 shows the "all" text; tabs 1 and 2 read index type minus 1 of the weapon or armor
        /// key array, so armor tab 2 shows the HP key. The highlight object is reparented to
        /// m_DisplayLightPoint[type] when that point exists.
        /// </summary>
        private void UpdateDisplayType(int type)
        {
            // m_DisplayType only equals 0, 1, or 2
            m_DisplayType = type;
            if (type >= 0)
            {
                if (m_SequenceShowText != null)
                {
                    if (type == 0)
                    {
                        m_SequenceShowText.text = SSLocalization.Instance.GetString("id_equipment_button_all");
                    }
                    else
                    {
                        if (m_BaseEquipmentInfo.ItemType == (int)ItemType.ITEM_TYPE_WEAPON)
                        {
                            if(m_WeaponSubType.Length > (type - 1) && m_WeaponSubType[type - 1] != null)
                            {
                                m_SequenceShowText.text = SSLocalization.Instance.GetString(m_WeaponSubType[type - 1]);
                            }
                        }
                        else
                        {
                            if(m_ArmorSubType.Length > (type - 1) && m_ArmorSubType[type - 1] != null)
                            {
                                m_SequenceShowText.text = SSLocalization.Instance.GetString(m_ArmorSubType[type - 1]);
                            }
                        }
                    }
                }
                if (m_DisplayButtonLight != null &&
                    m_DisplayLightPoint.Length > type &&
                    m_DisplayLightPoint[type] != null)
                {
                    m_DisplayButtonLight.transform.SetParent(m_DisplayLightPoint[type], false);
                }
            }
        }
        /// <summary>
        /// Shows or hides the tab selector together with its background; it does nothing unless
        /// both objects are assigned.
        /// </summary>
        public void SetDisPlaySequenceActive(bool active)
        {
            if (m_DisplaySequence != null && m_SequenceBackGround != null)
            {
                m_DisplaySequence.SetActive(active);
                m_SequenceBackGround.SetActive(active);
            }
        }

    }
}
