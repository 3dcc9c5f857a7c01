using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Holds the game's content: the records decoded from the content packs' data files (df.pb),
    /// which ContentResLoadManager hands over through AddContent, filed by id and type; and the
    /// patch manifest (PatchInfo) naming each pack with its files, their size and md5, and the packs
    /// it links. Pack files live in ContentData/T{type}N{id}/ under the document path (or the
    /// system path); the manifest is saved there as T0N0/patch.pb.
    /// PatchGo brings the manifest and files up to date; AddLoadContent and LoadGo then load packs.
    /// Each LoadGo is one load, whose listeners are those subscribed at that moment; loads run one
    /// after another.
    /// </summary>
    public class ContentManager : MonoBehaviour
    {
        public delegate void handleProgress(int loaded, int total);
        public delegate void handleComplete();
        public delegate void handleError(int code);

        /// <summary>
        /// The packs that pages load for their textures: loading one with autoLoad brings the
        /// images it links. A stage's pack holds its stage data, a hero's or an item's its record.
        /// </summary>
        public enum ContentType
        {
            FirstStageTexture = 24,
            FoodIconTexture = 25,
            CharacterIconTexture = 28,
        }

        /// <summary>Error codes: no manifest could be fetched, a download failed, a loaded file was missing or broken.</summary>
        public const int ERROR_PATCH_INFO = 1;
        public const int ERROR_PATCH_DOWNLOAD = 2;
        public const int ERROR_LOAD = 3;

        /// <summary>The patch server; files come from SERVER_HOST + "Request.php?id=..&amp;type=..&amp;version=..&amp;file=..".</summary>
        public static string SERVER_HOST = string.Empty;
        public static int PATCH_VERSION;
        /// <summary>When set, PatchGo takes the saved manifest and downloads nothing.</summary>
        public static bool IsSkipPatchTurnedOn;

        protected const string PATCH_FILE = "patch.pb";

        private static ContentManager m_Instance;

        protected Dictionary<string, object> m_ContentMap = new Dictionary<string, object>();
        protected PatchInfo m_PatchInfo = new PatchInfo();
        protected Dictionary<string, PatchContent> m_PatchContentMap = new Dictionary<string, PatchContent>();
        protected Dictionary<string, PatchContent.PatchContentResource> m_PatchResourceMap = new Dictionary<string, PatchContent.PatchContentResource>();
        protected Dictionary<string, PatchConfig.PatchContentResourceDef> m_NeedPatchMap = new Dictionary<string, PatchConfig.PatchContentResourceDef>();
        protected List<ContentDef> m_WaitLoadContentList = new List<ContentDef>();
        protected Queue<LoadState> m_LoadStateQueue = new Queue<LoadState>();
        protected LoadState m_LoadState;

        public event handleProgress notifyLoadProgress;
        public event handleComplete notifyLoadComplete;
        public event handleError notifyLoadError;
        public event handleComplete notifyPatchComplete;
        public event handleError notifyPatchError;

        public static ContentManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (ContentManager)GameObject.FindObjectOfType(typeof(ContentManager));
                }
                if (m_Instance == null)
                {
                    var obj = new GameObject("ContentManager");
                    m_Instance = obj.AddComponent<ContentManager>();
                    DontDestroyOnLoad(m_Instance);
                }
                return m_Instance;
            }
        }

        #region Content store
        public void AddContent(int id, int type, object content)
        {
            m_ContentMap[ContentHelper.GetContentKey(id, type)] = content;
        }

        public void RemoveContent(int id, int type)
        {
            m_ContentMap.Remove(ContentHelper.GetContentKey(id, type));
        }

        /// <summary>
        /// The content filed under id and type, or default(T) (null) when there is none of type T.
        /// </summary>
        public T GetContent<T>(int id, int type)
        {
            object content;
            if (m_ContentMap.TryGetValue(ContentHelper.GetContentKey(id, type), out content) && content is T)
            {
                return (T)content;
            }
            return default(T);
        }

        // The single packs are id 1 of their type: 1 config, 2 basic skills, 4 localization, 5 store, 6 world.
        public ConfigContent ConfigContent { get { return GetConfigContent(); } }
        public ConfigContent GetConfigContent() { return GetContent<ConfigContent>(1, 1); }
        public BasicSkillContent GetBasicSkillContent() { return GetContent<BasicSkillContent>(1, 2); }
        public LocalizationContent GetLocalizationContent() { return GetContent<LocalizationContent>(1, 4); }
        public StoreContent GetStoreContent() { return GetContent<StoreContent>(1, 5); }
        public WorldContent GetWorldContent() { return GetContent<WorldContent>(1, 6); }
        public CustomSkillContent GetCustomSkillContent(int id) { return GetContent<CustomSkillContent>(id, (int)BaseContent.ContentType.CustomSkill); }
        public SceneContent GetSceneContent(int id) { return GetContent<SceneContent>(id, 23); }
        public HeroContent GetHeroContent(int id) { return GetContent<HeroContent>(id, (int)BaseContent.ContentType.Hero); }
        public HeroClassContent GetHeroClassContent(int id) { return GetContent<HeroClassContent>(id, (int)BaseContent.ContentType.HeroClass); }
        public ItemContent GetItemContent(int id) { return GetContent<ItemContent>(id, (int)BaseContent.ContentType.Item); }
        public ImageContent GetImageContent(int id) { return GetContent<ImageContent>(id, 51); }

        /// <summary>
        /// A new CustomSkillData of the skill, or null while the skill or the basic skills are not loaded.
        /// </summary>
        public CustomSkillData GetCustomSkillData(int id)
        {
            CustomSkillData data = new CustomSkillData(id);
            return data.Invalid ? null : data;
        }

        public BasicSkillContent.BuffEffect GetBuffEffect(int id)
        {
            BasicSkillContent content = GetBasicSkillContent();
            return content == null ? null : content.buffEffectList.Find(buff => buff.id == id);
        }

        public BasicSkillContent.CastType GetCastType(int id)
        {
            BasicSkillContent content = GetBasicSkillContent();
            return content == null ? null : content.castTypeList.Find(cast => cast.id == id);
        }

        /// <summary>
        /// The config's formula of that name, or string.Empty when there is none.
        /// </summary>
        public string GetConfigFormula(string name)
        {
            ConfigContent config = GetConfigContent();
            ConfigContent.Formula formula = config == null ? null : config.formulaList.Find(f => f.name == name);
            return formula == null ? string.Empty : formula.formula;
        }

        public WorldContent.World.Map GetMap(int worldID, int mapID)
        {
            WorldContent.World.Map map;
            LevelSystem.GetMap(worldID, mapID, out map);
            return map;
        }

        public WorldContent.World.Map.Chapter GetChapter(int worldID, int mapID, int chapterID)
        {
            WorldContent.World.Map.Chapter chapter;
            LevelSystem.GetChapter(worldID, mapID, chapterID, out chapter);
            return chapter;
        }

        public WorldContent.World.Map.Chapter.Level GetLevel(int worldID, int mapID, int chapterID, int levelID)
        {
            WorldContent.World.Map.Chapter.Level level;
            LevelSystem.GetLevel(worldID, mapID, chapterID, levelID, out level);
            return level;
        }

        public StoreContent.SaleArea GetSaleArea(int id)
        {
            StoreContent store = GetStoreContent();
            return store == null ? null : store.saleAreaList.Find(area => area.id == id);
        }

        public StoreContent.SaleGroup GetSaleGroupByStoreItemID(int id)
        {
            StoreContent store = GetStoreContent();
            if (store != null)
            {
                foreach (StoreContent.SaleArea area in store.saleAreaList)
                {
                    StoreContent.SaleGroup group = area.saleGroupList.Find(g => g.storeItems.Exists(item => item.id == id));
                    if (group != null)
                    {
                        return group;
                    }
                }
            }
            return null;
        }

        public StoreContent.StoreItem GetStoreItem(int id)
        {
            StoreContent.SaleGroup group = GetSaleGroupByStoreItemID(id);
            return group == null ? null : group.storeItems.Find(item => item.id == id);
        }
        #endregion

        #region Resource names
        /// <summary>
        /// The key ("id##type##file") of a pack's first file besides its data: the image, sound or
        /// spine bundle. string.Empty when the manifest lists none.
        /// </summary>
        protected string GetResourceName(int id, int type)
        {
            PatchContent content = GetPatchContent(id, type);
            PatchContent.PatchContentResource resource = content == null ? null : content.resources.Find(r => r.resourceName != "df.pb");
            return resource == null ? string.Empty : ContentHelper.GetResourceKey(id, type, resource.resourceName);
        }

        public string GetImageName(int id) { return GetResourceName(id, 51); }
        public string GetSoundName(int id) { return GetResourceName(id, 52); }
        public string GetSpineResourceName(int id) { return GetResourceName(id, 53); }

        /// <summary>A spine's name, "SPINE@id"; GetIDFromSpineName reads the id back (0 when there is none).</summary>
        public string GetSpineName(int id) { return "SPINE@" + id; }

        public int GetIDFromSpineName(string name)
        {
            int pos = name.IndexOf("SPINE@");
            int id;
            return pos >= 0 && int.TryParse(name.Substring(pos + 6), out id) ? id : 0;
        }

        public string GetHeroClassFullImageName(int id) { return GetHeroClassImageName(id, c => c.linkFull); }
        public string GetHeroClassHurtImageName(int id) { return GetHeroClassImageName(id, c => c.linkHurt); }
        public string GetHeroClassIconImageName(int id) { return GetHeroClassImageName(id, c => c.linkIcon); }
        public string GetHeroClassItemImageName(int id) { return GetHeroClassImageName(id, c => c.linkItem); }
        public string GetHeroClassResultImageName(int id) { return GetHeroClassImageName(id, c => c.linkResult); }
        public string GetHeroClassTeamImageName(int id) { return GetHeroClassImageName(id, c => c.linkTeam); }

        protected string GetHeroClassImageName(int id, Func<HeroClassContent, int> link)
        {
            HeroClassContent content = GetHeroClassContent(id);
            return content == null ? string.Empty : GetImageName(link(content));
        }

        /// <summary>
        /// Whether the manifest lists the file of this key.
        /// </summary>
        public bool IsResourceExists(string key)
        {
            return m_PatchResourceMap.ContainsKey(key);
        }
        #endregion

        #region Patch
        public int GetContentVersion()
        {
            return m_PatchInfo.version;
        }

        public PatchContent GetPatchContent(int id, int type)
        {
            PatchContent content;
            m_PatchContentMap.TryGetValue(ContentHelper.GetContentKey(id, type), out content);
            return content;
        }

        public PatchContent.PatchContentResource GetPatchResource(int id, int type, string resourceName)
        {
            PatchContent.PatchContentResource resource;
            m_PatchResourceMap.TryGetValue(ContentHelper.GetResourceKey(id, type, resourceName), out resource);
            return resource;
        }

        /// <summary>
        /// Records a file that failed to load; the next PatchGo downloads it.
        /// </summary>
        public void AddNeedPatchResource(int id, int type, string resourceName)
        {
            PatchConfig.PatchContentResourceDef resource = new PatchConfig.PatchContentResourceDef();
            resource.id = id;
            resource.type = type;
            resource.resource = resourceName;
            m_NeedPatchMap[ContentHelper.GetResourceKey(id, type, resourceName)] = resource;
        }

        public void RemoveNeedPatchResource(int id, int type, string resourceName)
        {
            m_NeedPatchMap.Remove(ContentHelper.GetResourceKey(id, type, resourceName));
        }

        /// <summary>
        /// Brings the manifest and the files up to date, then raises notifyPatchComplete, or
        /// notifyPatchError with a code. With IsSkipPatchTurnedOn the saved manifest is read (the
        /// document copy, else the system one; none gives an empty manifest) and nothing is
        /// downloaded. Otherwise the manifest of PATCH_VERSION is fetched and saved, and the files
        /// it lists as changed are downloaded, with those recorded by AddNeedPatchResource.
        /// As with LoadGo, the listeners subscribed now belong to this patch and are dropped from the events.
        /// </summary>
        public void PatchGo()
        {
            handleComplete complete = notifyPatchComplete;
            handleError error = notifyPatchError;
            notifyPatchComplete = null;
            notifyPatchError = null;
            if (IsSkipPatchTurnedOn)
            {
                SimpleResLoader loader = new SimpleResLoader(0, 0, PATCH_FILE);
                loader.notifyDone += resource => {
                    SetPatchInfo(resource == null ? null : ContentHelper.DecodeContent<PatchInfo>(resource.GetData<byte[]>()));
                    if (complete != null) complete();
                };
                loader.Start();
                return;
            }
            SimpleWWW www = SimpleWWW.Create(string.Format("{0}Request.php?id=0&type=0&version={1}&file={2}&loc={3}",
                SERVER_HOST, PATCH_VERSION, PATCH_FILE, ContentHelper.GetLocaleID()));
            www.notifyComplete += done => OnPatchInfoDone(done, complete, error);
            www.timeout = 30f;
            www.Go();
        }

        protected void OnPatchInfoDone(WWW www, handleComplete complete, handleError error)
        {
            PatchInfo info = www == null ? null : ContentHelper.DecodeContent<PatchInfo>(www.bytes);
            if (info == null)
            {
                if (error != null) error(ERROR_PATCH_INFO);
                return;
            }
            ContentHelper.SaveContentRes(0, 0, PATCH_FILE, www.bytes);
            SetPatchInfo(info);
            ContentResDownloadManager downloader = ContentResDownloadManager.Instance;
            foreach (PatchInfo.PatchResource resource in info.patchResourceList)
            {
                downloader.Add(resource);
            }
            foreach (PatchConfig.PatchContentResourceDef resource in m_NeedPatchMap.Values)
            {
                downloader.Add(resource.id, resource.type, resource.resource);
            }
            downloader.notifyComplete += hasError => {
                if (hasError) { if (error != null) error(ERROR_PATCH_DOWNLOAD); }
                else if (complete != null) complete();
            };
            downloader.Go();
        }

        protected void SetPatchInfo(PatchInfo info)
        {
            m_PatchInfo = info ?? new PatchInfo();
            m_PatchContentMap.Clear();
            m_PatchResourceMap.Clear();
            foreach (PatchContent content in m_PatchInfo.contents)
            {
                m_PatchContentMap[ContentHelper.GetContentKey(content.id, content.type)] = content;
                foreach (PatchContent.PatchContentResource resource in content.resources)
                {
                    m_PatchResourceMap[ContentHelper.GetResourceKey(content.id, content.type, resource.resourceName)] = resource;
                }
            }
        }
        #endregion

        #region Load
        /// <summary>
        /// Queues a pack for the next LoadGo; with autoLoad the packs it links are queued too.
        /// </summary>
        public void AddLoadContent(int id, int type, bool autoLoad)
        {
            if (m_WaitLoadContentList.Exists(c => c.id == id && c.type == type))
            {
                return;
            }
            ContentDef def = new ContentDef();
            def.id = id;
            def.type = type;
            m_WaitLoadContentList.Add(def);
            PatchContent content = GetPatchContent(id, type);
            if (autoLoad && content != null)
            {
                foreach (ContentDef link in content.links)
                {
                    AddLoadContent(link.id, link.type, true);
                }
            }
        }

        public void AddLoadAllContents(bool autoLoad)
        {
            foreach (PatchContent content in m_PatchInfo.contents)
            {
                AddLoadContent(content.id, content.type, autoLoad);
            }
        }

        /// <summary>
        /// Starts a load of the queued packs that the manifest lists: their data, and with
        /// loadContent all their files. The listeners subscribed now belong to this load and are
        /// dropped from the events: they hear its progress, then notifyLoadError if a file was
        /// missing or broken and there is an error listener, else notifyLoadComplete. Returns false
        /// when there is nothing to load; that load has completed already.
        /// </summary>
        public bool LoadGo(bool loadContent)
        {
            LoadState state = new LoadState();
            state.loadContent = loadContent;
            state.waitLoadContentList = m_WaitLoadContentList;
            state.waitLoadResourceList = new List<PatchConfig.PatchContentResourceDef>();
            foreach (ContentDef def in m_WaitLoadContentList)
            {
                PatchContent content = GetPatchContent(def.id, def.type);
                for (int i = 0; content != null && i < content.resources.Count; i++)
                {
                    if (loadContent || content.resources[i].resourceName == "df.pb")
                    {
                        PatchConfig.PatchContentResourceDef resource = new PatchConfig.PatchContentResourceDef();
                        resource.id = def.id;
                        resource.type = def.type;
                        resource.resource = content.resources[i].resourceName;
                        state.waitLoadResourceList.Add(resource);
                    }
                }
            }
            state.notifyLoadProgress = notifyLoadProgress;
            state.notifyLoadComplete = notifyLoadComplete;
            state.notifyLoadError = notifyLoadError;
            notifyLoadProgress = null;
            notifyLoadComplete = null;
            notifyLoadError = null;
            m_WaitLoadContentList = new List<ContentDef>();
            if (state.waitLoadResourceList.Count == 0)
            {
                if (state.notifyLoadComplete != null) state.notifyLoadComplete();
                return false;
            }
            m_LoadStateQueue.Enqueue(state);
            return true;
        }

        /// <summary>
        /// Starts the next load once the one before has ended. Its files go to ContentResLoadManager,
        /// whose df.pb files come back here through AddContent.
        /// </summary>
        public void Update()
        {
            if (m_LoadState != null || m_LoadStateQueue.Count == 0)
            {
                return;
            }
            m_LoadState = m_LoadStateQueue.Dequeue();
            ContentResLoadManager.Instance.notifyProgress += OnLoadProgress;
            ContentResLoadManager.Instance.notifyComplete += OnLoadComplete;
            foreach (PatchConfig.PatchContentResourceDef resource in m_LoadState.waitLoadResourceList)
            {
                ContentResLoadManager.Instance.Load(resource.id, resource.type, resource.resource);
            }
        }

        protected void OnLoadProgress(int loaded, int total)
        {
            if (m_LoadState.notifyLoadProgress != null) m_LoadState.notifyLoadProgress(loaded, total);
        }

        protected void OnLoadComplete(bool hasError)
        {
            LoadState state = m_LoadState;
            m_LoadState = null;
            if (hasError && state.notifyLoadError != null) state.notifyLoadError(ERROR_LOAD);
            else if (state.notifyLoadComplete != null) state.notifyLoadComplete();
        }
        #endregion
    }
}
