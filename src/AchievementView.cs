/*
 * Drives an achievement list screen: it filters the achievements by whether their map or level
 * difficulty is unlocked, then sorts them by one of four keys and feeds the result to a scrolling
 * window that builds each visible row through SetItem. SortContent and DisplayContent record the
 * chosen key or filter and then rebuild through UpdateList, which calls GetList. Enabling the view
 * resets both choices and turns off the surrounding map's scroll and drag controls; disabling it
 * turns them back on. The IDs of unlocked but unclaimed achievements are recomputed before each
 * rebuild, and they set the reward-all button sprite. RewardAllAchievement sends those IDs to the
 * server in one request and, on success, marks them claimed, loads the reward items and rebuilds
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GalriVo;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The current filter, sort key and repeat-press counter live in m_DisplayType, m_SortingType
    /// and m_SortCount. m_AchvList is both the sorted result and the data the scroll window indexes
    /// into when SetItem fills a row.
    /// </summary>
    public class AchievementView : MonoBehaviour
    {
        /// <summary>
        /// The fields from MainScroll through RightMessage belong to the surrounding map screen.
        /// SetMapControllEnable switches them off while this view is shown and back on when it is
        /// hidden.
        /// </summary>
        [SerializeField]
        private ScrollRect MainScroll;
        [SerializeField]
        private ScrollRect MapScroll;
        [SerializeField]
        private DragMainMenuController MapDragController;
        [SerializeField]
        private FixedItemPosition MainFixedItem;
        [SerializeField]
        private FixedItemPosition MapFixedItem;
        [SerializeField]
        private GameObject RightMessage;
        /// <summary>
        /// OnDisable asks this page to refresh its achievement event icon, so the map reflects any
        /// rewards claimed here.
        /// </summary>
        [SerializeField]
        private MapPage m_MapPage;

        /// <summary>
        /// Awake wires its OnItemUpdate callback to SetItem. The index it passes is a position in
        /// m_AchvList.
        /// </summary>
        [SerializeField]
        private VerticalInfiniteScrollWindow m_ScrollWindow;

        /// <summary>
        /// Shown only when the filtered list has no entries.
        /// </summary>
        [SerializeField]
        private GameObject m_NonAchievementText;

        /// <summary>
        /// Rows forward reward-icon clicks to this panel's ShowRewardItemDetail.
        /// </summary>
        [SerializeField]
        private RewardItemDetail m_RewardItemDetail;
        /// <summary>
        /// Highlight object that is moved under the light point of the selected display button.
        /// </summary>
        [SerializeField]
        private GameObject m_DisplayButtonLight;
        [SerializeField]
        private GameObject m_SortButtonLight;
        /// <summary>
        /// Indexed by the DisplayType value. The SortingType array below works the same way.
        /// Indexes beyond an array's length are skipped, so a missing point only leaves the
        /// highlight where it was.
        /// </summary>
        [SerializeField]
        private Transform[] m_DisplayLightPoint;
        [SerializeField]
        private Transform[] m_SortLightPoint;
        [SerializeField]
        private GameObject m_Sequence;
        /// <summary>
        /// Label that shows the localized name of the current sort key from m_SortingText.
        /// </summary>
        [SerializeField]
        private Text m_SequenceSortText;
        /// <summary>
        /// Direction arrow, flipped 180 degrees about X when the sort is reversed. It is hidden,
        /// and the type image shown instead, for sort keys that have no direction.
        /// </summary>
        [SerializeField]
        private Transform m_SequenceSortImage;
        [SerializeField]
        private GameObject m_SequenceSortTypeImage;

        /// <summary>
        /// Per-button arrows for Stage and Difficulty, rotated the same way as m_SequenceSortImage.
        /// </summary>
        [SerializeField]
        private Transform m_StageSortImage;
        [SerializeField]
        private Transform m_DifficultySortImage;

        /// <summary>
        /// Created lazily from the TextOut prefab on the first message, then reused for every later
        /// message.
        /// </summary>
        private TextPopEffectComponent m_TextPopEffectComponent = null;
        [SerializeField]
        private TextPopEffectComponent TextOut = null;
        /// <summary>
        /// Button image swapped between the two sprites below, depending on whether anything is
        /// claimable.
        /// </summary>
        [SerializeField]
        private Image m_RewardAllButton;
        [SerializeField]
        private Sprite m_CanRewardAllSprite;
        [SerializeField]
        private Sprite m_NotCanRewardAllSprite;

        /// <summary>
        /// Starts as Lock, but OnEnable calls DisplayContent(0), which switches it to Unlock.
        /// </summary>
        private DisplayType m_DisplayType = DisplayType.Lock;
        private SortingType m_SortingType = SortingType.Stage;

        /// <summary>
        /// Counts repeated presses of the same sort button and resets to 0 when a different one is
        /// chosen. Stage and Difficulty treat even counts as normal order and odd counts as
        /// reversed. AchievementType and RewardItem use the count to rotate which type leads. It
        /// starts at -1 so the SortContent(0) call in OnEnable lands on 0 when the key is already
        /// Stage.
        /// </summary>
        private int m_SortCount = -1;
        /// <summary>
        /// One label per SortingType, filled in Awake. The Count member sizes the array.
        /// </summary>
        private string[] m_SortingText = new string[(int)SortingType.Count];

        /// <summary>
        /// UI buttons pass these values as ints; Count is only a sentinel. GetList handles just
        /// Unlock and Lock, so any other value leaves the list empty.
        /// </summary>
        private enum DisplayType
        {
            Unlock,
            Lock,
            Count
        }

        /// <summary>
        /// SortContent casts its int argument to this type, so a button's int must match the member
        /// order here.
        /// </summary>
        private enum SortingType
        {
            Stage,
            Difficulty,
            AchievementType,
            RewardItem,
            Count
        }

        public GameObject m_AchievementPage;
        /// <summary>
        /// GetList clears and refills this same instance and returns it, so UpdateList's assignment
        /// keeps the same object that the scroll window was given.
        /// </summary>
        private List<AchievementInfo> m_AchvList = new List<AchievementInfo>();
		/// <summary>
		/// IDs of achievements that are unlocked but not yet claimed, rebuilt by UpdateRewardList
		/// and sent as one batch by RewardAllAchievement.
		/// </summary>
		private List<int> m_CanRewardAchievementIDList = new List<int>();

        /// <summary>
        /// Awake runs before OnEnable, so the row callback is wired before the first list build.
        /// The label order must follow the SortingType order, because SortContent indexes
        /// m_SortingText by the key's int value.
        /// </summary>
        void Awake()
        {
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.OnItemUpdate = (index, go) => SetItem(index, go);
            }

            m_SortingText[0] = SSLocalization.Instance.GetString("id_achievement_sort_stage");
            m_SortingText[1] = SSLocalization.Instance.GetString("id_achievement_sort_difficulty");
            m_SortingText[2] = SSLocalization.Instance.GetString("id_achievement_sort_achievementtype");
            m_SortingText[3] = SSLocalization.Instance.GetString("id_achievement_sort_rewarditem");
        }

        /// <summary>
        /// Order matters here. The claimable IDs are refreshed first. SortContent(0) then builds
        /// the list with whatever filter m_DisplayType holds, and DisplayContent(0) switches to
        /// Unlock and builds again. Last, the map controls are disabled and the scroll window is
        /// rewound and given the final list.
        /// </summary>
        void OnEnable()
        {
			UpdateRewardList ();

            // Forces the count so that SortContent(0) yields 0 in both cases: -1 incremented to 0
            // when the key is already Stage, or reset to 0 when it is not.
            m_SortCount = -1;
            SortContent(0);
            DisplayContent(0);

            // Turns off the map scrolls, drag controller and fixed item, hides RightMessage, and
            // turns on the list's own ScrollRect.
            SetMapControllEnable(false);
            if (MainScroll != null)
                MainScroll.gameObject.SetActive(false);
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.ScrollRect.StopMovement();
                m_ScrollWindow.UpdateData(m_AchvList);
            }
        }

        /// <summary>
        /// Undoes OnEnable: the map controls come back, the main scroll is shown again, and the
        /// sort-options panel is closed.
        /// </summary>
        void OnDisable()
        {
            SetMapControllEnable(true);
            if (m_MapPage != null)
            {
                m_MapPage.UpdateAchievementEventIcon();
            }
            if (MainScroll != null)
                MainScroll.gameObject.SetActive(true);
            SetSequenceActive(false);
        }

        /// <summary>
        /// Filters first, then sorts. parameters[0] holds numbers separated by '#'. With more than
        /// four parts, the first four form a level key "a-b-c-d" and the fifth is the required
        /// difficulty. With four or fewer, only the first two are used, as a map key "a-b". For
        /// example, "1#2#3#4#2" looks up level "1-2-3-4", and that achievement counts as unlocked
        /// only if the level exists and its UnlockedDifficulty is at least 2.
        /// </summary>
        public List<AchievementInfo> GetList()
        {
            // Refreshes the claimable IDs and the button sprite on every rebuild, so they follow
            // the same flags the comparators read.
            UpdateRewardList();

            m_AchvList.Clear();

            switch (m_DisplayType)
            {
                // Lock keeps an entry when its level is missing, when the level's unlocked
                // difficulty is below the required value, or when its map cannot be shown. These
                // are the exact complement of the Unlock test below.
                case DisplayType.Lock:
                    {
                        for (int i = 0; i < AchievementSystem.Instance.AchievementInfoList.Count; i++)
                        {
                            string[] mapParameters = AchievementSystem.Instance.AchievementInfoList[i].AchievementContent.parameters[0].Split('#');
                            if (mapParameters.Length > 4)
                            {
                                LevelSystem.LevelStatus level = null;
                                if (LevelSystem.Instance.TryGetLevelStatus(string.Format("{0}-{1}-{2}-{3}", mapParameters[0], mapParameters[1], mapParameters[2], mapParameters[3]), out level))
                                {
                                    if (level.UnlockedDifficulty < int.Parse(mapParameters[4]))
                                    {
                                        m_AchvList.Add(AchievementSystem.Instance.AchievementInfoList[i]);
                                    }
                                }
                                else
                                {
                                    m_AchvList.Add(AchievementSystem.Instance.AchievementInfoList[i]);
                                }
                            }
                            else
                            {
                                if (!LevelSystem.Instance.CanShowTheMap(string.Format("{0}-{1}", mapParameters[0], mapParameters[1])))
                                {
                                    m_AchvList.Add(AchievementSystem.Instance.AchievementInfoList[i]);
                                }
                            }
                        }
                    }
                    break;
                // Unlock keeps an entry only when its level exists and has reached the required
                // difficulty, or when its map can be shown.
                case DisplayType.Unlock:
                    {
                        for (int i = 0; i < AchievementSystem.Instance.AchievementInfoList.Count; i++)
                        {
                            string[] mapParameters = AchievementSystem.Instance.AchievementInfoList[i].AchievementContent.parameters[0].Split('#');
                            if (mapParameters.Length > 4)
                            {
                                LevelSystem.LevelStatus level = null;
                                if (LevelSystem.Instance.TryGetLevelStatus(string.Format("{0}-{1}-{2}-{3}", mapParameters[0], mapParameters[1], mapParameters[2], mapParameters[3]), out level)
                                    && level.UnlockedDifficulty >= int.Parse(mapParameters[4]))
                                {
                                    m_AchvList.Add(AchievementSystem.Instance.AchievementInfoList[i]);
                                }
                            }
                            else
                            {
                                if (LevelSystem.Instance.CanShowTheMap(string.Format("{0}-{1}", mapParameters[0], mapParameters[1])))
                                {
                                    m_AchvList.Add(AchievementSystem.Instance.AchievementInfoList[i]);
                                }
                            }
                        }
                    }
                    break;
            }

            // Every comparator first orders by GetAchievementState, so claimable entries come
            // first, then locked ones, then claimed ones, whatever the chosen key. Every
            // comparator also ends on Index, so entries that tie on everything else keep a fixed
            // order.
            switch (m_SortingType)
            {
                // Within one state, entries with fewer '#' parts come first, then the parts are
                // compared as integers in order. For example, "1#2" comes before "1#3" because 1
                // ties with 1 and 2 is less than 3. An odd m_SortCount reverses only these numeric
                // comparisons; the state, length and Index steps stay ascending.
                case SortingType.Stage:
                    {
                        if (m_SortCount % 2 == 0)
                        {
                            m_AchvList.Sort(delegate(AchievementInfo x, AchievementInfo y)
                            {
                                string[] mapX = x.AchievementContent.parameters[0].Split('#');
                                string[] mapY = y.AchievementContent.parameters[0].Split('#');
                                int compareValue = GetAchievementState(x).CompareTo(GetAchievementState(y));
                                if (compareValue == 0)
                                {
                                    compareValue = mapX.Length.CompareTo(mapY.Length);
                                }
                                // Each step is guarded by compareValue == 0, so the first part
                                // that differs decides the result and later parts are ignored.
                                for (int i = 0; i < Mathf.Min(mapX.Length, mapY.Length); i++)
                                {
                                    if (compareValue == 0 && mapX[i] != null && mapY[i] != null)
                                        compareValue = int.Parse(mapX[i]).CompareTo(int.Parse(mapY[i]));
                                }

                                // At this point the two lengths are equal, so this tie-break on
                                // parameters[1] applies only to short, map-level entries.
                                if (compareValue == 0 && mapX.Length < 4)
                                {
                                    compareValue = int.Parse(x.AchievementContent.parameters[1]).CompareTo(int.Parse(y.AchievementContent.parameters[1]));
                                }
                                if (compareValue == 0)
                                {
                                    compareValue = x.Index.CompareTo(y.Index);
                                }
                                return compareValue;
                            });
                        }
                        else
                        {
                            m_AchvList.Sort(delegate(AchievementInfo x, AchievementInfo y)
                            {
                                string[] mapX = x.AchievementContent.parameters[0].Split('#');
                                string[] mapY = y.AchievementContent.parameters[0].Split('#');
                                int compareValue = GetAchievementState(x).CompareTo(GetAchievementState(y));
                                if (compareValue == 0)
                                {
                                    compareValue = mapX.Length.CompareTo(mapY.Length);
                                }
                                for (int i = 0; i < Mathf.Min(mapX.Length, mapY.Length); i++)
                                {
                                    if (compareValue == 0 && mapX[i] != null && mapY[i] != null)
                                        compareValue = int.Parse(mapY[i]).CompareTo(int.Parse(mapX[i]));
                                }

                                if (compareValue == 0 && mapX.Length < 4)
                                {
                                    compareValue = int.Parse(y.AchievementContent.parameters[1]).CompareTo(int.Parse(x.AchievementContent.parameters[1]));
                                }
                                if (compareValue == 0)
                                {
                                    compareValue = x.Index.CompareTo(y.Index);
                                }
                                return compareValue;
                            });
                        }
                    }
                    break;
                // After state, length and the parameters[1] tie-break, the fifth part (difficulty)
                // decides before the location parts. For example, "2#1#1#1#2" comes before
                // "1#1#1#1#3" when the count is even, because difficulty 2 is less than 3 even
                // though its first part is higher.
                case SortingType.Difficulty:
                    {
                        if (m_SortCount % 2 == 0)
                        {
                            m_AchvList.Sort(delegate(AchievementInfo x, AchievementInfo y)
                            {
                                string[] mapX = x.AchievementContent.parameters[0].Split('#');
                                string[] mapY = y.AchievementContent.parameters[0].Split('#');
                                int compareValue = GetAchievementState(x).CompareTo(GetAchievementState(y));
                                if (compareValue == 0)
                                {
                                    compareValue = mapX.Length.CompareTo(mapY.Length);
                                }
                                if (compareValue == 0 && mapX.Length < 4)
                                {
                                    compareValue = int.Parse(x.AchievementContent.parameters[1]).CompareTo(int.Parse(y.AchievementContent.parameters[1]));
                                }
                                if (compareValue == 0)
                                {
                                    // Difficulty is compared only when both entries have a fifth
                                    // part.
                                    if (mapX.Length > 4 && mapX[4] != null && mapY.Length > 4 && mapY[4] != null)
                                        compareValue = int.Parse(mapX[4]).CompareTo(int.Parse(mapY[4]));

                                    // Capped at five parts, so any parts after the difficulty
                                    // never affect the order.
                                    for (int i = 0; i < Mathf.Min(mapX.Length, mapY.Length) && i < 5; i++)
                                    {
                                        if (compareValue == 0 && mapX[i] != null && mapY[i] != null)
                                            compareValue = int.Parse(mapX[i]).CompareTo(int.Parse(mapY[i]));
                                    }
                                }
                                if (compareValue == 0)
                                {
                                    compareValue = x.Index.CompareTo(y.Index);
                                }

                                return compareValue;
                            });
                        }
                        else
                        {
                            m_AchvList.Sort(delegate(AchievementInfo x, AchievementInfo y)
                            {
                                string[] mapX = x.AchievementContent.parameters[0].Split('#');
                                string[] mapY = y.AchievementContent.parameters[0].Split('#');
                                int compareValue = GetAchievementState(x).CompareTo(GetAchievementState(y));
                                if (compareValue == 0)
                                {
                                    compareValue = mapX.Length.CompareTo(mapY.Length);
                                }
                                if (compareValue == 0 && mapX.Length < 4)
                                {
                                    compareValue = int.Parse(y.AchievementContent.parameters[1]).CompareTo(int.Parse(x.AchievementContent.parameters[1]));
                                }
                                if (compareValue == 0)
                                {
                                    if (mapX.Length > 4 && mapX[4] != null && mapY.Length > 4 && mapY[4] != null)
                                        compareValue = int.Parse(mapY[4]).CompareTo(int.Parse(mapX[4]));

                                    for (int i = 0; i < Mathf.Min(mapX.Length, mapY.Length) && i < 5; i++)
                                    {
                                        if (compareValue == 0 && mapX[i] != null && mapY[i] != null)
                                            compareValue = int.Parse(mapY[i]).CompareTo(int.Parse(mapX[i]));
                                    }
                                }
                                if (compareValue == 0)
                                {
                                    compareValue = x.Index.CompareTo(y.Index);
                                }

                                return compareValue;
                            });
                        }
                    }
                    break;
                // Within one state, the rotated key (|Type-7| + m_SortCount) % 7 is compared y
                // against x, so larger keys lead. With a count of 0, Type 1 gets key 6 and Type 6
                // gets key 1, so Type 1 comes first. With a count of 1, Type 1 gets 0 and Type 6
                // gets 2, so Type 6 comes first. Each repeated press rotates which type leads.
                case SortingType.AchievementType:
                    {
                        m_AchvList.Sort(delegate(AchievementInfo x, AchievementInfo y)
                            {
                                string[] mapX = x.AchievementContent.parameters[0].Split('#');
                                string[] mapY = y.AchievementContent.parameters[0].Split('#');
                                int compareValue = GetAchievementState(x).CompareTo(GetAchievementState(y));
                                if (compareValue == 0)
                                {
                                    compareValue = ((Mathf.Abs(y.Type - 7) + m_SortCount) % 7).CompareTo((Mathf.Abs(x.Type - 7) + m_SortCount) % 7);
                                }
                                // Part-by-part numeric ordering is skipped whenever either entry
                                // has Type 1. The loop only matters when the type keys tie.
                                if (x.Type != 1 && y.Type != 1)
                                {
                                    for (int i = 0; i < Mathf.Min(mapX.Length, mapY.Length); i++)
                                    {
                                        if (compareValue == 0 && mapX[i] != null && mapY[i] != null)
                                            compareValue = int.Parse(mapX[i]).CompareTo(int.Parse(mapY[i]));
                                    }
                                }
                                if (compareValue == 0)
                                {
                                    compareValue = x.Index.CompareTo(y.Index);
                                }
                                return compareValue;
                            });
                    }
                    break;
                // Only the first reward item's type is used. C# % keeps the sign of the dividend,
                // so with a count of 0 types 1, 2 and 3 give -2, -1 and 0, and type 3 leads. With
                // a count of 3 they give 1, 2 and 0, so type 2 leads, then type 1, then type 3.
                // Ties then fall back to length, numeric parts and Index.
                case SortingType.RewardItem:
                    {
                        m_AchvList.Sort(delegate(AchievementInfo x, AchievementInfo y)
                            {
                                string[] mapX = x.AchievementContent.parameters[0].Split('#');
                                string[] mapY = y.AchievementContent.parameters[0].Split('#');
                                int compareValue = GetAchievementState(x).CompareTo(GetAchievementState(y));
                                if (compareValue == 0)
                                {
                                    compareValue = ((y.ItemList[0].type - 3 + m_SortCount) % 3).CompareTo((x.ItemList[0].type - 3 + m_SortCount) % 3);
                                }
                                if (compareValue == 0)
                                {
                                    compareValue = mapX.Length.CompareTo(mapY.Length);
                                }
                                for (int i = 0; i < Mathf.Min(mapX.Length, mapY.Length); i++)
                                {
                                    if (compareValue == 0 && mapX[i] != null && mapY[i] != null)
                                        compareValue = int.Parse(mapX[i]).CompareTo(int.Parse(mapY[i]));
                                }
                                if (compareValue == 0)
                                {
                                    compareValue = x.Index.CompareTo(y.Index);
                                }
                                return compareValue;
                            });
                    }
                    break;
            }

            Debug.Log("Achievement Count:" + m_AchvList.Count);

            return m_AchvList;
        }

        /// <summary>
        /// Ranks used by every comparator: 1 means claimable, 2 locked, 3 claimed. The three
        /// branches cover every combination of the two flags, so the final return of 0 is not
        /// reached for ordinary values.
        /// </summary>
        private int GetAchievementState(AchievementInfo info)
        {
            if (info.IsUnlock && !info.IsGetReward)
            {
                return 1;
            }
            else if (!info.IsUnlock)
            {
                return 2;
            }
            else if (info.IsUnlock && info.IsGetReward)
            {
                return 3;
            }
            return 0;
        }

        /// <summary>
        /// The window is rewound to the first item and its inertia stopped before the new data is
        /// set, so it does not keep scrolling across rows from the old list.
        /// </summary>
        public void UpdateList()
        {
            m_AchvList = GetList();
            if (m_NonAchievementText != null)
            {
                m_NonAchievementText.SetActive(m_AchvList.Count == 0);
            }

            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.ScrollRect.StopMovement();
                m_ScrollWindow.UpdateData(m_AchvList);
            }
        }

        /// <summary>
        /// The scroll window calls this for each row it shows. When InitItem returns false, the row
        /// is hidden and no handlers are attached. Otherwise a reward-icon click opens the detail
        /// panel, and a successful single claim refreshes the claimable IDs and the button sprite.
        /// </summary>
        private void SetItem(int index, GameObject obj)
        {
            if (obj != null)
            {
                AchievementItem achievementItem = obj.GetComponent<AchievementItem>();
                if (achievementItem != null)
                {
                    AchievementInfo info = m_AchvList[index];
                    if (info != null)
                    {
                        achievementItem.SetItemType(AchievementItem.ItemType.ListType);
                        bool isActive = achievementItem.InitItem(info);
                        achievementItem.gameObject.SetActive(isActive);
                        if (isActive && m_RewardItemDetail != null)
                        {
                            achievementItem.RewardItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                            achievementItem.ReceivedSuccessedHandler += UpdateRewardList;
                        }
                    }
                }
            }
        }

        public void SetAchievementPageActive(bool isActive)
        {
            if (m_AchievementPage != null)
            {
                m_AchievementPage.SetActive(isActive);
            }
        }
        /// <summary>
        /// The map controls and the list's ScrollRect are set to opposite states, so only one of
        /// them responds to drags at a time.
        /// </summary>
        public void SetMapControllEnable(bool isEnable)
        {
            if (MainScroll != null)
                MainScroll.enabled = isEnable;
            if (MapScroll != null)
                MapScroll.enabled = isEnable;
            if (MapDragController != null)
                MapDragController.enabled = isEnable;
            if (MapFixedItem != null)
                MapFixedItem.enabled = isEnable;
            if (RightMessage != null)
                RightMessage.SetActive(isEnable);
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.ScrollRect.enabled = !isEnable;
            }
        }

        /// <summary>
        /// Pressing the same button again increments the counter; a different button resets it to
        /// 0. For example, starting on Stage with a count of 0, pressing Stage gives 1 (reversed),
        /// pressing Stage again gives 2 (normal), and then pressing Difficulty gives 0. A type
        /// beyond the label array leaves the label unchanged but is still cast and applied.
        /// </summary>
        public void SortContent(int type)
        {
            if ((int)m_SortingType == type)
            {
                ++m_SortCount;
            }
            else
            {
                m_SortCount = 0;
            }
            if (m_SequenceSortText != null && type < m_SortingText.Length)
            {
                m_SequenceSortText.text = m_SortingText[type];
            }
            // The key and arrows are updated before the rebuild, because GetList reads
            // m_SortingType and m_SortCount.
            UpdateSortingType((SortingType)type);
            UpdateList();
        }

        /// <summary>
        /// Moves the sort highlight under the chosen button's light point. For Stage and
        /// Difficulty, the arrows show the direction: rotation (0,0,90) for an even count and
        /// (180,0,90), flipped, for an odd one. Other keys hide the direction arrow and show the
        /// type image instead.
        /// </summary>
        private void UpdateSortingType(SortingType type)
        {
            m_SortingType = type;
            if (m_SortButtonLight != null && (int)type < m_SortLightPoint.Length && m_SortLightPoint[(int)type] != null)
            {
                m_SortButtonLight.transform.SetParent(m_SortLightPoint[(int)type], false);
                m_SortButtonLight.transform.SetAsFirstSibling();
            }

            if (type == SortingType.Stage)
            {
                if (m_SequenceSortImage != null && m_SequenceSortTypeImage != null)
                {
                    m_SequenceSortImage.gameObject.SetActive(true);
                    m_SequenceSortTypeImage.SetActive(false);
                    m_SequenceSortImage.localEulerAngles = m_SortCount % 2 == 0 ? new Vector3(0, 0, 90) : new Vector3(180, 0, 90);
                }
                if (m_StageSortImage != null)
                {
                    m_StageSortImage.localEulerAngles = m_SortCount % 2 == 0 ? new Vector3(0, 0, 90) : new Vector3(180, 0, 90);
                }
            }
            else if (type == SortingType.Difficulty)
            {
                if (m_SequenceSortImage != null)
                {
                    m_SequenceSortImage.gameObject.SetActive(true);
                    m_SequenceSortTypeImage.SetActive(false);
                    m_SequenceSortImage.localEulerAngles = m_SortCount % 2 == 0 ? new Vector3(0, 0, 90) : new Vector3(180, 0, 90);
                }
                if (m_DifficultySortImage != null)
                {
                    m_DifficultySortImage.localEulerAngles = m_SortCount % 2 == 0 ? new Vector3(0, 0, 90) : new Vector3(180, 0, 90);
                }
            }
            else
            {
                if (m_SequenceSortImage != null)
                {
                    m_SequenceSortImage.gameObject.SetActive(false);
                    m_SequenceSortTypeImage.SetActive(true);
                }
            }
        }

        /// <summary>
        /// The int is cast with no range check. The list is rebuilt before the highlight moves, and
        /// the highlight stays put when no light point exists for that index.
        /// </summary>
        public void DisplayContent(int type)
        {
            m_DisplayType = (DisplayType)type;

            UpdateList();


            if (m_DisplayButtonLight != null && type < m_DisplayLightPoint.Length && m_DisplayLightPoint[type] != null)
            {
                m_DisplayButtonLight.transform.SetParent(m_DisplayLightPoint[type], false);
                m_DisplayButtonLight.transform.SetAsFirstSibling();
            }
        }

        public void SetSequenceActive(bool active)
        {
            if (m_Sequence != null)
            {
                m_Sequence.SetActive(active);
            }
        }


        /// <summary>
        /// A full bag stops the request and shows an error box first. Otherwise one request carries
        /// every claimable ID. With nothing to claim, a short pop-up text is shown instead.
        /// </summary>
        public void RewardAllAchievement()
        {
            if (BagSystem.Instance.IsBagFull())
            {
                UIUtility.ShowOKPage("id_bag_full_title", "id_bag_full_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
            }
			else if (m_CanRewardAchievementIDList.Count > 0)
			{
				// SetDestroySelf(false) keeps the connection object alive after the reply, and the
				// LoadGo callback below destroys it once the reward items have loaded.
				ServerConnection connection = ServerConnection.CreateServerConnectionUI (new RequestAchievementGetReward (m_CanRewardAchievementIDList), null, true);
				connection.SetDestroySelf (false);
				if (connection != null) {
					int retry_counter = 0;
					// Connection failures are retried only for error IDs of zero or below. The
					// timeout counter is captured by the closure, so calls 1 and 2 return true and
					// call 3 returns false, which allows two retries after timeouts for this
					// request.
					connection.CanConnectionFailedRetryHandler = (errorID) => {
						return errorID <= 0;
					};
					connection.CanTimeOutRetryHandler = () => {
						retry_counter++;
						return retry_counter < 3;
					};
					connection.ConnectionFailedHandler = (erroID, erroMessage) => {
					};
					// Blanks the heading of the retry message box.
					connection.UpdateRetryConnectionMessageHandler = (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption) => {
						messageboxOption.heading = string.Empty;
					};
					// Each achievement named in the reply is marked claimed and its items are
					// queued for loading. IDs not found locally are skipped. LoadGo then loads the
					// queued items, destroys the connection and shows the reward box.
					connection.ConnectionSucceededHandler = delegate(ServerRepliedPacketGroup group) {
						if (group.Contains<ReplyAchievementReward>())
						{
							ReplyAchievementRewardSchema replyData = group.ReplyPacket<ReplyAchievementReward>().Data;
							for (int i = 0; i < replyData.AchievementRewardList.Count; i++)
							{
								AchievementInfo info = AchievementSystem.Instance.GetAchievementInfoByID(replyData.AchievementRewardList[i].ID);
								if (info != null)
								{
									info.SetGetReward(true);

									for (int j = 0; j < replyData.AchievementRewardList[i].ItemList.Count; j++)
									{
										ContentLoaderScheduler.Instance.AddLoadContent(replyData.AchievementRewardList[i].ItemList[j].ItemID, replyData.AchievementRewardList[i].ItemList[j].ItemType, true);
									}
								}
							}
							ContentLoaderScheduler.Instance.LoadGo(() =>
							{
								GameObject.Destroy(connection.gameObject);
								UIUtility.ShowOKPage("id_achievement_reward_title", "id_achievement_reward_all_content", null, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD);
							}, true, "id_loading_progress_achievement");
						}

						// The ID list is cleared and the sprite reset even when the reply lacks
						// the reward packet. UpdateList then rebuilds both from the achievements'
						// current flags through GetList and UpdateRewardList.
						m_CanRewardAchievementIDList.Clear();
						if (m_RewardAllButton != null)
						{
							m_RewardAllButton.sprite = m_NotCanRewardAllSprite;
						}

						UpdateList();
					};
				}
			}
			else
			{
				ShowTextOut (SSLocalization.Instance.GetString ("id_achievement_no_reward"));
			}
        }

		/// <summary>
		/// Scans every achievement, not only the filtered ones, so the reward-all button reflects
		/// everything claimable. An empty result selects the not-claimable sprite.
		/// </summary>
		public void UpdateRewardList()
		{
			m_CanRewardAchievementIDList.Clear ();
			
			for (int i = 0; i < AchievementSystem.Instance.AchievementInfoList.Count; i++) {
				if (AchievementSystem.Instance.AchievementInfoList[i].IsUnlock && !AchievementSystem.Instance.AchievementInfoList[i].IsGetReward) {
					m_CanRewardAchievementIDList.Add (AchievementSystem.Instance.AchievementInfoList[i].ID);
				}
			}

			if (m_RewardAllButton != null)
			{
				m_RewardAllButton.sprite = m_CanRewardAchievementIDList.Count <= 0 ? m_NotCanRewardAllSprite : m_CanRewardAllSprite;
			}
		}

		/// <summary>
		/// Parenting with worldPositionStays false keeps the prefab's local layout under this view.
		/// Later calls only replace the text on the same instance.
		/// </summary>
		private void ShowTextOut(string text)
        {
            if (m_TextPopEffectComponent == null)
            {
                m_TextPopEffectComponent = GameObject.Instantiate<TextPopEffectComponent>(TextOut);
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
    }
}
