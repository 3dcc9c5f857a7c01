/*
 * Lists a chapter's levels in a vertical scroll window and runs the path from picking a level to
 * loading gameplay. InitPageContent reads the chapter id, fetches the levels and hands them to the
 * scroll window, which calls SetUpItem for each row. Clicking a row hides the other rows and
 * tweens the picked one up; ShowTeamHero then turns the function bar into back, confirm-or-battle
 * and world buttons, and OnBackListClick plus BackToList undo this. NowStageItem holds the picked
 * row across these steps, and event rows keep a schedule-changed callback while picked so that an
 * ended event forces a return or a refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class StagePage : UIPage
    {
        /// <summary>
        /// Recycles row views over m_LevelList and calls SetUpItem to fill each one; it is disabled
        /// while a row is picked.
        /// </summary>
        [SerializeField] VerticalInfiniteScrollWindow m_ScrollWindow;

        /// <summary>
        /// Replaced by GetLevelList on init and on refresh. Indices match the scroll rows passed to
        /// SetUpItem, and entries may be null and are skipped.
        /// </summary>
        [SerializeField] private List<WorldContent.World.Map.Chapter.Level> m_LevelList;

        /// <summary>
        /// Parent of the row views: OnClickStageItem hides every child but the picked one, and
        /// BackToList reactivates all of them.
        /// </summary>
        [SerializeField] private GameObject StageItemTarget;
        /// <summary>
        /// Only this point's world y is used, as the height the picked row tweens to.
        /// </summary>
        [SerializeField] private Transform m_StageItemPoint;

        /// <summary>
        /// The layout, the scroll rect and the scroll window are turned off together while a row is
        /// picked, so they stop moving the row being tweened.
        /// </summary>
        [SerializeField] private UnityEngine.UI.GridLayoutGroup StageItemLayout;
        [SerializeField] private UnityEngine.UI.ScrollRect ScrollView;
        /// <summary>
        /// Off while the detail view is shown, turned back on when returning to the list.
        /// </summary>
        [SerializeField] private UnityEngine.UI.Mask ScrolViewMask;

        /// <summary>
        /// Plays the detail-view enter and leave states alongside the row tweens.
        /// </summary>
        [SerializeField] private Animator TeamHero;
        [SerializeField] private FunctionBar FunctionBarTemplate;
        /// <summary>
        /// The single instance made from FunctionBarTemplate in SetFunctionBar; switched between
        /// the one-button list layout and the three-button detail layout.
        /// </summary>
        private FunctionBar m_FunctionBarController;

        private string m_ChapterID;
        /// <summary>
        /// World position of the picked row before it moved; the return tween in OnBackListClick
        /// goes back to it.
        /// </summary>
        private Vector3 itemOrigPosition = new Vector3();
        private Animator m_Animator;
        /// <summary>
        /// Null while no row is picked; set in OnClickStageItem and cleared only in BackToList.
        /// </summary>
        private StageItem NowStageItem;
        /// <summary>
        /// Set when an event ends but others remain; BackToList consumes it after the return tween
        /// finishes by rebuilding the list.
        /// </summary>
        private bool m_NeedToRefresh;
        /// <summary>
        /// Set just before the event difficulty page is pushed, so an expired row found by OnEnable
        /// on return leaves without the time-out box.
        /// </summary>
        private bool m_IsGoToDifficultyPage;
        /// <summary>
        /// Enter-level reply kept from the network callback until WaitForOneFrame builds the level
        /// from it.
        /// </summary>
        private ReplyEnterLevelSchema Schema;

        /// <summary>
        /// pageContent[0] is the chapter id string; when it is missing or null, m_ChapterID keeps
        /// its previous value. The list must be fetched before the scroll window's Init, which
        /// takes the list object itself.
        /// </summary>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if (pageContent.Count > 0 && pageContent[0] != null)
            {
                m_ChapterID = (string)pageContent[0];
            }

            PlayAnimation("StaDiffReadyInfoAniTop");

            GetLevelList();

            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.Init(m_LevelList, SetUpItem);
            }

            SetFunctionBar();
        }

        /// <summary>
        /// Runs again when this page becomes active after a pushed page, possibly with a row still
        /// picked. A still-valid event row gets its schedule callback back, since OnDisable removed
        /// it; an expired one either returns straight away after the difficulty page or shows the
        /// time-out box.
        /// </summary>
        private void OnEnable()
        {
            EventStageItem StageItem = NowStageItem as EventStageItem;
            if (StageItem != null)
            {
                if (StageItem.IsItemValid())
                {
                    StageItem.RegisterEventScheduleChanged(HandleEventScheduleChanged);
                }
                else if (m_IsGoToDifficultyPage)
                {
                    OnEventScheduleChanged();
                }
                else
                {
                    ShowTimeOutMessageBox();
                }
            }
        }

        private void OnDisable()
        {
            EventStageItem StageItem = NowStageItem as EventStageItem;
            if (StageItem != null)
            {
                StageItem.UnRegisterEventScheduleChanged(HandleEventScheduleChanged);
            }
        }

        /// <summary>
        /// For event chapters, records a shown time for every level when the page is destroyed,
        /// except while the application is quitting.
        /// </summary>
        private void OnDestroy()
        {
            if (LevelSystem.IsEventChapter(m_ChapterID) && !ManagerList.IsQuitting)
            {
                for (int i = 0; i < m_LevelList.Count; i++)
                {
                    if (m_LevelList[i] != null)
                    {
                        LevelSystem.Instance.UpdateEventLevelItemShownTime(m_LevelList[i].id);
                    }
                }
            }
        }

        /// <summary>
        /// Caches this object's Animator on first use; does nothing when there is none.
        /// </summary>
        private void PlayAnimation(string stateName)
        {
            if (null == m_Animator)
            {
                m_Animator = gameObject.GetComponent<Animator>();
            }

            if (null != m_Animator)
            {
                m_Animator.Play(stateName);
            }
        }

        private void GetLevelList()
        {
            m_LevelList = LevelSystem.Instance.GetLevelContentList(m_ChapterID);
        }

        /// <summary>
        /// Scroll window callback for row i and its pooled view. The level id joins this object's
        /// name and the level id, e.g. name N and id 3 give "N-3". Event rows only need Init and
        /// InitLayout; normal rows also need a stored level status and a default difficulty.
        /// </summary>
        private void SetUpItem(int i, GameObject item)
        {
            WorldContent.World.Map.Chapter.Level levelContent = m_LevelList[i];
            if (levelContent != null)
            {
                string levelId = string.Format("{0}-{1}", name, levelContent.id);
                if (LevelSystem.IsEventChapter(name))
                {
                    EventStageItem eventItem = item.GetComponent<EventStageItem>();
                    if (eventItem != null)
                    {
                        eventItem.Init(levelId, levelContent, this);
                        eventItem.InitLayout();
                    }
                }
                else
                {
                    LevelSystem.LevelStatus levelStatus;
                    if (LevelSystem.Instance.TryGetLevelStatus(levelId, out levelStatus))
                    {
                        int defalutDifficutly = 1;
                        // Scans from the unlocked difficulty down to 0 for the highest cleared
                        // one, keeping 1 when none is cleared. Example: unlocked 3, cleared {1, 2}
                        // gives 2, so selectedIndex 1 picks stageList[1].
                        for (int j = levelStatus.UnlockedDifficulty; j >= 0; --j)
                        {
                            if (levelStatus.ClearedDifficulties.Contains(j))
                            {
                                defalutDifficutly = j;
                                break;
                            }
                        }

                        // Difficulties count from 1 while stageList counts from 0; a pick of 0
                        // gives -1, and the row is then left untouched.
                        int selectedIndex = defalutDifficutly - 1;
                        if (selectedIndex >= 0 && levelContent.stageList != null && selectedIndex < levelContent.stageList.Count && levelContent.stageList[selectedIndex] != null)
                        {
                            WorldContent.World.Map.Chapter.Level.Stage defaultStageContent = levelContent.stageList[selectedIndex];

                            if (defaultStageContent != null)
                            {
                                // handle stage time 
                                float stageDuration = defaultStageContent.stageTime;
                                if (stageDuration < 0.0f)
                                {
                                    stageDuration = ContentManager.Instance.GetWorldContent().stageTime;
                                }

                                StageItem stageItem = item.GetComponent<StageItem>();
                                if (stageItem != null)
                                {
                                    stageItem.Init(levelId, levelContent, this);
                                    stageItem.InitLayout(defalutDifficutly, defaultStageContent);
                                    stageItem.SetDifficultyBar(levelStatus.ClearedDifficulties, levelStatus.UnlockedDifficulty, defalutDifficutly);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Normal chapters also turn the default page back on; event chapters leave it off.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();
            if (!LevelSystem.IsEventChapter(m_ChapterID))
            {
                PageSystem.SetDefaultPageActive(true);
            }
        }

        /// <summary>
        /// Null or invalid rows are ignored. Input stays disabled from here until ShowTeamHero runs
        /// at the end of the tween, so no second click can start during the move.
        /// </summary>
        public void OnClickStageItem(StageItem item)
        {
            if (item == null || !item.IsItemValid())
            {
                return;
            }

            UIPageManager.Instance.UIEventSystem.enabled = false;

            // Saved before the move as the target of the later return tween.
            itemOrigPosition = item.transform.position;
            NowStageItem = item;

            EventStageItem eventStageItem = NowStageItem as EventStageItem;
            if (eventStageItem != null)
            {
                eventStageItem.RegisterEventScheduleChanged(HandleEventScheduleChanged);
            }

            // The four controls are turned off only when all of them exist; BackToList turns them
            // back on.
            if (item.StageButton != null && ScrollView != null && m_ScrollWindow != null && StageItemLayout != null)
            {
                item.StageButton.enabled = false;
                ScrollView.enabled = false;
                m_ScrollWindow.enabled = false;
                StageItemLayout.enabled = false;
            }

            for (int i = 0; i < StageItemTarget.transform.childCount; ++i)
            {
                StageItem tempTest = StageItemTarget.transform.GetChild(i).GetComponent<StageItem>();
                if (tempTest != null && item != tempTest)
                {
                    tempTest.gameObject.SetActive(false);
                }
            }

            item.PlayAnimator("ItemjumpAni");

            // Moves the row to world x 0 and the anchor's height in 0.5 s, then iTween calls
            // ShowTeamHero on this object by name, so renaming that method breaks the chain.
            iTween.MoveTo(item.gameObject, iTween.Hash("x", 0, "y", m_StageItemPoint.position.y, "time", 0.5f, "oncompletetarget", gameObject, "oncomplete", "ShowTeamHero", "easetype", "easeOutQuart"));
        }

        /// <summary>
        /// End of the pick tween: hides the mask, shows the team animation, re-enables input and
        /// rebuilds the function bar for the detail view.
        /// </summary>
        public void ShowTeamHero()
        {
            AudioManager.Instance.PlaySoundByID(AudioID.UI_stage_iteminfo, 1.0f, false);

            if (ScrolViewMask != null && TeamHero != null)
            {
                ScrolViewMask.enabled = false;
                TeamHero.Play("partyStageInfoAni");
            }

            UIPageManager.Instance.UIEventSystem.enabled = true;

            if (m_FunctionBarController != null)
            {
                m_FunctionBarController.SetThreeButtonLayout();
                m_FunctionBarController.SetButtonByIndex(0, "id_functionbar_back", SpriteManager.FunctionBarBackSprite, SpriteManager.FunctionBarBackGraySprite, OnBackListClick);
                // Clears any callback left on slot 1; if a normal level has no stored status, slot
                // 1 stays without one.
                m_FunctionBarController.RemoveButtonCallbackByIndex(1);

                if (LevelSystem.IsEventChapter(m_ChapterID))
                {
                    m_FunctionBarController.SetButtonByIndex(1, "id_functionbar_confirm", SpriteManager.FunctionBarConfirmSprite, SpriteManager.FunctionBarConfirmGraySprite, OnConfirmClick);
                    m_FunctionBarController.SetButtonSoundByIndex(1, (int)AudioID.UI_stage_selectdifficult);
                }
                else
                {
                    LevelSystem.LevelStatus levelStatus;
                    if (LevelSystem.Instance.TryGetLevelStatus(NowStageItem.LevelID, out levelStatus))
                    {
                        // A level with only difficulty 1 unlocked goes straight to battle; more
                        // difficulties, and all event levels, open a difficulty page through
                        // OnConfirmClick.
                        if (levelStatus.UnlockedDifficulty == 1)
                        {
                            m_FunctionBarController.SetButtonByIndex(1, "id_functionbar_startbattle", SpriteManager.FunctionBarBattleSprite, SpriteManager.FunctionBarBattleGraySprite, OnBattleButtonClick);
                            m_FunctionBarController.SetButtonSoundByIndex(1, (int)AudioID.UI_stage_battle);
                        }
                        else
                        {
                            m_FunctionBarController.SetButtonByIndex(1, "id_functionbar_confirm", SpriteManager.FunctionBarConfirmSprite, SpriteManager.FunctionBarConfirmGraySprite, OnConfirmClick);
                            m_FunctionBarController.SetButtonSoundByIndex(1, (int)AudioID.UI_stage_selectdifficult);
                        }
                    }
                }

                m_FunctionBarController.SetButtonByIndex(2, "id_functionbar_world", SpriteManager.FunctionBarWorldSprite, SpriteManager.FunctionBarWorldGraySprite, OnWorldButtonClick);
            }
        }

        /// <summary>
        /// Leaves for the root page: input is blocked, the exit animation plays, and the pop waits
        /// 0.2 s longer than the default delay.
        /// </summary>
        private void OnWorldButtonClick()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;

            PlayAnimation("StaDiffReadyInfoAniDown");

            StartCoroutine(PopToLootPage(UIPageSystem.DefaultPopPageDelayTime + 0.2f));
        }

        private IEnumerator PopToLootPage(float waitSecond)
        {
            // The root page is activated before the wait so it is already shown under the exit
            // animation.
            PageSystem.RootPage.SetActive(true);

            yield return new WaitForSeconds(waitSecond);

            PageSystem.PopToLootPage();

            MapPage map_page = UIPageManager.Instance.GetPage<MapPage>();
            if (map_page != null)
            {
                map_page.ResetMapPage();
            }
        }

        /// <summary>
        /// Slot 0 action of the one-button list layout; leaves the page after the default pop
        /// delay.
        /// </summary>
        private void OnBackButtonClick()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;

            PlayAnimation("StaDiffReadyInfoAniDown");

            StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
        }

        /// <summary>
        /// Returns from the detail view to the list. It needs the mask, the bar, the team animator
        /// and a picked row; otherwise nothing happens and NowStageItem stays set.
        /// </summary>
        private void OnBackListClick()
        {
            AudioManager.Instance.PlaySoundByID(AudioID.UI_stage_back, 1.0f, false);

            if (ScrolViewMask != null && m_FunctionBarController != null && TeamHero != null && NowStageItem != null)
            {
                ScrolViewMask.enabled = true;
                m_FunctionBarController.SetOneButtonLayout();
                m_FunctionBarController.SetButtonCallbackByIndex(0, OnBackButtonClick);
                TeamHero.Play("partyStageInfoAni2");

                // After a 0.3 s delay the row moves back over 0.7 s to its saved position, then
                // iTween calls BackToList by name.
                iTween.MoveTo(NowStageItem.gameObject, iTween.Hash("x", itemOrigPosition.x, "y", itemOrigPosition.y, "z", itemOrigPosition.z, "delay", 0.3f, "time", 0.7f, "oncompletetarget", gameObject, "oncomplete", "BackToList", "easetype", "easeOutQuart"));
            }
        }

        /// <summary>
        /// Reactivates every row, and each child must carry a Button since its result is used
        /// directly.
        /// </summary>
        private void BackToList()
        {
            for (int i = 0; i < StageItemTarget.transform.childCount; ++i)
            {
                GameObject itemGo = StageItemTarget.transform.GetChild(i).gameObject;
                itemGo.SetActive(true);
                UnityEngine.UI.Button btnItemGo = itemGo.GetComponent<UnityEngine.UI.Button>();
                btnItemGo.enabled = true;
            }

            if (StageItemLayout != null && ScrollView != null && m_ScrollWindow != null)
            {
                StageItemLayout.enabled = true;
                ScrollView.enabled = true;
                m_ScrollWindow.enabled = true;
            }

            // The callback is removed before NowStageItem is cleared, because the cast needs the
            // picked row.
            EventStageItem eventStageItem = NowStageItem as EventStageItem;
            if (eventStageItem != null)
            {
                eventStageItem.UnRegisterEventScheduleChanged(HandleEventScheduleChanged);
            }

            NowStageItem = null;

            if (m_NeedToRefresh)
            {
                RefreshPage();
            }
        }

        /// <summary>
        /// Needs a picked row for the level name in the localized text; pressing OK runs
        /// OnEventScheduleChanged.
        /// </summary>
        private void ShowTimeOutMessageBox()
        {
            UIUtility.ShowOKPage(
                "id_event_level_end_title",
                string.Format(SSLocalization.Instance.GetString("id_event_level_end"), NowStageItem.LevelNameString),
                string.Empty,
                OnEventScheduleChanged);
        }

        /// <summary>
        /// A null schedule is taken as the event ending, and only matters while a row is picked.
        /// </summary>
        private void HandleEventScheduleChanged(ProductSchedule schedule)
        {
            if (NowStageItem != null && schedule == null)
            {
                ShowTimeOutMessageBox();
            }
        }

        /// <summary>
        /// If any event remains, returns to the list and flags a rebuild; otherwise leaves for the
        /// root page.
        /// </summary>
        private void OnEventScheduleChanged()
        {
            if (LevelSystem.Instance.HasEvent)
            {
                m_NeedToRefresh = true;
                OnBackListClick();
            }
            else
            {
                OnWorldButtonClick();
            }
        }

        /// <summary>
        /// The flag is cleared first so the rebuild runs once per request. Event chapters record
        /// shown times before the list is fetched again, and the view returns to row 0 before the
        /// new data is set.
        /// </summary>
        private void RefreshPage()
        {
            m_NeedToRefresh = false;
            if (LevelSystem.IsEventChapter(m_ChapterID))
            {
                for (int i = 0; i < m_LevelList.Count; i++)
                {
                    if (m_LevelList[i] != null)
                    {
                        LevelSystem.Instance.UpdateEventLevelItemShownTime(m_LevelList[i].id);
                    }
                }
            }

            GetLevelList();
            if (m_ScrollWindow != null)
            {
                m_ScrollWindow.GoToItem(0);
                m_ScrollWindow.UpdateData(m_LevelList);
            }
        }

        /// <summary>
        /// Opens the difficulty page for the picked row. Its argument list starts with the level
        /// content; normal levels also add a default difficulty.
        /// </summary>
        private void OnConfirmClick()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;
            ArrayList levelContent = new ArrayList();
            levelContent.Add(NowStageItem.LevelContent);
            int defalutDifficutly = 1;

            if (LevelSystem.IsEventChapter(m_ChapterID))
            {
                // Queues icon textures for every visible reward and opportunity item across all
                // stages: type 1 and type 5 load by item id, and type 9 loads a character icon for
                // each parameter, which int.Parse must read as a number.
                for (int i = 0; i < NowStageItem.LevelContent.stageList.Count; i++)
                {
                    var item = NowStageItem.LevelContent.stageList[i];
                    for (int j = 0; j < item.rewardItems.Count; j++)
                    {
                        if (CommonUtility.CheckListItemValid(item.rewardItems, j) && item.rewardItems[j].visible)
                        {
                            if (item.rewardItems[j].item.type == 1)
                            {
                                ContentLoaderScheduler.Instance.AddLoadContent(item.rewardItems[j].item.id, (int)ContentManager.ContentType.CharacterIconTexture);
                            }
                            else if (item.rewardItems[j].item.type == 5)
                            {
                                ContentLoaderScheduler.Instance.AddLoadContent(item.rewardItems[j].item.id, (int)ContentManager.ContentType.FoodIconTexture);
                            }
                            else if (item.rewardItems[j].item.type == 9)
                            {
                                for (int k = 0; k < item.rewardItems[j].item.parameters.Count; ++k)
                                {
                                    ContentLoaderScheduler.Instance.AddLoadContent(int.Parse(item.rewardItems[j].item.parameters[k]), (int)ContentManager.ContentType.CharacterIconTexture);
                                }
                            }
                        }
                    }

                    for (int j = 0; j < item.opportunityItems.Count; j++)
                    {
                        if (CommonUtility.CheckListItemValid(item.opportunityItems, j) && item.opportunityItems[j].visible)
                        {
                            if (item.opportunityItems[j].item.type == 1)
                            {
                                ContentLoaderScheduler.Instance.AddLoadContent(item.opportunityItems[j].item.id, (int)ContentManager.ContentType.CharacterIconTexture);
                            }
                            else if (item.opportunityItems[j].item.type == 5)
                            {
                                ContentLoaderScheduler.Instance.AddLoadContent(item.opportunityItems[j].item.id, (int)ContentManager.ContentType.FoodIconTexture);
                            }
                            else if (item.opportunityItems[j].item.type == 9)
                            {
                                for (int k = 0; k < item.opportunityItems[j].item.parameters.Count; ++k)
                                {
                                    ContentLoaderScheduler.Instance.AddLoadContent(int.Parse(item.opportunityItems[j].item.parameters[k]), (int)ContentManager.ContentType.CharacterIconTexture);
                                }
                            }
                        }
                    }
                }

                // The page is pushed only after the queued textures finish loading behind the bag
                // progress bar.
                ContentLoaderScheduler.Instance.LoadGo(delegate
                {
                    m_IsGoToDifficultyPage = true;
                    PageSystem.PushPage("Event_DifficultyInfo", NowStageItem.LevelID, false, levelContent);
                }, true, "id_loading_progress_bag");
            }
            else
            {
                LevelSystem.LevelStatus levelStatus;
                LevelSystem.Instance.TryGetLevelStatus(NowStageItem.LevelID, out levelStatus);
                // Highest cleared difficulty from the unlocked one down to 1, else 1; e.g.
                // unlocked 3 with only 1 cleared gives 1.
                for (int i = levelStatus.UnlockedDifficulty; i >= 1; --i)
                {
                    if (levelStatus.ClearedDifficulties.Contains(i))
                    {
                        defalutDifficutly = i;
                        break;
                    }
                }
                levelContent.Add(defalutDifficutly);
                PageSystem.PushPage("Difficulty_Info", NowStageItem.LevelID, false, levelContent);
            }
        }

        /// <summary>
        /// Same as PopToLootPage except that the map is reset before the parameterless PopLastPage
        /// runs.
        /// </summary>
        private IEnumerator PopLastPage(float waitSecond)
        {
            PageSystem.RootPage.SetActive(true);

            yield return new WaitForSeconds(waitSecond);

            MapPage map_page = UIPageManager.Instance.GetPage<MapPage>();
            if (map_page != null)
            {
                map_page.ResetMapPage();
            }

            PopLastPage();
        }

        /// <summary>
        /// Made as a child of this page without keeping its world position. Event chapters anchor
        /// it at bottom centre with a bottom pivot so it sits on the lower edge; it starts as one
        /// back button that leaves the page.
        /// </summary>
        private void SetFunctionBar()
        {
            m_FunctionBarController = Instantiate(FunctionBarTemplate);
            m_FunctionBarController.transform.SetParent(transform, false);
            m_FunctionBarController.transform.localScale = Vector3.one;

            if (LevelSystem.IsEventChapter(m_ChapterID))
            {
                RectTransform functionBarRect = m_FunctionBarController.GetComponent<RectTransform>();
                if (functionBarRect != null)
                {
                    functionBarRect.anchorMin = new Vector2(0.5f, 0);
                    functionBarRect.anchorMax = new Vector2(0.5f, 0);
                    functionBarRect.pivot = new Vector2(0.5f, 0);
                    functionBarRect.anchoredPosition = new Vector2(0, 0);
                }
            }

            m_FunctionBarController.SetOneButtonLayout();
            m_FunctionBarController.SetButtonByIndex(0, "id_functionbar_back", SpriteManager.FunctionBarBackSprite, SpriteManager.FunctionBarBackGraySprite, OnBackButtonClick);
        }

        /// <summary>
        /// The costs are read from the picked row's displayed text, and unreadable text ends the
        /// click without a message. The check gets the level id with "-1" added, e.g. "N-3" gives
        /// "N-3-1", and EnterLevel runs when it passes.
        /// </summary>
        public void OnBattleButtonClick()
        {
            if (NowStageItem == null || NowStageItem.StaminaText == null || NowStageItem.FeeText == null)
            {
                return;
            }

            int staminaCost, cashCost;
            if (!int.TryParse(NowStageItem.StaminaText.text, out staminaCost) || !int.TryParse(NowStageItem.FeeText.text, out cashCost))
            {
                return;
            }

            if (NowStageItem != null)
            {
                LevelSystem.Instance.ValidateToEnterLevel(staminaCost, cashCost, 0, string.Format("{0}-1", NowStageItem.LevelID), EnterLevel, OnBattleButtonClick);
            }
        }

        public void EnterLevel()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;

            // Input stays off while the enter-level request runs; each retry handler turns it back
            // on so its message box can be used.
            ServerConnection server_connection = ServerConnection.CreateServerConnectionUI(
                new RequestEnterLevel(NowStageItem.LevelID, 1f), null, true);

            if (null != server_connection)
            {
                int retry_counter = 0;
                // Connection failures retry only for error ids of zero or below.
                server_connection.CanConnectionFailedRetryHandler = (errorID) =>
                {
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                    return (errorID <= 0);
                };
                // retry_counter is shared by every call of this handler, so the first two timeouts
                // retry and the third stops.
                server_connection.CanTimeOutRetryHandler = () =>
                {
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                    retry_counter++;
                    return (retry_counter < 3);
                };
                server_connection.UpdateRetryConnectionMessageHandler = (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption) =>
                {
                    messageboxOption.heading = string.Empty;
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                };
                server_connection.ConnectionSucceededHandler = (ServerRepliedPacketGroup packetGroup2) =>
                {
                    LoadingPage.ShouldWait = false;
                    // A reply without LevelInfoPacket ends the flow here; otherwise the schema is
                    // kept and the first stage's texture loads before OnStageContentLoadComplete.
                    if (packetGroup2 != null && packetGroup2.Contains<LevelInfoPacket>())
                    {
                        Schema = packetGroup2.ReplyPacket<LevelInfoPacket>().Data;
                        ContentLoaderScheduler.Instance.AddLoadContent(NowStageItem.LevelContent.stageList[0].stageID, (int)ContentManager.ContentType.FirstStageTexture);
                        ContentLoaderScheduler.Instance.LoadGo(OnStageContentLoadComplete, true, "id_loading_progress_level");
                    }
                };
            }
            else
            {
                Debug.LogError("RequestEnterLevel error");
                UIPageManager.Instance.UIEventSystem.enabled = true;
            }
        }

        private void OnStageContentLoadComplete()
        {
            StartCoroutine(WaitForOneFrame());
        }

        /// <summary>
        /// Runs one frame after loading ends. It ends any running tutorial, builds the level from
        /// Schema, then loads the GamePlay scene and stops the music.
        /// </summary>
        private IEnumerator WaitForOneFrame()
        {
            yield return null;

            if (UIPageManager.Instance.RunningTutorial)
            {
                TutorialLauncher.EndCurrentTutorial();
                AnalyticsManager.Instance.OnFinishedTutorial("Team");
            }

            LevelSystem.Instance.BuildCurrentLevel(Schema);
            UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
            AudioManager.Instance.StopMuisc();
        }
    }
}
