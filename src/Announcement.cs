/*
 * Fetches an announcement campaign from a server for the current player and shows it in a prefab
 * UI. ShowAnnouncement creates a new GameObject with this component for each call and raises a
 * static count of announcements in progress. ShowCampaign checks the Resources setting, builds the
 * UI with its children hidden and requests the campaign JSON. A successful reply starts
 * ShowCampaignUI, which parses the payload, downloads up to three images at once, then fills and
 * reveals the UI and wires its buttons to the caller's callback and a server acknowledgement.
 * Request is the shared download coroutine, with a two-second timeout and separate success and
 * failure callbacks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalriVo.Inverse
{
    public class Announcement : MonoBehaviour
    {
        static Announcement()
        {
        }

        /// <summary>
        /// Raised for each ShowAnnouncement call. It is lowered when the payload yields no
        /// campaign, and on the disabled, missing-UI and request-failure paths only when a callback
        /// was given.
        /// </summary>
        public static int AnnouncementCount = 0;
        /// <summary>
        /// Set by the two-argument ShowCampaign and read by Acknowlegement. Calling the
        /// three-argument overload directly leaves it null, so no acknowledgement is sent.
        /// </summary>
        private string m_CampaignID = null;
        private GameObject m_UIObject;
        private GameObject m_LoadingUI;
        private static AnnouncementSetting m_Setting;
        public static AnnouncementSetting Setting
        {
            get
            {
                // Loaded on first use; the server type is applied only when a load succeeds. If
                // the asset is missing, m_Setting stays null and every access tries the load
                // again.
                if (null == m_Setting)
                {
                    m_Setting = Resources.Load("Announcement/AnnouncementSetting") as AnnouncementSetting;
                    if (m_Setting != null)
                    {
                        SetupServer(ServerIPConfig.Instance.CurrentServerType);
                    }
                }
                return m_Setting;
            }
        }

        /// <summary>
        /// The two Amazon server types map to their announcement counterparts; every other type
        /// uses the Internal server.
        /// </summary>
        public static void SetupServer(ServerIPConfig.ServerType type)
        {
            if (m_Setting != null)
            {
                if (type == ServerIPConfig.ServerType.Amazon_Release)
                {
                    m_Setting.SetServerType(AnnouncementSetting.AnnouncementServerType.AmazonRelease);
                }
                else if (type == ServerIPConfig.ServerType.Amazon_Debug)
                {
                    m_Setting.SetServerType(AnnouncementSetting.AnnouncementServerType.AmazonDebug);
                }
                else
                {
                    m_Setting.SetServerType(AnnouncementSetting.AnnouncementServerType.Internal);
                }
            }
        }

        private IEnumerator Request(string url, Action<WWW> onComplete, Action<WWW> onFailed)
        {
            // With no network, failure is reported with a null argument, so failure handlers must
            // accept null.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (onFailed != null)
                {
                    onFailed(null);
                }
            }
            else
            {
                WWW www = new WWW(url);
                float timer = 0.0f;
                bool failed = false;
                // Time.deltaTime is added each frame, so the limit is about 2 seconds of game
                // time; a download still running at that point counts as failed.
                while (!www.isDone)
                {
                    if (timer > 2.0f)
                    {
                        Debug.Log("Announcement Timeout");
                        failed = true;
                        break;
                    }
                    timer += Time.deltaTime;
                    yield return null;
                }
                if (!failed)
                {
                    if (string.IsNullOrEmpty(www.error))
                    {
                        if (onComplete != null)
                        {
                            onComplete(www);
                        }
                    }
                    else
                    {
                        if (onFailed != null)
                        {
                            onFailed(www);
                        }
                    }
                }
                else
                {
                    if (onFailed != null)
                    {
                        onFailed(www);
                    }
                }
                www.Dispose();
            }
        }
        
        /// <summary>
        /// Toggles only direct children and leaves the root active; used to keep the UI hidden
        /// until its images are ready.
        /// </summary>
        private void EnableChildren(GameObject root, bool enable)
        {
            if (null != root)
            {
                for (int i = 0; i < root.transform.childCount; ++i)
                {
                    Transform child = root.transform.GetChild(i);
                    child.gameObject.SetActive(enable);
                }
            }
        }

        public static void ShowAnnouncement(string campaignID, System.Action<string, bool> callback)
        {
            ++AnnouncementCount;

            var go = new GameObject("Announcement");
            var announcement = go.AddComponent<Announcement>();
            announcement.ShowCampaign(campaignID, callback);
        }

        public void ShowCampaign(string campaignID, System.Action<string, bool> callback)
        {
            PlayerInfo playerInfo = PlayerSystem.Instance.PlayerInfo;
            // Falls back to "0" when there is no player info.
            string playerID = "0";
            if (playerInfo != null)
            {
                playerID = playerInfo.PlayerID;
            }

            m_CampaignID = campaignID;

            ShowCampaign(campaignID, playerID, callback);
        }

        public void ShowCampaign(string campaignID, string playerID, System.Action<string, bool> callback)
        {
            // A missing or disabled setting reports (null, false) to the callback.
            if (null == Setting || !Setting.IsEnabled)
            {
                if (callback != null)
                {
                    callback(null, false);
                    --AnnouncementCount;
                }
                return;
            }

            // Create announcement UI
            if (null != Setting.UIPrefab && null == m_UIObject)
            {
                // Instantiated at most once per component. Its children start hidden, and an
                // EventSystem is created if the scene has none, so the buttons can receive input.
                m_UIObject = GameObject.Instantiate(Setting.UIPrefab);
                Canvas canvas = m_UIObject.GetComponentInChildren<Canvas>();
                canvas.sortingOrder = Setting.SortingLayer;
                EnableChildren(m_UIObject, false);
                GameObject eventSystem = GameObject.Find("EventSystem");
                if (null == eventSystem)
                {
                    eventSystem = new GameObject("EventSystem");
                    eventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
                    eventSystem.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
                }
            }

            if (null == m_UIObject)
            {
                if (callback != null)
                {
                    callback("m_UIObject is null", false);
                    --AnnouncementCount;
                }
                return;
            }

            if (null != Setting.LoadingPrefab && null == m_LoadingUI)
            {
                m_LoadingUI = GameObject.Instantiate(Setting.LoadingPrefab);
                // Parented without keeping world position, so it goes away with the UI object as
                // well as through DestroyLoadingUI.
                m_LoadingUI.transform.SetParent(m_UIObject.transform, false);
            }

            // client/games/{GameID}/campaigns/{CampaignID}/players/{PlayerID}
            String format = "{0}/api/v1/client/games/{1}/campaigns/{2}/players/{3}?platform={4}&language={5}&device={6}";
            // Example: server S, game G, campaign C and player P on Android give
            // S/api/v1/client/games/G/campaigns/C/players/P?platform=1 followed by the language as
            // an int and the device as width x height.
            string url = String.Format(format,
                                        Setting.AnnouncementServer,
                                        Setting.GameID,
                                        campaignID,
                                        playerID,
                                        GetPlatform(),
                                        (int)Setting.Language,
                                        GetDevice());

            StartCoroutine(Request(url, (WWW www)=>{
                // On success the response text goes to ShowCampaignUI, started as a second
                // coroutine on this component.
                StartCoroutine(ShowCampaignUI(www.text, callback));
            }, (WWW www)=>{
                // A null WWW means the network was not reachable.
                string error = (www != null) ? www.error : "Network not reachable";
                Debug.Log(error);
                if (callback != null)
                {
                    callback(error, false);
                    --AnnouncementCount;
                    // The UI is destroyed here only when a callback was given, in step with the
                    // count decrement.
                    if (null != m_UIObject)
                    {
                        GameObject.Destroy(m_UIObject);
                    }
                }
            }));
        }

        string GetOrientation()
        {
            // Only LandscapeLeft counts as landscape; every other orientation, including
            // LandscapeRight, selects the Portrait media.
            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                return "Landscape";
            }
            else
            {
                return "Portrait";
            }
        }

        public int GetPlatform()
        {
            // Codes sent as the platform query value: Android is 1, the Windows web player is 2
            // and any other platform is 0.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return 1;
                case RuntimePlatform.WindowsWebPlayer:
                    return 2;
            }
            return 0;
        }

        string GetDevice()
        {
            // Uses the screen's current resolution, for example "1920x1080".
            string device = string.Format("{0}x{1}", Screen.currentResolution.width, Screen.currentResolution.height);
            return device;
        }

        string GetBGAsset()
        {
            return GetDevice();
        }

        IEnumerator ShowCampaignUI(string campaignJson, System.Action<string, bool> callback)
        {
            bool bg_image_loaded = false;
            bool cb_image_loaded = false;
            bool mb_image_loaded = false;

            Campaign campaign = ParseCampaign(campaignJson);
            if (campaign != null)
            {
                CampaignMedia campaign_media;
                CampaignTextureInfo bg_texture_info;
                string cb_image_path;
                string mb_image_path;
                // All four lookups must succeed. If the orientation's media or any of the three
                // asset entries is missing, both UIs are destroyed, the count is unchanged and the
                // callback is never called.
                if (!campaign.MediaInfo.TryGetValue(GetOrientation(), out campaign_media) ||
                    !campaign_media.MediaAssets.TryGetValue("BGAsset", out bg_texture_info) ||
                    !campaign_media.Asset.TryGetValue("CBAsset", out cb_image_path) ||
                    !campaign_media.Asset.TryGetValue("MBAsset", out mb_image_path))
                {
                    DestroyLoadingUI();
                    DestroyAnnouncementUI();
                    yield break;
                }

                string bg_image_path = bg_texture_info.Path;

                // An empty path counts as already loaded, so that image is not downloaded and its
                // sprite stays null.
                bg_image_loaded = string.IsNullOrEmpty(bg_image_path);
                cb_image_loaded = string.IsNullOrEmpty(cb_image_path);
                mb_image_loaded = string.IsNullOrEmpty(mb_image_path);

                Sprite bg_sprite = null;
                Sprite cb_sprite = null;
                Sprite mb_sprite = null;

                if (!bg_image_loaded)
                {
                    // The image path is appended straight to the server address with no separator.
                    // A failure still marks the image as loaded so the wait below can finish.
                    StartCoroutine(Request(string.Format("{0}{1}", Setting.AnnouncementServer, bg_image_path), (WWW www)=> {
                        bg_sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                        bg_image_loaded = true;
                    }, (WWW www)=> {
                        bg_image_loaded = true;
                    }));
                }

                if (!cb_image_loaded)
                {
                    StartCoroutine(Request(string.Format("{0}{1}", Setting.AnnouncementServer, cb_image_path), (WWW www)=> {
                        cb_sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                        cb_image_loaded = true;
                    }, (WWW www)=> {
                        cb_image_loaded = true;
                    }));
                }

                if (!mb_image_loaded)
                {
                    StartCoroutine(Request(string.Format("{0}{1}", Setting.AnnouncementServer, mb_image_path), (WWW www)=> {
                        mb_sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                        mb_image_loaded = true;
                    }, (WWW www)=> {
                        mb_image_loaded = true;
                    }));
                }

                // Waits until every download has either succeeded or failed; Request's timeout
                // limits how long each one can take.
                while (!bg_image_loaded || !cb_image_loaded || !mb_image_loaded)
                {
                    yield return new WaitForEndOfFrame();
                }

                // The UI is revealed only after all images have settled, so no part appears before
                // its sprite is set.
                EnableChildren(m_UIObject, true);

                AnnouncementUI ui = m_UIObject.GetComponent<AnnouncementUI>();
                ui.SetupBackgroundImage(bg_sprite);
                ui.SetupCloseButton(cb_sprite, (AnnouncementUI.CloseButtonOrientation)campaign_media.CloseButtonOrientation);
                ui.SetupMainButton(campaign_media.IsMainButtonEnabled, mb_sprite, string.Empty);
                ui.SetupTitleText(campaign_media.TitleText, campaign_media.IsTextEnabled);
                ui.SetupContentText(campaign_media.ContentAlignment, campaign_media.ContentText, campaign_media.IsTextEnabled);
                // The main button passes the campaign payload with true; this handler does not
                // close or destroy the UI.
                ui.OnMainButtonClickedCallback = () => {
                    if (callback != null)
                    {
                        callback(campaign.Payload, true);
                    }
                };
                // Closing sends only the acknowledgement; the caller's callback is not invoked on
                // close.
                ui.OnCloseButtonClickedCallback = () => {
                    Acknowlegement();
                };
            }
            else
            {
                // The UI object stays in place with its children hidden, and the callback is not
                // called.
                --AnnouncementCount;
            }
            // The loading UI is removed both when the campaign is shown and when it fails to
            // parse.
            DestroyLoadingUI();
        }

        void Acknowlegement()
        {
            if (null != Setting && !string.IsNullOrEmpty(m_CampaignID) && PlayerSystem.Instance.PlayerInfo != null)
            {
                // Sends a GET that marks the campaign acknowledged for this player; the response
                // is never read.
                string url = string.Format("{0}/api/v1/client/games/{1}/campaigns/{2}/players/{3}/ack/true", Setting.AnnouncementServer, Setting.GameID, m_CampaignID, PlayerSystem.Instance.PlayerInfo.PlayerID);
                WWW www = new WWW(url);
            }
        }

        void DestroyAnnouncementUI()
        {
            if (null != m_UIObject)
            {
                GameObject.Destroy(m_UIObject);
            }
        }

        void DestroyLoadingUI()
        {
            if (null != m_LoadingUI)
            {
                GameObject.Destroy(m_LoadingUI);
            }
        }

        private Campaign ParseCampaign(string json)
        {
            // The expected shape is an object whose "payload" is an array whose first element has
            // a "client_campaign" entry; any other shape returns null.
            var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            if (dict != null)
            {
                object value;
                if (dict.TryGetValue("payload", out value))
                {
                    if (value != "null")
                    {
                        // The untyped payload value is serialized again and re-parsed as the typed
                        // array.
                        string s = JsonConvert.SerializeObject(value);
                        Dictionary<string, Campaign>[] array = JsonConvert.DeserializeObject<Dictionary<string, Campaign>[]>(s);
                        if (array != null && array.Length > 0)
                        {
                            Campaign campaign = null;
                            Dictionary<string, Campaign> campaign_dict = array[0];
                            if (campaign_dict.TryGetValue("client_campaign", out campaign))
                            {
                                return campaign;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Filled by Json.NET from the payload, which matches JSON keys to these field names
        /// without regard to case by default.
        /// </summary>
        class Campaign
        {
            public string EndDate;
            public Dictionary<string, CampaignMedia> MediaInfo;
            public string Payload;
        }

        class CampaignMedia
        {
            public Dictionary<string, CampaignTextureInfo> MediaAssets;
            public Dictionary<string, string> Asset;
            /// <summary>
            /// Cast to AnnouncementUI.CloseButtonOrientation when the UI is set up.
            /// </summary>
            public int CloseButtonOrientation;
            public bool IsMainButtonEnabled;
            public bool IsTextEnabled;
            public string TitleText;
            public string ContentText;
            public int ContentAlignment;
        }

        class CampaignTextureInfo
        {
            public string Path;
            public int Width;
            public int Height;
        }
    }
}
