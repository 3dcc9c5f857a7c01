/*
 * Drives the world map screen. On init it hides the world, shows the loading page and builds one
 * MapItem per map of every world, counting each image load. The first counted load starts a
 * coroutine that waits for all loads and for the equipment, team, achievement and bonus systems to
 * be ready; it then reveals the world, restores the saved map index and may open the bonus view.
 * Clicking a chapter selects it on its MapItem, sets a scroll target for the world and pushes the
 * stage info page. ResetMapPage undoes this when the slider moves to any index other than 2, and
 * Update eases the world toward the current target every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
namespace GalriVo.Inverse
{
    public class MapPage : UIPage
    {
        [SerializeField]
        private GameObject MapItemTarget;
        [SerializeField]
        private GameObject MapItemTemplate;
        [SerializeField]
        private SendSlideMessage SlideMessage;
        [SerializeField]
        private SendSlideMessage MapSlideMessage;
        [SerializeField]
        private GameObject m_MainSlideMenu;
        [SerializeField]
        private GameObject WorldObject;
        [SerializeField]
        private GameObject LoadingPage;
        [SerializeField]
        private GameObject DownMessage;
        [SerializeField]
        private MapTab m_MapSlideBehavior;
        [SerializeField]
        private FixedItemPosition MainFixedItemPosition;
        /// <summary>
        /// Shown while AchievementSystem reports unclaimed items; refreshed after loading and on
        /// every map reset.
        /// </summary>
        [SerializeField]
        private GameObject m_AchievementEffect;
        [SerializeField]
        private BonusView m_BonusView;
        public AchievementView m_AchievementManager;
        public bool TeamPageReady;
        public bool AchievementPageReady;
        /// <summary>
        /// -1 means no load has been requested yet. ResourceLoadRequest turns it into 1 on the
        /// first request rather than 0, and each completion subtracts 1.
        /// </summary>
        private int ResourceLoadCounter = -1;

        /// <summary>
        /// Non-null while WaitResourceLoadComplete is running, so further requests don't start a
        /// second waiter.
        /// </summary>
        private Coroutine ResourceLoadRoutine;
        /// <summary>
        /// Set when the counter reaches 0; the waiter clears it again when it finishes.
        /// </summary>
        private bool LoadSuccess;
        [SerializeField]
        private List<MapItem> MapItemList = new List<MapItem>();

        public FixedItemPosition m_FixedItemPosition;

        /// <summary>
        /// Target y that a selected chapter is scrolled toward; OnClickChapter subtracts the
        /// chapter's y from it.
        /// </summary>
        private float MovingTargetY = 400.0f;
        private Vector3 TargetPosition = new Vector3(0.0f, 0.0f, 0.0f);
        private float decelerationRate = 10.0f;
        protected List<System.WeakReference> m_EffectList = new List<System.WeakReference>();

        /// <summary>
        /// Eases the world toward TargetPosition. With decelerationRate 10 and a 0.016 s frame the
        /// step is 0.16, so each frame covers 16% of the remaining distance. A long frame caps the
        /// step at 1, which snaps to the target, and movement stops once y is within 0.01.
        /// </summary>
        void Update()
        {
            if (Mathf.Abs(WorldObject.transform.localPosition.y - TargetPosition.y) > 0.01)
            {
                float step = Mathf.Min(decelerationRate * Time.deltaTime, 1.0f);
                if (WorldObject != null) {
                    WorldObject.transform.localPosition = Vector3.Lerp(WorldObject.transform.localPosition, TargetPosition, step);
                }
            }
        }

        /// <summary>
        /// The world stays hidden behind the loading page until WaitResourceLoadComplete shows it.
        /// ShouldWait stays false during setup and is set back to true once loading ends.
        /// </summary>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if (WorldObject != null) {
                WorldObject.SetActive(false);
            }
            GalriVo.Inverse.LoadingPage.Enable(this, true);

            GalriVo.Inverse.LoadingPage.ShouldWait = false;

            if (MainFixedItemPosition != null) {
                MainFixedItemPosition.OnUpdateItemIndexEvent += OnChangedPageIndex;
            }

            SetupMap();
        }

        public void UpdateAchievementEventIcon()
        {
            if(m_AchievementEffect != null)
            {
                m_AchievementEffect.SetActive(
                    AchievementSystem.Instance.HasAnyUnclaimedAchievementItems());
            }
        }
        
        /// <summary>
        /// Runs once per loading pass, started by the first ResourceLoadRequest. It polls every
        /// frame until all dependencies are ready, then shows the map.
        /// </summary>
        private IEnumerator WaitResourceLoadComplete()
        {
            EquipmentPage equipment_page = null;
            // These pages may not exist yet, so each is polled once per frame until UIPageManager
            // returns it.
            while(equipment_page == null) {
                equipment_page = UIPageManager.Instance.GetPage<EquipmentPage>();
                yield return null;
            }

            TeamPage team_page = null;
            while(team_page == null) {
                team_page = UIPageManager.Instance.GetPage<TeamPage>();
                yield return null;
            }

            // LoadSuccess only turns true once every counted image load has reported back.
            while(LoadSuccess == false || team_page.IsReady == false || equipment_page.IsReady == false || AchievementSystem.Instance.AchievementPageReady == false || BonusSystem.Instance.IsReady == false)
            {
                yield return null;
            }

            UpdateAchievementEventIcon();

            if (WorldObject != null) {
                WorldObject.SetActive(true);
            }

            GalriVo.Inverse.LoadingPage.ShouldWait = true;
            GalriVo.Inverse.LoadingPage.Disable(this);

            if (m_FixedItemPosition != null && SlideMessage != null && m_MapSlideBehavior != null && MapSlideMessage != null) {
                m_FixedItemPosition.init();
                SlideMessage.Initialize();

                // MapIndex is written by MapTab.ChangeMapPoint, so the last viewed map is
                // restored. Without a saved value, the first map is shown.
                if(PlayerPrefs.HasKey("MapIndex"))
                {
                    int mapIndex =  PlayerPrefs.GetInt("MapIndex");
                    m_FixedItemPosition.ChangeAndApplyTargetPosition(mapIndex);
                    m_MapSlideBehavior.ChangeMapPoint(mapIndex);
                }
                else
                {
                    m_FixedItemPosition.ChangeAndApplyTargetPosition(0);
                    m_MapSlideBehavior.ChangeMapPoint(0);
                }

                MapSlideMessage.Initialize();
            }

            int count;
            string time;
            BonusSystem.Instance.GetRegularBonusState(out count, out time);
            
            // The bonus view opens only on a login pass with no tutorial running and at least one
            // regular bonus. IsLogin is then cleared, so later loads don't open it again.
            if(BonusSystem.Instance.IsLogin && (TutorialLauncher.HasTutorial == false) && count > 0 && m_BonusView != null)
                m_BonusView.SetBonusPageActive(true);

            BonusSystem.Instance.IsLogin = false;

            // Resetting these lets a later ResourceLoadRequest start a fresh waiter.
            LoadSuccess = false;
            ResourceLoadRoutine = null;

            // GameObject.Find only returns active objects, so the two menus are hidden only while
            // an active Result_Page exists.
            if(GameObject.Find("Result_Page") != null)
            {
                GameObject.Find("MainSlidePage").SetActive(false);
                GameObject.Find("PlayerInfoNew").SetActive(false);
            }
        }

        /// <summary>
        /// Any slider index other than 2 restores the map view and closes the achievement page,
        /// giving map control back.
        /// </summary>
        private void OnChangedPageIndex(int index)
        {
            if(index != 2)
            {
                ResetMapPage();

                //achievement page ctrl
                if(m_AchievementManager != null)
                {
                    m_AchievementManager.SetAchievementPageActive(false);
                    m_AchievementManager.SetMapControllEnable(true);
                }
            }
        }

        /// <summary>
        /// Example: three requests make the counter 1, 2, 3, and three completions bring it back to
        /// 0, which sets LoadSuccess. After a finished pass the counter sits at 0, so the next
        /// request counts up from there.
        /// </summary>
        public void ResourceLoadRequest()
        {
            if(-1 == ResourceLoadCounter)
            {
                ResourceLoadCounter = 1;
            }
            else
            {
                ResourceLoadCounter = ResourceLoadCounter + 1;
            }
            
            if(null == ResourceLoadRoutine)
                ResourceLoadRoutine = StartCoroutine(WaitResourceLoadComplete());
        }

        /// <summary>
        /// The image argument is not used; only the count matters.
        /// </summary>
        public void ResourceLoadComplete(Image image)
        {
            ResourceLoadCounter --;

            if(ResourceLoadCounter == 0)
                LoadSuccess = true;
        }

        /// <summary>
        /// Builds every map page and its chapters, starts the counted image loads, then sets up the
        /// map tab. If the last level was left mid-play, it reopens that level's info page.
        /// </summary>
        private void SetupMap()
        {
            if(MapItemTemplate != null)
            {
                WorldContent currWorldContent = ContentManager.Instance.GetWorldContent();
                if(currWorldContent != null)
                {
                    RectTransform itemRectTransform = MapItemTarget.GetComponent<RectTransform>(); 

                    if(itemRectTransform != null)
                    {
                        foreach(WorldContent.World world in currWorldContent.worldList)
                        {
                            // The container is sized at 1140 units per map, so three maps give a
                            // height of 3420. The size is set again for each world in turn.
                            Vector2 itemSize = itemRectTransform.sizeDelta;
                            itemSize.y = world.mapList.Count * 1140.0f;
                            itemRectTransform.sizeDelta = itemSize;

                            foreach(WorldContent.World.Map map in world.mapList)
                            {
                                GameObject mapIconItem = Instantiate(MapItemTemplate) as GameObject;
                                MapItem iconItem = mapIconItem.GetComponent<MapItem>();
                                if (null == iconItem)
                                {
                                    continue;
                                }

                                // The ID must be set before initChapterIconItem, which builds
                                // chapter IDs from it.
                                iconItem.initMapItem(string.Format("{0}-{1}", world.id, map.id));
                                ResourceLoadRequest();
                                string imageName = ContentManager.Instance.GetImageName(map.mapImageID);
                                ContentResLoadManager.Instance.LoadImage(imageName, iconItem.MapImage, ResourceLoadComplete);
                                
                                // Each map sits in its own slot under MapItemTarget. The slot is
                                // parented with worldPositionStays false, so it keeps its local
                                // layout.
                                GameObject SlotObject = new GameObject("MapSlot", typeof(RectTransform));

                                SlotObject.transform.SetParent(MapItemTarget.transform, false);
                                mapIconItem.transform.SetParent(SlotObject.transform);
                                // Pages are added in map order. The slide index and MapItemList
                                // index refer to the same map.
                                MapSlideMessage.PageList.Add(mapIconItem);

                                RectTransform rectTransform = mapIconItem.GetComponent<RectTransform>();
                                if (null != rectTransform)
                                {
                                    rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                                    rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                                }

                                // Placed 10 units above the slot's centre.
                                mapIconItem.transform.localPosition = Vector3.zero + new Vector3(0.0f, 10.0f, 0.0f);
                                mapIconItem.transform.localScale = Vector3.one;
                                // The first parameter of the map's image content, if there is one,
                                // names an effect prefab under Prefabs/Effects that is attached to
                                // the map's EffectTarget.
                                string effectName = string.Empty;
                                ImageContent imageContent = ContentManager.Instance.GetImageContent(map.mapImageID);
                                if (imageContent != null && imageContent.parameters.Count > 0) {
                                    effectName = imageContent.parameters[0];
                                }

                                GameObject effectResource = null;
                                if (!string.IsNullOrEmpty(effectName)) {
                                    effectResource = Resources.Load("Prefabs/Effects/" + effectName) as GameObject;
                                }
                                
                                if(null != effectResource)
                                {
                                    // 지도 위에 연출 꽂는 곳                                                             
                                    GameObject effectResourceObject = Instantiate(effectResource) as GameObject;
                                    effectResourceObject.transform.SetParent(iconItem.EffectTarget.transform, false);
                                }

                                string mapID = string.Format("{0}-{1}", world.id, map.id);
                                // Runs after the effect is attached, so a locked map's particles
                                // are dimmed as well.
                                iconItem.SetMapProgressStatus(LevelSystem.Instance.CanShowTheMap(mapID));
                                MapItemList.Add(iconItem);

                                // Called after the ID is set and the item is listed; the chapters'
                                // image loads are counted through this page.
                                iconItem.initChapterIconItem(map);
                            }
                        }
                    }
                }

                // Runs after all map pages exist, so the map points are created for a fully built
                // view.
                if(m_MapSlideBehavior != null) {
                    m_MapSlideBehavior.InitMapTab();
                }

                LevelSystem levelSystem = LevelSystem.Instance;
                // Any exit status other than None, Complete or Failed reopens what was played
                // last: the event page for an event level, otherwise the chapter. The chapter is
                // found by turning the 1-based World, Map and Chapter into list indexes, so 1-2-3
                // reads worldList[0].mapList[1].chapterList[2]. The status is then reset to None,
                // so this happens only once.
                if (levelSystem.ExitStatus != LevelSystem.LevelExitStatus.None && levelSystem.ExitStatus != LevelSystem.LevelExitStatus.Complete && levelSystem.ExitStatus != LevelSystem.LevelExitStatus.Failed) {
                    if (LevelSystem.Instance.IsCurrentLevelEventLevel) {
                        this.OnClickEvent();
                    } else {
                        string lastPlayChapterID = string.Format("{0}-{1}-{2}", levelSystem.World, levelSystem.Map, levelSystem.Chapter);
                        this.OnClickChapter(lastPlayChapterID, ContentManager.Instance.GetWorldContent().worldList[levelSystem.World-1].mapList[levelSystem.Map-1].chapterList[levelSystem.Chapter-1]);
                    }
                    levelSystem.ExitStatus = LevelSystem.LevelExitStatus.None;
                }
            }
            else
            {
                Debug.Log("MapItem Prefab Missing!!");
            }
        }

        /// <summary>
        /// Brings back the main menu, map tab and down message, sends the world back to y 0, and
        /// shows the current map's chapter icons again after a chapter was selected.
        /// </summary>
        public void ResetMapPage()
        {
            if (m_MainSlideMenu != null) {
                m_MainSlideMenu.SetActive(true);
            }

            if (m_MapSlideBehavior != null) {
                m_MapSlideBehavior.gameObject.SetActive(true);
            }

            if (DownMessage != null) {
                TargetPosition = Vector3.zero;
                DownMessage.SetActive(true);
            }

            UpdateAchievementEventIcon();
            int currentIndex = m_MapSlideBehavior.CurrentPageIndex;
            if (currentIndex >= 0 && currentIndex < MapItemList.Count && MapItemList[currentIndex] != null) {
                MapItemList[currentIndex].SetChapterIconItemActive(true);
            }					 
        }

        /// <summary>
        /// Turns off UI input, hides the other chapters of the map, scrolls the world and pushes
        /// the stage info page with the chapter ID as its parameter.
        /// </summary>
        public void OnClickChapter(string chapterID, WorldContent.World.Map.Chapter chapterContent)
        {
            if (string.IsNullOrEmpty(chapterID) || chapterContent == null) {
                return;
            }
            UIPageManager.Instance.UIEventSystem.enabled = false;

            ArrayList param = new ArrayList();
            param.Add(chapterID);

            if(chapterContent != null) {
                // The chapter ID is "<world>-<map>-<chapter>". MapItemList holds the maps of every
                // world, so the map is found by its "<world>-<map>" ID.
                string[] IDlist = chapterID.Split('-');
                string mapID = string.Format("{0}-{1}", IDlist[0], IDlist[1]);

                // A chapter at y 150 gives the world a target y of 400 - 150 = 250.
                MapItemList.Find(item => item.MapID == mapID).SetSelectChapterIconItem(chapterID);
                float Y = MovingTargetY - chapterContent.y;
                TargetPosition = new Vector3(0.0f, Y, 0.0f);
                DownMessage.SetActive(false);
                PageSystem.PushPage("Stage_Info", chapterID, true, param);
            }

            if (m_MainSlideMenu != null) {
                m_MainSlideMenu.SetActive(false);
            }

            if (m_MapSlideBehavior != null) {
                m_MapSlideBehavior.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only runs when LevelSystem has an event. It hides the menus as OnClickChapter does and
        /// pushes the event info page.
        /// </summary>
        public void OnClickEvent()
        {
            if (LevelSystem.Instance.HasEvent == false) {
                return;
            }

            if (m_MainSlideMenu != null) {
                m_MainSlideMenu.SetActive(false);
            }

            if (m_MapSlideBehavior != null) {
                m_MapSlideBehavior.gameObject.SetActive(false);
            }

            ArrayList param = new ArrayList();
            param.Add(LevelSystem.EVENT_CHAPTER);
            PageSystem.PushPage("Event_Info", LevelSystem.EVENT_CHAPTER, false, param);
        }
    }
}
