using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// View jobs through the game's own code, from prefabs the test provides as the engine's asset store would.
    /// </summary>
    [Collection("FrameLoop")]
    public class ViewJobTests
    {
        public ViewJobTests()
        {
            FrameLoop.Reset();
            new GameObject("MessageBoxCanvas", typeof(RectTransform));
        }

        /// <summary>
        /// A view as its prefab holds it: the component on the object, every serialized part (a
        /// GameObject or a component field) on a child of its own, named after its field, or the
        /// given part whose type the field takes.
        /// </summary>
        internal static T View<T>(GameObject root, params Component[] given) where T : Component
        {
            T view = root.GetComponent<T>() ?? root.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.IsDefined(typeof(SerializeField))))
            {
                if (field.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(field.FieldType)) continue;
                Component part = given.FirstOrDefault(field.FieldType.IsInstanceOfType);
                if (part == null)
                {
                    part = new GameObject(field.Name, typeof(RectTransform)).transform;
                    part.transform.SetParent(root.transform, false);
                    if (field.FieldType != typeof(GameObject))
                        part = part.GetComponents<Component>().FirstOrDefault(field.FieldType.IsInstanceOfType) ?? part.gameObject.AddComponent(field.FieldType);
                }
                field.SetValue(view, field.FieldType == typeof(GameObject) ? part.gameObject : part);
            }
            return view;
        }

        /// <summary>Provides the message box prefab.</summary>
        internal static void ProvideMessageBox()
        {
            Resources.Provide("Prefabs/GamePlay/MessageBox", View<MessageBoxComponent>(new GameObject("MessageBox", typeof(RectTransform))).gameObject);
        }

        /// <summary>Provides the server connection UI (its graph is the test's part) and the loading page it shows.</summary>
        internal static void ProvideServerConnection()
        {
            new GameObject("MessageBoxCanvas", typeof(RectTransform));
            GameObject ui = new GameObject("ServerConnectionUI");
            ui.AddComponent<ServerConnection>().FSM = ui.AddComponent<PlayMakerFSM>();
            Resources.Provide("Prefabs/UI/ServerConnectionUI", ui);
            Resources.Provide("Prefabs/UI/UIPages/LoadingPage", new GameObject("LoadingPage", typeof(LoadingPage)));
        }

        /// <summary>The connection graph's part up to the reply: send the request and wait for "Success".</summary>
        internal static void Connect(ServerConnection connection)
        {
            connection.MakeRequest();
            Assert.True(FrameLoop.RunUntil(() => connection.FSM.SentEvents.Contains("Success"), 1000));
        }

        /// <summary>
        /// The connection graph's part for a request that succeeds: send it, on "Success" hand the
        /// reply on, then end the connection.
        /// </summary>
        internal static void Succeed(ServerConnection connection)
        {
            Connect(connection);
            connection.HandleConnectionSucceeded();
            Object.Destroy(connection.gameObject);
            FrameLoop.RunFrame();
        }

        static MessageBoxComponent CreateBox(MessageBoxComponent.MessageBoxType type, List<string> fired)
        {
            MessageBoxComponent box = MessageBoxComponent.CreateMessageBox("Ask", MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION);
            box.SetMessageBoxActive(true);
            box.SetMessageBoxType(type);
            box.HandleYesEventDelegate = () => fired.Add("Yes");
            box.HandleNoEventDelegate = () => fired.Add("No");
            box.HandleOKEventDelegate = () => fired.Add("OK");
            // The prefab's buttons call the box's handlers (its persistent listeners, prefab content).
            Button("m_YesButton", box).onClick.AddListener(box.OnYesEvent);
            Button("m_NoButton", box).onClick.AddListener(box.OnNoEvent);
            Button("m_OKButton", box).onClick.AddListener(box.OnOKEvent);
            return box;
        }

        static Button Button(string name, MessageBoxComponent box)
        {
            return box.transform.Find(name).GetComponent<Button>();
        }

        static void Click(string name, MessageBoxComponent box)
        {
            Assert.True(Button(name, box).gameObject.activeInHierarchy);
            Button(name, box).onClick.Invoke();
            FrameLoop.RunFrame();
            Assert.True(box == null);
        }

        [Fact]
        public void MessageBoxButtonsFireTheirDelegates()
        {
            ProvideMessageBox();
            List<string> fired = new List<string>();

            MessageBoxComponent ask = CreateBox(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO, fired);
            Assert.Equal("MessageBoxCanvas", ask.transform.parent.name);
            Assert.False(Button("m_OKButton", ask).gameObject.activeSelf);
            Click("m_YesButton", ask);
            Click("m_NoButton", CreateBox(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO, fired));
            MessageBoxComponent tell = CreateBox(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK, fired);
            Assert.False(Button("m_YesButton", tell).gameObject.activeSelf);
            Click("m_OKButton", tell);

            Assert.Equal(new[] { "Yes", "No", "OK" }, fired);
        }

        /// <summary>
        /// Provides the server connection's prefab (its graph's part is the test's) and the loading page's, and creates the connection for a request.
        /// </summary>
        static ServerConnection CreateConnection(ClientRequester request)
        {
            ProvideServerConnection();
            Assert.NotNull(TestServer.Server);
            return ServerConnection.CreateServerConnectionUI(request, null, true);
        }

        [Fact]
        public void RequestThroughServerConnectionReachesTheSystemsAndANewPlayerStartsTheTutorial()
        {
            Assert.Null(PlayerSystem.Instance.PlayerInfo);
            TestContent.Load();

            ServerConnection connection = CreateConnection(new RequestCreateNewAccount("Viewer"));
            ServerRepliedPacketGroup replied = null;
            connection.ConnectionSucceededHandler = group => replied = group;
            FrameLoop.RunFrame();
            Assert.True(LoadingPage.PageObject.activeSelf);
            Succeed(connection);

            Assert.True(replied.Contains<LoginPacket>());
            Assert.Equal(ServerConnection.Status.Success, ServerConnection.ConnectionStatus);
            Assert.Equal(9, PlayerSystem.Instance.PlayerInfo.PlayerID.Length);

            // the entry graph's part (LoginManager.StartUpTutorial): the tutorial enters its first level
            TutorialLauncher.StartTutorial();
            Succeed(Object.FindObjectOfType<ServerConnection>());
            Assert.True(FrameLoop.RunUntil(() => SceneManager.GetActiveScene().name == "GamePlay", 100));
            Assert.Equal("Meadow Path", LevelSystem.Instance.CurrentLevel.Name);
        }

        /// <summary>
        /// While the server is down, for maintenance or out of reach, a login through the server connection shows its box.
        /// </summary>
        [Fact]
        public void LoginWhileTheServerIsDownShowsItsBox()
        {
            TestContent.Load();
            ProvideMessageBox();
            new GameObject("EventSystem", typeof(EventSystem));
            ServerConnection connection = CreateConnection(new RequestLogin());
            TestServer.Server.Maintenance = true;
            try
            {
                // The graph's part: send the request, and on "Maintenance" show the box.
                connection.MakeRequest();
                Assert.True(FrameLoop.RunUntil(() => connection.FSM.SentEvents.Contains("Maintenance"), 1000));
            }
            finally { TestServer.Server.Maintenance = false; }
            connection.OnShowMaintenanceMessageBox();

            MessageBoxComponent box = GameObject.Find("ServerMaintenance").GetComponent<MessageBoxComponent>();
            Assert.True(box.GetMessageBoxActive());
            Assert.Equal("MessageBoxCanvas", box.transform.parent.name);

            // out of reach: on "Failure" the graph shows the retry box, the default server error text with the client's code
            Object.Destroy(connection.gameObject);
            FrameLoop.RunFrame();
            string address = ClientRequester.SERVICE_LOGIN_IP;
            ClientRequester.SERVICE_LOGIN_IP = "127.0.0.1:1";
            try { connection = CreateConnection(new RequestLogin()); }
            finally { ClientRequester.SERVICE_LOGIN_IP = address; }
            connection.MakeRequest();
            Assert.True(FrameLoop.RunUntil(() => connection.FSM.SentEvents.Contains("Failure"), 1000));
            connection.OnShowRetryMessageBox();
            Assert.Equal("A server error occurred. (error -1)", GameObject.Find("RetryMessageBox").transform.Find("m_ContentText").GetComponent<Text>().text);
        }

        /// <summary>The function bar prefab: its three buttons.</summary>
        internal static FunctionBar FunctionBarPrefab()
        {
            FunctionBar bar = new GameObject("FunctionBar", typeof(RectTransform)).AddComponent<FunctionBar>();
            Button[] buttons = new Button[3];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new GameObject("Button" + i, typeof(RectTransform)).AddComponent<Button>();
                buttons[i].transform.SetParent(bar.transform, false);
            }
            typeof(FunctionBar).GetField("m_Buttons", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bar, buttons);
            return bar;
        }

        /// <summary>The stage page with its level item template, whose button reports taps to the page.</summary>
        internal static void ProvideStagePage(FunctionBar functionBar)
        {
            GameObject item = new GameObject("StageItem", typeof(RectTransform));
            item.AddComponent<StageItem>().StageButton = new GameObject("StageButton", typeof(RectTransform), typeof(UIButtonHelper)).GetComponent<Button>();
            item.GetComponent<StageItem>().StageButton.transform.SetParent(item.transform, false);
            GameObject stage = new GameObject("Stage_Info", typeof(RectTransform));
            View<StagePage>(stage, functionBar).GetComponentInChildren<VerticalInfiniteScrollWindow>().ItemTemplate = item;
            Resources.Provide("Prefabs/UI/UIPages/Stage_Info", stage);
        }

        [Fact]
        public void ClearedLevelOffersItsNextDifficultyOnTheDifficultyPage()
        {
            WorldServerJobTests.NewPlayer();
            ulong hero = BagSystem.Instance.BagInfoObject.HeroList.First().GUID;
            foreach (string level in new[] { "1-1-1-1", "1-1-1-2" })
            {
                WorldServerJobTests.Send(new RequestEnterLevel(level, 1f));
                WorldServerJobTests.Send(new RequestExitLevel(level + "-1", true, new[] { hero }, null));
            }
            FunctionBar functionBar = FunctionBarPrefab();
            functionBar.gameObject.AddComponent<Canvas>();
            functionBar.gameObject.AddComponent<WorldRaycaster>();
            // 1-1-1-2's first win: the result page as SceneRelayStation shows it, its view with a drop item template
            GameObject result = new GameObject("Result_Page", typeof(RectTransform));
            ResultView resultView = View<ResultPage>(result, functionBar).GetComponentInChildren<ResultView>();
            View<ResultDropItem>(View<ResultView>(resultView.gameObject).transform.Find("m_DropItemTemplate").gameObject);
            Resources.Provide("Prefabs/UI/UIPages/Result_Page", result);
            new GameObject("Cover").AddComponent<UIPageSystem>().SetDefaultPage(result.GetComponent<ResultPage>());
            FrameLoop.RunFrame();
            ResultView view = Object.FindObjectOfType<ResultView>();
            System.Func<string, int[]> items = root => view.transform.Find(root).GetComponentsInChildren<ResultDropItem>().Select(i => i.RewardItem.id).ToArray();
            Assert.Equal(new[] { 3 }, items("m_DropRoot"));
            Assert.Equal("100", view.transform.Find("m_GoldText").GetComponent<Text>().text);
            // the player experience: the 8 stamina it cost
            Assert.Equal("8", view.transform.Find("m_ExpText").GetComponent<Text>().text);
            Button next = Object.FindObjectOfType<ResultPage>().GetComponentInChildren<FunctionBar>().transform.GetChild(1).GetComponent<Button>();
            next.onClick.Invoke();
            Assert.False(view.transform.Find("m_DropPanel").gameObject.activeSelf);
            Assert.True(view.transform.Find("m_OneTimeRewardPanel").gameObject.activeSelf);
            Assert.Equal(new[] { 2 }, items("m_OneTimeRewardRoot"));
            // the next Continue shows the key of the difficulty it opened
            next.onClick.Invoke();
            Assert.True(view.transform.Find("m_DiffPanel").gameObject.activeSelf);
            Assert.False(view.transform.Find("m_OneTimeRewardPanel").gameObject.activeSelf);

            new GameObject("EventSystem").AddComponent<EventSystem>();
            ProvideServerConnection();
            ProvideStagePage(functionBar);
            // the difficulty page, with its difficulty bar's parts
            GameObject difficulty = new GameObject("Difficulty_Info", typeof(RectTransform));
            View<DifficultyBarController>(View<DifficultyPage>(difficulty, functionBar).GetComponentInChildren<DifficultyBarController>().gameObject);
            Resources.Provide("Prefabs/UI/UIPages/Difficulty_Info", difficulty);

            // the map page's part: open the chapter; then tap level 1-1-1-2 and Confirm
            UIPageSystem pages = new GameObject("Content").AddComponent<UIPageSystem>();
            pages.PushPage("Stage_Info", "1-1-1", true, new ArrayList { "1-1-1" });
            StageItem shown = null;
            Assert.True(FrameLoop.RunUntil(() => (shown = Object.FindObjectsOfType<StageItem>().FirstOrDefault(i => i.LevelID == "1-1-1-2")) != null, 100));
            shown.StageButton.onClick.Invoke();
            FunctionBar stageBar = null;
            Assert.True(FrameLoop.RunUntil(() => (stageBar = Object.FindObjectOfType<StagePage>().GetComponentInChildren<FunctionBar>()).transform.GetChild(1).gameObject.activeSelf, 100));
            stageBar.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
            DifficultyPage page = null;
            Assert.True(FrameLoop.RunUntil(() => (page = Object.FindObjectOfType<DifficultyPage>()) != null, 100));

            Slider slider = page.GetComponentInChildren<Slider>();
            Text stamina = page.transform.Find("m_StaminaCostText").GetComponent<Text>();
            Assert.Equal(2, slider.maxValue);
            Assert.Equal(1, slider.value);
            Assert.Equal("8", stamina.text);
            slider.value = 2;
            // the slider's listener (prefab content) moves the bar
            page.GetComponentInChildren<DifficultyBarController>().ChangeLevel();
            Assert.Equal("12", stamina.text);
            Assert.Equal("50", page.transform.Find("m_CoinCostText").GetComponent<Text>().text);

            page.GetComponentInChildren<FunctionBar>().transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
            Succeed(Object.FindObjectOfType<ServerConnection>());
            Assert.True(FrameLoop.RunUntil(() => LevelSystem.Instance.CurrentLevel != null, 200));
            Assert.Equal("1-1-1-2-2", LevelSystem.Instance.FullLevelID);
            Assert.Equal(104, LevelSystem.Instance.CurrentLevel.StageContent.baseContent.id);
        }
    }
}
