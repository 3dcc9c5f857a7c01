using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.EventSystems;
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
        /// GameObject or a component field) on a child of its own, named after its field.
        /// </summary>
        internal static T View<T>(GameObject root) where T : Component
        {
            T view = root.GetComponent<T>() ?? root.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.IsDefined(typeof(SerializeField))))
            {
                if (field.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(field.FieldType)) continue;
                GameObject part = new GameObject(field.Name, typeof(RectTransform));
                part.transform.SetParent(root.transform, false);
                field.SetValue(view, field.FieldType == typeof(GameObject) ? part : part.AddComponent(field.FieldType));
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
        public void RequestThroughServerConnectionReachesTheSystems()
        {
            Assert.Null(PlayerSystem.Instance.PlayerInfo);

            ServerConnection connection = CreateConnection(new RequestCreateNewAccount("Viewer"));
            ServerRepliedPacketGroup replied = null;
            connection.ConnectionSucceededHandler = group => replied = group;
            // The graph's part: send the request, and on "Success" hand the reply on.
            Connect(connection);
            Assert.True(LoadingPage.PageObject.activeSelf);
            connection.HandleConnectionSucceeded();

            Assert.True(replied.Contains<LoginPacket>());
            Assert.Equal(ServerConnection.Status.Success, ServerConnection.ConnectionStatus);
            Assert.Equal(9, PlayerSystem.Instance.PlayerInfo.PlayerID.Length);
        }

        /// <summary>
        /// While the server is down for maintenance, a login through the server connection shows the maintenance box.
        /// </summary>
        [Fact]
        public void LoginDuringMaintenanceShowsTheMaintenanceBox()
        {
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
        }
    }
}
