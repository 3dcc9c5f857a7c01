/*
 * Loads one content resource, keyed by content ID, content type and resource name. It first asks
 * ContentResLoadManager for a copy it already holds, and otherwise fetches the file through
 * SimpleWWW from the document location and then the system location. Go starts a load, and TryGo
 * with CreateNextWWW picks the next location whose file exists. Done checks the fetched bytes
 * against the patch record's size and md5 and moves on to the next location when the check fails.
 * Verified df.pb data is decoded on a ContentResourceTaskWorkerPool thread and other data at once;
 * callers read IsDone and IsNotExists, and NotifyLoadComplete hands the resource to each
 * registered handler.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

namespace GalriVo.Inverse {
    /// <summary>
    /// Holds the search state for one resource; several handlers can share a single load through
    /// m_HandleLoadCompleteList.
    /// </summary>
    public class ContentResLoader {
        /// <summary>
        /// The location of the current attempt: CreateNextWWW moves None to InDocument, then
        /// InSystem, then Invalid, and Invalid means no location is left.
        /// </summary>
        protected enum ResPathType {
            None,
            InDocument,
            InSystem,
            InNetwork,
            Invalid
        }
        protected ResPathType m_ResPathType;

        protected int m_ContentID;
        protected int m_ContentType;
        protected string m_ResourceName;
        /// <summary>
        /// Handlers called by NotifyLoadComplete; AddHandleLoadComplete never adds null.
        /// </summary>
        protected List<MessageHandler<ContentResource>> m_HandleLoadCompleteList;
        protected ContentResource m_ContentResource;
        protected SimpleWWW m_SimpleWWW;
        /// <summary>
        /// Set when the current attempt failed or no location remains; m_IsDone is set once a
        /// resource is ready or every location has been tried.
        /// </summary>
        protected bool m_IsNotExists;
        protected bool m_IsDone;
        protected ThreadedJob m_ContentResourceCreateJob;

        /// <summary>
        /// Only records the key and the first handler; nothing loads until Go is called.
        /// </summary>
        public ContentResLoader(int contentID, int contentType, string resourceName,
            MessageHandler<ContentResource> handleLoadComplete) {
            this.m_ContentID = contentID;
            this.m_ContentType = contentType;
            this.m_ResourceName = resourceName;
            this.m_HandleLoadCompleteList = new List<MessageHandler<ContentResource>>();
            AddHandleLoadComplete(handleLoadComplete);
        }

        /// <summary>
        /// Resets the path state to None so the search starts again from the document location,
        /// then makes the first attempt.
        /// </summary>
        public void Go() {
            m_IsNotExists = false;
            m_IsDone = false;
            m_ResPathType = ResPathType.None;
            m_ContentResourceCreateJob = null;
            TryGo();
        }

        /// <summary>
        /// Releases the pending request and drops all handlers, so a later NotifyLoadComplete
        /// reaches none; the ContentResource itself is left as it is.
        /// </summary>
        public void Release() {
            if (m_SimpleWWW != null) {
                m_SimpleWWW.Release();
            }
            m_HandleLoadCompleteList.Clear();
        }

        public void AddHandleLoadComplete(MessageHandler<ContentResource> handleLoadComplete) {
            if (handleLoadComplete != null) {
                m_HandleLoadCompleteList.Add(handleLoadComplete);
            }
        }

        /// <summary>
        /// Returns the live list, so changes to it change what NotifyLoadComplete calls.
        /// </summary>
        public List<MessageHandler<ContentResource>> GethandleLoadCompleteList() {
            return this.m_HandleLoadCompleteList;
        }

        /// <summary>
        /// Advances m_ResPathType one step and prepares, but does not start, a SimpleWWW for that
        /// location, skipping locations whose file is missing. Example: with the document file
        /// missing and the system file present, one call recurses once and ends at InSystem with a
        /// request ready; with both missing it ends at Invalid with m_SimpleWWW null.
        /// </summary>
        protected void CreateNextWWW() {
            switch (m_ResPathType) {
                case ResPathType.None:
                    m_ResPathType = ResPathType.InDocument;
                    break;

                case ResPathType.InDocument:
                    m_ResPathType = ResPathType.InSystem;
                    break;

                case ResPathType.InSystem:
                    m_ResPathType = ResPathType.Invalid;
                    break;

                // Invalid stays Invalid, so calls after the last location cannot restart the
                // search.
                default:
                    m_ResPathType = ResPathType.Invalid;
                    break;
            }
            string path = string.Empty;
            switch (m_ResPathType) {
                case ResPathType.InDocument:
                    path = ContentHelper.GetDocumentPath(m_ContentID, m_ContentType, m_ResourceName);
                    break;

                case ResPathType.InSystem:
                    path = ContentHelper.GetSystemPath(m_ContentID, m_ContentType, m_ResourceName);
                    break;

                case ResPathType.InNetwork:
                    path = string.Format("{0}Request.php?id={1}&type={2}&version={3}&file={4}",
                        ContentManager.SERVER_HOST, m_ContentID, m_ContentType, ContentManager.PATCH_VERSION, m_ResourceName);
                    break;

                default:
                    path = string.Empty;
                    break;
            }
            // An empty path means no location is left; the null request and the Invalid state make
            // TryGo report the resource as not found.
            if (string.IsNullOrEmpty(path)) {
                m_SimpleWWW = null;
                m_ResPathType = ResPathType.Invalid;
            }
            else {
                // A missing file moves straight to the next location without a request; the
                // recursion ends because the state only moves forward to Invalid.
                if (!ContentHelper.IsFileExists(path)) {
                    CreateNextWWW();
                    return;
                }
                m_SimpleWWW = SimpleWWW.Create(path);
                // Done receives the finished request and treats a null one as a failure.
                m_SimpleWWW.notifyComplete += Done;
                m_SimpleWWW.allowEmpty = true;
                // Timeout and retry count depend on the location; a state without its own case
                // gets 5 seconds and one retry.
                switch (m_ResPathType) {
                    case ResPathType.InDocument:
                        m_SimpleWWW.timeout = 30f;
                        m_SimpleWWW.retryCount = 1;
                        break;

                    case ResPathType.InSystem:
                        m_SimpleWWW.timeout = 30f;
                        m_SimpleWWW.retryCount = 1;
                        break;

                    case ResPathType.InNetwork:
                        m_SimpleWWW.timeout = 60f;
                        m_SimpleWWW.retryCount = 0;
                        break;

                    default:
                        m_SimpleWWW.timeout = 5f;
                        m_SimpleWWW.retryCount = 1;
                        break;
                }
            }
        }

        /// <summary>
        /// Checks the shared cache first, so a resource ContentResLoadManager already holds
        /// finishes at once with no request. Otherwise it moves to the next location and starts its
        /// request, or marks the load done and not found when none is left. Done calls it again
        /// after each failed attempt, and because m_ResPathType is not reset here the search
        /// continues from the last tried location.
        /// </summary>
        protected void TryGo() {
            m_IsNotExists = false;
            m_IsDone = false;

            m_ContentResource = ContentResLoadManager.Instance.GetContentResource(m_ContentID, m_ContentType, m_ResourceName);
            if (m_ContentResource != null) {
                m_IsDone = true;
            }
            else {
                CreateNextWWW();
                if (m_ResPathType != ResPathType.Invalid) {
                    m_SimpleWWW.Go();
                }
                else {
                    m_IsNotExists = true;
                    m_IsDone = true;
                    Debug.LogWarning(string.Format("Load Invalid: {0}, {1}, {2}", m_ContentID, m_ContentType, m_ResourceName));
                }
            }
        }

        /// <summary>
        /// Accepts the data only when ContentManager has a patch record for this resource and
        /// ContentHelper.Verify passes with its size and md5; a null request, a missing record or a
        /// failed check each count as not found at this location.
        /// </summary>
        public void Done(WWW www) {
            if (www != null) {
                var resource = ContentManager.Instance.GetPatchResource(m_ContentID, m_ContentType, m_ResourceName);
                if (resource != null) {
                    if (ContentHelper.Verify(www.bytes, resource.size, resource.md5)) {
                    }
                    else {
                        m_IsNotExists = true;
                    }
                }
                else {
                    m_IsNotExists = true;
                }
            }
            else {
                m_IsNotExists = true;
            }
            // On failure, the next location is tried. The method returns here: with that request
            // pending, or marked done and not found when no location is left.
            if (m_IsNotExists) {
                TryGo();
                return;
            }
            // The resource must exist before the task is queued, because the task reaches it
            // through GetResource.
            m_ContentResource = new ContentResource(m_ContentID, m_ContentType, m_ResourceName);
            // df.pb data is decoded on a worker thread, which sets m_IsDone through MarkIsDone;
            // other data is built here and is done at once.
            if (m_ContentResource.IsByteData) {
                ContentResourceTaskWorkerPool.Instance.AddTask(new ContentProtobufLoaderTask(this, www.bytes));
            }
            else {
                m_ContentResource.Create(www);
                m_IsDone = true;
            }
        }

        /// <summary>
        /// Called by ContentProtobufLoaderTask once decoding has finished on a worker thread.
        /// </summary>
        public void MarkIsDone() {
            m_IsDone = true;
        }

        public bool IsDone() {
            return this.m_IsDone;
        }

        public bool IsNotExists() {
            return this.m_IsNotExists;
        }

        public int GetContentID() {
            return this.m_ContentID;
        }

        public int GetContentType() {
            return this.m_ContentType;
        }

        public string GetResourceName() {
            return this.m_ResourceName;
        }

        public ContentResource GetResource() {
            return this.m_ContentResource;
        }

        /// <summary>
        /// Passes the current resource to each handler; it is null when nothing was found, and this
        /// method does not check IsDone itself.
        /// </summary>
        public void NotifyLoadComplete() {
            foreach (var iter in m_HandleLoadCompleteList) {
                if (iter != null) {
                    iter.Notify(m_ContentResource);
                }
            }
        }
    }
    // ///////////////////////////////////////////
    // LoadedAsset
    public class LoadedAsset {
        /// <summary>
        /// One asset taken from a bundle: its name and type, which GetData matches on, and the
        /// object, with text assets held as their string.
        /// </summary>
        public string name;
        public Type type;
        public object asset;
    }
    // ContentResource
    public class ContentResource {
        protected int m_ContentID;
        protected int m_ContentType;
        protected string m_ResourceName;
        /// <summary>
        /// Holds the decoded content, the AssetBundle or the raw bytes, or the marker "none" for no
        /// data or "invalid" for a df file that yielded nothing.
        /// </summary>
        protected object m_Data;
        /// <summary>
        /// Assets read from a bundle by Create, plus the sprites GetData builds when asked; cleared
        /// by Release.
        /// </summary>
        protected List<LoadedAsset> m_LoadedAssets;

        public ContentResource(int contentID, int contentType, string resourceName) {
            m_ContentID = contentID;
            m_ContentType = contentType;
            m_ResourceName = resourceName;
            m_LoadedAssets = new List<LoadedAsset>();
        }

        public int GetContentID() { return this.m_ContentID; }

        public int GetContentType() { return this.m_ContentType; }

        public string GetResourceName() { return this.m_ResourceName; }

        /// <summary>
        /// Compares case-insensitively through ToLower; a null argument throws.
        /// </summary>
        public bool IsResourceName(string resourceName) {
            if (this.m_ResourceName.ToLower() == resourceName.ToLower()) return true;
            return false;
        }

        /// <summary>
        /// Cuts at the first dot, so every extension goes: "hero.png.assetbundle" gives "hero".
        /// </summary>
        public string GetFileName(string name) {
            while (true) {
                int pos = name.IndexOf(".");
                if (pos >= 0) name = name.Substring(0, pos);
                else break;
            }
            return name;
        }

        public string GetResourceFileName() { return GetFileName(m_ResourceName); }

        public string GetResourceKey() { return ContentHelper.GetResourceKey(m_ContentID, m_ContentType, m_ResourceName); }

        /// <summary>
        /// True when the lowercased name contains ".assetbundle" anywhere, not only at the end.
        /// </summary>
        public bool IsAssetBundle { get { return this.m_ResourceName.ToLower().IndexOf(".assetbundle") >= 0; } }

        /// <summary>
        /// True only for the name df.pb in any letter case; df.bin and every other name give false.
        /// </summary>
        public bool IsByteData {
            get {
                string resourceName = this.m_ResourceName.ToLower();
                if (resourceName == "df.bin" || resourceName == "df.pb") {
                    if (resourceName == "df.pb") return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds m_Data by name: df.pb bytes are decoded by content type, ".assetbundle" data is
        /// unpacked into m_LoadedAssets, and any other data is kept as a byte array. The data must
        /// match the name, a byte[] for df and plain files and an AssetBundle for bundles, or the
        /// casts throw.
        /// </summary>
        public void Create(object data) {
            if (data == null) {
                this.m_Data = "none";
            }
            else {
                string resourceName = this.m_ResourceName.ToLower();

                if (resourceName == "df.bin" || resourceName == "df.pb") {
                    if (resourceName == "df.pb") {
                        // A content type with no case here leaves m_Data null, which the check
                        // below turns into "invalid"; df.bin never reaches this switch and always
                        // ends as "invalid".
                        switch (m_ContentType) {
                            case 51:
                                m_Data = ContentHelper.DecodeContent<ImageContent>((byte[])data);
                                break;
                            case 52:
                                m_Data = ContentHelper.DecodeContent<SoundContent>((byte[])data);
                                break;
                            case 53:
                                m_Data = ContentHelper.DecodeContent<SpineContent>((byte[])data);
                                break;
                            case 54:
                                m_Data = ContentHelper.DecodeContent<TextureAtlasContent>((byte[])data);
                                break;
                            case 1:
                                m_Data = ContentHelper.DecodeContent<ConfigContent>((byte[])data);
                                break;
                            case 2:
                                m_Data = ContentHelper.DecodeContent<BasicSkillContent>((byte[])data);
                                break;
                            case 22:
                                m_Data = ContentHelper.DecodeContent<CustomSkillContent>((byte[])data);
                                break;
                            case 4:
                                m_Data = ContentHelper.DecodeContent<LocalizationContent>((byte[])data);
                                break;
                            case 5:
                                m_Data = ContentHelper.DecodeContent<StoreContent>((byte[])data);
                                break;
                            case 6:
                                m_Data = ContentHelper.DecodeContent<WorldContent>((byte[])data);
                                break;
                            case 23:
                                m_Data = ContentHelper.DecodeContent<SceneContent>((byte[])data);
                                break;
                            case 24:
                                m_Data = ContentHelper.DecodeContent<StageContent>((byte[])data);
                                break;
                            case 25:
                                m_Data = ContentHelper.DecodeContent<HeroContent>((byte[])data);
                                break;
                            case 26:
                                m_Data = ContentHelper.DecodeContent<HeroClassContent>((byte[])data);
                                break;
                            case 27:
                                m_Data = ContentHelper.DecodeContent<EnemyContent>((byte[])data);
                                break;
							case 28:
								m_Data = ContentHelper.DecodeContent<ItemContent> ((byte[])data);
								break;
                        }
                    }
                    if (m_Data == null) m_Data = "invalid";
                }
                else if (resourceName.IndexOf(".assetbundle") >= 0) {
                    this.m_Data = data;
                    var assetBundle = (AssetBundle)data;
                    var assets = assetBundle.LoadAllAssets();
                    foreach (var asset in assets) {
                        var type = asset.GetType();
                        // The asset's own name property is used when reading it works; otherwise
                        // the resource's file name stays as the fallback.
                        var prop = type.GetProperty("name");
                        string name = GetResourceFileName();
                        try {
                            name = (string)prop.GetValue(asset, null);
                        }
                        catch (Exception) {
                        }
                        object assetValue = asset;
                        // Text assets are stored as their string with type string, so
                        // GetData<string> finds them by name.
                        if (assetValue is TextAsset) {
                            type = typeof(string);
                            var textAsset = (TextAsset)assetValue;
                            assetValue = textAsset.text;
                        }

                        LoadedAsset loadedAsset = new LoadedAsset();
                        loadedAsset.name = name;
                        loadedAsset.type = type;
                        loadedAsset.asset = assetValue;
                        m_LoadedAssets.Add(loadedAsset);
                    }
                    // Unload(false) frees the bundle but keeps the assets loaded above; m_Data
                    // still refers to the bundle, which GetGameObject, GetData and Release check
                    // to tell bundle data apart.
                    assetBundle.Unload(false);
                }
                else {
                    this.m_Data = (byte[])data;
                }
            }
        }

        public void Create(WWW www) {
            if (www == null) {
                this.m_Data = "none";
            }
            else {
                string resourceName = this.m_ResourceName.ToLower();
                if (resourceName.IndexOf(".assetbundle") >= 0) {
                    Create(www.assetBundle);
                }
                else {
                    Create(www.bytes);
                }
            }
        }

        /// <summary>
        /// For bundle data, returns the first GameObject in load order; otherwise returns m_Data
        /// only if it is itself a GameObject, else null.
        /// </summary>
        public GameObject GetGameObject() {
            if (this.m_Data is AssetBundle) {
                foreach (LoadedAsset asset in m_LoadedAssets) {
                    if (asset.asset is GameObject) {
                        return (GameObject)asset.asset;
                    }
                }
            }
            else if (this.m_Data is GameObject) {
                return (GameObject)this.m_Data;
            }
            return null;
        }

        /// <summary>
        /// An empty name defaults to the resource's file name. Bundle data is matched by name and
        /// exact type. A Sprite request with no match is built from the Texture2D of the same name,
        /// with its pivot at the centre, and added to m_LoadedAssets so later calls reuse it. Any
        /// other data is returned as m_Data cast to T, so asking for the wrong type throws.
        /// </summary>
        public T GetData<T>(string name = "") {
            if (string.IsNullOrEmpty(name)) name = GetResourceFileName();
            object ret = default(T);
            if (this.m_Data is AssetBundle) {
                foreach (LoadedAsset asset in m_LoadedAssets) {
                    if ((name == asset.name) && typeof(T) == asset.type) {
                        ret = (T)asset.asset;
                        break;
                    }
                }

                Texture2D texture2D;
                if ((typeof(T) == typeof(Sprite)) && (ret == null)) {
                    texture2D = this.GetData<Texture2D>(name);
                    if (texture2D != null) {
                        Sprite spr = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
                        LoadedAsset asset = new LoadedAsset();
                        asset.name = name;
                        asset.type = spr.GetType();
                        asset.asset = spr;
                        m_LoadedAssets.Add(asset);
                        ret = spr;
                    }
                }
            }
            else {
                ret = this.m_Data;
            }
            return (T)ret;
        }

        public Sprite CreateSprite() {
            return GetData<Sprite>();
        }

        /// <summary>
        /// Only bundle data is released: Unload(true) also destroys the assets loaded from it, and
        /// the list is cleared; other data is left unchanged.
        /// </summary>
        public void Release() {
            if (this.m_Data is AssetBundle) {
                AssetBundle data = (AssetBundle)this.m_Data;
                if (data != null) data.Unload(true);
                this.m_Data = null;
                this.m_LoadedAssets.Clear();
            }
        }
    }
}
