using System.Threading;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The server stand-in's content set (stubs/GameServer/Content), brought in by the client's own
    /// patch path against TestServer.Server and left loaded in ContentManager with the localization
    /// read. The first call downloads the packs into ContentData; later calls return at once while
    /// that ContentManager lives, and after FrameLoop.Reset patch again (nothing left to download)
    /// and load the saved packs.
    /// </summary>
    static class TestContent
    {
        static ContentManager s_Loaded;

        internal static void Load()
        {
            if (s_Loaded != null && s_Loaded == ContentManager.Instance)
                return;
            Patch();

            // every other pack the manifest lists, as the systems load them when they need them
            ContentManager.Instance.AddLoadAllContents(true);
            int loadError = -1;
            ContentManager.Instance.notifyLoadComplete += () => loadError = 0;
            ContentManager.Instance.notifyLoadError += code => loadError = code;
            ContentManager.Instance.LoadGo(true);
            RunUntil(() => loadError >= 0);
            Assert.Equal(0, loadError);
            s_Loaded = ContentManager.Instance;
        }

        /// <summary>
        /// LoginManager.Patch, the test doing the entry scene's part: the login manager with its flow
        /// graph, the "Content" page system and the patch page's prefab. Returns the flow graph once
        /// the patch page has downloaded and loaded its packs and sent it "Done".
        /// </summary>
        internal static PlayMakerFSM Patch()
        {
            Assert.NotNull(TestServer.Server);
            EntrySceneSettings.SetupGameIPs();
            GameObject entry = new GameObject("LoginManager");
            entry.SetActive(false);
            PlayMakerFSM flow = entry.AddComponent<PlayMakerFSM>();
            entry.AddComponent<LoginManager>().FlowControlFSM = flow;
            entry.SetActive(true);
            new GameObject("Content").AddComponent<UIPageSystem>();
            Resources.Provide("Prefabs/UI/UIPages/PatchPage", new GameObject("PatchPage", typeof(PatchPage)));

            LoginManager.Instance.Patch();
            // "Done" once for the preloaded localization, once when the patch page has loaded its packs
            RunUntil(() => flow.SentEvents.Count == 2);
            return flow;
        }

        /// <summary>Frames a millisecond apart: packs are decoded on a worker thread.</summary>
        static void RunUntil(System.Func<bool> done)
        {
            Assert.True(FrameLoop.RunUntil(() => { Thread.Sleep(1); return done(); }, 5000));
        }
    }
}
