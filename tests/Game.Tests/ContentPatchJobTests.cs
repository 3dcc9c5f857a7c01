using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The content set of the server stand-in, through the client's own patch path.
    /// </summary>
    [Collection("FrameLoop")]
    public class ContentPatchJobTests
    {
        /// <summary>
        /// LoginManager.Patch pushes the patch page, which downloads the set and loads it.
        /// </summary>
        [Fact]
        public void PatchFromTheServerLoadsTheContentSet()
        {
            FrameLoop.Reset();
            ContentHelper.ClearPatchContent();
            PlayMakerFSM flow = TestContent.Patch();
            Assert.Equal(new[] { "Done", "Done" }, flow.SentEvents);

            Assert.Equal("Gold Pack", ContentManager.Instance.GetStoreItem(1).name);
            Assert.Equal(101, ContentManager.Instance.GetLevel(1, 1, 1, 1).stageList[0].stageID);
            Assert.Equal(2, LevelSystem.Instance.GetEventLevelContentByID(1, out int order).stageList.Count);

            string language = SSLocalization.Instance.GetLocale();
            try
            {
                SSLocalization.Instance.CurrentLanguage = "en-us";
                Assert.True(SSLocalization.Instance.Load());
                Assert.Equal("Knight", ContentLocaleTable.GetHeroName(1));
                SSLocalization.Instance.CurrentLanguage = "zh-tw";
                Assert.True(SSLocalization.Instance.Load());
                Assert.Equal("騎士", ContentLocaleTable.GetHeroName(1));
            }
            finally
            {
                SSLocalization.Instance.CurrentLanguage = language;
                SSLocalization.Instance.Load();
            }
        }

        /// <summary>
        /// The entry scene loads again (relogin, retry) and patches a second time in the same run.
        /// </summary>
        [Fact]
        public void ASecondPatchInOneRunEndsInDoneWithNoError()
        {
            FrameLoop.Reset();
            Assert.Equal(new[] { "Done", "Done" }, TestContent.Patch().SentEvents);
            SceneManager.LoadScene("EntryScene");
            FrameLoop.RunFrame();

            Assert.DoesNotContain("Error", TestSetup.LogOf(() => { Assert.Equal(new[] { "Done", "Done" }, TestContent.Patch().SentEvents); FrameLoop.RunFrame(); }));
        }

        /// <summary>
        /// A downloaded file that fails its size and md5 check ends the patch with a download error
        /// (the patch page's retry box) instead of asking the server for it again and again.
        /// </summary>
        [Fact]
        public void ADownloadFailingItsCheckEndsThePatchWithAnError()
        {
            FrameLoop.Reset();
            TestContent.Load();
            ContentResDownloadManager.Instance.Add(new PatchInfo.PatchResource { contentID = 1, contentType = 1, resourceName = "df.pb", size = 1, md5 = "0" });
            int error = 0;
            ContentManager.IsSkipPatchTurnedOn = false;
            ContentManager.Instance.notifyPatchError += code => error = code;
            ContentManager.Instance.PatchGo();
            Assert.True(FrameLoop.RunUntil(() => error != 0, 300));
            Assert.Equal(ContentManager.ERROR_PATCH_DOWNLOAD, error);
        }

        [Fact]
        public void ContentImageAndSoundsLoadAsPlaceholders()
        {
            FrameLoop.Reset();
            TestContent.Load();

            Image icon = new GameObject("Icon").AddComponent<Image>();
            ContentResLoadManager.Instance.LoadImage(ContentManager.Instance.GetHeroClassIconImageName(11), icon);
            AudioSource contentSound = null, clientSound = null;
            AudioManager.Instance.PlaySoundByID(1, 1f, false, false, source => contentSound = source);
            AudioManager.Instance.PlaySoundByID(1017, 1f, false, false, source => clientSound = source);
            Assert.True(FrameLoop.RunUntil(() => icon.sprite != null && contentSound != null, 100));

            Assert.True(icon.enabled);
            Assert.Equal("image11", icon.sprite.name);
            Assert.Equal("sound1", contentSound.clip.name);
            Assert.Equal("MessageBox_General", clientSound.clip.name);
        }
    }
}
