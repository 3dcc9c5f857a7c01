using GalriVo.Inverse;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs that the game's PlayMaker actions hand to the game's own code.
    /// </summary>
    public class PlugInJobTests
    {
        /// <summary>
        /// The push-page action queues a push of the named page on its page system, which then runs it.
        /// </summary>
        [Fact]
        public void PushPageActionQueuesAPushOnThePageSystem()
        {
            FrameLoop.Reset();
            UIPageSystem system = new GameObject("Pages").AddComponent<UIPageSystem>();
            PageSystemPushPageAction action = new PageSystemPushPageAction
            {
                Behaviour = new FsmObject { Value = system },
                Parameters = new[] { new FsmVar { Variable = (FsmString)"ShopPage" } }
            };

            action.OnEnter();

            Assert.True(action.Finished);
            Assert.False(system.IsIdle);
            Assert.False(system.EnableQueuedTask);
            Assert.True(FrameLoop.RunUntil(() => system.IsIdle, 10));
        }
    }
}
