/*
 * Drives the equipment bag screen. It copies equipment entries from BagSystem into a filtered,
 * sorted list and feeds that list to a recycling vertical scroll window through the SetItem
 * callback. The tapped entry is shown in a detail view. OnEnable, ShowItemByType and SortContent
 * each rebuild the list through GetList and refresh the window. Lock toggles are collected locally
 * in m_InfoLockList and sent to the server in one batch, either when the main menu pages away or
 * before a sale. Sell mode, entered through OnClickSellButton, reuses the same list: picks go into
 * m_InfoSellList, and the sell request runs only after any pending lock batch has succeeded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using ServerResponsePacket;
namespace GalriVo.Inverse
{
    public class EquipmentPage : UIPage
    {
        /// <summary>
        /// Filter applied by GetList. Its values double as indexes into m_DisplayText and
        /// DisplayLightPoint, so the order All, Weapon, Armor must match those arrays. Count is the
        /// number of real values.
        /// </summary>
        private enum DisplayType
        {
            All = 0,
            Weapon,
            Armor,

            Count
        }
        /// <summary>
        /// Sort key chosen in SortContent. Its values index m_SortingText and SortLightPoint, and
        /// Start fills m_SortingText in this same order: time, rank, hp, atk, sp, def. Count is the
        /// number of real values.
        /// </summary>
        private enum SortingType
        {
            Time = 0,
            Rank,
            Hp,
            Atk,
            Sp,
            Def,

            Count
        }
        [SerializeField]
        private MainMenuRootPage m_MainMenuRootPage;

        [SerializeField]
        private GameObject AllButton;
        [SerializeField]
        private GameObject WeaponButton;
        [SerializeField]
        private GameObject ArmorButton;
        [SerializeField]
        private GameObject ButtonLight;

        /// <summary>
        /// One arrow per sort key; SortContent rotates the one for the clicked key to show which of
        /// its two orders is active.
        /// </summary>
        [SerializeField]
        private Transform SortTimeImage;
        [SerializeField]
        private Transform SortRankImage;
        [SerializeField]
        private Transform SortHpImage;
        [SerializeField]
        private Transform SortAtkImage;
        [SerializeField]
        private Transform SortDefImage;
        [SerializeField]
        private Transform SortSpImage;
        [SerializeField]
        private GameObject SortButtonLight;

        /// <summary>
        /// Sequence_Filter and Sequence_Sort are the two drop-down panels and SequenceBG is their
        /// shared backdrop. The toggle methods keep SequenceBG shown while either panel is open.
        /// </summary>
        [SerializeField]
        private GameObject Sequence_Sort;
        [SerializeField]
        private GameObject Sequence_Filter;
        [SerializeField]
        private GameObject SequenceBG;
        [SerializeField]
        private Text SequenceShowText;
        [SerializeField]
        private Text SequenceSortText;
        [SerializeField]
        private Transform SequenceSortImage;

        [SerializeField]
        private GameObject SellButton;
        [SerializeField]
        private GameObject SelectAllButton;
        [SerializeField]
        private FunctionBar FunctionBarTemplate;
        [SerializeField]
        private GameObject SliderMenu;
        [SerializeField]
        private DragMainMenuController DragController;
        [SerializeField]
        private ScrollRect MainScroll;
        [SerializeField]
        private Text BagEquipCount;
        /// <summary>
        /// Recycling list view. It calls SetItem with an index into m_EquipmentInfoList whenever a
        /// row object needs fresh data.
        /// </summary>
        [SerializeField]
        private VerticalInfiniteScrollWindow m_ScrollWindow;
        [SerializeField]
        private EquipmentDetailView EquipmentDetail;
        /// <summary>
        /// Anchor points indexed by DisplayType and SortingType values. The highlight objects are
        /// reparented onto the entry for the current choice.
        /// </summary>
        [SerializeField]
        private Transform[] DisplayLightPoint;
        [SerializeField]
        private Transform[] SortLightPoint;
        [SerializeField]
        private TextPopEffectComponent TextOut;

        /// <summary>
        /// Lazily created copy of TextOut. OnBackButtonClick destroys it, and ShowTextOut recreates
        /// it for the next message.
        /// </summary>
        private TextPopEffectComponent m_TextPopEffectComponent;

        private DisplayType m_DisplayType = DisplayType.All;
        private FunctionBar m_FunctionBarController;
        /// <summary>
        /// The entry shown in the detail view and the row object showing it. Rows are recycled, so
        /// m_CurrentEquipItem may later display a different entry; code that updates its icons
        /// compares its EquipmentInfo first.
        /// </summary>
        private EquipmentInfo m_CurrentEquipmentInfo;
        private EquipmentItem m_CurrentEquipItem;
        /// <summary>
        /// True while sell mode is on. SetItem reads it to show sell slots, and SetEquipItemInfo
        /// reads it to treat a tap as a sale pick.
        /// </summary>
        private bool m_IsSellState = false;
        /// <summary>
        /// Entries picked for sale. Every Add is preceded by a Contains check, which keeps the list
        /// free of duplicates.
        /// </summary>
        private List<EquipmentInfo> m_InfoSellList = new List<EquipmentInfo>();
        private SortingType m_SortingType = SortingType.Rank;
        /// <summary>
        /// Two comparers per sort key. GetList uses the _Mts one when m_SortCount is even and the
        /// _stM one when it is odd.
        /// </summary>
        private EquipmentInfoRank_Mts m_EquipmentInfoRank_Mts = new EquipmentInfoRank_Mts();
        private EquipmentInfoRank_stM m_EquipmentInfoRank_stM = new EquipmentInfoRank_stM();
        private EquipmentInfoHP_Mts m_EquipmentInfoHP_Mts = new EquipmentInfoHP_Mts();
        private EquipmentIntoHP_stM m_EquipmentInfoHP_stM = new EquipmentIntoHP_stM();
        private EquipmentInfoAtk_Mts m_EquipmentInfoAtk_Mts = new EquipmentInfoAtk_Mts();
        private EquipmentInfoAtk_stM m_EquipmentInfoAtk_stM = new EquipmentInfoAtk_stM();
        private EquipmentInfoSp_Mts m_EquipmentInfoSp_Mts = new EquipmentInfoSp_Mts();
        private EquipmentInfoSp_stM m_EquipmentInfoSp_stM = new EquipmentInfoSp_stM();
        private EquipmentInfoDef_Mts m_EquipmentInfoDef_Mts = new EquipmentInfoDef_Mts();
        private EquipmentInfoDef_stM m_EquipmentInfoDef_stM = new EquipmentInfoDef_stM();
        private EquipmentInfoTime_Mts m_EquipmentInfoTime_Mts = new EquipmentInfoTime_Mts();
        private EquipmentInfoTime_stM m_EquipmentInfoTime_stM = new EquipmentInfoTime_stM();

        /// <summary>
        /// The filtered, sorted view of the bag that the scroll window indexes into. GetList clears
        /// and refills it.
        /// </summary>
        private List<EquipmentInfo> m_EquipmentInfoList = new List<EquipmentInfo>();
        /// <summary>
        /// Entries whose lock flag was toggled since the last successful lock request. Toggling the
        /// same entry twice removes it, so only net changes are sent. m_StatusList is the scratch
        /// list built from it for each request.
        /// </summary>
        private List<EquipmentInfo> m_InfoLockList = new List<EquipmentInfo>();
        private List<ItemLockStatus> m_StatusList = new List<ItemLockStatus>();

        private FixedItemPosition m_MainMenuFixedItemPosition;
        /// <summary>
        /// Localized labels indexed by DisplayType and SortingType. They are filled in Start, so
        /// they are still null during the first OnEnable.
        /// </summary>
        private string[] m_DisplayText = new string[3];
        private string[] m_SortingText = new string[6] ;
        /// <summary>
        /// Number of repeated clicks on the current sort key; its parity picks both the comparer
        /// and the arrow direction. OnEnable resets it to 0.
        /// </summary>
        private int m_SortCount = -1;

        /// <summary>
        /// Set once BagSystem reports ready; it stays false until WaitForBagReady finishes its
        /// wait.
        /// </summary>
        public bool IsReady { get; private set; }

        /// <summary>
        /// Routes the detail view's lock button to OnClickLockButton.
        /// </summary>
        private void Awake()
        {
            if (EquipmentDetail != null)
			{ 
	            EquipmentDetail.SetLockButtonHandler(OnClickLockButton);
        	}
        }
        /// <summary>
        /// Resets the page to its default view each time it becomes active: Rank with even parity,
        /// All items, both drop-downs closed, and the list scrolled to the top. Unity calls
        /// OnEnable before Start on the first activation, which is why UpdateDisplayType and
        /// UpdateSortingType skip null labels.
        /// </summary>
        private void OnEnable()
        {
            m_SortCount = 0;
            // Arrow set for even parity, matching the Rank comparer that UpdateSortingType and
            // GetList select below.
            if(SortRankImage != null)
            {
                SortRankImage.localEulerAngles = new Vector3(180, 0, 90);
            }
            if(SequenceSortImage != null)
            {
                SequenceSortImage.localEulerAngles = new Vector3(180, 0, 90);
            }
            UpdateSortingType(SortingType.Rank);
            UpdateDisplayType(DisplayType.All);
            CloseSequence();
            GetList();
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.UpdateData(m_EquipmentInfoList);
            }
            // Auto-selects the first entry only if the window already has a row object. Right
            // after GoToItem(0), entry 0 is paired with the first child of ContentRect.
            if (m_EquipmentInfoList.Count>0 && m_ScrollWindow != null && m_ScrollWindow.ContentRect.childCount > 0)
            {
                SetEquipItemInfo(m_EquipmentInfoList[0], m_ScrollWindow.ContentRect.GetChild(0).GetComponent<EquipmentItem>());
            }
            SetBagCount();            
        }
        /// <summary>
        /// Fills the label arrays, hooks SetItem as the window's row callback, and starts waiting
        /// for the bag.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            m_DisplayText[0] = SSLocalization.Instance.GetString("id_equipment_button_all");
            m_DisplayText[1] = SSLocalization.Instance.GetString("id_equipment_button_weapon");
            m_DisplayText[2] = SSLocalization.Instance.GetString("id_equipment_button_armor");

            m_SortingText[0] = SSLocalization.Instance.GetString("id_equipment_button_time");
            m_SortingText[1] = SSLocalization.Instance.GetString("id_equipment_button_rank");
            m_SortingText[2] = SSLocalization.Instance.GetString("id_equipment_button_hp");
            m_SortingText[3] = SSLocalization.Instance.GetString("id_equipment_button_atk");
            m_SortingText[4] = SSLocalization.Instance.GetString("id_equipment_button_sp");
            m_SortingText[5] = SSLocalization.Instance.GetString("id_equipment_button_def");

            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.OnItemUpdate = (SetItem);
            }

            StartCoroutine(WaitForBagReady());
        }

        /// <summary>
        /// Polls once per frame until BagSystem is ready. Only then does it subscribe to the main
        /// menu's page-index event and build the All list, so both happen after the bag is ready.
        /// </summary>
        private IEnumerator WaitForBagReady()
        {
            while (!BagSystem.Instance.IsReady)
            {
                yield return null;
            }
            IsReady = true;

            if (MainScroll != null)
            {
                m_MainMenuFixedItemPosition = MainScroll.GetComponent<FixedItemPosition>();
                if (m_MainMenuFixedItemPosition != null)
                {
                    m_MainMenuFixedItemPosition.OnUpdateItemIndexEvent += OnChangedPageIndex;
                }
            }

            ShowItemByType(0);
        }

        /// <summary>
        /// Runs when the main menu snaps to a page. Leaving this page (any index other than 0)
        /// flushes pending lock changes to the server and also leaves sell mode. For timeouts, the
        /// first two return true (retry) and the third returns false. Connection errors are retried
        /// only when errorID is 0 or below. On failure, or when no connection is created, the menu
        /// is pulled back to page 0, and the pending list is kept.
        /// </summary>
        private void OnChangedPageIndex(int index)
        {
            if (m_InfoLockList.Count > 0 && index != 0)
            {
                m_StatusList.Clear();
                for (int i = 0; i < m_InfoLockList.Count; i++)
                {
                    EquipmentInfo info = m_InfoLockList[i];
                    ItemLockStatus status = new ItemLockStatus();
                    status.GUID = info.GUID;
                    status.Lock = info.IsLock;
                    m_StatusList.Add(status);
                }
                ServerConnection conn = ServerConnection.CreateServerConnectionUI(new RequestLockItem(m_StatusList), true);
                if (conn != null)
                {
					int retry_counter = 0;
                    conn.CanConnectionFailedRetryHandler = (int errorID) =>
                    {
                        if (errorID > 0)
                        {
                            return false;
                        }
                        return true;
                    };
                    conn.CanTimeOutRetryHandler = () =>
                    {
                        retry_counter++;
                        return retry_counter < 3;
                    };
                    conn.ConnectionFailedHandler = (int erroID, string erroMessage) =>
                    {

                        SetAsCurrentPage();
                    };
                    conn.UpdateRetryConnectionMessageHandler = (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption) =>
                    {
                        messageboxOption.heading = string.Empty;
                        
                    };
                    conn.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup2)
                    {
                        // Only a confirmed reply clears the pending list; after a failure it is
                        // kept for the next attempt.
                        m_InfoLockList.Clear();
                    };
                }
                else
                {
                    SetAsCurrentPage();
                }
            }

            // Sell mode is left when paging away, even while the lock request is still in flight.
            if (index != 0 && m_IsSellState == true)
            {
                OnBackButtonClick();
            }
        }

        /// <summary>
        /// Returns the main menu to page 0 unless it is already there.
        /// </summary>
        private void SetAsCurrentPage()
        {
            if (m_MainMenuRootPage != null)
            {
                if (m_MainMenuRootPage.GetCurrentPageItemIndex() != 0)
                {
                    m_MainMenuRootPage.SetCurrentPageIndex(0);
                }
            }
        }

        /// <summary>
        /// Rebuilds m_EquipmentInfoList from the bag's EquipmentList, then sorts it by
        /// m_SortingType. It takes every entry for All, only ItemType 1 for Weapon, and only
        /// ItemType 2 for Armor. The list holds references to the bag's entries, so flag changes
        /// made through it (IsLock, IsNew, IsUse) act on those same objects.
        /// </summary>
        private void GetList()
        {
            m_EquipmentInfoList.Clear();
            switch (m_DisplayType)
            {
                case DisplayType.All:
                    {
                        foreach (EquipmentInfo myitem in BagSystem.Instance.BagInfoObject.EquipmentList)
                        { 
                            m_EquipmentInfoList.Add(myitem); 
                        }
                    }
                    break;
                case DisplayType.Weapon:
                    {
                        foreach (EquipmentInfo myitem in BagSystem.Instance.BagInfoObject.EquipmentList)
                        {
                            if (myitem.ItemType == 1)
                            {
                                m_EquipmentInfoList.Add(myitem);
                            }
                        }
                    }
                    break;
                case DisplayType.Armor:
                    {
                        foreach (EquipmentInfo myitem in BagSystem.Instance.BagInfoObject.EquipmentList)
                        {
                            if (myitem.ItemType == 2)
                            {
                                m_EquipmentInfoList.Add(myitem);
                            }
                        }
                    }
                    break;
            }

            // Even m_SortCount picks the _Mts comparer and odd picks the _stM one. List.Sort is
            // not stable, so entries with equal keys may change order between rebuilds.
            switch (m_SortingType)
            {
                case SortingType.Time:
                    {
                        if (m_SortCount % 2 == 0)
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoTime_Mts);
                        }
                        else
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoTime_stM);
                        }
                    }                    
                    break;
                case SortingType.Rank:
                    {
                        if (m_SortCount % 2 ==0)
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoRank_Mts);
                        }
                        else
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoRank_stM);
                        }
                    }
                    break;
                case SortingType.Hp:
                    {
                        if (m_SortCount % 2 == 0)
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoHP_Mts);
                        }
                        else
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoHP_stM);
                        }

                    }
                    break;
                case SortingType.Atk:
                    {
                        if (m_SortCount % 2 == 0)
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoAtk_Mts);
                        }
                        else
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoAtk_stM);
                        }
                    }                    
                    break;
                case SortingType.Def:
                    {
                        if (m_SortCount % 2 == 0)
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoDef_Mts);
                        }
                        else
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoDef_stM);
                        }
                    }      
                    break;
                case SortingType.Sp:
                    {
                        if (m_SortCount % 2 == 0)
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoSp_Mts);
                        }
                        else
                        {
                            m_EquipmentInfoList.Sort(m_EquipmentInfoSp_stM);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Row callback from the scroll window: i indexes m_EquipmentInfoList and myObj is a
        /// recycled row. Because rows are reused, every visual state is set explicitly each time.
        /// The click listener is cleared before a new one is added, so a row never keeps handlers
        /// for entries it showed earlier.
        /// </summary>
        private void SetItem(int i, GameObject myObj)
        {
            EquipmentItem obj_equip = myObj.GetComponent<EquipmentItem>();
            EquipmentInfo obj_equip_info = m_EquipmentInfoList[i];

            if (obj_equip == null || obj_equip_info == null)
            {
                return;
            }

            obj_equip.InitEquipItem(obj_equip_info);
            if (obj_equip.ClickButton != null)
            {
                UIButtonHelper equipButton = obj_equip.ClickButton.GetComponent<UIButtonHelper>();
                if (equipButton != null)
                {
                    equipButton.RemoveAllListeners();
                    // A tap selects the entry, shows the floating info button (outside sell mode),
                    // then clears the new mark, in that order. ShowEquipInfoButton positions
                    // itself at m_CurrentEquipItem, which SetEquipItemInfo has just set.
                    equipButton.AddListener(() =>
                    {
                        SetEquipItemInfo(obj_equip_info, obj_equip);
                        ShowEquipmentInfoButton(obj_equip);
                        SetItemOld(obj_equip_info, obj_equip);
                    });
                }

            }
            // Keeps the highlight on the selected entry when its row is recycled, and re-points
            // m_CurrentEquipItem to the row now showing it.
            if (m_CurrentEquipmentInfo == obj_equip_info)
            {
                obj_equip.SetSelectRingActive(true);
                m_CurrentEquipItem = obj_equip;
            }
            else
            {
                obj_equip.SetSelectRingActive(false);
            }
            if (m_IsSellState == true)
            {
                obj_equip.SetSellSlotActive(true);
                obj_equip.SetIsChooseActive(m_InfoSellList.Contains(obj_equip_info)  ? true : false);
            }
            else
            {
                obj_equip.SetIsChooseActive(false);
                obj_equip.SetSellSlotActive(false);
            }
            // Time and Rank keep the star display. The stat keys replace it with the sorted stat's
            // value; for example, sorting by Atk makes each row show GetAttack().
            switch (m_SortingType)
            {
                case SortingType.Time:
                    {
                        obj_equip.SetStarRankActive(true);
                        obj_equip.SetItemTextActive(false);
                    }
                    break;
                case SortingType.Rank:
                    {
                        obj_equip.SetStarRankActive(true);
                        obj_equip.SetItemTextActive(false);
                    }
                    break;
                case SortingType.Hp:
                    {
                        obj_equip.SetStarRankActive(false);
                        obj_equip.SetItemTextActive(true);
                        obj_equip.SetItemText(obj_equip_info.GetMaxHp().ToString());

                    }break;
                case SortingType.Atk:
                    {
                        obj_equip.SetStarRankActive(false);
                        obj_equip.SetItemTextActive(true);
                        obj_equip.SetItemText(obj_equip_info.GetAttack().ToString());
                    }break;
                case SortingType.Sp:
                    {
                        obj_equip.SetStarRankActive(false);
                        obj_equip.SetItemTextActive(true);
                        obj_equip.SetItemText(obj_equip_info.GetSkillPower().ToString());
                    }break;
                case SortingType.Def:
                    {
                        obj_equip.SetStarRankActive(false);
                        obj_equip.SetItemTextActive(true);
                        obj_equip.SetItemText(obj_equip_info.GetDefense().ToString());
                    }break;
            }
        }
        /// <summary>
        /// Clears the new mark in BagSystem (by GUID), on the local entry and on the row. Entries
        /// that are not new are left untouched.
        /// </summary>
        public void SetItemOld(EquipmentInfo equipmentInfo, EquipmentItem equipmentItem)
        {
            if (equipmentInfo != null && equipmentItem != null && equipmentInfo.IsNew == true)
            {
                BagSystem.Instance.SetItemIsOld(equipmentInfo.GUID);
                equipmentInfo.IsNew = false;
                equipmentItem.SetIsNewActve(false);
            }
        }
        /// <summary>
        /// Moves the selection highlight and detail view to the given entry. In sell mode the tap
        /// also toggles the entry in m_InfoSellList. Locked entries only show a message. An in-use
        /// entry that is not yet picked opens the unequip prompt and returns; OnEquipSellUseItemYes
        /// adds it after the server confirms. Function bar button 1 (sell confirm) is enabled only
        /// while at least one entry is picked.
        /// </summary>
        public void SetEquipItemInfo(EquipmentInfo equipmentInfo, EquipmentItem equipmentItem)
        {
            if (equipmentInfo == null || equipmentItem == null)
            { 
                return; 
            }
            if (m_CurrentEquipItem != null)
            {
                m_CurrentEquipItem.SetSelectRingActive(false);
            }
            if (EquipmentDetail != null)
            {
                EquipmentDetail.InitEquipInfo(equipmentInfo, true);
            }
            equipmentItem.SetSelectRingActive(true);
            m_CurrentEquipmentInfo = equipmentInfo;
            m_CurrentEquipItem = equipmentItem;

            if (m_IsSellState == true)
            {
                if (!equipmentInfo.IsLock)
                {

                    if(equipmentInfo.IsUse1 || equipmentInfo.IsUse2 || equipmentInfo.IsUse3)
                    {
                        if(!m_InfoSellList.Contains(equipmentInfo))
                        {
                            UIUtility.ShowYesNoPage("id_equipment_in_used_title", string.Empty, "UnEquipContent",
                                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnEquipSellUseItemYes, null, OnSellMessageBoxCreatedCallback);
                        return;
                    }
                    }

                    // An in-use entry reaches this point only when it is already picked, so
                    // tapping it again just removes it.
                    if (m_InfoSellList.Contains(equipmentInfo))
                    {
                        m_InfoSellList.Remove(equipmentInfo);
                    }
                    else
                    {
						m_InfoSellList.Add(equipmentInfo);
                    }
                    if (m_FunctionBarController != null)
                    {
                        m_FunctionBarController.SetInteractableByIndex(1, (m_InfoSellList.Count == 0) ? false : true);
                    }
                    equipmentItem.SetIsChooseActive(m_InfoSellList.Contains(equipmentInfo));
                }
                else
                {
                    ShowTextOut(SSLocalization.Instance.GetString("id_sell_lock_equipment"));
                }
            }
        }
        /// <summary>
        /// Outside sell mode, shows the floating info button at the tapped row. A row below
        /// m_EquipmentButtonPointBottom or above m_EquipmentButtonPointTop is first moved to that
        /// edge by MoveToPosition, which then shows the button. Otherwise the button appears at
        /// once.
        /// </summary>
        private void ShowEquipmentInfoButton(EquipmentItem equipmentItem)
        {
            if (!m_IsSellState)
            {
                if (equipmentItem.transform.position.y < m_EquipmentButtonPointBottom.position.y)
                {
                    StartCoroutine(MoveToPosition(equipmentItem.transform, m_EquipmentButtonPointBottom.position.y));
                }
                else if (equipmentItem.transform.position.y > m_EquipmentButtonPointTop.position.y)
                {
                    StartCoroutine(MoveToPosition(equipmentItem.transform, m_EquipmentButtonPointTop.position.y));
                }
                else
                {
                    ShowEquipInfoButton();
                }
            }
        }
        [SerializeField]
        EquipmentItemController EquipmentInfoButtonTemplate;
        [SerializeField]
        GameObject EquipmentInfoButtonTarget;
        [SerializeField]
        Transform m_EquipmentButtonPointTop;
        [SerializeField]
        Transform m_EquipmentButtonPointBottom;

        private GameObject EquipmentInfoButton;
        private EquipmentItemController m_EquipmentControllerItem;
        /// <summary>
        /// Shifts EquipmentInfoButtonTarget by 0.3 world units per frame toward the target height,
        /// checking the tapped row's y each step. The last step uses the exact remainder and ends
        /// the loop. Example: with a gap of 0.8 between the row and the target, two 0.3 steps leave
        /// 0.2, which is below 0.3, so a final 0.2 step closes it. The info button is shown
        /// afterwards.
        /// </summary>
        private IEnumerator MoveToPosition(Transform equipmentItem, float y)
        {
            if (equipmentItem.position.y < y)
            {
                while (equipmentItem.position.y < y)
                {
                    float move = 0.3f;
                    if (y - equipmentItem.position.y < 0.3)
                    {
                        move = y - equipmentItem.position.y;
                        EquipmentInfoButtonTarget.transform.position += Vector3.up * move;
                        break;
                    }
                    EquipmentInfoButtonTarget.transform.position += Vector3.up * move;
                    yield return null;
                }
            }
            else
            {
                while (equipmentItem.position.y > y)
                {
                    float move = -0.3f;
                    if(y-equipmentItem.position.y>-0.3)
                    {
                        move = y - equipmentItem.position.y;
                        EquipmentInfoButtonTarget.transform.position += Vector3.up * move;
                        break;
                    }
                    EquipmentInfoButtonTarget.transform.position += Vector3.up * move;
                    yield return null;
                }
            }
            ShowEquipInfoButton();            
        }
        /// <summary>
        /// Enables the UI event system, which DelaySellItems also toggles. The info button is
        /// created from EquipmentInfoButtonTemplate on first use, or reused and reactivated later.
        /// It is then placed over m_CurrentEquipItem and set up in Forge mode.
        /// </summary>
        private void ShowEquipInfoButton()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;
            if (EquipmentInfoButton == null)
            {
                m_EquipmentControllerItem = (EquipmentItemController)Instantiate(EquipmentInfoButtonTemplate);
                EquipmentInfoButton = m_EquipmentControllerItem.gameObject;
                EquipmentInfoButton.transform.SetParent(transform, false);
                EquipmentInfoButton.transform.position = m_CurrentEquipItem.transform.position;
                m_EquipmentControllerItem.InitEquipItem(m_CurrentEquipItem, EquipmentItemController.ControllerType.Forge);
            }
            else
            {
                m_EquipmentControllerItem.InitEquipItem(m_CurrentEquipItem, EquipmentItemController.ControllerType.Forge);
                EquipmentInfoButton.SetActive(true);
                EquipmentInfoButton.transform.position = m_CurrentEquipItem.transform.position;
            }
            // The handler is removed before it is added, so the controller holds it only once.
            m_EquipmentControllerItem.ForgeButtonHandler -= OnClickUpgradeButton;
            m_EquipmentControllerItem.ForgeButtonHandler += OnClickUpgradeButton;
        }
        /// <summary>
        /// Lazily instantiates the pop-up text under this page and sets its text. After
        /// OnBackButtonClick destroys it, Unity's null check on the destroyed object makes the next
        /// call create a fresh one.
        /// </summary>
        private void ShowTextOut(string text)
        {
            if (m_TextPopEffectComponent == null)
            {
                m_TextPopEffectComponent = (TextPopEffectComponent)Instantiate(TextOut);
                if(m_TextPopEffectComponent != null)
                {
                    m_TextPopEffectComponent.transform.SetParent(transform, false);
                }
            }

            if (m_TextPopEffectComponent != null)
            {
                m_TextPopEffectComponent.SetText(text);
            }
        }
        /// <summary>
        /// The first call enters sell mode. It swaps Sell for Select All, shows the function bar
        /// (created on first use) with confirm disabled, hides SliderMenu, locks main-menu paging,
        /// and redraws rows with sell slots. A call while already in sell mode picks every listed
        /// entry that is not locked, not in use and not yet picked, then updates the confirm button
        /// and redraws.
        /// </summary>
        public void OnClickSellButton()
        {
            if (m_IsSellState == false)
            {
                m_IsSellState = true;

                if (SellButton != null)
                {
                    SellButton.SetActive(false);
                }
                if (SelectAllButton != null)
                {
                    SelectAllButton.SetActive(true);
                }
                if (m_FunctionBarController == null)
                {
                    SetFunctionBar();
                }
                else
                {
                    m_FunctionBarController.gameObject.SetActive(true);
                }
                if (m_FunctionBarController != null)
                {
                    m_FunctionBarController.SetInteractableByIndex(1, false);
                }
                if (SliderMenu != null)
                {
                    SliderMenu.SetActive(false);
                }

                // Main-menu paging stays off in sell mode; OnBackButtonClick and a successful sale
                // turn it back on.
                OpenMainScroll(false);
                if (m_ScrollWindow != null)
                {
                    m_ScrollWindow.UpdateData(m_EquipmentInfoList);
                }
            }
            else
            {
                for (int i = 0; i < m_EquipmentInfoList.Count; ++i)
                {
                    if (
                        m_EquipmentInfoList[i] != null
                        && (!m_EquipmentInfoList[i].IsLock)
                        && (!m_EquipmentInfoList[i].IsUse1 && !m_EquipmentInfoList[i].IsUse2 && !m_EquipmentInfoList[i].IsUse3)
                        && (!m_InfoSellList.Contains(m_EquipmentInfoList[i])))
                    {
                        m_InfoSellList.Add(m_EquipmentInfoList[i]);
                    }
                }
                if (m_FunctionBarController != null)
                {
                    m_FunctionBarController.SetInteractableByIndex(1, m_InfoSellList.Count == 0? false:true);
                }
                if (m_ScrollWindow != null)
                {
                    m_ScrollWindow.UpdateData(m_EquipmentInfoList);
                }
            }
        }
        /// <summary>
        /// Handler for the detail view's lock button. It clears the entry's new mark, flips IsLock
        /// locally and records the entry in m_InfoLockList; nothing is sent to the server here. The
        /// row icon is updated only if m_CurrentEquipItem still shows this entry, since recycled
        /// rows may have moved on.
        /// </summary>
        private void OnClickLockButton()
        {
            if (m_CurrentEquipmentInfo != null && m_CurrentEquipItem != null)
            {
                if(m_CurrentEquipmentInfo.IsNew == true)
                {
                    BagSystem.Instance.SetItemIsOld(m_CurrentEquipmentInfo.GUID);
                    m_CurrentEquipmentInfo.IsNew = false;
                    m_CurrentEquipItem.SetIsNewActve(false);
                }

                m_CurrentEquipmentInfo.IsLock = !m_CurrentEquipmentInfo.IsLock;
                if (m_CurrentEquipItem.EquipmentInfo == m_CurrentEquipmentInfo)
                {
                    m_CurrentEquipItem.SetIsLockActive(m_CurrentEquipmentInfo.IsLock);
                }
                // Toggles membership, so a second flip of the same entry cancels the pending
                // change. Example: locking then unlocking entry A leaves A out of the list, so no
                // request is sent for it.
                if (m_InfoLockList.Contains(m_CurrentEquipmentInfo))
                {
                    m_InfoLockList.Remove(m_CurrentEquipmentInfo);
                }
                else
                {
                    m_InfoLockList.Add(m_CurrentEquipmentInfo);
                }

                // In sell mode the entry is dropped from the picks on any lock flip, and the
                // confirm button follows the remaining count.
                if (m_IsSellState == true)
                {
                    
                    if (m_InfoSellList.Contains(m_CurrentEquipmentInfo))
                    {
                        m_InfoSellList.Remove(m_CurrentEquipmentInfo);
                    }

                    if (m_FunctionBarController != null)
                    {
                        m_FunctionBarController.SetInteractableByIndex(1, (m_InfoSellList.Count == 0) ? false : true);
                    }
                    if (m_CurrentEquipItem.EquipmentInfo == m_CurrentEquipmentInfo)
                    {
                        m_CurrentEquipItem.SetIsChooseActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the two-button bar: index 0 leaves sell mode and index 1 opens the sell
        /// confirmation. Other methods enable or disable button 1 by that index.
        /// </summary>
        private void SetFunctionBar()
        {
            m_FunctionBarController = (FunctionBar)Instantiate(FunctionBarTemplate);
            if (m_FunctionBarController != null)
            {
                m_FunctionBarController.transform.SetParent(transform, false);
                m_FunctionBarController.transform.localScale = Vector3.one;
                m_FunctionBarController.SetTwoButtonLayout();
                m_FunctionBarController.SetButtonByIndex(0, "id_functionbar_back", SpriteManager.FunctionBarBackSprite, SpriteManager.FunctionBarBackGraySprite, OnBackButtonClick);
                m_FunctionBarController.SetButtonByIndex(1, "id_functionbar_sellitems", SpriteManager.FunctionBarConfirmSprite, SpriteManager.FunctionBarConfirmGraySprite, OnConfirmButtonClick);
                m_FunctionBarController.SetButtonSoundByIndex(1, 1021);
            }
        }
        /// <summary>
        /// Leaves sell mode without selling. It destroys the pop-up text, restores the Sell button
        /// and SliderMenu, drops all picks, and re-enables paging. m_IsSellState is cleared before
        /// UpdateData so SetItem redraws rows without sell slots or pick marks.
        /// </summary>
        private void OnBackButtonClick()
        {
            if(m_TextPopEffectComponent != null)
            {
                Destroy(m_TextPopEffectComponent.gameObject);
            }

            if (SellButton != null)
            {
                SellButton.SetActive(true);
            }
            if (SelectAllButton != null)
            {
                SelectAllButton.SetActive(false);
            }
            m_InfoSellList.Clear();
            if (m_FunctionBarController != null)
            {
                m_FunctionBarController.gameObject.SetActive(false);
            }
            if (SliderMenu != null)
            {
                SliderMenu.SetActive(true);
            }
            if (DragController != null)
            {
                DragController.enabled = true;
            }

            m_IsSellState = false;
            OpenMainScroll(true);

            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.UpdateData(m_EquipmentInfoList);
            }
        }
        /// <summary>
        /// Opens the sell confirmation only when something is picked; choosing Yes runs OnSellYes.
        /// </summary>
        private void OnConfirmButtonClick()
        {
            if (m_InfoSellList.Count == 0)
            {
                return;
            }
            UIUtility.ShowYesNoPage("id_sell_items_title", string.Empty, "EquipSellContent",
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnSellYes, null, OnEquipSellMessageBoxCreatedCallback);
        }
        /// <summary>
        /// Pending lock changes are sent first, and the sale starts only from their success handler
        /// through DelaySellItems. With no pending changes the sale starts at once. The retry rules
        /// match those in OnChangedPageIndex.
        /// </summary>
        private void OnSellYes()
        {
            if (m_InfoLockList.Count != 0)
            {
                m_StatusList.Clear();
                for (int i = 0; i < m_InfoLockList.Count; i++)
                {
                    EquipmentInfo info = m_InfoLockList[i];
                    ItemLockStatus status = new ItemLockStatus();
                    status.GUID = info.GUID;
                    status.Lock = info.IsLock;
                    m_StatusList.Add(status);
                }

                ServerConnection conn = ServerConnection.CreateServerConnectionUI(new RequestLockItem(m_StatusList), true);
                if (conn != null)
                {
                    int retry_counter = 0;
                    conn.CanConnectionFailedRetryHandler = (int errorID) =>
                    {
                        if (errorID > 0)
                        {
                            return false;
                        }
                        return true;
                    };
                    conn.CanTimeOutRetryHandler = () =>
                    {
                        retry_counter++;
                        return retry_counter < 3;
                    };
                    conn.UpdateRetryConnectionMessageHandler = (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption) =>
                    {
                        messageboxOption.heading = string.Empty;

                    };
                    conn.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup)
                    {
                        StartCoroutine(DelaySellItems());
                    };
                }
            }
            else
            {
                SellItems();
            }
        }
        /// <summary>
        /// Blocks UI input for 0.1 seconds by disabling the event system. It then clears the
        /// pending lock list, now confirmed by the server, and sends the sale.
        /// </summary>
        private IEnumerator DelaySellItems()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;
            yield return new WaitForSeconds(0.1f);
            UIPageManager.Instance.UIEventSystem.enabled = true;
            m_InfoLockList.Clear();
            SellItems();
        }
        /// <summary>
        /// Sends the GUIDs of all picked entries in one RequestSellItems. On success it rebuilds
        /// the list through RemoveSellItem, which reads m_InfoSellList, so the picks are cleared
        /// only after that call. The page then leaves sell mode and restores its normal controls.
        /// </summary>
        private void SellItems()
        {
            List<ulong> sales_item = new List<ulong>();
            foreach (EquipmentInfo item in m_InfoSellList)
            {
                sales_item.Add(item.GUID);
            }
            ServerConnection conn2 = ServerConnection.CreateServerConnectionUI(new RequestSellItems(sales_item), true);
            if (conn2 != null)
            {
                int retry_counter2 = 0;
                conn2.CanConnectionFailedRetryHandler = (int errorID) =>
                {
                    if (errorID > 0)
                    {
                        return false;
                    }
                    return true;
                };
                conn2.CanTimeOutRetryHandler = () =>
                {
                    retry_counter2++;
                    return retry_counter2 < 3;
                };
                conn2.UpdateRetryConnectionMessageHandler = (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption) =>
                {
                    messageboxOption.heading = string.Empty;

                };
                conn2.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup2)
                {
                    AudioManager.Instance.PlaySoundByID(1044);
                    RemoveSellItem(m_InfoSellList);
                    m_InfoSellList.Clear();
                    if (m_FunctionBarController != null)
                    {
                        m_FunctionBarController.gameObject.SetActive(false);
                    }
                    if (SliderMenu != null)
                    {
                        SliderMenu.SetActive(true);
                    }
                    m_IsSellState = false;
                    OpenMainScroll(true);
                    if (SellButton != null)
                    {
                        SellButton.SetActive(true);
                    }
                    if (SelectAllButton != null)
                    {
                        SelectAllButton.SetActive(false);
                    }

                    AnalyticsManager.SendActionEvent(AnalyticsManager.ActionSellEventName);
                };
            }
        }
        
        /// <summary>
        /// Yes handler of the unequip prompt opened by SetEquipItemInfo. After the server confirms,
        /// the entry is removed from every team member's three equipment slots wherever a slot
        /// holds its GUID. Its in-use flags are then cleared, and it is added to the sale picks,
        /// completing the pick the prompt deferred.
        /// </summary>
        private void OnEquipSellUseItemYes()
        {
            ServerConnection conn = ServerConnection.CreateServerConnectionUI(new RequestUnequipment(m_CurrentEquipmentInfo.GUID), true);
            if (conn != null)
            {
                int retry_counter = 0;
                conn.CanConnectionFailedRetryHandler = (int errorID) =>
                {
                    if (errorID > 0)
                    {
                        return false;
                    }
                    return true;
                };
                conn.CanTimeOutRetryHandler = () =>
                {
                    retry_counter++;
                    return retry_counter < 3;
                };

                conn.UpdateRetryConnectionMessageHandler = (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption) =>
                {
                    messageboxOption.heading = string.Empty;

                };
                conn.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup packetGroup2)
                {
                    AudioManager.Instance.PlaySoundByID(1029);
                    foreach (TeamInfo team in TeamSystem.Instance.TeamList)
                    {
                       foreach (TeamInfo.MemberInfo member in team.MemberList)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                if (member.GetEquipment(i) != null)
                                { 
                                    if(member.GetEquipment(i).GUID == m_CurrentEquipmentInfo.GUID)
                                    {
                                        member.Equip(null, i);
                                    }
                                }
                            }
                        }
                    }

                    if(m_CurrentEquipmentInfo != null)
                    {
                        m_CurrentEquipmentInfo.IsUse1 = false;
                        m_CurrentEquipmentInfo.IsUse2 = false;
                        m_CurrentEquipmentInfo.IsUse3 = false;
                        m_InfoSellList.Add(m_CurrentEquipmentInfo);
                    }

                    if(m_CurrentEquipItem != null)
                    {
                        m_CurrentEquipItem.SetIsUseActive(false);
                        m_CurrentEquipItem.SetIsChooseActive(true);
                    }

                    if (m_FunctionBarController != null)
                    {
                        m_FunctionBarController.SetInteractableByIndex(1, (m_InfoSellList.Count == 0) ? false : true);
                    }
                };
            }
        }
        /// <summary>
        /// Fills the unequip prompt with the selected entry and sets its frame size and button
        /// labels.
        /// </summary>
        private void OnSellMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            messageBoxComponent.GetContentGameObject().GetComponent<UnEquipContentView>().InitContentView(m_CurrentEquipmentInfo);
            messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
            messageBoxComponent.SetYesButtonText("id_unequip");
            messageBoxComponent.SetNoButtonText("id_cancel");
        }
        /// <summary>
        /// Fills the sell confirmation with the picked entries. The content object and its view are
        /// null-checked before use.
        /// </summary>
        private void OnEquipSellMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            if (messageBoxComponent != null)
            {
                GameObject contentObj = messageBoxComponent.GetContentGameObject();
                if (contentObj != null)
                {
                    EquipmentSellContentView view = contentObj.GetComponent<EquipmentSellContentView>();
                    if (view != null)
                    {
                         view.Init(m_InfoSellList);
                    }
                }
                messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
                messageBoxComponent.SetYesButtonText("id_sell");
                messageBoxComponent.SetNoButtonText("id_cancel");
            }
        }
        
        /// <summary>
        /// Turns main-menu paging on or off as a group: the scroll rect, the drag controller and
        /// fast swipe. Fast swipe changes only once WaitForBagReady has found FixedItemPosition.
        /// </summary>
        private void OpenMainScroll(bool isOpen)
        {
            if (MainScroll != null)
            {
                MainScroll.enabled = isOpen;
            }
            if (DragController != null)
            {
                DragController.enabled = isOpen;
            }

            if (m_MainMenuFixedItemPosition != null)
            {
                m_MainMenuFixedItemPosition.FastSwipe = isOpen;
            }
        }

        /// <summary>
        /// Public filter entry point. type is cast straight to DisplayType, so 0 is All, 1 Weapon
        /// and 2 Armor. It rebuilds the list, scrolls to the top and keeps the current sort.
        /// </summary>
        public void ShowItemByType(int type)
        {
            UpdateDisplayType((DisplayType)type);
            GetList();
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.UpdateData(m_EquipmentInfoList);
            }
            SetBagCount();
        }
        /// <summary>
        /// Stores the filter, and if the value is not negative and fits the arrays, shows its label
        /// and moves the highlight onto DisplayLightPoint[type]. An out-of-range value still
        /// becomes the filter; GetList then matches no case and leaves the list empty.
        /// </summary>
        private void UpdateDisplayType(DisplayType type)
        {
            m_DisplayType = type;
            int displayType = (int)m_DisplayType;
            if (displayType >= (int)DisplayType.All)
            {

                if (SequenceShowText != null && m_DisplayText.Length > displayType && m_DisplayText[displayType]!= null)
                {
                    SequenceShowText.text = m_DisplayText[displayType];
                }
                if (ButtonLight != null && DisplayLightPoint.Length > displayType && DisplayLightPoint[displayType] != null)
                {
                    ButtonLight.transform.SetParent(DisplayLightPoint[displayType],false);
                }
            }
        }
        /// <summary>
        /// Same pattern for the sort key: store it, then update the label and move SortButtonLight
        /// when the index fits the arrays.
        /// </summary>
        private void UpdateSortingType(SortingType type)
        {
            m_SortingType = type;
            int sortingType = (int)m_SortingType;
            if (sortingType >= (int)SortingType.Time)
            {
                if (SequenceSortText != null && m_SortingText.Length > sortingType && m_SortingText[sortingType] != null)
                {
                    SequenceSortText.text = m_SortingText[sortingType];
                }
                if (SortButtonLight != null && SortLightPoint.Length > sortingType && SortLightPoint[sortingType] != null)
                {
                    SortButtonLight.transform.SetParent(SortLightPoint[sortingType],false);
                }
            }
        }
        /// <summary>
        /// Called after a sale. It clears the detail view if the selected entry was sold, leaves
        /// sell mode, and rebuilds the list from the bag. It then re-initializes the scroll window
        /// with SetItem and refreshes the count.
        /// </summary>
        public void RemoveSellItem(List<EquipmentInfo> SellList)
        {
            foreach (EquipmentInfo i in SellList)
            {
                if (i == m_CurrentEquipmentInfo)
                {
                    SetNonEquip();
                }
            }
            m_IsSellState = false;
            GetList();
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.Init(m_EquipmentInfoList, SetItem);
            }
            SetBagCount();
        }
        /// <summary>
        /// Drops the selection and blanks the detail view.
        /// </summary>
        private void SetNonEquip()
        {
            m_CurrentEquipItem = null;
            m_CurrentEquipmentInfo = null;
            if (EquipmentDetail != null)
            {
                EquipmentDetail.SetNonEquip();
            }
        }
        /// <summary>
        /// With the All filter, shows count over bag capacity; for example 37 entries in a bag of
        /// 50 gives "37/50", drawn in red when BagSystem reports the bag full. Filtered views show
        /// the localized found label and the filtered count instead, always in white.
        /// </summary>
        private void SetBagCount()
        {
            if (m_DisplayType == DisplayType.All)
            {
                BagEquipCount.text = string.Format("{0}/{1}", m_EquipmentInfoList.Count, BagSystem.Instance.BagInfoObject.EquipmentBagCapacity);
                if (BagSystem.Instance.IsBagFull())
                {
                    BagEquipCount.color = Color.red;
                }
                else
                {
                    BagEquipCount.color = Color.white;
                }
            }
            else
            {
                BagEquipCount.text = string.Format("{0}:{1}", SSLocalization.Instance.GetString("id_equipment_found"), m_EquipmentInfoList.Count);
                BagEquipCount.color = Color.white;
            }

        }

        /// <summary>
        /// Forge button handler for the info button. It is blocked in sell mode and for entries at
        /// max level. Otherwise it pushes the upgrade page with an ArrayList holding the selected
        /// entry and the pending lock list object itself.
        /// </summary>
        public void OnClickUpgradeButton()
        {
            System.Collections.ArrayList data;
            if (m_IsSellState) 
            { ShowTextOut(SSLocalization.Instance.GetString("id_cantsellitem")); }
            else if (m_CurrentEquipmentInfo != null)
            {
                if (m_CurrentEquipmentInfo.IsMax)
                {
                    ShowTextOut(SSLocalization.Instance.GetString("id_equipment_upgrade_maxlevel"));
                }
                else
                {
                    data = new System.Collections.ArrayList();
                    data.Add(m_CurrentEquipmentInfo);
                    data.Add(m_InfoLockList);
                    PageSystem.PushPage("EquipUpLevelPage", "EquipmentUpgrade", false, data);
                }
            }
        }

        /// <summary>
        /// Hides both drop-downs and their backdrop; does nothing unless all three are assigned.
        /// </summary>
        public void CloseSequence()
        {
            if (SequenceBG != null && Sequence_Filter != null && Sequence_Sort != null)
            {
                SequenceBG.SetActive(false);
                Sequence_Filter.SetActive(false);
                Sequence_Sort.SetActive(false);
            }          
        }
        /// <summary>
        /// Toggles the filter drop-down. When it opens, the backdrop is shown; when it closes, the
        /// backdrop stays only if the sort drop-down is open. Example: with both open, a click
        /// gives the backdrop the sort panel's state (shown) and closes the filter.
        /// </summary>
        public void OnClickSequenceButton()
        {
            if(SequenceBG != null && Sequence_Filter != null && Sequence_Sort != null)
            {
                if (Sequence_Filter.activeSelf.Equals(false))
                {
                    SequenceBG.SetActive(true);
                }
                else
                {
                    SequenceBG.SetActive(Sequence_Sort.activeSelf);
                }
                Sequence_Filter.SetActive(!Sequence_Filter.activeSelf);
            }            
        }

        /// <summary>
        /// Mirror of OnClickSequenceButton for the sort drop-down, keeping the backdrop while the
        /// filter panel is open.
        /// </summary>
        public void ShowEquipSortOption()
        {
            if (SequenceBG != null && Sequence_Filter != null && Sequence_Sort != null)
            {
                if (Sequence_Sort.activeSelf.Equals(false))
                {
                    SequenceBG.SetActive(true);
                }
                else
                {
                    SequenceBG.SetActive(Sequence_Filter.activeSelf);
                }
                Sequence_Sort.SetActive(!Sequence_Sort.activeSelf);
            }
        }
        /// <summary>
        /// Clicking the current key again flips its direction; choosing another key starts it at
        /// even parity. Example: Rank at count 0 → click Rank gives 1 (odd, _stM, arrow 0,0,90) →
        /// click Rank gives 2 (even, _Mts, arrow 180,0,90) → click Hp gives 0. The comparison must
        /// run before UpdateSortingType overwrites m_SortingType.
        /// </summary>
        public void SortContent(int type)
        {
            if(m_SortingType == (SortingType)type)
            {
                m_SortCount++;
            }
            else
            {
                m_SortCount = 0;
            }

            bool m_IsCommSort = (m_SortCount % 2 == 0);

            if (SequenceSortImage != null)
            {
                SequenceSortImage.localEulerAngles = m_IsCommSort ? new Vector3(180, 0, 90) : new Vector3(0, 0, 90);
            }

            SortingType sortingType = (SortingType)type;
            switch (sortingType)
            {

                case SortingType.Time:
                    {
                        SortTimeImage.localEulerAngles = m_IsCommSort ? new Vector3(180, 0, 90) : new Vector3(0, 0, 90);                        
                    }
                    break;
                case SortingType.Rank:
                    {
                        SortRankImage.localEulerAngles = m_IsCommSort ? new Vector3(180, 0, 90) : new Vector3(0, 0, 90);
                    }
                    break;
                case SortingType.Hp:
                    {
                        SortHpImage.localEulerAngles = m_IsCommSort ? new Vector3(180, 0, 90) : new Vector3(0, 0, 90);
                    }
                    break;
                case SortingType.Atk:
                    {
                        SortAtkImage.localEulerAngles = m_IsCommSort ? new Vector3(180, 0, 90) : new Vector3(0, 0, 90);
                    }
                    break;
                case SortingType.Sp:
                    {
                        SortSpImage.localEulerAngles = m_IsCommSort ? new Vector3(180, 0, 90) : new Vector3(0, 0, 90);
                    }
                    break;
                case SortingType.Def:
                    {
                        SortDefImage.localEulerAngles = m_IsCommSort ? new Vector3(180, 0, 90) : new Vector3(0, 0, 90);
                    }
                    break;
            }
            // Label and highlight are updated first, then the list is rebuilt with the new
            // comparer and scrolled to the top.
            UpdateSortingType(sortingType);
            GetList();
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.UpdateData(m_EquipmentInfoList);
            }
        }
    }
}
