/*
 * Checks content handling against a temporary document folder: config formulas evaluated from a
 * config entry, packs that are encoded, saved and listed in a manifest, then patched and loaded
 * into ContentManager, and lookups of absent content. Each test gets its own folder through
 * GAME_PERSISTENT_PATH, and the frame loop is reset on entry and exit. Packs must be written
 * before Patch saves the manifest, and Patch must finish before LoadGo runs. RunUntil drives the
 * frames, with a short sleep per check, until a notify callback flips a local flag.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Content jobs through the game's own code: config formulas, content packs read by the loaders
    /// into ContentManager, and lookups of content that is not there.
    /// </summary>
    [Collection("FrameLoop")]
    public class ContentJobTests : IDisposable
    {
        /// <summary>
        /// A fresh folder name per test instance, so packs saved by one test never meet another's.
        /// </summary>
        readonly string m_Folder = Path.Combine(Path.GetTempPath(), "game-content-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The variable's value before the test, restored in Dispose; it may be null.
        /// </summary>
        readonly string m_OldFolder = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");

        public ContentJobTests()
        {
            Directory.CreateDirectory(m_Folder);
            // From here on ContentHelper resolves document paths inside m_Folder.
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", m_Folder);
            FrameLoop.Reset();
        }

        public void Dispose()
        {
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", m_OldFolder);
            // Recursive, so every pack and the manifest written by the test go with the folder.
            Directory.Delete(m_Folder, true);
        }

        /// <summary>
        /// Runs frames until done, a millisecond apart: packs are decoded on a worker thread.
        /// </summary>
        static bool RunUntil(Func<bool> done)
        {
            // The sleep sits inside the predicate, so every check gives the decoding thread a
            // millisecond; false comes back if done is still false when the 5000 limit is reached.
            return FrameLoop.RunUntil(() => { Thread.Sleep(1); return done(); }, 5000);
        }

        static BaseContent Head(int id, int type)
        {
            // The int is cast straight to the enum, so callers pass raw type numbers such as 25 or
            // 26.
            return new BaseContent { id = id, type = (BaseContent.ContentType)type };
        }

        /// <summary>
        /// Saves content as a pack's df.pb in the document path and returns its manifest entry.
        /// </summary>
        static PatchContent WritePack(int id, int type, object content)
        {
            byte[] bytes = ContentHelper.EncodeContentToBytes(content);
            ContentHelper.SaveContentRes(id, type, "df.pb", bytes);
            PatchContent pack = new PatchContent { id = id, type = type };
            // Size and md5 come from the same bytes that were saved, so the file passes its check
            // until it is deleted or overwritten.
            pack.resources.Add(new PatchContent.PatchContentResource { resourceName = "df.pb", size = bytes.Length, md5 = ContentHelper.GetMD5(bytes) });
            return pack;
        }

        /// <summary>
        /// Saves the manifest and lets PatchGo take it, as a run with the patch skipped does.
        /// </summary>
        static void Patch(PatchInfo manifest)
        {
            // The manifest is stored like a pack, under id 0, type 0, as patch.pb.
            ContentHelper.SaveContentRes(0, 0, "patch.pb", ContentHelper.EncodeContentToBytes(manifest));
            bool patched = false;
            // With the patch skipped, PatchGo downloads nothing and takes the saved manifest as it
            // is.
            ContentManager.IsSkipPatchTurnedOn = true;
            // Subscribed before PatchGo, so a completion raised during that call is still caught.
            ContentManager.Instance.notifyPatchComplete += () => patched = true;
            ContentManager.Instance.PatchGo();
            Assert.True(RunUntil(() => patched));
        }

        [Fact]
        public void ConfigFormulasAreEvaluated()
        {
            ConfigContent config = new ConfigContent { baseContent = Head(1, 1) };
            config.formulaList.Add(new ConfigContent.Formula { name = "expToLv", formula = "floor(sqrt($exp / 10)) + 1" });
            config.formulaList.Add(new ConfigContent.Formula { name = "enemyHP", formula = "$hp + $hp * $diffHP ^ 2 / 4 - -1" });
            config.rankList.Add(new ConfigContent.RankData { formulaHeroHP = "$HP * (1 + ($lv - 1) * 0.1)" });
            ContentManager.Instance.AddContent(1, 1, config);

            // floor(sqrt(1000 / 10)) + 1 = floor(10) + 1 = 11.
            Assert.Equal(11, Formula.ComputeHeroLevel(1000));
            // 201 = 100 + 100 + 1: the "- -1" adds one, and the squared term adds 100 when $diffHP
            // works out to 2 (100 * 2^2 / 4).
            Assert.Equal(201, Formula.ComputeMonsterHP(null, 100, 2350));
            // 100 * (1 + (11 - 1) * 0.1) = 100 * 2 = 200.
            Assert.Equal(200, Formula.ComputeHeroHP(100, 11, 1));
            // No formula has that name, and the lookup gives an empty string rather than null.
            Assert.Equal(string.Empty, ContentManager.Instance.GetConfigFormula("StageEntryFee"));
        }

        [Fact]
        public void PatchedPackIsLoadedWithItsLinksAndFoundByIdAndType()
        {
            HeroContent hero = new HeroContent { baseContent = Head(7, 25) };
            hero.classList.Add(2601);
            PatchInfo manifest = new PatchInfo { version = 3 };
            manifest.contents.Add(WritePack(7, 25, hero));
            manifest.contents.Add(WritePack(2601, 26, new HeroClassContent { baseContent = Head(2601, 26), hp = 120 }));
            // Only the hero is queued for loading below, so the class pack can arrive only through
            // this link.
            manifest.contents[0].links.Add(new ContentDef { id = 2601, type = 26 });
            Patch(manifest);

            bool loaded = false;
            ContentManager.Instance.AddLoadContent(7, 25, true);
            ContentManager.Instance.notifyLoadComplete += () => loaded = true;
            // Subscribed before LoadGo, for the same reason as in Patch.
            Assert.True(ContentManager.Instance.LoadGo(true));
            Assert.True(RunUntil(() => loaded));

            Assert.Equal(3, ContentManager.Instance.GetContentVersion());
            Assert.Equal(new[] { 2601 }, ContentManager.Instance.GetHeroContent(7).classList);
            Assert.Same(ContentManager.Instance.GetHeroContent(7), ContentManager.Instance.GetContent<HeroContent>(7, ContentType.Hero));
            Assert.Equal(120, ContentManager.Instance.GetHeroClassContent(2601).hp);
            // The id alone is not enough: id 7 with type 26 finds nothing.
            Assert.Null(ContentManager.Instance.GetContent<HeroContent>(7, 26));
        }

        [Fact]
        public void MissingContentGivesWhatCallersCheckFor()
        {
            Assert.Null(ContentManager.Instance.GetHeroContent(404));
            Assert.Null(ContentManager.Instance.GetCustomSkillData(404));
            Assert.Null(ContentManager.Instance.GetMap(1, 1));
            Assert.Equal(string.Empty, ContentManager.Instance.GetImageName(404));
            Assert.Equal(0, ContentManager.Instance.GetIDFromSpineName(string.Empty));

            // A pack the manifest lists but whose file is gone ends its load with an error.
            PatchInfo manifest = new PatchInfo();
            manifest.contents.Add(WritePack(404, 25, new HeroContent { baseContent = Head(404, 25) }));
            manifest.contents.Add(WritePack(405, 25, new HeroContent { baseContent = Head(405, 25) }));
            // The manifest entry still records the size and md5 of the file just deleted.
            File.Delete(ContentHelper.GetDocumentPath(404, 25, "df.pb"));
            // New bytes with a different classList, so the size and md5 no longer match the
            // manifest entry for 405.
            ContentHelper.SaveContentRes(405, 25, "df.pb", ContentHelper.EncodeContentToBytes(new HeroContent { baseContent = Head(405, 25), classList = { 1 } }));
            Patch(manifest);
            int error = 0;
            ContentManager.Instance.AddLoadContent(404, 25, true);
            ContentManager.Instance.notifyLoadError += code => error = code;
            ContentManager.Instance.LoadGo(true);
            Assert.True(RunUntil(() => error != 0));
            Assert.Equal(ContentManager.ERROR_LOAD, error);
            Assert.Null(ContentManager.Instance.GetHeroContent(404));

            // So does one whose file fails its size and md5 check, with no system copy to fall back on.
            error = 0;
            ContentManager.Instance.AddLoadContent(405, 25, true);
            // A second handler on the same event; both write to the same local, so the reset to 0
            // above is what the wait relies on.
            ContentManager.Instance.notifyLoadError += code => error = code;
            ContentManager.Instance.LoadGo(true);
            Assert.True(RunUntil(() => error != 0));
            Assert.Null(ContentResLoadManager.Instance.GetContentResource(405, 25, "df.pb"));
            Assert.Null(ContentManager.Instance.GetHeroContent(405));
        }
    }
}
