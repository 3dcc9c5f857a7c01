/*
 * Drives a team-editing page: a scrollable, filterable and sortable list of the active team's
 * heroes, plus four team slots that heroes can be placed into or swapped between. Start waits in a
 * coroutine until TeamSystem is ready, then loads the active team into the slots and builds the
 * list; GetList fills MemberList, and the scroll window calls SetItem back for each visible row.
 * Slot edits are written straight into TeamSystem's TeamMemberArray, while Old_Team keeps the last
 * synced line-up as a baseline. SendToServer compares the two and either syncs and then switches
 * team, or switches directly; a failed sync rolls the team back to the baseline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class TeamPage : UIPage
    {

        /// <summary>
        /// Defaults to SortType.Id, the enum's first value, until SortHero sets it.
        /// </summary>
        private SortType NowSortType;
        private FilterType m_CurrentFilterType = FilterType.All;

        /// <summary>
        /// The declaration order differs from the button numbers SortHero takes: 1 Id, 2 Lv, 3 Hp,
        /// 4 Atk, 5 Def, 6 Ap.
        /// </summary>
        private enum SortType
        {
            Id,
            Lv,
            Hp,
            Atk,
            Ap,
            Def
        }

        /// <summary>
        /// Values double as indexes into m_FilterTextString and the filter button lists, and
        /// FiltertemByType casts its int argument straight to this type.
        /// </summary>
        private enum FilterType
        {
            All,
            Attacker,
            Tank,
            Support
        }

        public bool IsReady { get; private set; } = false;
        [SerializeField]
        private GameObject MainMenuScrollView = null;
        [SerializeField]
        private GameObject HeroScrollView = null;

        [SerializeField]
        private List<Image> FrameImageList = new List<Image>();

        [SerializeField]
        private FixedItemPosition MainMenuFixedItem = null;
        [SerializeField]
        private MainPagesTab MainMenuPageTab = null;
        [SerializeField]
        private SendSlideMessage MainMenuSlideMessage = null;

        [SerializeField]
        private GameObject TemplateTarget = null;
        [SerializeField]
        private HeroItemController SlotItemButton = null;
        [SerializeField]
        private Transform SlotItemButtonPointTop = null;
        [SerializeField]
        private Transform SlotItemButtonPointBottom = null;
        [SerializeField]
        private GameObject TopFourButton = null;

        [SerializeField]
        private GameObject Sequence = null;
        [SerializeField]
        private GameObject SortLvButton = null;
        [SerializeField]
        private GameObject SortHpButton = null;
        [SerializeField]
        private GameObject SortAtkButton = null;
        [SerializeField]
        private GameObject SortApButton = null;
        [SerializeField]
        private GameObject SortDefButton = null;
        [SerializeField]
        private GameObject SortIdButton = null;
        [SerializeField]
        private Transform SortLvImage = null;
        [SerializeField]
        private Transform SortHpImage = null;
        [SerializeField]
        private Transform SortAtkImage = null;
        [SerializeField]
        private Transform SortApImage = null;
        [SerializeField]
        private Transform SortDefImage = null;
        [SerializeField]
        private Transform SortIdImage = null;
        [SerializeField]
        private Transform SortLvButtonLightPoint = null;
        [SerializeField]
        private Transform SortHpButtonLightPoint = null;
        [SerializeField]
        private Transform SortAtkButtonLightPoint = null;
        [SerializeField]
        private Transform SortApButtonLightPoint = null;
        [SerializeField]
        private Transform SortDefButtonLightPoint = null;
        [SerializeField]
        private Transform SortIdButtonLightPoint = null;
        [SerializeField]
        private Transform SortLight = null;
        [SerializeField]
        private Transform SequenceSortImge = null;
        [SerializeField]
        private Text SortText = null;

        /// <summary>
        /// Index into TeamSystem.Instance.TeamList of the team shown; LoadTeamDataByIndex tints 0,
        /// 1 and 2, and SwitchTeam's buttons 1 to 3 select teams 0 to 2.
        /// </summary>
        private int TeamIndex = 0;
        /// <summary>
        /// Only the parity matters: repeated presses of the same sort button increment it to flip
        /// direction, and choosing another key resets it to 0.
        /// </summary>
        private int SortCount = 0;

        private GridLayoutGroup HeroLayoutGroup = null;

        /// <summary>
        /// Every HeroItem the scroll window has passed to SetItem, added once each; pooled rows
        /// stay in the list and get rebound with new data.
        /// </summary>
        public List<HeroItem> SlotItemList = new List<HeroItem>();

        [SerializeField]
        private Text HeroCount = null;
        [SerializeField]
        private Image CollectionBG = null;
        [SerializeField]
        private VerticalInfiniteScrollWindow m_ScrollWindow;

        [SerializeField]
        private List<MemberItem> m_TeamSlotItem = new List<MemberItem>();
        private List<TeamInfo.MemberInfo> MemberList = new List<TeamInfo.MemberInfo>();
        /// <summary>
        /// Number of team slots read and written; m_TeamSlotItem, Old_Team and FrameImageList are
        /// all indexed up to this count.
        /// </summary>
        private int TeamSize = 4;
        /// <summary>
        /// Slot that SwitchHeroData writes into; -1 means no target and makes SwitchHeroData do
        /// nothing.
        /// </summary>
        private int TargetSlot = -1;

        /// <summary>
        /// True while the slot item overlay is shown; CloseSlotItemButton only undoes its changes
        /// when this is set.
        /// </summary>
        private bool ShowItemButton = false;

        [SerializeField]
        private GameObject m_FilterOptionRoot = null;
        [SerializeField]
        private Text m_FilterText = null;
        [SerializeField]
        private GameObject m_FilterLight = null;
        [SerializeField]
        private List<GameObject> m_FilterButtonFrameList = null;
        [SerializeField]
        private List<Text> m_FilterButtonTextList = null;

        /// <summary>
        /// Filter labels indexed by (int)FilterType and filled in Start.
        /// </summary>
        private string[] m_FilterTextString = new string[4];

        [SerializeField]
        private GameObject m_SequenceBG;

        private HeroItem m_SelectedItem;

        private GameObject m_HeroSlotControllerGameObject;

        private HeroItemController m_HeroSlotController;

        private Transform m_HeroSlotControllerTransform;

        /// <summary>
        /// Line-up as last loaded or confirmed by the server. IsChangeTeam compares the slots with
        /// it, and a failed sync copies it back into TeamSystem.
        /// </summary>
        private TeamInfo.MemberInfo[] Old_Team = new TeamInfo.MemberInfo[4];

        [SerializeField]
        private List<RectTransform> TeamSwitchButtonBG = new List<RectTransform>();

        /// <summary>
        /// Resolves the four filter labels, caches the grid layout of the list content
        /// (SetSlotItemButton switches it off), then waits for team data.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            m_FilterTextString[(int)FilterType.All] = SSLocalization.Instance.GetString("id_equipment_button_all");
            m_FilterTextString[(int)FilterType.Attacker] = SSLocalization.Instance.GetString("id_attacker");
            m_FilterTextString[(int)FilterType.Support] = SSLocalization.Instance.GetString("id_support");
            // Each label goes to its enum index, so the order of these assignments does not
            // matter.
            m_FilterTextString[(int)FilterType.Tank] = SSLocalization.Instance.GetString("id_tank");

            HeroLayoutGroup = TemplateTarget.GetComponent<GridLayoutGroup>();
            StartCoroutine(WaitForSystemReady());
        }

        /// <summary>
        /// Polls once per frame until TeamSystem reports ready, since every later step reads
        /// TeamSystem.Instance.TeamList.
        /// </summary>
        private IEnumerator WaitForSystemReady()
        {
            while (!TeamSystem.Instance.IsReady)
            {
                yield return null;
            }

            TeamIndex = TeamSystem.Instance.ActiveTeamIndex;
            // Fills the slots and Old_Team, tints the frames and resets sort and filter.
            LoadTeamDataByIndex(TeamIndex);
            SetupTeamCollectionManager(false);

            if (null != MainMenuFixedItem)
            {
                // Subscribed once here, so page changes only trigger saves after data has loaded.
                MainMenuFixedItem.OnUpdateItemIndexEvent += OnChangedPageIndex;
            }

            IsReady = true;
            // Runs a second time with isInit true to hand MemberList and the SetItem callback to
            // the scroll window; the first pass only reused UpdateData.
            SetupTeamCollectionManager(true);
        }

        /// <summary>
        /// Refreshes the list and the four slots from the active team when the page comes back.
        /// Unlike LoadTeamDataByIndex, it does not reset Old_Team, so edits still waiting for a
        /// sync stay detectable.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();
            //Reset Slot Item Status
            InitSlotItemStatus();

            //Reset Team Selected Item Status
            TeamInfo _teamInfo = TeamSystem.Instance.TeamList[TeamSystem.Instance.ActiveTeamIndex];
            for (int i = 0; i < TeamSize; ++i)
            {
                TeamInfo.MemberInfo _member = null;
                // Slots beyond the stored array length get null and show as empty.
                if (_teamInfo.TeamMemberArray.Length > i)
                {
                    _member = _teamInfo.TeamMemberArray[i];
                }

                m_TeamSlotItem[i].InitTeamSlotItem(_member);
            }
        }

        /// <summary>
        /// Called when the main menu's fixed item changes page. Any index other than 1 means
        /// leaving this page, so pending edits are sent and the page is reset.
        /// </summary>
        void OnChangedPageIndex(int index)
        {
            if (index != 1)
            {
                // Clone copies only the array, not the members. The snapshot is needed because
                // RepaintUI reloads the team, and LoadTeamDataByIndex then overwrites Old_Team
                // with the edited line-up.
                TeamInfo.MemberInfo[] _savedTeam = IsChangeTeam() ? (TeamInfo.MemberInfo[])Old_Team.Clone() : null;
                SendToServer(TeamSystem.Instance.ActiveTeamIndex);
                CloseSlotItemButton();
                RepaintUI();
                // Without restoring it, a failed sync would roll back to the edited line-up, and
                // IsChangeTeam would see nothing to send.
                if (_savedTeam != null)
                {
                    // Keep the last saved line-up as the baseline while the save is pending.
                    _savedTeam.CopyTo(Old_Team, 0);
                }
            }
            else
            {
                RepaintUI();
            }
        }

        /// <summary>
        /// Init Data
        /// </summary>
        internal void RepaintUI()
        {
            // Resets sort to Id, filter to All and rebuilds the list. SwitchTeam(0) then reloads
            // the active team and plays the slot drop-in animation.
            SetupTeamCollectionManager(false);
            SwitchTeam(0);
        }

        /// <summary>
        /// Rebuilds MemberList from the current team's MemberList using m_CurrentFilterType. It
        /// updates the found-count label and sorts by NowSortType, with the SortCount parity
        /// choosing the comparer. SlotItemList is cleared as well, and SetItem refills it as rows
        /// are bound.
        /// </summary>
        private void GetList()
        {
            int index = TeamIndex;
            MemberList.Clear();
            SlotItemList.Clear();
            foreach (TeamInfo.MemberInfo _member in TeamSystem.Instance.TeamList[index].MemberList)
            {
                // Heroes without a CurrentClassInfo are left out under every filter, All included.
                if (_member.CurrentClassInfo != null)
                {
                    if ((m_CurrentFilterType == FilterType.Attacker && _member.CurrentClassInfo.IsClassType(PlayerClassRecord.PlayerClassType.ATTACKER))
                    || (m_CurrentFilterType == FilterType.Tank && _member.CurrentClassInfo.IsClassType(PlayerClassRecord.PlayerClassType.TANK))
                    || (m_CurrentFilterType == FilterType.Support && _member.CurrentClassInfo.IsClassType(PlayerClassRecord.PlayerClassType.SUPPORT)))
                    {
                        MemberList.Add(_member);
                    }
                    else if (m_CurrentFilterType == FilterType.All)
                    {
                        MemberList.Add(_member);
                    }
                }
            }

            // Stays "0" only if the filter value is none of the four cases.
            string nowCountString = "0";

            switch (m_CurrentFilterType)
            {
                case FilterType.All:
                    nowCountString = ContentManager.Instance.GetConfigFormula("HeroAllAmount");
                    break;

                case FilterType.Attacker:
                    nowCountString = ContentManager.Instance.GetConfigFormula("HeroAttackerAmount");
                    break;

                case FilterType.Tank:
                    nowCountString = ContentManager.Instance.GetConfigFormula("HeroTankAmount");
                    break;

                case FilterType.Support:
                    nowCountString = ContentManager.Instance.GetConfigFormula("HeroSupportAmount");
                    break;
            }

            // The format gets two values: the number listed after filtering, and the configured
            // total for that filter.
            HeroCount.text = string.Format(SSLocalization.Instance.GetString("id_party_herofound"), MemberList.Count, nowCountString);

            // For Id, an even SortCount uses the _stM comparer; for the other keys, an odd count
            // does. In C#, -1 % 2 is -1, so a count left at -1 matches neither test and falls to
            // the _Mts comparer.
            switch (NowSortType)
            {
                case SortType.Id:
                    if (SortCount % 2 == 0)
                    {
                        MemberList.Sort(new IcpId_stM());
                    }
                    else
                    {
                        MemberList.Sort(new IcpId_Mts());
                    }
                    break;
                case SortType.Lv:
                    if (SortCount % 2 == 1)
                    {
                        MemberList.Sort(new IcpLv_stM());
                    }
                    else
                    {
                        MemberList.Sort(new IcpLv_Mts());
                    }
                    break;
                case SortType.Ap:
                    if (SortCount % 2 == 1)
                    {
                        MemberList.Sort(new IcpAp_stM());
                    }
                    else
                    {
                        MemberList.Sort(new IcpAp_Mts());
                    }
                    break;
                case SortType.Atk:
                    if (SortCount % 2 == 1)
                    {
                        MemberList.Sort(new IcpAtk_stM());
                    }
                    else
                    {
                        MemberList.Sort(new IcpAtk_Mts());
                    }
                    break;
                case SortType.Hp:
                    if (SortCount % 2 == 1)
                    {
                        MemberList.Sort(new IcpHp_stM());
                    }
                    else
                    {
                        MemberList.Sort(new IcpHp_Mts());
                    }
                    break;
                case SortType.Def:
                    if (SortCount % 2 == 1)
                    {
                        MemberList.Sort(new IcpDef_stM());
                    }
                    else
                    {
                        MemberList.Sort(new IcpDef_Mts());
                    }
                    break;
            }
        }

        /// <summary>
        /// Binding callback given to the scroll window. It loads MemberList[index] into the row's
        /// HeroItem and sets the row caption to match the active sort key. It also marks heroes
        /// already in a team slot and tints the ring for the current team. Rows without a HeroItem
        /// are hidden instead.
        /// </summary>
        private void SetItem(int index, GameObject myItem)
        {
            HeroItem _item = myItem.GetComponent<HeroItem>();
            if (_item != null)
            {
                _item.initSlotItem(MemberList[index]);
                _item.TeamView = this;

                // Pooled rows come back through here many times; the check keeps SlotItemList free
                // of duplicates.
                if (!SlotItemList.Contains(_item))
                {
                    SlotItemList.Add(_item);
                }

                switch (NowSortType)
                {
                    case SortType.Id:
                        _item.SetItemText(_item.MemberInfo.Info.Name);
                        break;
                    case SortType.Lv:
                        _item.SetItemText(string.Format(SSLocalization.Instance.GetString("id_hero_lvtext"), _item.MemberInfo.Info.Level));
                        break;
                    case SortType.Ap:
                        // Captions show base plus equipped value. For example, AbilityPoint 120
                        // with EquippedAbilityPoint 30 shows "150".
                        _item.SetItemText((_item.MemberInfo.AbilityPoint + _item.MemberInfo.EquippedAbilityPoint).ToString());
                        break;
                    case SortType.Atk:
                        _item.SetItemText((_item.MemberInfo.Attack + _item.MemberInfo.EquippedAttack).ToString());
                        break;
                    case SortType.Hp:
                        _item.SetItemText((_item.MemberInfo.HP + _item.MemberInfo.EquippedHP).ToString());
                        break;
                    case SortType.Def:
                        _item.SetItemText((_item.MemberInfo.Defense + _item.MemberInfo.EquippedDefense).ToString());
                        break;
                    default:
                        break;
                }

                _item.SetIDTextActive(NowSortType == SortType.Id);
                _item.SetRankTextActive(NowSortType == SortType.Lv);

                // The ring is turned on at the first slot with the same hero ID and left on; every
                // earlier non-matching slot turns it off. With no slots, the ring is not touched.
                for (int i = 0; i < m_TeamSlotItem.Count; ++i)
                {
                    if (_item.GetHeroItemID() == m_TeamSlotItem[i].GetHeroItemID())
                    {
                        _item.SetSelectRingActive(true);
                        break;
                    }
                    else
                    {
                        _item.SetSelectRingActive(false);
                    }
                }

                _item.ChangeRingColorByTeamIndex(TeamIndex);
            }
            else
            {
                myItem.SetActive(false);
            }
        }

        /// <summary>
        /// Resets the list to Id order and the All filter, then re-binds the scroll window from the
        /// top. SortCount is set to -1 so SortHero(1) always lands on 0: it increments -1 when the
        /// key is already Id, or assigns 0 otherwise. Either way the list is Id-sorted with the
        /// _stM comparer.
        /// </summary>
        internal void SetupTeamCollectionManager(bool isInit = false)
        {
            SortCount = -1;
            m_CurrentFilterType = FilterType.All;
            UpdateFilterButton();
            // SortHero also rebuilds the list; the GetList below repeats that step before the
            // window is given MemberList.
            SortHero(1);
            GetList();
            m_ScrollWindow.GoToItem(0);
            if (isInit)
            {
                m_ScrollWindow.Init(MemberList, SetItem);
            }
            else
            {
                m_ScrollWindow.UpdateData(MemberList);
            }
            m_ScrollWindow.UpdateContentRectSize();
        }

        /// <summary>
        /// Hides any open overlay, then rebinds the visible rows to a freshly filtered and sorted
        /// MemberList.
        /// </summary>
        void InitSlotItemStatus()
        {
            CloseSlotItemButton();
            GetList();
            m_ScrollWindow.UpdateData(MemberList);
        }

        /// <summary>
        /// Switches the list to another team and resets sort and filter, using the same -1 trick as
        /// SetupTeamCollectionManager.
        /// </summary>
        public void ChangeTeamData(int index)
        {
            TeamIndex = index;
            SortCount = -1;
            m_CurrentFilterType = FilterType.All;
            UpdateFilterButton();
            SortHero(1);
        }

        /// <summary>
        /// Toggles the sort panel. The shared backdrop stays on while either the sort or the filter
        /// panel is open.
        /// </summary>
        public void OnClickSequenceButton()
        {
            if (Sequence != null && m_FilterOptionRoot != null && m_SequenceBG != null)
            {
                Sequence.SetActive(!Sequence.activeSelf);
                m_SequenceBG.SetActive(m_FilterOptionRoot.activeSelf || Sequence.activeSelf);
            }
        }

        /// <summary>
        /// Handles the six sort buttons (1 Id, 2 Lv, 3 Hp, 4 Atk, 5 Def, 6 Ap). Pressing the active
        /// key again flips the direction; a new key starts at count 0. The arrow angle follows the
        /// comparer GetList will use: the _stM comparer pairs with (0,0,90) and the _Mts comparer
        /// with (180,0,90), which is why Id's even case uses 0 while the others use 180. If any
        /// referenced image is missing, all state changes are skipped, but the list is still respun
        /// and rebuilt.
        /// </summary>
        public void SortHero(int type)
        {
            if (SortLight != null && SortText != null && SequenceSortImge != null && SortIdImage != null && SortLvImage != null
                && SortHpImage != null && SortAtkImage != null && SortDefImage != null && SortApImage != null)
            {
                switch (type)
                {
                    case 1:
                        if (NowSortType == SortType.Id)
                        {
                            SortCount++;
                        }
                        else
                        {
                            SortCount = 0;
                        }

                        if (SortCount % 2 == 0)
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(0, 0, 90);
                            if (SortIdImage != null)
                                SortIdImage.localEulerAngles = new Vector3(0, 0, 90);
                        }
                        else
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(180, 0, 90);
                            if (SortIdImage != null)
                                SortIdImage.localEulerAngles = new Vector3(180, 0, 90);
                        }
                        NowSortType = SortType.Id;
                        // Moves the highlight under the chosen button's anchor and zeroes its
                        // local offset so it sits exactly on that anchor.
                        SortLight.SetParent(SortIdButtonLightPoint);
                        SortLight.localPosition = Vector3.zero;
                        SortLight.localScale = Vector3.one;
                        SortText.text = SSLocalization.Instance.GetString("id_party_button_number");
                        break;
                    case 2:
                        if (NowSortType == SortType.Lv)
                        {
                            SortCount++;
                        }
                        else
                        {
                            SortCount = 0;
                        }

                        if (SortCount % 2 == 0)
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(180, 0, 90);
                            SortLvImage.localEulerAngles = new Vector3(180, 0, 90);
                        }
                        else
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(0, 0, 90);
                            SortLvImage.localEulerAngles = new Vector3(0, 0, 90);
                        }
                        NowSortType = SortType.Lv;
                        SortLight.SetParent(SortLvButtonLightPoint);
                        SortLight.localPosition = Vector3.zero;
                        SortLight.localScale = Vector3.one;
                        SortText.text = SSLocalization.Instance.GetString("id_party_button_lv");
                        break;
                    case 3:
                        if (NowSortType == SortType.Hp)
                        {
                            SortCount++;
                        }
                        else
                        {
                            SortCount = 0;
                        }

                        if (SortCount % 2 == 0)
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(180, 0, 90);
                            SortHpImage.localEulerAngles = new Vector3(180, 0, 90);
                        }
                        else
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(0, 0, 90);
                            SortHpImage.localEulerAngles = new Vector3(0, 0, 90);
                        }
                        NowSortType = SortType.Hp;
                        SortLight.SetParent(SortHpButtonLightPoint);
                        SortLight.localPosition = Vector3.zero;
                        SortLight.localScale = Vector3.one;
                        SortText.text = SSLocalization.Instance.GetString("id_party_button_hp");
                        break;
                    case 4:
                        if (NowSortType == SortType.Atk)
                        {
                            SortCount++;
                        }
                        else
                        {
                            SortCount = 0;
                        }

                        if (SortCount % 2 == 0)
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(180, 0, 90);
                            SortAtkImage.localEulerAngles = new Vector3(180, 0, 90);
                        }
                        else
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(0, 0, 90);
                            SortAtkImage.localEulerAngles = new Vector3(0, 0, 90);
                        }
                        NowSortType = SortType.Atk;
                        SortLight.SetParent(SortAtkButtonLightPoint);
                        SortLight.localPosition = Vector3.zero;
                        SortLight.localScale = Vector3.one;
                        SortText.text = SSLocalization.Instance.GetString("id_party_button_dmg");
                        break;
                    case 5:
                        if (NowSortType == SortType.Def)
                        {
                            SortCount++;
                        }
                        else
                        {
                            SortCount = 0;
                        }

                        if (SortCount % 2 == 0)
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(180, 0, 90);
                            SortDefImage.localEulerAngles = new Vector3(180, 0, 90);
                        }
                        else
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(0, 0, 90);
                            SortDefImage.localEulerAngles = new Vector3(0, 0, 90);
                        }
                        NowSortType = SortType.Def;
                        SortLight.SetParent(SortDefButtonLightPoint);
                        SortLight.localPosition = Vector3.zero;
                        SortLight.localScale = Vector3.one;
                        SortText.text = SSLocalization.Instance.GetString("id_party_button_def");
                        break;
                    case 6:
                        if (NowSortType == SortType.Ap)
                        {
                            SortCount++;
                        }
                        else
                        {
                            SortCount = 0;
                        }

                        if (SortCount % 2 == 0)
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(180, 0, 90);
                            SortApImage.localEulerAngles = new Vector3(180, 0, 90);
                        }
                        else
                        {
                            SequenceSortImge.localEulerAngles = new Vector3(0, 0, 90);
                            SortApImage.localEulerAngles = new Vector3(0, 0, 90);
                        }
                        NowSortType = SortType.Ap;
                        SortLight.SetParent(SortApButtonLightPoint);
                        SortLight.localPosition = Vector3.zero;
                        SortLight.localScale = Vector3.one;
                        SortText.text = SSLocalization.Instance.GetString("id_party_button_spower");
                        break;
                    default:
                        break;
                }
            }
            // Spins the current rows, scrolls to the top and rebuilds the list, even for an
            // unknown type that changed nothing.
            RotateSlotItem();

            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
            }
            InitSlotItemStatus();
        }

        /// <summary>
        /// Opens the action overlay for a tapped row. Scroll inertia is stopped first so the row
        /// keeps its place. A row outside the band between the two anchors is first scrolled to the
        /// nearest anchor; otherwise the overlay opens at once.
        /// </summary>
        public void ShowSlotItemButton(HeroItem item)
        {
            m_ScrollWindow.ScrollRect.StopMovement();

            m_SelectedItem = item;

            if (item.transform.position.y < SlotItemButtonPointBottom.position.y)
            {
                StartCoroutine(MoveToPosition(item.transform, SlotItemButtonPointBottom.position.y));
            }
            else if (item.transform.position.y > SlotItemButtonPointTop.position.y)
            {
                StartCoroutine(MoveToPosition(item.transform, SlotItemButtonPointTop.position.y));
            }
            else
            {
                SetSlotItemButton();
            }
        }

        /// <summary>
        /// Moves the list content (TemplateTarget), not the row, by 0.3 world units per frame until
        /// the row reaches y, then opens the overlay. The last step covers only the remaining
        /// distance without yielding. For example, from -1.0 toward -0.2 the row moves to -0.7,
        /// then -0.4, and then snaps 0.2 onto -0.2. A row already at y goes straight to
        /// SetSlotItemButton.
        /// </summary>
        IEnumerator MoveToPosition(Transform heroSlotItem, float y)
        {
            if (heroSlotItem.position.y < y)
            {
                while (heroSlotItem.position.y < y)
                {
                    float move = 0.3f;
                    if (y - heroSlotItem.position.y < 0.3)
                    {
                        move = y - heroSlotItem.position.y;
                        TemplateTarget.transform.position += new Vector3(0, move, 0);
                        break;
                    }
                    TemplateTarget.transform.position += new Vector3(0, move, 0);
                    yield return null;
                }
            }
            else
            {
                while (heroSlotItem.position.y > y)
                {
                    float move = -0.3f;
                    if (y - heroSlotItem.position.y > -0.3)
                    {
                        move = y - heroSlotItem.position.y;
                        TemplateTarget.transform.position += new Vector3(0, move, 0);
                        break;
                    }

                    TemplateTarget.transform.position += new Vector3(0, move, 0);
                    yield return null;
                }
            }
            SetSlotItemButton();
        }

        /// <summary>
        /// Shows the action overlay over the selected row. The event system is re-enabled because
        /// ShowHeroInfoEventHandler turns it off before pushing a page. The grid layout and
        /// scrolling are switched off so rows stay still under the overlay.
        /// </summary>
        public void SetSlotItemButton()
        {
            UIPageManager.Instance.UIEventSystem.enabled = true;

            ShowItemButton = true;

            if (HeroLayoutGroup != null)
            {
                HeroLayoutGroup.enabled = false;
            }

            // The controller is created once from the SlotItemButton prefab and reused; later
            // calls only re-show and reposition it.
            if (m_HeroSlotControllerGameObject == null)
            {
                m_HeroSlotController = Instantiate(SlotItemButton);
                m_HeroSlotControllerGameObject = m_HeroSlotController.gameObject;
                m_HeroSlotControllerTransform = m_HeroSlotController.transform;
            }

            if (m_HeroSlotControllerGameObject != null && m_HeroSlotControllerTransform != null && m_HeroSlotController != null)
            {
                m_HeroSlotControllerGameObject.SetActive(true);
                m_HeroSlotControllerTransform.SetParent(m_ScrollWindow.transform);
                m_HeroSlotControllerTransform.localScale = Vector3.one;
                m_HeroSlotControllerTransform.position = m_SelectedItem.transform.position;
                // CloseSlotItemButton removes these same three handlers, so each show must be
                // matched by a close.
                m_HeroSlotController.OnExitHandler += CloseSlotItemButton;
                m_HeroSlotController.UseHeroEventHandler += UseHeroEventHandler;
                m_HeroSlotController.ShowHeroInfoEventHandler += ShowHeroInfoEventHandler;
                m_HeroSlotController.SetSlotItem(m_SelectedItem);
                m_ScrollWindow.enabled = false;
                m_ScrollWindow.ScrollRect.enabled = false;
            }

            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.ScrollRect.inertia = true;
            }
        }

        private void UseHeroEventHandler()
        {
            OnClickUseButton(m_SelectedItem);
        }

        /// <summary>
        /// Closes the overlay and pushes the hero info page onto the "Content" page system. The
        /// arguments are passed by position: the member, the active team index, true, and the
        /// current filtered and sorted MemberList. Input is disabled while the page opens.
        /// </summary>
        private void ShowHeroInfoEventHandler()
        {
            CloseSlotItemButton();
            if (m_SelectedItem != null)
            {
                UIPageSystem page = UIPageManager.Instance.GetPageSystem("Content");
                if (page != null)
                {
                    UIPageManager.Instance.UIEventSystem.enabled = false;

                    ArrayList tmpArray = new ArrayList();
                    tmpArray.Add(m_SelectedItem.MemberInfo);
                    tmpArray.Add(TeamSystem.Instance.ActiveTeamIndex);
                    tmpArray.Add(true);
                    tmpArray.Add(MemberList);
                    page.PushPage("HeroInfoPage", "HeroInfoPage", false, tmpArray);
                }
            }
        }

        /// <summary>
        /// Undoes SetSlotItemButton: it hides the controller, removes its handlers, rebinds rows,
        /// and restores layout and scrolling. It also hides the top-four buttons that
        /// OnClickUseButton showed. When the overlay is not shown, it does nothing.
        /// </summary>
        public void CloseSlotItemButton()
        {
            if (ShowItemButton)
            {
                if (m_HeroSlotControllerGameObject != null)
                {
                    m_HeroSlotControllerGameObject.SetActive(false);
                }

                if (m_HeroSlotController != null)
                {
                    m_HeroSlotController.OnExitHandler -= CloseSlotItemButton;
                    m_HeroSlotController.UseHeroEventHandler -= UseHeroEventHandler;
                    m_HeroSlotController.ShowHeroInfoEventHandler -= ShowHeroInfoEventHandler;
                }
                // Rebinding restores rows that OnClickUseButton hid or moved.
                m_ScrollWindow.UpdateData(MemberList);

                HeroLayoutGroup.enabled = true;
                m_ScrollWindow.enabled = true;

                m_ScrollWindow.ScrollRect.enabled = true;

                TopFourButton.SetActive(false);

                ShowItemButton = false;
            }
        }

        /// <summary>
        /// Prepares slot assignment: every other listed row is hidden, and the chosen one is moved
        /// to a fixed world point. ChangeTeamMember then picks the first active row, which after
        /// this is the chosen item.
        /// </summary>
        public void OnClickUseButton(HeroItem item)
        {
            for (int i = 0; i < SlotItemList.Count; ++i)
            {
                if (item != SlotItemList[i])
                {
                    SlotItemList[i].gameObject.SetActive(false);
                }
            }
            item.transform.position = new Vector3(0, -2.5f, item.transform.position.z);
            TopFourButton.SetActive(true);
        }

        /// <summary>
        /// Plays a half-second 360° spin on every listed row. Any running tween on a row is stopped
        /// and its rotation reset first, so quick re-sorts don't stack spins. The row's list index
        /// is passed to InitSlotRotate on completion.
        /// </summary>
        void RotateSlotItem()
        {
            for (int i = 0; i < SlotItemList.Count; ++i)
            {
                if (SlotItemList[i] != null)
                {
                    iTween.Stop(SlotItemList[i].gameObject);
                    SlotItemList[i].transform.rotation = Quaternion.identity;
                    iTween.RotateAdd(SlotItemList[i].gameObject, iTween.Hash("y", 360f, "time", 0.5f, "oncompletetarget", this.gameObject, "oncomplete", "InitSlotRotate", "oncompleteparams", i));
                }
            }
        }

        /// <summary>
        /// Public because iTween calls it by name on this object when a spin ends. It snaps the row
        /// back to identity rotation; the bounds check covers a list that changed during the spin.
        /// </summary>
        public void InitSlotRotate(int index)
        {
            if (index >= 0 && index < SlotItemList.Count)
            {
                if (SlotItemList[index] != null)
                {
                    SlotItemList[index].transform.rotation = Quaternion.identity;
                }
            }
        }

        /// <summary>
        /// Refreshes rows, including select rings, after slot changes, without closing anything or
        /// resetting sort and filter.
        /// </summary>
        public void UpdateSlotItemStatus()
        {
            GetList();
            m_ScrollWindow.UpdateData(MemberList);
        }

        /// <summary>
        /// Closes the overlay, then stops early if the index is outside TeamList. Otherwise it
        /// fills the four slots from the team's TeamMemberArray and records the same members in
        /// Old_Team as the new baseline. It tints the frames and collection background for teams
        /// 0–2 over 0.8 s, with the background at alpha 0.2; other indexes keep their current tint.
        /// It finishes by resetting sort and filter for that team.
        /// </summary>
        public void LoadTeamDataByIndex(int teamIndex)
        {
            CloseSlotItemButton();
            if (teamIndex < 0 || TeamSystem.Instance.TeamList.Count <= teamIndex)
            {
                return;
            }
            TeamInfo _teamInfo = TeamSystem.Instance.TeamList[teamIndex];
            for (int i = 0; i < TeamSize; ++i)
            {
                TeamInfo.MemberInfo _member = null;
                if (_teamInfo.TeamMemberArray.Length > i)
                {
                    _member = _teamInfo.TeamMemberArray[i];
                }

                m_TeamSlotItem[i].InitTeamSlotItem(_member);

                Old_Team[i] = _member;
            }
            if (teamIndex == 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    iTween.ColorTo(FrameImageList[i].gameObject, iTween.Hash("color", new Color(0.94f, 0.19f, 0.27f, 1f), "time", 0.8f));
                }
                iTween.ColorTo(CollectionBG.gameObject, iTween.Hash("color", new Color(0.94f, 0.19f, 0.27f, 0.2f), "time", 0.8f));
            }
            else if (teamIndex == 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    iTween.ColorTo(FrameImageList[i].gameObject, iTween.Hash("color", new Color(0.22f, 0.69f, 0.96f, 1f), "time", 0.8f));
                }
                iTween.ColorTo(CollectionBG.gameObject, iTween.Hash("color", new Color(0.22f, 0.69f, 0.96f, 0.2f), "time", 0.8f));
            }
            else if (teamIndex == 2)
            {
                for (int i = 0; i < 4; i++)
                {
                    iTween.ColorTo(FrameImageList[i].gameObject, iTween.Hash("color", new Color(0.44f, 0.79f, 0.21f, 1f), "time", 0.8f));
                }
                iTween.ColorTo(CollectionBG.gameObject, iTween.Hash("color", new Color(0.24f, 0.94f, 0.11f, 0.2f), "time", 0.8f));
            }

            // Also rebuilds the hero list for this team.
            ChangeTeamData(teamIndex);
        }

        public void SetTargetSlot(int slotIndex)
        {
            TargetSlot = slotIndex;
        }

        /// <summary>
        /// Puts memberInfo into TargetSlot in both the slot UI and TeamSystem. If the hero already
        /// sits in another slot, that slot receives the target's previous member, which may be
        /// null. For example, with slots [A,B,C,D], target 0 and hero C, the result is [C,B,A,D];
        /// choosing X, who is not in the team, gives [X,B,C,D]. Old_Team is not touched, so
        /// IsChangeTeam reports the edit until a sync succeeds. If the target already holds
        /// memberInfo, nothing happens and the overlay stays open.
        /// </summary>
        public void SwitchHeroData(TeamInfo.MemberInfo memberInfo)
        {
            if (TargetSlot != -1 &&
                m_TeamSlotItem[TargetSlot].MemberInfo != memberInfo)
            {
                for (int i = 0; i < TeamSize; ++i)
                {
                    if (m_TeamSlotItem[i].MemberInfo == memberInfo)
                    {
                        iTween.Stop(m_TeamSlotItem[i].gameObject);
                        // Each changed slot is raised 400 local units and then tweened back down,
                        // so the change is visible.
                        m_TeamSlotItem[i].transform.localPosition += new Vector3(0, 400, 0);
                        TweenHero(m_TeamSlotItem[i], 0.01f);
                        m_TeamSlotItem[i].InitTeamSlotItem(m_TeamSlotItem[TargetSlot].MemberInfo);
                        TeamSystem.Instance.TeamList[TeamIndex].TeamMemberArray[i] = m_TeamSlotItem[TargetSlot].MemberInfo;
                        break;
                    }
                }
                iTween.Stop(m_TeamSlotItem[TargetSlot].gameObject);
                m_TeamSlotItem[TargetSlot].transform.localPosition += new Vector3(0, 400, 0);
                TweenHero(m_TeamSlotItem[TargetSlot], 0.01f);

                m_TeamSlotItem[TargetSlot].InitTeamSlotItem(memberInfo);
                TeamSystem.Instance.TeamList[TeamIndex].TeamMemberArray[TargetSlot] = memberInfo;
                CloseSlotItemButton();
                UpdateSlotItemStatus();
            }
        }

        /// <summary>
        /// Called from a team slot while the top-four buttons are up: that slot becomes the target
        /// for the first active row. The target is cleared afterwards so later SwitchHeroData calls
        /// do nothing; if no row is active, nothing changes.
        /// </summary>
        public void ChangeTeamMember(int index)
        {
            SetTargetSlot(index);

            for (int i = 0; i < SlotItemList.Count; i++)
            {
                HeroItem _item = SlotItemList[i];
                if (_item.gameObject.activeSelf)
                {
                    SwitchHeroData(_item.MemberInfo);
                    break;
                }
            }
            SetTargetSlot(-1);
        }

        /// <summary>
        /// Needs at least four slots. It lifts every slot 400 units and shows only the
        /// switch-button background for the active team. Slots 0–3 then drop back with delays 0.05
        /// s apart.
        /// </summary>
        public void ShowTopPartyAnimation()
        {
            if (m_TeamSlotItem.Count > 3)
            {
                for (int i = 0; i < m_TeamSlotItem.Count; ++i)
                {
                    iTween.Stop(m_TeamSlotItem[i].gameObject);
                    m_TeamSlotItem[i].transform.localPosition += new Vector3(0, 400, 0);
                }

                for (int i = 0; i < TeamSwitchButtonBG.Count; ++i)
                {
                    TeamSwitchButtonBG[i].gameObject.SetActive(i == TeamSystem.Instance.ActiveTeamIndex);
                }

                TweenHero(m_TeamSlotItem[0], 0.31f);
                TweenHero(m_TeamSlotItem[1], 0.36f);
                TweenHero(m_TeamSlotItem[2], 0.41f);
                TweenHero(m_TeamSlotItem[3], 0.46f);
            }
        }

        /// <summary>
        /// Button 0 reloads the active team and closes the panels. Buttons 1–3 request team 0–2 via
        /// SendToServer, but only when that team is not already shown.
        /// </summary>
        public void SwitchTeam(int teamIndex)
        {
            if (teamIndex == 0)
            {
                int _teamIndex;
                _teamIndex = TeamSystem.Instance.ActiveTeamIndex;
                TeamIndex = _teamIndex;
                LoadTeamDataByIndex(_teamIndex);
                CloseSequence();
                ShowTopPartyAnimation();
            }
            else if (teamIndex == 1 && TeamIndex != 0)
            {
                SendToServer(0);
            }
            else if (teamIndex == 2 && TeamIndex != 1)
            {
                SendToServer(1);
            }
            else if (teamIndex == 3 && TeamIndex != 2)
            {
                SendToServer(2);
            }
        }

        public void CloseSequence()
        {
            if (Sequence != null)
            {
                Sequence.SetActive(false);
            }
            if (m_FilterOptionRoot != null)
            {
                m_FilterOptionRoot.SetActive(false);
            }

            if (m_SequenceBG != null)
            {
                m_SequenceBG.SetActive(false);
            }
        }

        /// <summary>
        /// Tweens a slot to local y 0.5, keeping its x and z, over 0.8 s with easeOutExpo after the
        /// given delay.
        /// </summary>
        void TweenHero(MemberItem m_heroItem, float delay)
        {
            iTween.MoveTo(m_heroItem.gameObject, iTween.Hash("x", m_heroItem.transform.localPosition.x, "y", 0.5f, "z", m_heroItem.transform.localPosition.z,
            "islocal", true, "time", 0.8f,
            "delay", delay,
            "easetype", "easeOutExpo"));
        }

        /// <summary>
        /// Leads to ChangeTeam(teamIndex) for the new active team. If the slots differ from
        /// Old_Team, the currently shown team (TeamIndex) is synced first, and the switch happens
        /// only when that request succeeds. With no changes, the switch is immediate.
        /// </summary>
        public void SendToServer(int teamIndex)
        {
            if (IsChangeTeam())
            {
                ServerConnection replyData = ServerConnection.CreateServerConnectionUI(new RequestSyncTeam(TeamIndex), null, true);
                if(replyData != null)
                {
                    int retry_counter = 0;
                    // Failed connections are retried only for error IDs of zero or below.
                    replyData.CanConnectionFailedRetryHandler = (int errorID) => { return errorID <= 0; };
                    // The counter goes to 1 and then 2, returning true both times, so two timeouts
                    // are retried; at the third it reaches 3 and returns false.
                    replyData.CanTimeOutRetryHandler = () =>
                        {
                            ++retry_counter;
                            return retry_counter < 3;
                        };
                    replyData.UpdateRetryConnectionMessageHandler = (int errorID, string erroMessage, ref ServerConnection.MessageBoxOption option) =>
                        {
                            option.heading = string.Empty;
                        };
                    // Writes the baseline back into the shown team. It then reloads the slots if
                    // page 1 is on screen, or otherwise moves the three main-menu controls back to
                    // page 1 to show the rollback.
                    replyData.ConnectionFailedHandler = ((int erroID,string erroMessage) =>
                        {
                            for (int i = 0; i < TeamSize; i++)
                            {
                                TeamSystem.Instance.TeamList[TeamIndex].TeamMemberArray[i] = Old_Team[i];
                            }
                            if(MainMenuFixedItem.CurrentItemIndex == 1)
                            {
                                LoadTeamDataByIndex(TeamIndex);
                            }
                            else
                            {
                                MainMenuPageTab.ChangeTargetPosition(1);
                                MainMenuFixedItem.ChangeTargetPosition(1);
                                MainMenuSlideMessage.ChangeTargetPosition(1);
                            }
                        });
                    // Takes the requested team's stored line-up as the new baseline, then switches
                    // to it and logs an analytics event.
                    replyData.ConnectionSucceededHandler = (ServerRepliedPacketGroup packetGroup) =>
                        {
                            if (CommonUtility.CheckListItemValid(TeamSystem.Instance.TeamList, teamIndex))
                            {
                                for (int i = 0; i < Old_Team.Length; i++)
                                {
                                    Old_Team[i] = TeamSystem.Instance.TeamList[teamIndex].TeamMemberArray[i];
                                }
                            }
                            ChangeTeam(teamIndex);
                            AnalyticsManager.SendActionEvent(AnalyticsManager.ActionTeamModifiedEventName);
                        };
                }
            }
            else
            {
                ChangeTeam(teamIndex);
            }
        }
        /// <summary>
        /// Makes teamIndex the active team and stores it in PlayerPrefs under "mainTeam", saving
        /// immediately. Slots are reloaded only while page 1 is showing, but the drop-in animation
        /// always plays.
        /// </summary>
        public void ChangeTeam(int teamIndex)
        {
            TeamIndex = teamIndex;
            TeamSystem.Instance.ActiveTeamIndex = teamIndex;
            UnityEngine.PlayerPrefs.SetInt("mainTeam", teamIndex);
            UnityEngine.PlayerPrefs.Save();
            if (MainMenuFixedItem.CurrentItemIndex == 1)
            {
                LoadTeamDataByIndex(TeamIndex);
            }
            ShowTopPartyAnimation();
        }
        /// <summary>
        /// True when any of the four slot members differs from Old_Team by the MemberInfo !=
        /// operator; empty slots compare as null.
        /// </summary>
        public bool IsChangeTeam()
        {
            for (int i = 0; i < TeamSize; ++i)
            {
                if (m_TeamSlotItem[i].MemberInfo != Old_Team[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles the filter panel, keeping the shared backdrop on while either panel is open.
        /// </summary>
        public void OnClickFilterButton()
        {
            if (m_FilterOptionRoot != null && m_SequenceBG != null && Sequence != null)
            {
                m_FilterOptionRoot.SetActive(!m_FilterOptionRoot.activeSelf);
                m_SequenceBG.SetActive(m_FilterOptionRoot.activeSelf || Sequence.activeSelf);
            }
        }

        /// <summary>
        /// Applies a filter by its enum value (0 All, 1 Attacker, 2 Tank, 3 Support). Sort order is
        /// kept, the label and highlight are updated, and the list returns to the top.
        /// </summary>
        public void FiltertemByType(int type)
        {
            m_CurrentFilterType = (FilterType)type;

            GetList();

            UpdateFilterButton();

            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.UpdateData(MemberList);
            }
        }

        /// <summary>
        /// Sets the filter label and moves the highlight onto the chosen button's frame. Each step
        /// is skipped if its list is missing or too short for the index.
        /// </summary>
        private void UpdateFilterButton()
        {
            int type = (int)m_CurrentFilterType;
            if (type >= 0)
            {
                if (m_FilterText != null && m_FilterButtonTextList != null && type < m_FilterButtonTextList.Count)
                {
                    m_FilterText.text = m_FilterTextString[type];
                }

                if (m_FilterLight != null && m_FilterButtonFrameList != null && type < m_FilterButtonFrameList.Count)
                {
                    // Passing false keeps the light's local layout inside the new frame rather
                    // than its world position.
                    m_FilterLight.transform.SetParent(m_FilterButtonFrameList[type].transform, false);
                    // As first sibling, it is drawn before the frame's other children, so it sits
                    // behind them.
                    m_FilterLight.transform.SetAsFirstSibling();
                }
            }
        }
    }
}
