/*
 * A singleton created eagerly by a static initializer. It holds a MainMenu record whose public
 * fields callers set before the menu scene loads. OnEnterScene reads StartPageObject to open the
 * matching page and instantiates PrefabName if one is set. It then resets both fields, so a later
 * entry with no new settings opens the main page. Finally it starts the menu music, using a
 * different track after a result.
 */
using UnityEngine;
using System.IO;
using Facebook.Unity;

///the class is used to pass seum arguments in scene
///the class persist since the first scene
namespace GalriVo.Inverse
{
    public class SceneRelayStation
    {
        /// <summary>
        /// The private constructor plus this readonly field make this the only instance.
        /// </summary>
        private static readonly SceneRelayStation m_Instance = new SceneRelayStation();
        public MainMenu MainMenuObject = new MainMenu();

        #region const launch method
        private SceneRelayStation()
        {
            ///private construction method implementation
        }
        #endregion

        #region singelton implementation
        public static SceneRelayStation Instance
        {
            get { return m_Instance; }
        }
        #endregion

        public class MainMenu
        {
            public StartPage StartPageObject;

            /// <summary>
            /// Empty means no prefab is spawned on entering the scene.
            /// </summary>
            public string PrefabName = string.Empty;

            public enum StartPage
            {
                START_PAGE_MAIN,
                START_PAGE_EPISODE,
                START_PAGE_RESULT_AND_MAPPAGE,
                START_PAGE_RESULT_AND_ACTPAGE,
                START_PAGE_SELECTEDACT,
                START_PAGE_RELOGIN,
                START_PAGE_GACHA,
            };

            public void OnEnterScene()
            {
                // The default track. Only the result-and-map case replaces it.
                string audioID = "BGM/BGM_2C_001";
                switch (StartPageObject)
                {
                    case StartPage.START_PAGE_EPISODE:
                        {
                            // Looked up by hierarchy path. If the object or its UIPageSystem is
                            // missing, the switch is skipped without error.
                            GameObject content = GameObject.Find("UICanvas/UILayoutObject/Content");
                            if (content != null)
                            {
                                UIPageSystem uiPageSystem = content.GetComponent<UIPageSystem>();
                                if (uiPageSystem != null)
                                {
                                    uiPageSystem.SwitchPage("MapPage");
                                }
                            }
                        }
                        break;
                    case StartPage.START_PAGE_RESULT_AND_MAPPAGE:
                        {
							audioID = "BGM/BGM_2D_006";
                            // Passes whether the current level is a tutorial, taken from
                            // LevelSystem's current level ID.
                            this.ShowResultPage(TutorialLauncher.IsTutorial(LevelSystem.Instance.LevelID));
                        }
                        break;
                    case StartPage.START_PAGE_RESULT_AND_ACTPAGE:
                        {
                            this.GoesToLastActPage();
                        }
                        break;
                    case StartPage.START_PAGE_SELECTEDACT:
                        {
                            this.GoesToLastActPage();
                        }
                        break;
                    case StartPage.START_PAGE_RELOGIN:
                        {
                            GameObject content = GameObject.Find("UICanvas/UILayoutObject/Content");
                            if (content != null)
                            {
                                UIPageSystem uiPageSystem = content.GetComponent<UIPageSystem>();
                                if (uiPageSystem != null)
                                {

                                    // Queued tasks are enabled only for this one switch and turned
                                    // off right after, so later switches run with them off.
                                    uiPageSystem.EnableQueuedTask = true;
                                    uiPageSystem.SwitchPage("ReloginPage");
                                    uiPageSystem.EnableQueuedTask = false;
                                }
                            }
                        }
                        break;
                    case StartPage.START_PAGE_MAIN:
                    default:
                        break;
                }

                // Resets to the main page so that one request opens its page only once.
                StartPageObject = StartPage.START_PAGE_MAIN;
                if (!string.IsNullOrEmpty(PrefabName))
                {
                    GameObject.Instantiate(Resources.Load<GameObject>(PrefabName));
                    // Cleared after spawning, so each request creates one instance.
                    PrefabName = string.Empty;
                }

                // play main menu BGM
				AudioManager.Instance.PlayMusic(audioID, 1f, false, -1f, true);
            }

            private void ShowResultPage(bool isCompleteAct = false)
            {
                GameObject goCover = GameObject.Find("UICanvas/CoverUILayoutObject/Cover");
                UIPageSystem uiPageSystem = goCover.GetComponent<UIPageSystem>();
                if (uiPageSystem != null)
                {
                    // Loads the result prefab asset without instantiating it, and hands its
                    // ResultPage component to the cover layer's page system as the default page.
                    GameObject goResultPage = Resources.Load(Path.Combine(PathConfig.UI_PAGES_PATH, "Result_Page")) as GameObject;
                    if (goResultPage != null)
                    {
                        uiPageSystem.SetDefaultPage(goResultPage.GetComponent<ResultPage>());
                    }
                }
            }

            private void GoesToLastActPage()
            {
            }

            public void OnExitScene()
            {
            }
        }
    }
}
