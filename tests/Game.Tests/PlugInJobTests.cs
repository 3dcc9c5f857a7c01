using System.Reflection;
using GalriVo.Inverse;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs that the plug-ins (the game's PlayMaker actions, the media player) hand to the game's own code.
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

        /// <summary>
        /// Once the media player has prepared the opening video, the video component sizes its image
        /// to the canvas height with the video's aspect.
        /// </summary>
        [Fact]
        public void PreparedOpeningVideoSizesItsImage()
        {
            FrameLoop.Reset();
            GameObject panel = new GameObject("VideoPanel", typeof(RectTransform));
            RectTransform image = new GameObject("VideoRawImage", typeof(RectTransform)).GetComponent<RectTransform>();
            image.gameObject.SetActive(false);
            UMPVideoComponent video = panel.AddComponent<UMPVideoComponent>();
            // the panel prefab's serialized parts
            void Set(string field, object part) => typeof(UMPVideoComponent).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(video, part);
            Set("m_UMPComponent", panel.AddComponent<UniversalMediaPlayer>());
            Set("m_VideoRawImage", image.gameObject);
            Set("m_CanvasRectTransform", panel.transform);
            FrameLoop.RunFrame();

            video.Play(UMPVideoComponent.VideoSerial.Opening);
            Assert.True(FrameLoop.RunUntil(() => image.gameObject.activeSelf, 10));

            Assert.True(float.IsFinite(image.sizeDelta.x) && image.sizeDelta.x > 0);
            Assert.Equal(100, image.sizeDelta.y);
        }
    }
}
