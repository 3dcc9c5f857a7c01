using System.Collections.Generic;
using GalriVo.Inverse;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Server jobs through the game's own requesters against the game-server stand-in on 127.0.0.1.
    /// </summary>
    public class ServerJobTests
    {
        class RecordingSystem : IPacketProcessable
        {
            public string Name;
            public int Priority { get; set; }
            public List<string> Calls;
            public void Process(ServerRepliedPacketGroup group) { Calls.Add(Name); }
        }

        public ServerJobTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void NewAccountThenLoginFillsPlayerInfo()
        {
            Assert.Null(PlayerSystem.Instance.PlayerInfo);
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
            Assert.Equal(login.RepliedPacketGroup.ReplyPacket<LoginPacket>().Data.SessionID, info.SessionID);
            Assert.NotEqual(0, info.SessionID);
        }

        [Fact]
        public void ServerErrorReachesOnFailure()
        {
            int errorID = 0;
            RequestLogin login = new RequestLogin();
            login.OnFailure += (id, message) => errorID = id;

            Assert.Null(PlayerSystem.Instance.PlayerInfo);
            Assert.Equal(ClientRequester.Status.Failure, TestServer.Send(login));
            Assert.Equal(GameServer.NO_PLAYER_DATA_IN_DATABASE, errorID);
        }

        [Fact]
        public void RepliesReachSystemsInPriorityOrder()
        {
            List<string> calls = new List<string>();
            PacketActionManager.Instance.Register(new RecordingSystem { Name = "low", Priority = PacketActionManager.Process_Priority_LOW, Calls = calls });
            PacketActionManager.Instance.Register(new RecordingSystem { Name = "high", Priority = PacketActionManager.Process_Priority_HIGH, Calls = calls });
            PacketActionManager.Instance.Register(new RecordingSystem { Name = "default", Priority = PacketActionManager.Process_Priority_DEFAULT, Calls = calls });

            Assert.Equal(ClientRequester.Status.Success, TestServer.Send(new RequestCreateNewAccount("Orderly")));
            Assert.Equal(new[] { "high", "default", "low" }, calls);
        }
    }
}
