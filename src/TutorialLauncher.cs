using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalriVo.Inverse
{
	// NOTE - 20150228 - TutorialLauncher will launch tutorial level/FSM with the following rules.
	// First, we don't save the tutorial flag when game is terminated directly.
	// Second, if a player launches the game next time and game can not find the tutorial flag.
	// We just launch the first level/FSM except a player cleans the game data from Android/iOS setting.
	// Third, if "StartTutorial", TutorialLauncher will launch either level/FSM depended on type.
	// Infact, tutorial level/FSM are run through game module. Therefore, it is not necessary to know on which type on outer scenes.
	// "StartTutorial" is a pipeline. It will also be called when a player terminate level. (EndCurrentTutorial currently).
	public class TutorialLauncher
	{
		#region properties
		public static List<int> GachaIDList = new List<int>() {(int)GachaIDEnum.Bearduece, (int)GachaIDEnum.WaterFairy, (int)GachaIDEnum.FireFairy};
		public static string TutorialKey = "TutorialStepIndex";
		#endregion

		#region Member
		// Members
		private struct LevelInfo
		{
			public int ID;
			public string LevelID;
			public string FSMName;
		}

		private struct TutorialStepInfo
		{
			public int TutorialType; // 0 : Level, 1:UI-page
			public int Index;        // Level Index or UI Page Index
		}
		public enum MainMenuPages
		{
			EquipPage,
			PartyPage,
			MapPage,
			StorePage,
			OptionPage,

			All = 99,
		}

		private struct UIPageInfo
		{
			public MainMenuPages PageIndex;
			public SceneRelayStation.MainMenu.StartPage StartPageObject;
			public string PrefabName;
		};

		/// <summary>
		/// Built lazily from the first stage of each level in the first chapter of the first map
		/// and world. Stays null if that content is missing.
		/// </summary>
		private static List<LevelInfo> m_GamePlayLevelList = null;
		/// <summary>
		/// Indexed by TutorialStepInfo.Index for type 1 steps. Both pages open on the map page.
		/// </summary>
		private static List<UIPageInfo> m_UIPageIndexList = new List<UIPageInfo>()
		{
			new UIPageInfo()
			{
				PageIndex = MainMenuPages.MapPage,
				StartPageObject = SceneRelayStation.MainMenu.StartPage.START_PAGE_MAIN,
				PrefabName = "UIGachaTutorial02"
			},
			new UIPageInfo()
			{
				PageIndex = MainMenuPages.MapPage,
				StartPageObject = SceneRelayStation.MainMenu.StartPage.START_PAGE_MAIN,
				PrefabName = "UITeamTutorial"
			}
		};

		/// <summary>
		/// Steps run in list order: three gameplay levels, indexing m_GamePlayLevelList, then two
		/// UI pages, indexing m_UIPageIndexList. An index equal to Count means the tutorial is
		/// finished.
		/// </summary>
		private static List<TutorialStepInfo> m_TutorialStepInfoList = new List<TutorialStepInfo>()
		{
			new TutorialStepInfo() {TutorialType = 0, Index = 0},
			new TutorialStepInfo() {TutorialType = 0, Index = 1},
			new TutorialStepInfo() {TutorialType = 0, Index = 2},
			new TutorialStepInfo() {TutorialType = 1, Index = 0},
			new TutorialStepInfo() {TutorialType = 1, Index = 1},
		};
		
		public static bool IsSkipTutorial = false;
		public static float TutorialFactor = 1f;

		// member
		private static int m_TutorialIndex = -1;
		private static string m_TutorialLevelID = null;
		private static ReplyEnterLevelSchema m_Schema;
		private static GameObject m_InnerWheelMask = null;
		private static readonly string m_MaskName = "TutorialMask";
		private static List<GameObject> m_HeroMaskList = new List<GameObject>();

		#endregion

		#region Getter/Setter
		// Level ID
		public static string TutorialLevelID
		{
			get
			{
				return m_TutorialLevelID;
			}
		}
		
		/// <summary>
		/// Reading this recomputes the index, which may read PlayerPrefs and level status.
		/// </summary>
		public static bool HasTutorial
		{
			get
			{
				// Skipping reports no tutorial and leaves the index untouched.
				if (IsSkipTutorial)
					return false;

				// Update the tutorial index
				UpdateTutorialIndex();
				
				// Tutorial index larger or equal to 0. and less thant tutorial info
				return  m_TutorialIndex >= 0 && m_TutorialIndex < m_TutorialStepInfoList.Count;
			}
		}
		
		// Type 0 for Game play, 1 for UI
		public static bool IsGamePlayTutorialType
		{
			get
			{
				// Valid only while the index is in range, for example after HasTutorial returned
				// true. At -1 or at Count the list indexer throws.
				return m_TutorialStepInfoList[m_TutorialIndex].TutorialType == 0;
			}
		}

		// Determin a given LevelID is a guide book level, or not.
		public static bool IsTutorial(string id)
		{
			if (m_GamePlayLevelList != null)
			{
				for (int i = 0; i < m_GamePlayLevelList.Count; i++)
				{
					if (m_GamePlayLevelList[i].LevelID == id)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		public static string GetTutorialFSMNameByID(string id)
		{
			if (m_GamePlayLevelList != null)
			{
				for (int i = 0; i < m_GamePlayLevelList.Count; i++)
				{
					LevelInfo item = m_GamePlayLevelList[i];
					if (item.LevelID == id)
					{
						return m_GamePlayLevelList[i].FSMName;
					}
				}
			}
			return string.Empty;
		}
		#endregion

		#region Method

		// Update step index
		public static void UpdateTutorialStep()
		{
			// Nothing advances while the index is still -1, that is, before UpdateTutorialIndex
			// has set it.
			if (m_TutorialIndex >= 0)
			{
				m_TutorialIndex++;
				SaveTutorialStep();
			}
		}
		
		// Private - play
		private static void Play()
		{
			if (m_GamePlayLevelList == null)
			{
				return;
			}

			// hack the levelID.
			LevelSystem.Instance.LevelID = TutorialLauncher.TutorialLevelID;

			ServerConnection requester  
				= ServerConnection.CreateServerConnectionUI(
					new RequestEnterLevel(LevelSystem.Instance.LevelID, 1f)
					, null,
					true);

			if (null != requester)
			{
				int retry_counter = 0;
				// Connection failures retry only for error IDs of zero or below. Timeouts retry
				// twice, because the counter is captured per Play call and the third timeout
				// returns false.
				requester.CanConnectionFailedRetryHandler = (errorID) => { return errorID <= 0; };
				requester.CanTimeOutRetryHandler = () => 
				{
					retry_counter++;
					return  retry_counter < 3;
				};

				requester.ConnectionSucceededHandler = (packetGroup2) => 
				{
					if (packetGroup2 != null && packetGroup2.Contains<LevelInfoPacket>())
					{
						// Once level data arrives, icons for every tutorial stage are queued, not
						// just the one being played. The GamePlay scene loads when they finish.
						LoadingPage.ShouldWait = false;
						m_Schema = packetGroup2.ReplyPacket<LevelInfoPacket>().Data;

						for (int i = 0; i < m_GamePlayLevelList.Count; i++)
						{
							ContentLoaderScheduler.Instance.AddLoadContent(m_GamePlayLevelList[i].ID,ContentLoaderScheduler.SubContentType.Icon,true);
						}

						ContentLoaderScheduler.Instance.LoadGo(OnStageContentLoadComplete,true,"id_loading_progress_tutorial_level");
					}
				};
			}
			else            
			{    
				Debug.LogError("TutorialLauncher Request Play Error");
			}
		}

		private static void OnStageContentLoadComplete()
		{
			LevelSystem.Instance.BuildCurrentLevel(m_Schema);
			SceneManager.LoadScene("GamePlay");
		}
		
		protected static void SetTutorialLevelIDByIndex(int index)
		{
			// A missing list or an out-of-range index leaves an empty level ID.
			m_TutorialLevelID = string.Empty;
			if (m_GamePlayLevelList != null && index >= 0 && index < m_GamePlayLevelList.Count)
			{
				m_TutorialLevelID = m_GamePlayLevelList[index].LevelID;
			}
		}

		// Expicit update index
		private static void UpdateTutorialIndex()
		{
			InitGamePlayLevelList();

			// If exist games level list
			if (m_GamePlayLevelList != null)
			{
				// Once the index is at or past the number of tutorial levels, it is kept as is and
				// not reread from PlayerPrefs.
				if (m_TutorialIndex >= m_GamePlayLevelList.Count)
				{
					// If this player finished the tutorial.
					return;	
				}

				// Without a saved key the tutorial starts at step 0.
				m_TutorialIndex = 0;
				// Check existing player prefs
				if (PlayerPrefs.HasKey(TutorialKey))
				{
					m_TutorialIndex = PlayerPrefs.GetInt(TutorialKey);
				}

				// Check the tutorial is complete or not
				if (m_TutorialIndex < m_TutorialStepInfoList.Count)
				{
					// Reconcile the index with level progress. A cleared gameplay step moves the
					// index past it: saved 0 with level 0 cleared gives 1. An uncleared step below
					// the index pulls it back and stops: saved 3 with level 1 uncleared gives 1.
					for (int i = 0; i < m_TutorialStepInfoList.Count; i++)
					{
						TutorialStepInfo item = m_TutorialStepInfoList[i];
						if (item.TutorialType == 0)
						{
							bool bIsStepPassed = false;
							LevelSystem.LevelStatus levelStatus;
							// A step counts as passed when its level has at least one cleared
							// difficulty.
							if (LevelSystem.Instance.TryGetLevelStatus(m_GamePlayLevelList[m_TutorialStepInfoList[i].Index].LevelID, out levelStatus) &&
							    levelStatus.ClearedDifficulties != null && levelStatus.ClearedDifficulties.Count > 0)
							{
								bIsStepPassed = true;
							}

							if (bIsStepPassed && m_TutorialIndex <= i)
							{
								m_TutorialIndex = i + 1;
							}
							else if (!bIsStepPassed && m_TutorialIndex > i)
							{
								m_TutorialIndex = i;
								break;
							}
						}
					}
				}
			}
		}

		// Start or continue tutorial steps.
		public static void StartTutorial()
		{
			UpdateTutorialIndex();
			
			if (m_TutorialIndex >= 0 && m_TutorialIndex < m_TutorialStepInfoList.Count)
			{
				// Game play type
				if (m_TutorialStepInfoList[m_TutorialIndex].TutorialType == 0)
				{
					SetTutorialLevelIDByIndex(m_TutorialStepInfoList[m_TutorialIndex].Index);
					// Play returns without sending a request when the level list could not be
					// built.
					Play();
				}
				else if (m_TutorialStepInfoList[m_TutorialIndex].TutorialType == 1)
				{
					{
						// From EntryScene, the prefab path goes to the main menu, which opens it
						// after loading. Already in MainMenu, the page switches and the prefab is
						// created at once. In any other scene nothing happens.
						string param = Path.Combine(PathConfig.UI_TUTORIAL_PATH, m_UIPageIndexList[m_TutorialStepInfoList[m_TutorialIndex].Index].PrefabName);
						
						Scene nowScene = SceneManager.GetActiveScene();
						if (nowScene.name.Equals("EntryScene"))
						{
							SceneRelayStation.Instance.MainMenuObject.StartPageObject =
								m_UIPageIndexList[m_TutorialStepInfoList[m_TutorialIndex].Index].StartPageObject;
							SceneRelayStation.Instance.MainMenuObject.PrefabName = param;
							
							SceneManager.LoadScene("MainMenu");
						}
						else if (SceneManager.GetActiveScene().name.Equals("MainMenu"))
						{
							UIPageManager.Instance.SwitchPage((int)m_UIPageIndexList[m_TutorialStepInfoList[m_TutorialIndex].Index].PageIndex);
							GameObject.Instantiate(Resources.Load<GameObject>(param));
						}
					}
				}
			}
		}
		
		/// <summary>
		/// One shared mask, created on the first call that has a parent. Later calls only toggle
		/// it, keeping its first parent and position.
		/// </summary>
		public static void EnableInnerWheelMask(bool enable, GameObject parent)
		{
			// First, create the mask object
			if (m_InnerWheelMask == null && parent != null)
			{
				// Create the mask
				m_InnerWheelMask = GameObject.Instantiate(Resources.Load<GameObject>(Path.Combine(PathConfig.EFFECT_PREFABS_PATH, m_MaskName)));

				if (m_InnerWheelMask != null)
				{
					m_InnerWheelMask.transform.SetParent(parent.transform, false);
					// Set the position
					m_InnerWheelMask.transform.position = WheelComponent.Current.transform.position;
					
					// hack the size
					RectTransform maskRect = m_InnerWheelMask.GetComponent<RectTransform>();
					// The mask is sized 320 by 320 relative to its current anchors.
					maskRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 320);
					maskRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 320);
				}
			}
			
			if (m_InnerWheelMask != null)
			{
				m_InnerWheelMask.SetActive(enable);
			}
		}
		
		public static void EnableHeroMaskByCellIndex(bool enable, GameObject parent, int cellIndex)
		{
			if (cellIndex < 0)
			{
				return;
			}

			// First, create the mask object
			if (parent != null)
			{
				// Masks destroyed with an earlier scene are dropped so they are created again.
				int firstDestroyed = m_HeroMaskList.FindIndex(m => m == null);
				if (firstDestroyed >= 0)
				{
					m_HeroMaskList.RemoveRange(firstDestroyed, m_HeroMaskList.Count - firstDestroyed);
				}

				// Since mask list sorted from 0 to 4. We can ensure that every masks are exist from 0 to cellIndex
				while (m_HeroMaskList.Count <= cellIndex)
				{
					// Create the mask
					GameObject maskGo = GameObject.Instantiate(Resources.Load<GameObject>(Path.Combine(PathConfig.EFFECT_PREFABS_PATH, m_MaskName)));
					if (maskGo != null)
					{
						maskGo.transform.SetParent(parent.transform, false);
						
						// hack the size
						RectTransform maskRect = maskGo.GetComponent<RectTransform>();
						maskRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150);
						maskRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150);
						
						m_HeroMaskList.Add(maskGo);
					}
					else
					{
						break;
					}
				}
				
			}
			
			if (m_HeroMaskList.Count > cellIndex)
			{
				if (m_HeroMaskList[cellIndex] != null)
				{
					HeroCellComponent heroCellComponent = HeroTeamComponent.Current.GetHeroCellComponentByCellIndex(cellIndex);
					if (heroCellComponent != null)
					{
						// Set the position every enabling.
						if (enable)
						{
							// The position is refreshed only when enabling, so it follows the
							// cell's current position.
							m_HeroMaskList[cellIndex].transform.position = heroCellComponent.transform.position;
						}
						
						m_HeroMaskList[cellIndex].SetActive(enable);
					}
				}
			}
		}

		// Get every tutorial level from guidebook level
		// NOTE: Becasue of Client Contents Inherence, we need to get these by scripting
		public static void InitGamePlayLevelList()
		{
			if (m_GamePlayLevelList == null)
			{
				WorldContent worldContent = ContentManager.Instance.GetWorldContent();
				if (worldContent != null && worldContent.worldList != null && worldContent.worldList.Count > 0)
				{
					WorldContent.World worldItem = worldContent.worldList[0];
					if (worldItem != null && worldItem.mapList != null && worldItem.mapList.Count > 0)
					{
						WorldContent.World.Map mapItem = worldItem.mapList[0];
						if (mapItem != null && mapItem.chapterList != null && mapItem.chapterList.Count > 0)
						{
							WorldContent.World.Map.Chapter chapterItem = mapItem.chapterList[0];
							if (chapterItem != null && chapterItem.levelList != null && chapterItem.levelList.Count > 0)
							{
								m_GamePlayLevelList = new List<LevelInfo>();
								for (int i = 0; i < chapterItem.levelList.Count; i++)
								{
									WorldContent.World.Map.Chapter.Level levelItem = chapterItem.levelList[i];
									if (levelItem != null && levelItem.stageList != null && levelItem.stageList.Count > 0)
									{
										WorldContent.World.Map.Chapter.Level.Stage stageItem = levelItem.stageList[0];
										if (stageItem != null)
										{
											LevelInfo item;
											item.ID = stageItem.stageID;
											// LevelID joins the world, map, chapter and level ids
											// with dashes. FSM names count from 1 by list
											// position: the third level gives TutorialGamePlay03,
											// and the tenth gives TutorialGamePlay010.
											item.LevelID = string.Format("{0}-{1}-{2}-{3}", worldItem.id, mapItem.id, chapterItem.id, levelItem.id);
											item.FSMName = string.Format("TutorialGamePlay0{0}", i+1);
											m_GamePlayLevelList.Add(item);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		// Level endded
		public static void EndCurrentTutorial()
		{
			// Restores the back key and page buttons before advancing and saving the step.
			BackKeyHandlerComponent.IsBackKeyEnable = true;
			UIPageManager.Instance.EnalbePageButtons(true);
			
			UpdateTutorialStep();
		}

		public static void MarkMainTutorialFinished()
		{
			// Count is the finished value, and HasTutorial reports false for it.
			m_TutorialIndex = m_TutorialStepInfoList.Count;
			SaveTutorialStep();
		}
		// Reset tutorial
		public static void ResetTutorialStep()
		{
			// -1 lasts until the next UpdateTutorialIndex reloads from PlayerPrefs. The saved
			// value stays as it was.
			m_TutorialIndex = -1;
		}

		private static void SaveTutorialStep()
		{
			// Written and flushed on every change to the index.
			PlayerPrefs.SetInt(TutorialKey, m_TutorialIndex);
			PlayerPrefs.Save();
		}

		#endregion
	}
}
