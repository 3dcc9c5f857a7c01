using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The frame loop: a skill timer it drives advances with game time and stops while the game is paused;
    /// a reset leaves no live object outside the loop.
    /// </summary>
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

        /// <summary>
        /// A bonus view destroyed by the reset brings BonusSystem up again from its OnDisable: that
        /// system is destroyed too, and the next one is an object the loop steps.
        /// </summary>
        [Fact]
        public void ResetLeavesNoObjectOutOfTheLoop()
        {
            Assert.NotNull(BonusSystem.Instance);
            new GameObject("BonusView").AddComponent<BonusView>();
            FrameLoop.Reset();

            Assert.Same(BonusSystem.Instance, Object.FindObjectOfType<BonusSystem>());
        }
    }
}
