/*
 * Sends the game's requests through TestServer and checks how replies reach the client: a new
 * account and login filling PlayerSystem, a server error code returned for a login with no player
 * data, a wrong transfer code shown as an error box, and packet groups handed to registered
 * systems by priority. The constructor resets the frame loop first, so each test starts with no
 * player info and no leftover systems. RecordingSystem lists, in one shared list, the order in
 * which the manager calls it.
 */
using System.Collections.Generic;
using GalriVo.Inverse;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Server jobs through the game's own requesters against the game-server stand-in on 127.0.0.1.
    /// </summary>
    public class ServerJobTests
    {
        /// <summary>A system on an engine object, as the game's are: the next FrameLoop.Reset destroys it and the manager drops it.</summary>
        class RecordingSystem : MonoBehaviour, IPacketProcessable
        {
            /// <summary>
            /// The label written to Calls when Process runs.
            /// </summary>
            public string Name;
            public int Priority { get; set; }
            /// <summary>
            /// Shared among all recorders of one test, so the list shows the order of calls across
            /// systems.
            /// </summary>
            public List<string> Calls;
            public void Process(ServerRepliedPacketGroup group) { Calls.Add(Name); }
        }

        static RecordingSystem Record(string name, int priority, List<string> calls)
        {
            RecordingSystem system = new GameObject(name).AddComponent<RecordingSystem>();
            system.Name = name;
            system.Priority = priority;
            system.Calls = calls;
            return system;
        }

        /// <summary>
        /// Destroys the objects of earlier tests, recorders included, so the manager drops them.
        /// </summary>
        public ServerJobTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void NewAccountThenLoginFillsPlayerInfo()
        {
            Assert.Null(PlayerSystem.Instance.PlayerInfo);
            // Success alone is not enough: the checks below need the account's ids and device code
            // filled in.
            Assert.Equal(ClientRequester.Status.Success, TestServer.Send(new RequestCreateNewAccount("Tester")));
            PlayerInfo created = PlayerSystem.Instance.PlayerInfo;
            Assert.False(string.IsNullOrEmpty(created.PrivateID));
            Assert.False(string.IsNullOrEmpty(created.PlayerID));
            Assert.False(string.IsNullOrEmpty(PlayerSystem.Instance.DevicePrivateCode));

            RequestLogin login = new RequestLogin();
            Assert.Equal(ClientRequester.Status.Success, TestServer.Send(login));
            PlayerInfo info = PlayerSystem.Instance.PlayerInfo;
            Assert.Equal(created.PlayerID, info.PlayerID);
            Assert.Equal("Tester", info.Name);
            // The session id in PlayerInfo is the one from the login reply, and it is not 0.
            Assert.Equal(login.RepliedPacketGroup.ReplyPacket<LoginPacket>().Data.SessionID, info.SessionID);
            Assert.NotEqual(0, info.SessionID);
        }

        [Fact]
        public void ServerErrorReachesOnFailure()
        {
            Assert.Null(PlayerSystem.Instance.PlayerInfo);
            // Fails returns the server's error code, which is compared to the constant for a
            // player not in the database.
            Assert.Equal(GameServer.NO_PLAYER_DATA_IN_DATABASE, TestServer.Fails(new RequestLogin()));

            // a wrong transfer code through the server connection; on its event the graph's part shows the error box: the code's text
            TestContent.Load();
            ViewJobTests.ProvideMessageBox();
            ViewJobTests.ProvideServerConnection();
            new GameObject("EventSystem", typeof(EventSystem));
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestChangeDevice("123456789", "WRONGCOD"), null, true);
            connection.MakeRequest();
            // Waits up to 1000 for the FSM to receive the error event; the box is shown only by
            // the call after it.
            Assert.True(FrameLoop.RunUntil(() => connection.FSM.SentEvents.Contains("NoPlayerDBOrID&UUIDError"), 1000));
            connection.OnShowErrorMessageBox();
            // The error box is found by name, and its text is read from a child named
            // m_ContentText.
            Assert.Equal("The login failed. (error 259)", GameObject.Find("ErrorMessageBox").transform.Find("m_ContentText").GetComponent<Text>().text);
        }

        [Fact]
        public void RepliesReachSystemsInPriorityOrder()
        {
            List<string> calls = new List<string>();
            // Registered in the order low, high, default, which differs from the expected order of
            // calls.
            PacketActionManager.Instance.Register(Record("low", PacketActionManager.Process_Priority_LOW, calls));
            PacketActionManager.Instance.Register(Record("high", PacketActionManager.Process_Priority_HIGH, calls));
            PacketActionManager.Instance.Register(Record("default", PacketActionManager.Process_Priority_DEFAULT, calls));

            Assert.Equal(ClientRequester.Status.Success, TestServer.Send(new RequestCreateNewAccount("Orderly")));
            // Calls come in priority order, not registration order: high, then default, then low.
            Assert.Equal(new[] { "high", "default", "low" }, calls);
        }
    }
}
