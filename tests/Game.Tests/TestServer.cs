using GalriVo.Inverse;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The one game-server stand-in the tests share, and a request sent to it through the frame loop.</summary>
    static class TestServer
    {
        internal static readonly GameServer Server = new GameServer();

        internal static ClientRequester.Status Send(ClientRequester request)
        {
            Assert.NotNull(Server);
            request.MakeRequest();
            Assert.True(FrameLoop.RunUntil(() => request.WaitForReply() != ClientRequester.Status.WaitingForReply, 1000));
            return request.WaitForReply();
        }

        /// <summary>A request the server refuses: the error ID its OnFailure gets.</summary>
        internal static int Fails(ClientRequester request)
        {
            int errorID = 0;
            request.OnFailure += (id, message) => errorID = id;
            Assert.Equal(ClientRequester.Status.Failure, Send(request));
            return errorID;
        }
    }
}
