using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A skill timer driven by the frame loop advances with game time and stops while the game is paused.</summary>
    [Collection("FrameLoop")]
    public class EngineCoreJobTests
    {
        public EngineCoreJobTests() => FrameLoop.Reset();

        [Fact]
        public void SkillTimerFollowsTheFramesAndStopsWhileTheGameIsPaused()
        {
            var timer = new GameObject("Timer").AddComponent<TimerProgressControllerComponent>();
            timer.Init(2f);
            FrameLoop.RunFrames(30);
            Assert.Equal(0.5f, timer.GetProgress(), 3);
            GamePlaySettings.Instance.Pause();
            try
            {
                FrameLoop.RunFrames(30);
                Assert.Equal(0.5f, timer.GetProgress(), 3);
            }
            finally { GamePlaySettings.Instance.Resume(); }
        }
    }
}
