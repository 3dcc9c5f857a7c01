/*
 * Builds and maintains the store's gacha section: one list of event (scheduled) gacha buttons and
 * one of regular gacha buttons, sized to fit their content. SetGachaMenu rebuilds both lists from
 * the store content's gacha list. It resolves each entry through GachaSystem, instantiates the
 * matching template and wires its open handler back to OpenGachaInfoPage. Event gachas whose info
 * is not yet valid are gathered and refreshed in one server request afterwards. Gachas in the
 * tutorial ID list are shown or hidden through ShowTutorialGacha. Every change in visibility ends
 * in UpdateGachaUI, which resizes the background, this object and the parent layout element to the
 * rebuilt content height.
 */
using System.Collections;
using System.Collections.Generic;
using InverseServerPacket;
using GalriVo.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class GachaAreaItem : MonoBehaviour
    {
        [SerializeField]
        private GachaItem RegularGachaItemTemplate;

        [SerializeField]
        private GachaItem EventGachaItemTemplate;

        /// <summary>
        /// Opened in the device browser by ShowGachaRate.
        /// </summary>
        private readonly string m_GachaRateURL = "https://www.gacha-rates.example/gacha-rate";

        [SerializeField]
        private GameObject AllGachaContent;

        [SerializeField]
        private GameObject EventGachaContent;

        [SerializeField]
        private GameObject RegularGachaContent;

        [SerializeField]
        private Text m_AreaName;

        /// <summary>
        /// Both item lists are cleared and refilled on every SetGachaMenu call; EnableGacha and
        /// ShowTutorialGacha work only on what they hold.
        /// </summary>
        public List<GachaItem> EventGachaItemList = new List<GachaItem>();

        public List<GachaItem> RegularGachaItemList = new List<GachaItem>();

        public GameObject GachaBG;
        /// <summary>
        /// Resolved infos for the current menu, used by GetGachaInfoByID and CheckGachaIsNew; store
        /// entries that GachaSystem cannot resolve never reach it.
        /// </summary>
        private List<GachaInfo> m_GachaInfoList = new List<GachaInfo>();

        /// <summary>
        /// IDs of scheduled gachas whose info was not valid when the menu was built; sent together
        /// by RequestDirtyGachaChestInfo.
        /// </summary>
        private List<int> m_DirtyGachaList = new List<int>();

        /// <summary>
        /// Starts false, so tutorial gachas created by SetGachaMenu stay hidden until
        /// ShowTutorialGacha(true) is called.
        /// </summary>
        private bool m_IsShowTutorialGacha;

        public bool IsShowTutorialGacha
        {
            get
            {
                return this.m_IsShowTutorialGacha;
            }
        }

        /// <summary>
        /// Starts as a default and is overwritten by each UpdateGachaUI with the last measured
        /// content height plus 130.
        /// </summary>
        public float MinHeight = 220f;

        /// <summary>
        /// Returns false and changes nothing when product is null; otherwise sets the area title
        /// and rebuilds the whole menu.
        /// </summary>
        public bool Init(StoreArea product)
        {
            if (null != product)
            {
                if (null != m_AreaName)
                {
                    m_AreaName.text = product.AreaName; 
                }

                SetGachaMenu();
                return true;
            }

            return false;
        }

        private void Start()
        {
            // Registers this area with the scene's notification component, if one exists, so that
            // component can reach the gacha menu.
            StoreNotificationComponent storeNotificationComponent = FindObjectOfType<StoreNotificationComponent>();
            if (null != storeNotificationComponent)
            {
                storeNotificationComponent.SetGachaManager(this);
            }
        }

        public void SetGachaMenu()
        {
            // Clearing the lists drops references only; previously instantiated items are not
            // destroyed here.
            EventGachaItemList.Clear();
            RegularGachaItemList.Clear();
            m_GachaInfoList.Clear();
            m_DirtyGachaList.Clear();

            StoreContent storeContent = ContentManager.Instance.GetStoreContent();
            for (int i = 0; i < storeContent.gachaList.Count; ++i)
            {
                // Entries unknown to GachaSystem are skipped, so the menu can hold fewer items
                // than storeContent.gachaList.
                GachaInfo gachaInfo = GachaSystem.Instance.GetGachaInfoByID(storeContent.gachaList[i].id);
                if (null != gachaInfo)
                {
                    m_GachaInfoList.Add(gachaInfo);
                }
            }
            
            for (int i = 0; i < m_GachaInfoList.Count; ++i)
            {
                GachaItem gachaItem = null;
                // Scheduled gachas go under the event container and others under the regular
                // container; an item is added to its list even if its container is missing and it
                // stays unparented.
                if (m_GachaInfoList[i].IsScheduled)
                {
                    gachaItem = Instantiate(EventGachaItemTemplate);
                    if (null == gachaItem)
                    {
                        continue;
                    }
                    
                    if (null != EventGachaContent)
                    {
                        gachaItem.transform.SetParent(EventGachaContent.transform, false);
                    }
                    EventGachaItemList.Add(gachaItem);

                    // Only event gachas are checked for validity; invalid ones get full info later
                    // from RequestDirtyGachaChestInfo.
                    if (!m_GachaInfoList[i].Valid)
                    {
                        m_DirtyGachaList.Add(m_GachaInfoList[i].GachaID);
                    }
                }
                else
                {
                    gachaItem = Instantiate(RegularGachaItemTemplate);
                    if (null == gachaItem)
                    {
                        continue;
                    }

                    if (null != RegularGachaContent)
                    {
                        gachaItem.transform.SetParent(RegularGachaContent.transform, false);
                    }
                    RegularGachaItemList.Add(gachaItem);
                }

                // Init may deactivate the item itself, for example when the gacha is disabled or
                // outside its schedule window.
                gachaItem.Init(m_GachaInfoList[i], true);
                gachaItem.OpenGachaHandler += OpenGachaInfoPage;

                // Tutorial gachas get a UI button ID and follow the current tutorial flag, which
                // overrides the active state Init left.
                if (TutorialLauncher.GachaIDList.Contains(m_GachaInfoList[i].GachaID))
                {
                    gachaItem.AddUIButtonID();
                    gachaItem.gameObject.SetActive(m_IsShowTutorialGacha);
                }
            }

            UpdateGachaUI();
            
            // Runs after the UI is built so replies can re-init the event items already in
            // EventGachaItemList.
            StartCoroutine(RequestDirtyGachaChestInfo());
        }

        /// <summary>
        /// Looks through event items before regular items and changes only the first item with a
        /// matching ID; an unknown ID changes nothing.
        /// </summary>
        public void EnableGacha(int id, bool enable)
        {
            for (int i = 0; i < EventGachaItemList.Count; ++i)
            {
                if (EventGachaItemList[i].GachaID == id)
                {
                    EventGachaItemList[i].gameObject.SetActive(enable);
                    return;
                }
            }

            for (int i = 0; i < RegularGachaItemList.Count; ++i)
            {
                if (RegularGachaItemList[i].GachaID == id)
                {
                    RegularGachaItemList[i].gameObject.SetActive(enable);
                    return;
                }
            }
        }

        /// <summary>
        /// Linear search by ID over the current menu's infos; returns null when none matches.
        /// </summary>
        private GachaInfo GetGachaInfoByID(int gachaID)
        {
            if (null != m_GachaInfoList)
            {
                for (int i = 0; i < m_GachaInfoList.Count; ++i)
                {
                    if (m_GachaInfoList[i].GachaID == gachaID)
                    {
                        return m_GachaInfoList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Showing the tutorial hides every event gacha; hiding it reactivates only the event
        /// gachas inside their schedule window. Regular tutorial gachas follow the flag, and all
        /// other regular gachas are always activated.
        /// </summary>
        public void ShowTutorialGacha(bool show)
        {
            m_IsShowTutorialGacha = show;
            for (int i = 0; i < EventGachaItemList.Count; ++i)
            {
                if (m_IsShowTutorialGacha)
                {
                    EventGachaItemList[i].gameObject.SetActive(false);
                    continue;
                }

                GachaInfo gachaInfo = GetGachaInfoByID(EventGachaItemList[i].GachaID);
                // Event items that are outside their window keep whatever active state they
                // already had.
                if (gachaInfo.IsInScheduled)
                {
                    EventGachaItemList[i].gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < RegularGachaItemList.Count; ++i)
            {
                if (TutorialLauncher.GachaIDList.Contains(RegularGachaItemList[i].GachaID))
                {
                    RegularGachaItemList[i].gameObject.SetActive(m_IsShowTutorialGacha);
                    continue;
                }

                RegularGachaItemList[i].gameObject.SetActive(true);
            }

            UpdateGachaUI();
        }

        /// <summary>
        /// Lets other components trigger a layout refresh without rebuilding the items.
        /// </summary>
        public void UpdateGachaMenu()
        {
            UpdateGachaUI();
        }

        /// <summary>
        /// An invalid info first triggers a single-gacha request; when the reply arrives this
        /// method runs again through DelayOpenGachaInfoPage with the updated info. A valid info is
        /// passed to the Gacha_Info page as the only element of its parameter list.
        /// </summary>
        public void OpenGachaInfoPage(GachaInfo gachainfo)
        {
            if (!gachainfo.Valid)
            {
                RequestChestInfo(gachainfo);
            }
            else
            {
                ArrayList param = new ArrayList();
                param.Add(gachainfo);
                UIPageManager.Instance.GetActivePage<UIPage>().PageSystem.PushPage("Gacha_Info", "Gacha", false, param);
            }
            
        }

        public void ShowGachaTicketList()
        {
            UIPageManager.Instance.GetActivePage<UIPage>().PageSystem.PushPage("ScratchCardContent", true);
        }

        public void ShowGachaRate()
        {
            Application.OpenURL(m_GachaRateURL);
        }

        /// <summary>
        /// Ends at once when no dirty IDs were collected, so a menu without invalid event gachas
        /// sends nothing.
        /// </summary>
        private IEnumerator RequestDirtyGachaChestInfo()
        {
            if (m_DirtyGachaList.Count <= 0)
            {
                yield break;
            }

            // Polls once per frame until no other server request is running, so this batch request
            // is not started on top of another one.
            while (ServerConnection.IsBusy)
            {
                yield return null;
            }

            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestGachaChestInfoList(m_DirtyGachaList.ToArray()));
            if (null != connection)
            {
                // Connection failures are retried only for error IDs of zero or below, and
                // timeouts are always retried.
                connection.CanConnectionFailedRetryHandler = (errorID=>errorID <= 0);
                connection.CanTimeOutRetryHandler = () => true;
                connection.ConnectionSucceededHandler = (packetGroup) =>
                {
                    if (null != packetGroup && packetGroup.Contains<ReplyGachaChestInfoList>())
                    {
                        ReplyGachaChestInfoList replyPacket = packetGroup.ReplyPacket<ReplyGachaChestInfoList>();
                        if (null != replyPacket)
                        {
                            for (int i = 0; i < replyPacket.Data.GachaList.Count; ++i)
                            {
                                // Each returned entry replaces the cached info in GachaSystem and
                                // re-initialises every event item with the same ID; passing false
                                // leaves the new-flag display alone.
                                GachaInfo gachainfo = new GachaInfo(replyPacket.Data.GachaList[i]);
                                GachaSystem.Instance.UpdateGachaInfo(gachainfo);
                                for (int j = 0; j < EventGachaItemList.Count; ++j)
                                {
                                    if (null == EventGachaItemList[j])
                                    {
                                        Debug.LogError("RequestDirtyGachaChestInfo: EventGachaItemList[j] is null ===> " + gachainfo.GachaID);
                                        continue;
                                    }
                                    
                                    if (EventGachaItemList[j].GachaID == gachainfo.GachaID)
                                    {
                                        EventGachaItemList[j].Init(gachainfo, false);
                                    }
                                }
                            }
                        }
                    }
                };
            }
        }

        private void RequestChestInfo(GachaInfo gachainfo)
        {
            // Requests one gacha's chest info on demand when the player opens an invalid gacha; it
            // uses the same retry rules as the batch request.
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestGachaChestInfo(gachainfo.GachaID));
            if (null != connection)
            {
                connection.CanConnectionFailedRetryHandler = (errorID=>errorID <= 0);
                connection.CanTimeOutRetryHandler = () => true;
                connection.ConnectionSucceededHandler = (packetGroup) =>
                {
                    if (null != packetGroup && packetGroup.Contains<ReplyGachaChest>())
                    {
                        ReplyGachaChest replyPacket = packetGroup.ReplyPacket<ReplyGachaChest>();
                        if (null != replyPacket)
                        {
                            GachaInfo tmpGachaInfo = new GachaInfo(replyPacket.Data);
                            GachaSystem.Instance.UpdateGachaInfo(tmpGachaInfo);
                            // The page is opened from a coroutine so input can be held off briefly
                            // around the page push.
                            StartCoroutine(DelayOpenGachaInfoPage(tmpGachaInfo));
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Does nothing for a null info. Otherwise it keeps the event system disabled for 0.1
        /// seconds and reopens the page, then re-enables input.
        /// </summary>
        private IEnumerator DelayOpenGachaInfoPage(GachaInfo gachaInfo)
        {
            if (null != gachaInfo)
            {
                // disable input before pushing page to avoid back-to-back event.
                UIPageManager.Instance.UIEventSystem.enabled = false;
                yield return new WaitForSeconds(0.1f);
                OpenGachaInfoPage(gachaInfo);
                UIPageManager.Instance.UIEventSystem.enabled = true;
            }
        }

        /// <summary>
        /// Refreshes each info's schedule before reading IsNew and returns true at the first new
        /// gacha; infos after that one are not refreshed.
        /// </summary>
        public bool CheckGachaIsNew()
        {
            for (int i = 0; i < m_GachaInfoList.Count; ++i)
            {
                m_GachaInfoList[i].CheckSchedule();
                if (m_GachaInfoList[i].IsNew)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Needs both GachaBG and AllGachaContent with RectTransforms; otherwise it does nothing.
        /// </summary>
        private void UpdateGachaUI()
        {
            if (null != GachaBG && null != AllGachaContent)
            {
                RectTransform content = AllGachaContent.GetComponent<RectTransform>();
                RectTransform bg = GachaBG.GetComponent<RectTransform>();
                if (null != content && null != bg)
                {
                    // Keeps the previous MinHeight so the parent layout is touched only when the
                    // measured height changes.
                    float height = MinHeight;
                    // Forces an immediate layout pass so sizeDelta reflects items just activated
                    // or deactivated in this frame.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(content);
                    // Example: a content height of 400 sets the background and this object to 520
                    // and MinHeight to 530. If MinHeight was 220, the parent LayoutElement's
                    // minHeight then becomes 530.
                    bg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, content.sizeDelta.y + 120);
                    MinHeight = content.sizeDelta.y + 130;
                    RectTransform bPlayerInfoHeight = GetComponent<RectTransform>();
                    if (null != bPlayerInfoHeight)
                    {
                        bPlayerInfoHeight.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, content.sizeDelta.y + 120);
                    }
                    
                    if (!height.Equals(MinHeight))
                    {
                        LayoutElement layout = GetComponentInParent<LayoutElement>();
                        if (null != layout)
                        {
                            layout.minHeight = MinHeight;
                        }
                    }
                }
            }
        }
    }
}
