/*
 * Runs one gameplay level from scene start to exit. Awake registers the component as the static
 * Instance, picks the level's PlayMaker FSM and swaps in a tutorial template when one exists.
 * InitLevelData then starts the level timer and sets phase decay rates, and Update advances
 * LevelSystem every frame. Shared state lives in GamePlaySettings flags such as IsTimeUp,
 * IsGameOver and IsSetupWave. The exit paths all end by loading the MainMenu scene:
 * OnShowResultPage scores achievements and reports the finished level to the server before
 * ShowResultPage runs, while OnShowEpisodePage records the leave, time-up or failure status.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/LevelControlComponent")]
    public class LevelControlComponent : MonoBehaviour
    {
        #region Event Time

        /// <summary>
        /// The PlayMaker state machine that drives the level scene; Awake fills it from the enabled
        /// FSMs on this object when it is still unset.
        /// </summary>
        private PlayMakerFSM m_LevelSceneFSM;
        [SerializeField]
        protected static Camera m_EffectCamera;
        [SerializeField]
        protected GameplayTimerComponent m_GameplayTimer;

        /// <summary>
        /// Holds the FsmName of the FSM that Awake picked, and stays empty when no enabled FSM is
        /// found.
        /// </summary>
        public string ActiveFSMName = string.Empty;

        public float GameplayElapsedTime { get { return m_GameplayTimer.ElapsedTime; } }
        /// <summary>
        /// Backed by GamePlaySettings rather than this component; the timer handler added in
        /// InitLevelData sets it, and ResetGame clears it.
        /// </summary>
        public bool IsTimeUp { get { return GamePlaySettings.Instance.IsTimeUp; } }
        public bool ShouldShowContinueAnimation = true;

        /// <summary>
        /// Assigned in Awake, so the most recently awakened component is the one the static methods
        /// see; OnShowResultPage does nothing while it is null.
        /// </summary>
        public static LevelControlComponent Instance{ get; private set; }

        void Awake()
        {
            Instance = this;

            if (m_LevelSceneFSM == null)
            {
                var components = gameObject.GetComponents<PlayMakerFSM>();
                if (components != null)
                {
                    // Each enabled FSM overwrites the previous pick, so when several are enabled
                    // the last one returned by GetComponents wins.
                    foreach (var component in components)
                    {
                        if (component.enabled)
                        {
                            m_LevelSceneFSM = component;
                            ActiveFSMName = m_LevelSceneFSM.FsmName;
                        }
                    }
                }
            }


            // The FSM's template is replaced only when an FSM was found and a level ID is set; a
            // missing tutorial name or a missing asset leaves the FSM as authored.
            if (m_LevelSceneFSM != null && !string.IsNullOrEmpty(LevelSystem.Instance.LevelID) )
            {
                var fsmName = TutorialLauncher.GetTutorialFSMNameByID(LevelSystem.Instance.LevelID);
                if (!string.IsNullOrEmpty(fsmName))
                {
                    // Loaded from Resources under FsmTemplates/ plus the tutorial FSM name, so the
                    // asset must sit at exactly that path.
                    FsmTemplate template = Resources.Load<FsmTemplate>("FsmTemplates/" + fsmName);

                    if (null != template)
                    {
                        m_LevelSceneFSM.SetFsmTemplate(template);
                    }
                }
            }

        }


       
        public bool IsTutorialLevel()
        {
            // Matches a substring of the current level's Name using string.Contains, which is
            // case-sensitive: "Tutorial01" counts, "tutorial01" does not.
            return ( LevelSystem.Instance.CurrentLevel != null && LevelSystem.Instance.CurrentLevel.Name.Contains("Tutorial") );
        }

        void Start()
        {
            GameObject obj = GameObject.Find("Camera-ShowEffectLayer");
            if (obj != null)
            {
                // If the named object is absent the camera stays null, and ActiveEffectCamera then
                // does nothing.
                m_EffectCamera = obj.GetComponent<Camera>();
            }
        }

        // Update is called once per frame
        void Update()
        {
            LevelSystem.Instance.UpdateLevelData();
        }

        #endregion Event Time

        #region Level Initialization

        public void InitLevelData(LevelComponent levelComponent)
        {
            // Without a timer the duration and the time-up handler are skipped, but the phase
            // decrease rates below are still applied.
            if (null != m_GameplayTimer && levelComponent != null)
            {
                m_GameplayTimer.Duration = levelComponent.LevelDuration;
                m_GameplayTimer.OnTriggerHandler += () =>
                {
                    // Raising this flag is what later makes OnShowEpisodePage record the TimeUp
                    // exit status.
                    GamePlaySettings.Instance.IsTimeUp = true;
                };
                m_GameplayTimer.StartTimer();
            }

            if (levelComponent != null)
            {
                PhaseManager.Instance.HeroPhaseDecreaseAmountPerSecond = levelComponent.HeroPhaseDecreaseAmount;
                PhaseManager.Instance.EnemyPhaseDecreaseAmountPerSecond = levelComponent.EnemyPhaseDecreaseAmount;
            }
        }

        #endregion Level Initialization

        #region ResetGame

        /// <summary>
        /// Returns heroes, monsters and the timer to their starting state, then leaves the game in
        /// wave-setup mode with the ATB paused.
        /// </summary>
        public void ResetGame()
        {
            HeroTeamComponent.Current.ResetData();
            MonsterTeamComponent.Current.SetTarget(null);
            foreach (MonsterComponent monster in MonsterTeamComponent.Current.MonsterList)
            {
                if (null != monster)
                {
                    // For each non-null monster, RebuildMonster runs before ResetMonster; null
                    // entries in the list are skipped.
                    monster.RebuildMonster(false);
                    monster.ResetMonster(false);
                }
            }

            if (null != m_GameplayTimer)
            {
                m_GameplayTimer.ResetTimer();
                // The time-up flag is cleared only when a timer exists, which matches
                // InitLevelData setting it only through the timer.
                GamePlaySettings.Instance.IsTimeUp = false;
            }
            GamePlaySettings.Instance.IsSetupWave = true;
            GamePlaySettings.Instance.PauseATB();
        }

        #endregion ResetGame



        public int GetCrystalCount()
        {
            return (int)BagSystem.Instance.Crystal;
        }

        #region Leave Level

        /// <summary>
        /// Opens a yes/no quit dialog and pauses the game. Yes leaves for the episode page, and
        /// both answers resume play and re-enable the effect camera. If the message box cannot be
        /// created, nothing happens and the game keeps running.
        /// </summary>
        public static void OnLeaveLevel()
        {
            var component = MessageBoxComponent.CreateMessageBox("QuitMessageBox", true, null);
            if (component != null)
            {
                component.SetMessageBoxActive(true);
                GamePlaySettings.Instance.Pause();
                component.SetTitle("id_game_play_quit_game_title");
                component.SetContentText("id_game_play_quit_content");
                component.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_GENERAL);
                component.SetMessageBoxType(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO);
                component.HandleYesEventDelegate = () =>
                {
                    OnShowEpisodePage();
                    GamePlaySettings.Instance.Resume();
                    ActiveEffectCamera(true);
                };
                component.HandleNoEventDelegate = () =>
                {
                    GamePlaySettings.Instance.Resume();
                    ActiveEffectCamera(true);
                };
            }
        }

        #endregion Leave Level

        #region Show Next Scene

        /// <summary>
        /// Marks the level complete and sends analytics. It gathers the alive heroes' GUIDs and the
        /// achievements earned this run, then sends a RequestExitLevel to the server. Success loads
        /// the result page; failure falls back to the episode page.
        /// </summary>
        public static void OnShowResultPage()
        {
            if (Instance == null)
            {
                return;
            }
            // The status is set before the analytics call, which reads it back; ToString("G")
            // gives the enum member name, e.g. "Complete".
            LevelSystem.Instance.ExitStatus = LevelSystem.LevelExitStatus.Complete;
            AnalyticsManager.Instance.SendLevelExitEvent(LevelSystem.Instance.ExitStatus.ToString("G"), LevelSystem.Instance.FullLevelID);

            //Send Finished Level event
            AnalyticsManager.SendFinishedLevelEvent(LevelSystem.Instance.FullLevelID);

            //停止背景音樂播放
            AudioManager.Instance.StopMuisc();

            var heroes = HeroTeamComponent.Current.GetAlivedHeroes();
            // Stays null when no hero is alive, so the request then carries null. A hero without a
            // HeroComponent leaves 0 in its slot and is not added to AlivedHeroesGUID.
            ulong[] guids = null;
            // Cleared first so only this run's survivors are recorded.
            LevelSystem.Instance.AlivedHeroesGUID.Clear();
            if (heroes.Count > 0)
            {
                guids = new ulong[heroes.Count];
                for (int i = 0; i < heroes.Count; i++)
                {
                    HeroComponent hc = heroes[i].GetComponent<HeroComponent>();
                    if (null != hc)
                    {
                        guids[i] = hc.GUID;
                        LevelSystem.Instance.AlivedHeroesGUID.Add(hc.GUID);
                    }

                }
            }
            LevelSystem.Instance.CheckAndRecordPreviousLevelCondition();

            List<int> achievementResult = new List<int>();
            var listAchievement = AchievementSystem.Instance.GetAchievementListByStageID(LevelSystem.Instance.FullLevelID);
            if(listAchievement != null)
            {
                for(int i=0;i<listAchievement.Count;i++)
                {
                    var achievementInfo = listAchievement[i];

                    // An entry is skipped when it is null, has no content or parameters, or has
                    // fewer than two parameters (every case reads parameters[1] as its threshold).
                    // It is also skipped when disabled or already unlocked. Types other than 2, 3
                    // and 7 match no case and are never reported.
                    if (achievementInfo == null || achievementInfo.AchievementContent == null || achievementInfo.AchievementContent.parameters == null || achievementInfo.AchievementContent.parameters.Count <= 1 || !achievementInfo.AchievementContent.enabled || achievementInfo.IsUnlock )
                    {
                        continue;
                    }

                    switch (achievementInfo.Type)
                    {
                        case 2:
                            float durationParam;
                            // Type 2 passes when elapsed time is at most the threshold. For
                            // example, "120" with 95.5 seconds elapsed is added, but with 130 it
                            // is not. Invariant culture with AllowThousands reads "1,200" as 1200.
                            if( float.TryParse(achievementInfo.AchievementContent.parameters[1] , NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out durationParam ) &&
                                 Instance.m_GameplayTimer != null && Instance.m_GameplayTimer.ElapsedTime <= durationParam )
                            {
                                achievementResult.Add(achievementInfo.AchievementContent.id);
                            }
                            break;
                        case 3:
                            int skillUsedParam;
                            int skillUsed = 0;
                            // Type 3 sums ActiveSkillCounter over all heroes, dead ones included.
                            // For example, counts of 2, 1 and 0 give 3, which passes a threshold
                            // of "5".
                            foreach (var hero in HeroTeamComponent.Current.GetAllHeroes())
                            {
                                skillUsed += hero.ActiveSkillCounter;
                            }

                            if( int.TryParse(achievementInfo.AchievementContent.parameters[1] , out skillUsedParam ) &&
                                 skillUsed <= skillUsedParam )
                                 {
                                     achievementResult.Add(achievementInfo.AchievementContent.id);                                    
                                 }
                            break;
                        case 7:
                            float allHeroHPParam;
                            bool satisfyCondition = true;
                            // If the threshold fails to parse, this break leaves the switch and
                            // the achievement is not added.
                            if( !float.TryParse(achievementInfo.AchievementContent.parameters[1] , NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out allHeroHPParam ) )
                            {
                                break;
                            }
                            
                            foreach (var hero in HeroTeamComponent.Current.GetAllHeroes())
                            {
                                // Type 7 needs every hero's LowestHPPercentage to be at least the
                                // threshold. A threshold of "50" fails if any hero reached 40.
                                // This inner break only stops the hero loop, and an empty hero
                                // list passes.
                                if(hero.LowestHPPercentage < allHeroHPParam)
                                {
                                    satisfyCondition = false;
                                    break;
                                }
                            }
                            if( satisfyCondition )
                                achievementResult.Add(achievementInfo.AchievementContent.id);

                            break;

                    }
                }
            }

            var serverConnection = ServerConnection.CreateServerConnectionUI(new RequestExitLevel(LevelSystem.Instance.FullLevelID, true, guids,achievementResult));

            if (null != serverConnection)
            {
                // Positive error IDs stop retrying, while zero or negative ones allow it; e.g. 3
                // returns false and -1 returns true.
                serverConnection.CanConnectionFailedRetryHandler = ( int errorID )  => {
                    if( errorID > 0 )
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                };

                serverConnection.CanTimeOutRetryHandler = () => {
                    return true;
                };
               
                // Only the heading of the retry dialog is replaced; the other message box options
                // keep the values passed in.
                serverConnection.UpdateRetryConnectionMessageHandler = ( int errorID, string errorMessage , ref ServerConnection.MessageBoxOption messageboxOption ) =>
                {
                    messageboxOption.heading = "id_go_battle_page_retry_connection_title";
                };


                serverConnection.ConnectionSucceededHandler = (ServerRepliedPacketGroup packetGroup2) =>
                {
                    // Tutorial progress is advanced only after the server has accepted the exit,
                    // before the scene switch.
                    if(TutorialLauncher.IsTutorial(LevelSystem.Instance.LevelID))
                    {
                        TutorialLauncher.UpdateTutorialStep();
                    }
                    ShowResultPage();
                };

                serverConnection.ConnectionFailedHandler = (int erroID, string erroMessage) =>
                {
                    // Analytics are suppressed here because the Complete exit event was already
                    // sent above.
                    OnShowEpisodePage(false);
                };
            }
        }

        /// <summary>
        /// Flags the scene as exiting, clears the combo, and tells the main menu to open on the
        /// result and map page. LoadScene replaces the gameplay scene.
        /// </summary>
        public static void ShowResultPage()
        {
            GamePlaySettings.IsExitingGamePlayScene = true;
            ComboManager.Instance.ResetCombo(false);
            SceneRelayStation.Instance.MainMenuObject.StartPageObject = SceneRelayStation.MainMenu.StartPage.START_PAGE_RESULT_AND_MAPPAGE;
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        }

        /// <summary>
        /// Stops all audio and records why the level ended. It sends that status to analytics
        /// unless told not to, then loads MainMenu on the main page for tutorials or the act
        /// selection page otherwise.
        /// </summary>
        public static void OnShowEpisodePage( bool shouldSendAnalytics = true )
        {
            GamePlaySettings.IsExitingGamePlayScene = true;

            //停止音樂和音效
            AudioManager.Instance.StopAllSound();
            AudioManager.Instance.StopMuisc();

            // Time-up takes precedence over game over, and Leave is the default. For example, with
            // both flags set the status is TimeUp.
            LevelSystem.Instance.ExitStatus = LevelSystem.LevelExitStatus.Leave;
            if (GamePlaySettings.Instance.IsTimeUp)
            {
                LevelSystem.Instance.ExitStatus = LevelSystem.LevelExitStatus.TimeUp;
            }
            else if (GamePlaySettings.Instance.IsGameOver)
            {
                LevelSystem.Instance.ExitStatus = LevelSystem.LevelExitStatus.Failed;
            }

            if (shouldSendAnalytics)
            {
                AnalyticsManager.Instance.SendLevelExitEvent(LevelSystem.Instance.ExitStatus.ToString("G"), LevelSystem.Instance.FullLevelID);
            }

            if( TutorialLauncher.IsTutorial(LevelSystem.Instance.LevelID))
            {
                SceneRelayStation.Instance.MainMenuObject.StartPageObject = SceneRelayStation.MainMenu.StartPage.START_PAGE_MAIN;
            }
            else
            {
                SceneRelayStation.Instance.MainMenuObject.StartPageObject = SceneRelayStation.MainMenu.StartPage.START_PAGE_SELECTEDACT;
            }                
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");

        }
        /// <summary>
        /// Does nothing when Start found no effect camera.
        /// </summary>
        public static void ActiveEffectCamera(bool active)
        {
            if (m_EffectCamera != null)
            {
                m_EffectCamera.enabled = active;
            }
        }

        #endregion Show Next Scene

        #region Disable Game mechanism
        /// <summary>
        /// Stops play without touching scene objects: sector skills are disabled, monsters stop
        /// their current skill, and every hero's current-skill phase flag is set.
        /// </summary>
        public void DisableGameMechanism()
        {
            WheelSectorsManager.Instance.DisableAllSectorSkills();
            MonsterTeamComponent.Current.StopAllMonsterCurrentSkill();
            HeroTeamComponent.Current.SetAllHeroCurrentSkillPhaseFlag(true);
        }
        #endregion

        #region Disable AND Remove Effect Object
        /// <summary>
        /// Hands the effect cleanup entirely to BattleEffectManager.
        /// </summary>
        public void DisableAndRemoveEffectObjects()
        {
            BattleEffectManager.Instance.DisableAndRemoveEffectObjects();
        }
        #endregion Disable AND Remove Effect Object
    }
}
