/*
 * Keeps a scene-wide registry of UI pages, page systems and tagged buttons, and uses it to look up
 * pages, switch input on or off, and run guided tutorials. Pages register themselves, and each
 * registration also collects the UIButtonID components beneath them. Input control walks those
 * registries to enable everything, or to leave a single button or pointer event enabled and frame
 * it with the mask. The tutorial code clones FSM prefabs under their owning page and checks
 * whether that page is the one currently shown. It also advances the mask after each FSM step.
 * Init must run before tutorials are registered, because it loads the list of finished tutorials;
 * the Instance getter does this.
 */
namespace GalriVo.Inverse {
    using UnityEngine;
    using System.Collections.Generic;
    using HutongGames.PlayMaker;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    public class UIPageManager : MonoBehaviour {
        public const string PAGE_TAG = "UIPage";

        public const string UI_PAGE_FOLDER_PATH = "Prefabs/UI/UIPages/";

        public const string UI_SPRITE_FOLDER_PATH = "";

        /// <summary>
        /// PlayerPrefs key that Init uses to load the names of finished tutorials into
        /// m_FinishedTutorials.
        /// </summary>
        public static readonly string TUTORIAL_DATA_KEY = "tutorial_data_key";

        [SerializeField]
        public Transform ContentTransform;

        [SerializeField]
        public Transform CoverTransform;

        /// <summary>
        /// Pages in registration order; GetPage and GetActivePage return the first match in this
        /// order.
        /// </summary>
        private List<UIPage> m_regPages = new List<UIPage>();

        private List<UIButtonID> m_regButtonIDs = new List<UIButtonID>();

        /// <summary>
        /// Page systems keyed by their ID rather than by GameObject name, so two objects with the
        /// same name but different IDs can both be stored.
        /// </summary>
        private Dictionary<string, UIPageSystem> m_regPageSystem = new Dictionary<string, UIPageSystem>();

        /// <summary>
        /// Set once this manager is destroyed, so later static unregister calls do nothing instead
        /// of going through Instance, which would build a fresh manager during teardown.
        /// </summary>
        static bool m_IsQuitting = false;

        private static UIPageManager m_Instance;

        UnityEngine.EventSystems.EventSystem m_UIEventSystem;
        public UnityEngine.EventSystems.EventSystem UIEventSystem
        {
            // Falls back to EventSystem.current on first read if Init or the setter has not
            // supplied one.
            get
            {
                if (m_UIEventSystem == null)
                {
                    m_UIEventSystem = UnityEngine.EventSystems.EventSystem.current;
                }
                return m_UIEventSystem;
            }
            set
            {
                m_UIEventSystem = value;
            }
        }

        public static UIPageManager Instance {
            // Lookup order: the cached instance, then an existing component in the scene, then a
            // new GameObject. Init runs only when the instance is first cached, not on every
            // access.
            get {
                if (m_Instance == null) {
                    m_Instance = Object.FindObjectOfType<UIPageManager>();
                    if (m_Instance != null) {
                        m_Instance.Init();
                    }
                }

                if (m_Instance == null) {
                    GameObject go = new GameObject("UIPageManager");
                    m_Instance = go.AddComponent<UIPageManager>();
                    if (m_Instance != null) {
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        public int CurrentTouchID { get; set; }

        /// <summary>
        /// Returns a copy, so callers can iterate while pages register or unregister.
        /// </summary>
        public UIPage[] StoredPages {
            get { return m_regPages.ToArray(); }
        }

        public Dictionary<string, UIPageSystem>.ValueCollection StoredPagesSystem {
            get {
                return m_regPageSystem.Values;
            }
        }

        public delegate void OnRegisteredPageDelegator(UIPage page);
        public event OnRegisteredPageDelegator OnRegisteredPageHandler;

        public bool IsRunningTutorial {
            get {
                // A tutorial counts as running only while some other code assigns this field;
                // nothing in this class sets it.
                return RunningTutorial != null;
            }
        }

        public GameObject RunningTutorial;
        List<string> m_FinishedTutorials;
        Dictionary<GameObject, UIPage> m_TutorialPageMap = new Dictionary<GameObject, UIPage>();

        public CustomMask m_Mask;
        public CustomMask Mask {
            // Cached after the first successful lookup of a direct child named "Mask".
            // AlwaysUpdate is switched on once, at that point, and the property returns null while
            // no such child exists.
            get {
                if (m_Mask == null) {
                    Transform trans = transform.Find("Mask");
                    if (trans != null) {
                        m_Mask = trans.GetComponent<CustomMask>();
                        if (m_Mask != null) {
                            m_Mask.AlwaysUpdate = true;
                        }
                    }
                }
                return m_Mask;
            }
        }

        /// <summary>
        /// Clears the registries and the static instance, and raises the quitting flag that
        /// UnRegisterUIButtonID checks.
        /// </summary>
        private void OnDestroy() {
            m_regPages.Clear();
            m_regPageSystem.Clear();
            m_Instance = null;
            m_IsQuitting = true;
        }

        /// <summary>
        /// Stops a pending check before starting a new one, so that each FSM step schedules at most
        /// one mask update.
        /// </summary>
        public void AutoCloseMask(Fsm fsm) {
            StopCoroutine("CheckFsmAction");
            StartCoroutine(CheckFsmAction(fsm));
        }

        /// <summary>
        /// Waits one frame so the FSM can enter its next state, then hides the mask. The mask is
        /// shown again only if that state contains a UITutorialClick action and every page system
        /// is idle. With no FSM, nothing happens.
        /// </summary>
        IEnumerator<YieldInstruction> CheckFsmAction(Fsm fsm) {
            if (fsm != null) {
                yield return null;
                Mask.gameObject.SetActive(false);
                if (fsm != null && fsm.ActiveState != null && fsm.ActiveState.Actions != null) {
                    foreach (FsmStateAction action in fsm.ActiveState.Actions) {
                        if (action is UITutorialClick) {
                            Mask.gameObject.SetActive(IsAllPageSystemIdle());
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        public void Init() {
            // -1 serves as the "no touch" value for the touch ID.
            CurrentTouchID = -1;
            m_FinishedTutorials = UIUtility.LoadListFromPlayerPrefs(TUTORIAL_DATA_KEY);
            m_UIEventSystem = UnityEngine.EventSystems.EventSystem.current;
        }

        /// <summary>
        /// ANDs IsIdle over all registered systems. With none registered the result is true.
        /// </summary>
        public bool IsAllPageSystemIdle() {
            bool idle = true;
            foreach (UIPageSystem system in m_regPageSystem.Values) {
                idle &= system.IsIdle;
            }
            return idle;
        }

        /// <summary>
        /// Duplicates and null are ignored, so listeners are notified once per page. Buttons under
        /// inactive children are collected too, because of the true argument.
        /// </summary>
        public void RegisterPage(UIPage page) {
            if (page != null && !m_regPages.Contains(page)) {
                m_regPages.Add(page);
                if (OnRegisteredPageHandler != null) {
                    OnRegisteredPageHandler(page);
                }

                UIButtonID[] menus = page.GetComponentsInChildren<UIButtonID>(true);
                foreach (UIButtonID id in menus) {
                    RegisterUIButtonID(id);
                }
            }
        }

        /// <summary>
        /// Removes the page's button IDs through the static path, which does nothing after
        /// shutdown. The page is removed from the list regardless.
        /// </summary>
        public void UnRegisterPage(UIPage page) {
            if (page != null) {
                UIButtonID[] menus = page.GetComponentsInChildren<UIButtonID>(true);
                foreach (UIButtonID id in menus) {
                    UnRegisterUIButtonID(id);
                }
                m_regPages.Remove(page);
            }
        }

        /// <summary>
        /// Matches scene objects by GameObject name and registers every match. When several match,
        /// the last one found is returned, while all of them are attempted.
        /// </summary>
        public UIPageSystem RegisterPageSystem(string pageSystemName) {
            UIPageSystem[] systems = (Object.FindObjectsOfType(typeof(UIPageSystem)) as UIPageSystem[]);
            UIPageSystem targetSystem = null;

            if (systems != null) {
                foreach (UIPageSystem system in systems) {
                    if (system.name.Equals(pageSystemName)) {
                        targetSystem = system;
                        RegisterPageSystem(system);
                    }
                }
            }
            return targetSystem;
        }


        /// <summary>
        /// Keyed by ID. A second system with the same ID is not stored; a warning is logged and the
        /// first one stays.
        /// </summary>
        public void RegisterPageSystem(UIPageSystem pageSystem) {
            if (!m_regPageSystem.ContainsKey(pageSystem.ID)) {
                m_regPageSystem.Add(pageSystem.ID, pageSystem);
            }
            else {
                Debug.LogWarning(string.Format("{0} is already existed", pageSystem.ID));
            }
        }

        public void RegisterUIButtonID(UIButtonID buttonID){
            if (buttonID != null && !m_regButtonIDs.Contains(buttonID)) {
                m_regButtonIDs.Add(buttonID);
            }
        }

        /// <summary>
        /// Static so that components can unregister during destruction without touching Instance
        /// once either this manager or ManagerList is quitting.
        /// </summary>
        public static void UnRegisterUIButtonID(UIButtonID buttonID){
            if(!m_IsQuitting && !ManagerList.IsQuitting){
                Instance.DoUnRegisterUIButtonID(buttonID);
            }
        }

        private void DoUnRegisterUIButtonID(UIButtonID buttonID){
            if (buttonID != null && m_regButtonIDs.Contains(buttonID)) {
                m_regButtonIDs.Remove(buttonID);
            }
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public UIPageSystem GetPageSystem(string systemID) {
            UIPageSystem findPageSystem = null;
            if (m_regPageSystem.ContainsKey(systemID)) {
                findPageSystem = m_regPageSystem[systemID];
            }
            return findPageSystem;
        }

        public bool IsPageRegistered(UIPage page) {
            return m_regPages.Contains(page);
        }

        public T GetPage<T>() where T : UIPage {
            T typedObject = null;
            foreach (UIPage page in m_regPages) {
                typedObject = page as T;
                if (typedObject != null) {
                    break;
                }
            }
            return typedObject;
        }

        /// <summary>
        /// activeSelf checks only the page's own flag, so a page under an inactive parent still
        /// counts as active.
        /// </summary>
        public T GetActivePage<T>() where T : UIPage{
            T typedObject = null;
            foreach (UIPage page in m_regPages) {
                if (page.gameObject.activeSelf) {
                    typedObject = page as T;
                    if (typedObject != null) {
                        break;
                    }
                }
            }
            return typedObject;
        }

        /// <summary>
        /// Removes destroyed entries (which compare equal to null) while scanning; i-- re-checks
        /// the element that shifted into the freed slot. The loop does not stop at a match, so with
        /// duplicate IDs the last one registered wins.
        /// </summary>
        public UIButtonID GetButtonID(string buttonID) {
            UIButtonID foundID = null;
            for (int i = 0; i < m_regButtonIDs.Count; i++) {
                if (m_regButtonIDs[i] == null) {
                    m_regButtonIDs.RemoveAt(i);
                    i--;
                }
                else if(m_regButtonIDs[i] != null && m_regButtonIDs[i].ButtonID == buttonID){
                    foundID = m_regButtonIDs[i];
                }
            }
            return foundID;
        }


        /// <summary>
        /// Includes components on inactive children of every page.
        /// </summary>
        public List<T> GetComponentsOnPages<T>() where T : MonoBehaviour {
            List<T> list = new List<T>();
            foreach (UIPage page in m_regPages) {
                if (page != null) {
                    T[] components = page.GetComponentsInChildren<T>(true);
                    foreach (T c in components) {
                        list.Add(c);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Only pages whose own object is active are searched, but inactive children inside those
        /// pages are still included.
        /// </summary>
        public List<T> GetComponentsOnActivePages<T>() where T : MonoBehaviour {
            List<T> list = new List<T>();
            foreach (UIPage page in m_regPages) {
                if (page != null && page.gameObject.activeSelf) {
                    T[] components = page.GetComponentsInChildren<T>(true);
                    foreach (T c in components) {
                        list.Add(c);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Uses the field directly, so it does nothing until Init, the setter, or a read of
        /// UIEventSystem has stored an event system.
        /// </summary>
        public void EnableWorldRaycast(bool enable) {
            if (m_UIEventSystem != null) {
                m_UIEventSystem.enabled = enable;
            }
        }

        /// <summary>
        /// Sets the same enabled state on each interactive component type found under every
        /// registered page (including inactive children), and then on the buttons and pointer
        /// events held by registered button IDs. For BagItemEventBehavior and FixedItemPosition,
        /// the long-press drag and fast swipe flags follow the same enabled state.
        /// </summary>
        public void EnalbePageButtons(bool enable) {
            foreach (UIPage page in m_regPages) {
                Button[] buttons = page.GetComponentsInChildren<Button>(true);
                foreach (Button button in buttons) {
                    button.enabled = enable;
                }
                
                {
                    CustomPointerEvent[] customEvents = page.GetComponentsInChildren<CustomPointerEvent>(true);
                    foreach (CustomPointerEvent c in customEvents) {
                        c.enabled = enable;
                        BagItemEventBehavior nc = c as BagItemEventBehavior;
                        if (nc != null) {
                            nc.EnableLongPressDragEvent = enable;
                        }
                    }
                }

                {
                    ScrollRect[] scrolls = page.GetComponentsInChildren<ScrollRect>(true);
                    foreach (ScrollRect c in scrolls) {
                        c.enabled = enable;
                        FixedItemPosition fs = c.gameObject.GetComponent<FixedItemPosition>();
                        if(fs != null){
                            fs.FastSwipe = enable;
                        }
                    }

                    {
                        InfiniteScrollWindow[] scrolls2 = page.GetComponentsInChildren<InfiniteScrollWindow>(true);
                        foreach (InfiniteScrollWindow c in scrolls2) {
                            c.enabled = enable;
                        }


                    }

                    {
                        DragMainMenuController[] dragMainMenu = page.GetComponentsInChildren<DragMainMenuController>(true);
                        foreach (DragMainMenuController drag in dragMainMenu) {
                            drag.enabled = enable;
                        }
                    }

                    {
                        SendSlideMessage[] sendSlideMessage = page.GetComponentsInChildren<SendSlideMessage>(true);
                        foreach (SendSlideMessage drag in sendSlideMessage) {
                            drag.enabled = enable;
                        }
                    }

                    {
                        DifficultyBarController[] diffBarController = page.GetComponentsInChildren<DifficultyBarController>(true);
                        foreach (DifficultyBarController drag in diffBarController) {
                            drag.enabled = enable;
                        }
                    }
                }


            }
            // Button IDs can sit outside the registered pages, so they are handled separately
            // after the page pass.
            foreach (UIButtonID id in m_regButtonIDs) {
                if (id != null) {
                    if (id.Button != null) {
                        id.Button.enabled = enable;
                    }

                    if (id.CustomPointerEvent != null) {
                        id.CustomPointerEvent.enabled = enable;
                        BagItemEventBehavior nc = id.CustomPointerEvent as BagItemEventBehavior;
                        if (nc != null) {
                            nc.EnableLongPressDragEvent = enable;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaves only btn and customEvent enabled. Every other registered button and pointer event
        /// is disabled, along with all scroll views on pages. Long-press drag is turned off even
        /// for the focused event. Passing null for both disables them all. EnalbePageButtons(true)
        /// undoes this.
        /// </summary>
        public void FocusButtonOrEvent(Button btn, CustomPointerEvent customEvent) {
            foreach (UIButtonID id in m_regButtonIDs) {
                if (id != null) {
                    if (id.Button != null) {
                        id.Button.enabled = id.Button.Equals(btn);
                    }

                    if (id.CustomPointerEvent != null) {
                        id.CustomPointerEvent.enabled = id.CustomPointerEvent.Equals(customEvent);
                        BagItemEventBehavior nc = id.CustomPointerEvent as BagItemEventBehavior;
                        if (nc != null) {
                            nc.EnableLongPressDragEvent = false;
                        }
                    }
                }
            }

            foreach (UIPage page in m_regPages) {
                Button[] buttons = page.GetComponentsInChildren<Button>(true);
                foreach (Button button in buttons) {
                    button.enabled = button.Equals(btn);
                }
                
                {
                    CustomPointerEvent[] customEvents = page.GetComponentsInChildren<CustomPointerEvent>(true);
                    foreach (CustomPointerEvent c in customEvents) {
                        c.enabled = c.Equals(customEvent);
                        BagItemEventBehavior nc = c as BagItemEventBehavior;
                        if (nc != null) {
                            nc.EnableLongPressDragEvent = false;
                        }
                    }
                }
                
                {
                    ScrollRect[] scrolls = page.GetComponentsInChildren<ScrollRect>(true);
                    foreach (ScrollRect c in scrolls) {
                        c.enabled = false;
                    }

                    {
                        InfiniteScrollWindow[] scrolls2 = page.GetComponentsInChildren<InfiniteScrollWindow>(true);
                        foreach (InfiniteScrollWindow c in scrolls2) {
                            c.enabled = false;
                        }
                    }
                }
            }
            
            if (Mask != null) {
                // The mask is shown when either target is active or enabled. For example, an
                // inactive but enabled button still shows it.
                Mask.gameObject.SetActive((btn != null && (btn.gameObject.activeSelf || btn.enabled)) || (customEvent != null && (customEvent.gameObject.activeSelf || customEvent.enabled)));
                // A button target takes precedence over a pointer event when both are given. The
                // mask is then redrawn around that target.
                if (btn != null) {
                    Mask.Target01 = btn.gameObject;
                    Mask.Render();
                }
                else if (customEvent != null) {
                    Mask.Target01 = customEvent.gameObject;
                    Mask.Render();
                }
            }
        }

        /// <summary>
        /// Skipped when tutorials are globally skipped, the prefab has no PlayMakerFSM, or its name
        /// is already listed as finished. Otherwise a clone is parented under the owner page and
        /// mapped back to that page. Each call makes a new clone, so the map key never repeats.
        /// </summary>
        public void RegisterTutorial(GameObject tutorialObject, UIPage owner) {
            if (!TutorialLauncher.IsSkipTutorial && m_TutorialPageMap != null && tutorialObject != null && tutorialObject.GetComponent<PlayMakerFSM>() != null && !m_FinishedTutorials.Contains(tutorialObject.name)) {
                GameObject newTutorial = Object.Instantiate(tutorialObject) as GameObject;
                if (newTutorial != null) {
                    newTutorial.transform.SetParent(owner.transform);
                    m_TutorialPageMap.Add(newTutorial, owner);
                }
            }
        }

        private MainMenuRootPage m_CachedMainSlidePage = null;
        /// <summary>
        /// Looked up by GameObject name and cached once found; null while no such object exists.
        /// </summary>
        private MainMenuRootPage MainSlidePage {
            get {
                if (m_CachedMainSlidePage == null) {
                    GameObject mainSlideGo = GameObject.Find("MainSlidePage");
                    if (mainSlideGo != null) {
                        m_CachedMainSlidePage = mainSlideGo.GetComponent<MainMenuRootPage>();
                    }
                }
                return m_CachedMainSlidePage;
            }
        }

        /// <summary>
        /// Returns false whenever another page is stacked on the content root (more than one child)
        /// or anything is under the cover. A tutorial registered through RegisterTutorial compares
        /// its owner page with the slide page's current item. Otherwise pageIndex is compared as an
        /// int, and All matches any page.
        /// </summary>
        public bool IsCurrentPage(GameObject tutorialObject, TutorialLauncher.MainMenuPages pageIndex) {
            if(ContentTransform != null && ContentTransform.childCount > 1){
                return false;
            }
            
            if(CoverTransform != null && CoverTransform.childCount > 0){
                return false;
            }

            if (MainSlidePage != null) {
                if (tutorialObject != null && m_TutorialPageMap != null && m_TutorialPageMap.ContainsKey(tutorialObject) && m_TutorialPageMap[tutorialObject] != null) {
                    return m_TutorialPageMap[tutorialObject].gameObject.Equals(MainSlidePage.GetCurrentPageItem());
                }
                else {
                    if(pageIndex == TutorialLauncher.MainMenuPages.All){
                        return true;
                    }
                    return MainSlidePage.GetCurrentPageItemIndex() == (int)pageIndex;
                }
            }
            return false;
        }

        /// <summary>
        /// Only indices 0 to 4 are accepted; anything else is ignored silently, as is a missing
        /// slide page.
        /// </summary>
        public void SwitchPage(int index) {
            if(index < 0 || index >= 5){
                return;
            }
            if (MainSlidePage != null) {
                MainSlidePage.SetCurrentPageIndex(index);
            }            
        }
    }
}
