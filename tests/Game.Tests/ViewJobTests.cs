using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalriVo.Inverse;
using UnityEngine;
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
        /// A prefab of T: every serialized object or component part on a child of its own, named after its field.
        /// </summary>
        internal static T Prefab<T>(string name) where T : Component
        {
            T component = new GameObject(name, typeof(RectTransform)).AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.IsDefined(typeof(SerializeField))))
            {
                if (field.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(field.FieldType)) continue;
                GameObject part = new GameObject(field.Name, typeof(RectTransform));
                part.transform.SetParent(component.transform, false);
                field.SetValue(component, field.FieldType == typeof(GameObject) ? part : part.GetComponent(field.FieldType) ?? part.AddComponent(field.FieldType));
            }
            return component;
        }

        /// <summary>Provides the message box prefab.</summary>
        static void ProvideMessageBox()
        {
            Resources.Provide("Prefabs/GamePlay/MessageBox", Prefab<MessageBoxComponent>("MessageBox").gameObject);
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
        /// Provides the server connection UI, whose graph is the test's part, and the loading page it
        /// shows, with the canvas they go under.
        /// </summary>
        internal static void ProvideServerConnection()
        {
            new GameObject("MessageBoxCanvas", typeof(RectTransform));
            GameObject ui = new GameObject("ServerConnectionUI");
            ui.AddComponent<ServerConnection>().FSM = ui.AddComponent<PlayMakerFSM>();
            Resources.Provide("Prefabs/UI/ServerConnectionUI", ui);
            Resources.Provide("Prefabs/UI/UIPages/LoadingPage", new GameObject("LoadingPage", typeof(LoadingPage)));
        }

        /// <summary>
        /// The connection graph's part for a request that succeeds: send it, on "Success" hand the
        /// reply on, then end the connection.
        /// </summary>
        internal static void Succeed(ServerConnection connection)
        {
            connection.MakeRequest();
            Assert.True(FrameLoop.RunUntil(() => connection.FSM.SentEvents.Contains("Success"), 1000));
            connection.HandleConnectionSucceeded();
            Object.Destroy(connection.gameObject);
            FrameLoop.RunFrame();
        }

        [Fact]
        public void RequestThroughServerConnectionReachesTheSystemsAndANewPlayerStartsTheTutorial()
        {
            ProvideServerConnection();
            Assert.Null(PlayerSystem.Instance.PlayerInfo);
            TestContent.Load();

            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Viewer"), null, true);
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
    }
}
