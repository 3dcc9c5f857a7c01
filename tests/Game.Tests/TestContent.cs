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
            Assert.NotNull(TestServer.Server);
            EntrySceneSettings.SetupGameIPs();

            // PatchPage.OnPatchGo: the manifest and the changed files from the patch server.
            int patchError = -1;
            ContentManager.handleComplete patched = () => patchError = 0;
            ContentManager.handleError failed = code => patchError = code;
            ContentManager.Instance.notifyPatchComplete += patched;
            ContentManager.Instance.notifyPatchError += failed;
            ContentManager.Instance.PatchGo();
            RunUntil(() => patchError >= 0);
            ContentManager.Instance.notifyPatchComplete -= patched;
            ContentManager.Instance.notifyPatchError -= failed;
            Assert.Equal(0, patchError);

            // PatchPage.OnLoadGo's packs, then every other pack the manifest lists.
            foreach (int[] pack in new[] { new[] { 1, 1 }, new[] { 1, 2 }, new[] { 1, 4 }, new[] { 1, 5 }, new[] { 1, 6 }, new[] { 1, 22 }, new[] { 2, 22 }, new[] { 56, 53 } })
                ContentManager.Instance.AddLoadContent(pack[0], pack[1], true);
            ContentManager.Instance.AddLoadAllContents(true);
            int loadError = -1;
            ContentManager.Instance.notifyLoadComplete += () => loadError = 0;
            ContentManager.Instance.notifyLoadError += code => loadError = code;
            ContentManager.Instance.LoadGo(true);
            RunUntil(() => loadError >= 0);
            Assert.Equal(0, loadError);

            // PatchPage's finish handler: LoginManager.InitLocalization.
            SSLocalization.Instance.Load();
            s_Loaded = ContentManager.Instance;
        }

        /// <summary>Frames a millisecond apart: packs are decoded on a worker thread.</summary>
        static void RunUntil(System.Func<bool> done)
        {
            Assert.True(FrameLoop.RunUntil(() => { Thread.Sleep(1); return done(); }, 5000));
        }
    }
}
