/*
 * Shows the cost of one level at a chosen difficulty and starts the battle at that difficulty.
 * InitPageContent reads the level and its default difficulty, wires the difficulty bar to
 * ChangeLevel and builds a two-button function bar. ChangeLevel keeps m_Difficulty and the cost
 * labels in step. The battle button checks the cost through LevelSystem, and once that passes,
 * EnterLevel asks the server to enter the level, loads the chosen stage's content and then the
 * GamePlay scene. The back button plays the closing animation and pops the page after a delay,
 * with UI input turned off while a request or the closing is under way.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Difficulty page "Difficulty_Info" for one normal level: the page content holds the level
    /// and the default difficulty, and the page ID is the level ID ("world-map-chapter-level").
    /// Difficulty numbers are 1-based and index stageList at level - 1.
    /// </summary>
    public class DifficultyPage : UIPage
    {
        [SerializeField]
        private Animator m_PageAnimator = null;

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
        private FunctionBar FunctionBarTemplate = null;

        private FunctionBar FunctionBarController;

        private WorldContent.World.Map.Chapter.Level m_LevelContent = null;

        /// <summary>
        /// Chosen 1-based difficulty; it changes only through ChangeLevel, which accepts only
        /// levels that have a stage, and OnBattleButtonClick and EnterLevel read stageList at
        /// m_Difficulty - 1.
        /// </summary>
        private int m_Difficulty = 1;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            if(null != m_PageAnimator)
            {
                m_PageAnimator.Play("StaDiffReadyInfoAniTop");
            }
            // pageContent must hold the level at index 0 and a boxed int at index 1; other types
            // make these casts throw.
            m_LevelContent = (WorldContent.World.Map.Chapter.Level)pageContent[0];
            int defaultDifficulty = (int)pageContent[1];

            LevelSystem.LevelStatus levelStatus;
            // Without a status for PageID the bar is left untouched, yet the cost of the default
            // difficulty is still shown by the call below.
            if(null != m_DifficultyBarController && LevelSystem.Instance.TryGetLevelStatus(PageID, out levelStatus))
            {
                // The bar offers 1 up to the unlocked difficulty and is moved to the default one;
                // the explicit fill covers a default of 1, where the slider does not change.
                m_DifficultyBarController.InitDifficultyBar(levelStatus.UnlockedDifficulty);
                m_DifficultyBarController.OnValueChangeHandler += ChangeLevel;
                m_DifficultyBarController.GetComponentInChildren<Slider>().value = defaultDifficulty;
            }
            // A default with no stage is ignored, so m_Difficulty stays 1 and the cost labels keep
            // their prefab text.
            ChangeLevel(defaultDifficulty);

            SetFunctionBar();
        }

        private void SetFunctionBar()
        {
            // A fresh bar is instantiated on each InitPageContent and parented without keeping its
            // world position.
            FunctionBarController = Instantiate(FunctionBarTemplate);
            FunctionBarController.transform.SetParent(transform, false);
            FunctionBarController.transform.localScale = Vector3.one;

            FunctionBarController.SetTwoButtonLayout();
            FunctionBarController.SetButtonByIndex(0, "id_functionbar_back", SpriteManager.FunctionBarBackSprite, SpriteManager.FunctionBarBackGraySprite, OnBackButtonClick);
            FunctionBarController.SetButtonByIndex(1, "id_functionbar_startbattle", SpriteManager.FunctionBarBattleSprite, SpriteManager.FunctionBarBattleGraySprite, OnBattleButtonClick);

            FunctionBarController.SetButtonSoundByIndex(1, (int)AudioID.UI_stage_battle);
        }

        /// <summary>
        /// Level is 1-based; values outside 1..stageList.Count are ignored.
        /// </summary>
        public void ChangeLevel(int level)
        {
            // Example: with three stages, level 2 checks index 1 and passes, while levels 0 and 4
            // check indexes -1 and 3 and are dropped.
            if(CommonUtility.CheckListItemValid(m_LevelContent.stageList, level - 1))
            {
                m_Difficulty = level;
                SetCost(level);
            }
        }

        private void SetCost(int level)
        {
            // The three costs come back as out values computed from the stage, the difficulty and
            // the level's formula prefix.
            LevelSystem.GetCost(m_LevelContent.stageList[level - 1], level, m_LevelContent.formulaPrefix, out int power, out int gold, out int crystal);

            if(null != m_CoinCostObject && null != m_CoinCostText)
            {
                // A cost row is hidden when its amount is 0, though its text is still set.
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

        public void OnBattleButtonClick()
        {
            LevelSystem.GetCost(m_LevelContent.stageList[m_Difficulty - 1], m_Difficulty, m_LevelContent.formulaPrefix, out int power, out int gold, out int crystal);
            // On success the check calls EnterLevel; the retry callback is this method, so the
            // cost is counted again on retry.
            LevelSystem.Instance.ValidateToEnterLevel(power, gold, crystal, string.Format("{0}-{1}", PageID, m_Difficulty), EnterLevel, OnBattleButtonClick);
        }

        public void EnterLevel()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestEnterLevel(PageID, m_Difficulty), null, true);
            if(null != connection)
            {
                // The counter is captured by the closure below, so it counts every time-out of
                // this one connection.
                int retry_counter = 0;
                // Each handler turns UI input back on so the player can answer the retry message;
                // a failure is retried only for an error ID of 0 or less.
                connection.CanConnectionFailedRetryHandler = (int errorID) =>
                {
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                    return errorID <= 0;
                };
                connection.CanTimeOutRetryHandler = () =>
                {
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                    // Trace: the first time-out makes 1 and the second 2, both retried; the third
                    // makes 3 and stops, so at most two retries.
                    ++retry_counter;
                    return retry_counter < 3;
                };
                connection.UpdateRetryConnectionMessageHandler = (int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption) =>
                {
                    messageboxOption.heading = string.Empty;
                    UIPageManager.Instance.UIEventSystem.enabled = true;
                };
                connection.ConnectionSucceededHandler = (packetGroup) =>
                {
                    // On success input stays off while the scene changes.
                    LoadingPage.ShouldWait = false;
                    if(null != packetGroup && packetGroup.Contains<LevelInfoPacket>())
                    {
                        var Schema = packetGroup.ReplyPacket<LevelInfoPacket>().Data;
                        // The stage of the chosen difficulty is queued first; LoadGo then runs the
                        // callback once loading ends, building the level from the reply before
                        // GamePlay loads.
                        ContentLoaderScheduler.Instance.AddLoadContent(m_LevelContent.stageList[m_Difficulty - 1].stageID, ContentType.StageChallenge, true);
                        ContentLoaderScheduler.Instance.LoadGo(() =>
                        {
                            LevelSystem.Instance.BuildCurrentLevel(Schema);
                            SceneManager.LoadScene("GamePlay");
                            AudioManager.Instance.StopMuisc();
                        }, true, "id_loading_progress_level");
                    }
                };
            }
            else
            {
                Debug.LogError("RequestEnterLevel error");
                // No request was sent, so input is given back here.
                UIPageManager.Instance.UIEventSystem.enabled = true;
            }
        }

        void OnBackButtonClick()
        {
            UIPageManager.Instance.UIEventSystem.enabled = false;
            if(null != m_PageAnimator)
            {
                m_PageAnimator.Play("StaDiffReadyInfoAniDown");
            }
            // The delay lets the closing animation play before the page is popped by UIPage's own
            // PopLastPage.
            StartCoroutine(PopLastPage(UIPageSystem.DefaultPopPageDelayTime));
        }

        private IEnumerator PopLastPage(float waitSecond)
        {
            yield return new WaitForSeconds(waitSecond);
            PopLastPage();
        }
    }
}
