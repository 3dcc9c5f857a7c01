/*
 * Drives an event level's difficulty selection page. InitPageContent takes the level from the page
 * content, sets up the difficulty bar and subscribes to the level's schedule notices. ChangeLevel
 * then fills the one-time and result reward lists, which are paged across fixed item slots, and
 * updates the cost, time and recommendation labels. The 1-based m_Difficulty it stores drives
 * OnBattleButtonClick, which validates the cost and calls EnterLevel to send the enter request and
 * load the GamePlay scene. Back and world buttons disable input, play the exit animation and pop
 * pages after a delay; a null schedule notice routes through the same world path.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EventDifficultyPage : UIPage
    {
        [SerializeField]
        private Animator m_PageAnimator = null;

        [SerializeField]
        private EventStageItem m_StageItem = null;

        [SerializeField]
        private GameObject m_OnceRewardItemTarget = null;

        [SerializeField]
        private List<StoreRewardItem> m_OnceRewardItemObjectList = new List<StoreRewardItem>();

        [SerializeField]
        private GameObject m_OnceLeftButton = null;

        [SerializeField]
        private GameObject m_OnceRightButton = null;

        [SerializeField]
        private Text m_OnceRewardPageCountText = null;

        [SerializeField]
        private GameObject m_OnceRewardPageCountObject = null;

        [SerializeField]
        private GameObject m_ResultRewardItemTarget = null;

        [SerializeField]
        private List<StoreRewardItem> m_ResultRewardItemObjectList = new List<StoreRewardItem>();

        [SerializeField]
        private GameObject m_ResultLeftButton = null;

        [SerializeField]
        private GameObject m_ResultRightButton = null;

        [SerializeField]
        private Text m_ResultRewardPageCountText = null;

        [SerializeField]
        private GameObject m_ResultRewardPageCountObject = null;

        [SerializeField]
        private DifficultyBarController m_DifficultyBarController = null;

        [SerializeField]
        private GameObject m_CoinCostObject = null;

        [SerializeField]
        private Text m_CoinCostText = null;

        [SerializeField]
        private GameObject m_StaminaCostObject = null;

        [SerializeField]
        private Text m_StaminaCostText = null;

        [SerializeField]
        private GameObject m_CrystalCostObject = null;

        [SerializeField]
        private Text m_CrystalCostText = null;

        [SerializeField]
        private List<Image> m_DifficultyNumImage = new List<Image>();

        [SerializeField]
        private Text m_RecommendRankText = null;

        [SerializeField]
        private Text m_RecommendLevelText = null;

        [SerializeField]
        private RewardItemDetail m_RewardItemDetail = null;

        [SerializeField]
        private FunctionBar FunctionBarTemplate = null;

        [SerializeField]
        private Text m_TimeText = null;

        [SerializeField]
        private GameObject m_OneTimeDropComplete = null;

        /// <summary>
        /// Fresh instance cloned from FunctionBarTemplate and parented to this page on each
        /// SetFunctionBar call.
        /// </summary>
        private FunctionBar FunctionBarController;

        private List<RewardItem> m_OnceRewardItemList = new List<RewardItem>();

        private List<RewardItem> m_ResultRewardItemList = new List<RewardItem>();

        private WorldContent.World.Map.Chapter.Level m_EventLevelContent = null;

        private EventLevelInfo m_EventLevelInfo = null;

        /// <summary>
        /// Current one-time reward page, 1-based once ChangeLevel has reset it to 0 and stepped it
        /// by 1.
        /// </summary>
        private int m_OnceCounter = 0;

        /// <summary>
        /// Current result reward page, kept the same way as m_OnceCounter.
        /// </summary>
        private int m_ResultCounter = 0;

        /// <summary>
        /// 1-based difficulty; every stage lookup uses m_Difficulty - 1 as the stageList index.
        /// </summary>
        private int m_Difficulty = 1;

        /// <summary>
        /// Set in OnEventScheduleChanged and read by PopToLootPage after the pop delay, so the map
        /// can open its event view when any event remains.
        /// </summary>
        private bool m_NeedOpenEventPage = false;

        /// <summary>
        /// Stops a second world pop while one is running; InitPageContent clears it when the page
        /// is shown again.
        /// </summary>
        private bool m_IsClosing = false;

        /// <summary>
        /// Cleared while an enter-level request is in flight so the end-of-event box stays hidden;
        /// both the success and failure handlers set it back.
        /// </summary>
        private bool m_CanShowTimeOutMessageBox = true;

        /// <summary>
        /// Balances the subscription added in InitPageContent, so a disabled page no longer reacts
        /// to schedule notices.
        /// </summary>
        void OnDisable()
        {
            if(null != m_EventLevelInfo)
            {
                m_EventLevelInfo.NotifyEventChangedHandler -= HandleEventScheduleChanged;
            }
        }

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            if(null != m_PageAnimator)
            {
                m_PageAnimator.Play("StaDiffReadyInfoAniTop");
            }
            // The first page content entry must be the event level; any other type makes this cast
            // throw.
            m_EventLevelContent = (WorldContent.World.Map.Chapter.Level)pageContent[0];

            if(null != m_DifficultyBarController)
            {
                // The bar gets one step per stage, and ChangeLevel(1) fills the page directly
                // before ChangeLevel is attached to the bar's value-change handler.
                m_DifficultyBarController.InitDifficultyBar(m_EventLevelContent.stageList.Count);
                ChangeLevel(1);
                m_DifficultyBarController.OnValueChangeHandler += ChangeLevel;
                Slider slider = m_DifficultyBarController.GetComponentInChildren<Slider>();
                // Plays the change sound on every slider move, separately from the ChangeLevel
                // handler.
                slider.onValueChanged.AddListener((float tempf) =>
                {
                    m_DifficultyBarController.PlayChangeValueSound();
                });

                // With a single stage there is nothing to choose, so the bar is hidden.
                m_DifficultyBarController.gameObject.SetActive(m_EventLevelContent.stageList.Count > 1);
            }

            var temp = LevelSystem.Instance.GetEventLevelInfoByID(m_EventLevelContent.id);
            if(null != temp)
            {
                m_EventLevelInfo = temp;
                if(null != m_StageItem)
                {
                    m_StageItem.Init(temp.EventLevelIDString, m_EventLevelContent, null);
                    m_StageItem.InitLayout();
                }
                // Each difficulty finished at least once gets the cleared number sprite;
                // m_DifficultyNumImage needs at least stageList.Count entries or the indexing
                // throws.
                for(int i = 0; i < m_EventLevelContent.stageList.Count; i++)
                {
                    if(temp.GetFinishedCountByDifficulty(i) > 0)
                        m_DifficultyNumImage[i].sprite = SpriteManager.Instance.GetClearedStageNumberSprite(i);
                }

                // Paired with the removal in OnDisable.
                temp.NotifyEventChangedHandler += HandleEventScheduleChanged;
            }

            SetFunctionBar();
            m_IsClosing = false;
        }

        private void HandleEventScheduleChanged(ProductSchedule schedule)
        {
            // A null schedule is handled as the event having ended, unless an enter request has
            // suppressed the box; closing the box calls OnEventScheduleChanged.
            if(null == schedule && m_CanShowTimeOutMessageBox)
            {
                UIUtility.ShowOKPage("id_event_level_end_title", string.Format(SSLocalization.Instance.GetString("id_event_level_end"), m_EventLevelContent.name), string.Empty, OnEventScheduleChanged);
            }
        }

        /// <summary>
        /// OnWorldButtonClick only starts a delayed coroutine, so setting m_NeedOpenEventPage
        /// afterwards still takes effect before PopToLootPage reads it.
        /// </summary>
        private void OnEventScheduleChanged()
        {
            OnWorldButtonClick();
            m_NeedOpenEventPage = LevelSystem.Instance.HasEvent;
        }

        private void SetFunctionBar()
        {
            FunctionBarController = Instantiate(FunctionBarTemplate);
            FunctionBarController.transform.SetParent(transform, false);
            FunctionBarController.transform.localScale = Vector3.one;

            // Slots 0, 1 and 2 map to back, start battle and world; only the battle slot gets its
            // own sound.
            FunctionBarController.SetButtonByIndex(0, "id_functionbar_back", SpriteManager.FunctionBarBackSprite, SpriteManager.FunctionBarBackGraySprite, OnBackButtonClick);
            FunctionBarController.SetButtonByIndex(1, "id_functionbar_startbattle", SpriteManager.FunctionBarBattleSprite, SpriteManager.FunctionBarBattleGraySprite, OnBattleButtonClick);
            FunctionBarController.SetButtonByIndex(2, "id_functionbar_world", SpriteManager.FunctionBarWorldSprite, SpriteManager.FunctionBarWorldGraySprite, OnWorldButtonClick);

            FunctionBarController.SetButtonSoundByIndex(1, (int)SoundInfo.UI_SE_Main.Quest_Battle);
        }

        public void ChangeLevel(int level)
        {
            // An out-of-range level changes nothing, and m_Difficulty keeps its previous value.
            if(CommonUtility.CheckListItemValid(m_EventLevelContent.stageList, level - 1))
            {
                m_Difficulty = level;
                var stage = m_EventLevelContent.stageList[level - 1];
                m_OnceRewardItemList.Clear();
                for(int i = 0; i < stage.rewardItems.Count; i++)
                {
                    if(stage.rewardItems[i].visible)
                    {
                        // A multi reward expands into one character reward of quantity 1 per
                        // parameter, e.g. parameters "12" and "40" give two entries with ids 12
                        // and 40; a non-numeric parameter makes int.Parse throw.
                        if(stage.rewardItems[i].item.type == (int)RewardType.RewardTypeMulti)
                        {
                            for(int j = 0; j < stage.rewardItems[i].item.parameters.Count; j++)
                            {
                                RewardItem item = new RewardItem();
                                item.type = (int)RewardType.RewardTypeCharacter;
                                item.id = int.Parse(stage.rewardItems[i].item.parameters[j]);
                                item.qty = 1;
                                m_OnceRewardItemList.Add(item);
                            }
                        }
                        else
                            m_OnceRewardItemList.Add(stage.rewardItems[i].item);
                    }
                }

                // Shows the completion mark when this difficulty has been finished at least once;
                // if no event info is found, the mark keeps its last state.
                if(null != m_OneTimeDropComplete)
                {
                    var info = LevelSystem.Instance.GetEventLevelInfoByID(m_EventLevelContent.id);
                    if(null != info)
                        m_OneTimeDropComplete.SetActive(info.GetFinishedCountByDifficulty(level - 1) > 0);
                }

                // Result rewards come from opportunityItems and use the same visibility filter and
                // multi-reward expansion as the one-time list.
                m_ResultRewardItemList.Clear();
                for(int i = 0; i < stage.opportunityItems.Count; i++)
                {
                    if(stage.opportunityItems[i].visible)
                    {
                        if(stage.opportunityItems[i].item.type == (int)RewardType.RewardTypeMulti)
                        {
                            for(int j = 0; j < stage.opportunityItems[i].item.parameters.Count; j++)
                            {
                                RewardItem item = new RewardItem();
                                item.type = (int)RewardType.RewardTypeCharacter;
                                item.id = int.Parse(stage.opportunityItems[i].item.parameters[j]);
                                item.qty = 1;
                                m_ResultRewardItemList.Add(item);
                            }
                        }
                        else
                            m_ResultRewardItemList.Add(stage.opportunityItems[i].item);
                    }
                }
                // Resetting to 0 and then stepping by +1 lands both lists on page 1 and refreshes
                // their slots.
                m_OnceCounter = 0;
                OnOnceLeftRightButtonClick(1);

                m_ResultCounter = 0;
                OnResultLeftRightButtonClick(1);

                if(null != m_OnceRewardItemTarget)
                    m_OnceRewardItemTarget.SetActive(m_OnceRewardItemList.Count > 0);

                if(null != m_ResultRewardItemTarget)
                    m_ResultRewardItemTarget.SetActive(m_ResultRewardItemList.Count > 0);

                SetCost(level);

                if(null != m_TimeText)
                {
                    float time = 0;
                    // A negative stage time falls back to the world's default; the label shows
                    // minutes and seconds, e.g. 125 gives "02:05".
                    if(stage.stageTime < 0)
                    {
                        time = ContentManager.Instance.GetWorldContent().stageTime;
                    }
                    else
                    {
                        time = stage.stageTime;
                    }
                    m_TimeText.text = string.Format("{0:D2}:{1:D2}", (int)(time / 60f), (int)(time % 60f));
                }

                if(null != m_RecommendRankText && null != m_RecommendLevelText)
                {
                    m_RecommendRankText.text = stage.recommendedRank.ToString();
                    m_RecommendLevelText.text = stage.recommendedLevel.ToString();
                }
            }
        }

        private void SetCost(int level)
        {
            if(CommonUtility.CheckListItemValid(m_EventLevelContent.stageList, level - 1))
            {
                string formulaPrefix = m_EventLevelContent.formulaPrefix;
                // The cost comes from the stage, the 1-based level and the level's formula prefix;
                // each currency whose cost is zero has its cost object hidden.
                LevelSystem.GetCost(m_EventLevelContent.stageList[level - 1], level, formulaPrefix, out int power, out int gold, out int crystal);

                if(null != m_CoinCostObject && null != m_CoinCostText)
                {
                    m_CoinCostObject.SetActive(gold != 0);
                    m_CoinCostText.text = gold.ToString();
                }

                if(null != m_StaminaCostObject && null != m_StaminaCostText)
                {
                    m_StaminaCostObject.SetActive(power != 0);
                    m_StaminaCostText.text = power.ToString();
                }

                if(null != m_CrystalCostObject && null != m_CrystalCostText)
                {
                    m_CrystalCostObject.SetActive(crystal != 0);
                    m_CrystalCostText.text = crystal.ToString();
                }
            }
        }

        /// <summary>
        /// index is the page step (+1 or -1). The page math assumes a non-empty slot list, since it
        /// divides by the slot count. With 7 items and 3 slots there are 3 pages: 7 / 3 = 2 plus 1
        /// for the remainder. Pages 1 and 2 show all slots, and page 3 shows only slot 0, because
        /// (7 - 6) % 3 = 1. The right button appears while items remain past the current page: on
        /// page 2, 7 &gt; 6, and on page 3, 7 &gt; 9 is false.
        /// </summary>
        public void OnOnceLeftRightButtonClick(int index)
        {
            m_OnceCounter += index;

            if(null != m_OnceRightButton && null != m_OnceLeftButton)
            {
                m_OnceRightButton.SetActive(m_OnceRewardItemList.Count > (m_OnceCounter * m_OnceRewardItemObjectList.Count));
                m_OnceLeftButton.SetActive(m_OnceCounter != 1);
            }


            if(null != m_OnceRewardPageCountText)
            {
                // maxPage is the item count divided by the slot count, rounded up. An empty list
                // gives "1/0", hides the page count object and hides every slot.
                int maxPage = m_OnceRewardItemList.Count / m_OnceRewardItemObjectList.Count;
                if(m_OnceRewardItemList.Count % m_OnceRewardItemObjectList.Count != 0)
                    maxPage++;
                if(null != m_OnceRewardPageCountObject)
                    m_OnceRewardPageCountObject.SetActive(maxPage > 1);
                m_OnceRewardPageCountText.text = string.Format("{0}/{1}", m_OnceCounter, maxPage);
            }




            for(int i = 0; i < m_OnceRewardItemObjectList.Count; i++)
            {
                if(CommonUtility.CheckListItemValid(m_OnceRewardItemObjectList, i))
                {
                    // Slots on full pages stay visible; on the last partial page, only slots below
                    // the leftover count (items remaining modulo slot count) are shown.
                    m_OnceRewardItemObjectList[i].gameObject.SetActive(
                        (m_OnceCounter <= (m_OnceRewardItemList.Count / m_OnceRewardItemObjectList.Count) || (i + 1) <= (m_OnceRewardItemList.Count - ((m_OnceCounter - 1) * m_OnceRewardItemObjectList.Count)) % m_OnceRewardItemObjectList.Count));
                    // Index of the reward this slot shows: slot count times (page - 1) plus slot
                    // index. Slots whose index has no reward are not re-initialized.
                    int counter = m_OnceRewardItemObjectList.Count * (m_OnceCounter - 1) + i;
                    if(CommonUtility.CheckListItemValid(m_OnceRewardItemList, counter))
                    {
                        m_OnceRewardItemObjectList[i].Init(m_OnceRewardItemList[counter], true);
                        if(null != m_RewardItemDetail)
                            m_OnceRewardItemObjectList[i].ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                    }
                }
            }
        }

        /// <summary>
        /// Same paging rules as OnOnceLeftRightButtonClick, applied to the result rewards and their
        /// own slots and buttons.
        /// </summary>
        public void OnResultLeftRightButtonClick(int index)
        {
            m_ResultCounter += index;


            if(null != m_ResultRightButton && null != m_ResultLeftButton)
            {
                m_ResultRightButton.SetActive(m_ResultRewardItemList.Count > (m_ResultCounter * m_ResultRewardItemObjectList.Count));
                m_ResultLeftButton.SetActive(m_ResultCounter != 1);
            }

            if(null != m_ResultRewardPageCountText)
            {
                int maxPage = m_ResultRewardItemList.Count / m_ResultRewardItemObjectList.Count;
                if(m_ResultRewardItemList.Count % m_ResultRewardItemObjectList.Count != 0)
                    maxPage++;
                if(null != m_ResultRewardPageCountObject)
                    m_ResultRewardPageCountObject.SetActive(maxPage > 1);
                m_ResultRewardPageCountText.text = string.Format("{0}/{1}", m_ResultCounter, maxPage);
            }

            for(int i = 0; i < m_ResultRewardItemObjectList.Count; i++)
            {
                if(CommonUtility.CheckListItemValid(m_ResultRewardItemObjectList, i))
                {
                    m_ResultRewardItemObjectList[i].gameObject.SetActive(
                        (m_ResultCounter <= (m_ResultRewardItemList.Count / m_ResultRewardItemObjectList.Count) || (i + 1) <= (m_ResultRewardItemList.Count - ((m_ResultCounter - 1) * m_ResultRewardItemObjectList.Count)) % m_ResultRewardItemObjectList.Count));
                    int counter = m_ResultRewardItemObjectList.Count * (m_ResultCounter - 1) + i;
                    if(CommonUtility.CheckListItemValid(m_ResultRewardItemList, counter))
                    {
                        m_ResultRewardItemObjectList[i].Init(m_ResultRewardItemList[counter], true);
                        if(null != m_RewardItemDetail)
                            m_ResultRewardItemObjectList[i].ItemClickHandler += m_RewardItemDetail.ShowRewardItemDetail;
                    }
                }
            }
        }

        public void OnBattleButtonClick()
        {
            string formulaPrefix = m_EventLevelContent.formulaPrefix;
            // The cost is recomputed for the currently selected difficulty so validation uses the
            // same numbers SetCost displayed.
            LevelSystem.GetCost(m_EventLevelContent.stageList[m_Difficulty - 1], m_Difficulty, formulaPrefix, out int power, out int gold, out int crystal);

            if(null != m_EventLevelContent)
            {
                EventLevelInfo info = LevelSystem.Instance.GetEventLevelInfoByID(m_EventLevelContent.id);
                if(null != info)
                {
                    // The level label joins the event id string and the difficulty, e.g.
                    // difficulty 2 gives "<id>-2"; EnterLevel and this method are passed as the
                    // two callbacks.
                    LevelSystem.Instance.ValidateToEnterLevel(power, gold, crystal, string.Format("{0}-{1}", info.EventLevelIDString, m_Difficulty), EnterLevel, OnBattleButtonClick);
                }
            }
        }

        public void EnterLevel()
        {
            // Input stays off while the request runs; the retry handlers and the null-connection
            // branch turn it back on.
            UIPageManager.Instance.UIEventSystem.enabled = false;
            var info = LevelSystem.Instance.GetEventLevelInfoByID(m_EventLevelContent.id);
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestEnterLevel(info.EventLevelIDString, m_Difficulty));
            if(null != connection)
            {
                int retry_counter = 0;
                m_CanShowTimeOutMessageBox = false;
                // A failed connection may be retried only when errorID is zero or negative.
                connection.CanConnectionFailedRetryHandler = (int errorID) =>
                {
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                    return errorID <= 0;
                };
                // Each timeout increments retry_counter, so the first two timeouts return true (1
                // < 3, 2 < 3) and the third returns false.
                connection.CanTimeOutRetryHandler = () =>
                {
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                    ++retry_counter;
                    return retry_counter < 3;
                };
                connection.UpdateRetryConnectionMessageHandler = (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption) =>
                {
                    messageboxOption.heading = string.Empty;
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                };
                // Success proceeds only when the reply holds a LevelInfoPacket. The selected
                // stage's content is queued, and after loading the level is built from the reply
                // schema before the GamePlay scene loads.
                connection.ConnectionSucceededHandler = (packetGroup) =>
                {
                    LoadingPage.ShouldWait = false;
                    m_CanShowTimeOutMessageBox = true;
                    if(null != packetGroup && packetGroup.Contains<LevelInfoPacket>())
                    {
                        var Schema = packetGroup.ReplyPacket<LevelInfoPacket>().Data;
                        ContentLoaderScheduler.Instance.AddLoadContent(m_EventLevelContent.stageList[m_Difficulty - 1].stageID, ContentType.StageChallenge, true);
                        ContentLoaderScheduler.Instance.LoadGo(()=>
                        {
                            LevelSystem.Instance.BuildCurrentLevel(Schema);
                            SceneManager.LoadScene("GamePlay");
                        }, true, "id_loading_progress_difficulty_level");
                    }
                };

                connection.ConnectionFailedHandler = (int erroID, string erroMessage) =>
                {
                    m_CanShowTimeOutMessageBox = true;
                    // Error 522 takes the same route as the end-of-event notice: back to the map,
                    // with the event view reopened when any event remains.
                    if(erroID == 522)
                    {
                        OnEventScheduleChanged();
                    }
                };
            }
            else
            {
                // No connection object was created, so input is turned back on here.
                Debug.LogError("RequestEnterLevel error");
                UIPageManager.Instance.UIEventSystem.enabled = true;
            }
        }

        /// <summary>
        /// Pops one page once the exit animation's default delay has passed.
        /// </summary>
        void OnBackButtonClick()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;
            if(null != m_PageAnimator)
            {
                m_PageAnimator.Play("StaDiffReadyInfoAniDown");
            }
            StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
        }

        /// <summary>
        /// Called both by the world button and by the end-of-event path, so the m_IsClosing guard
        /// keeps a second call from starting another pop.
        /// </summary>
        void OnWorldButtonClick()
        {
            if(m_IsClosing)
                return;
            m_IsClosing = true;
            UIPageManager.Instance.UIEventSystem.enabled = false;
            if(null != m_PageAnimator)
            {
                m_PageAnimator.Play("StaDiffReadyInfoAniDown");
            }
            StartCoroutine(PopToLootPage(UIPageSystem.DefaultPopPageDelayTime));
        }

        private IEnumerator PopLastPage(float waitSecond)
        {
            yield return new WaitForSeconds(waitSecond);
            PopLastPage();
        }

        /// <summary>
        /// After the delay, pops to the root page, resets the map page and opens its event view
        /// when m_NeedOpenEventPage is set; nothing happens when PageSystem is null.
        /// </summary>
        private IEnumerator PopToLootPage(float waitSecond)
        {
            yield return new WaitForSeconds(waitSecond);
            if(null != PageSystem)
            {
                PageSystem.PopToLootPage();
                var page = UIPageManager.Instance.GetPage<MapPage>();
                if(null != page)
                {
                    page.ResetMapPage();
                    if(m_NeedOpenEventPage)
                    {
                        page.OnClickEvent();
                    }
                }
            }
        }
    }
}
