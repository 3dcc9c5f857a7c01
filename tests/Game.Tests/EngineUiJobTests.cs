using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// UI jobs of the game's own code that run on the engine's UI stand-ins.
    /// </summary>
    [Collection("FrameLoop")]
    public class EngineUiJobTests
    {
        public EngineUiJobTests()
        {
            FrameLoop.Reset();
        }

        /// <summary>
        /// The connection-retry dialog shows only the centred retry button at first, and its buttons
        /// send "Yes" (either retry button) or "No" (cancel) to its FSM.
        /// </summary>
        [Fact]
        public void RetryDialogButtonsDriveTheFsm()
        {
            GameObject root = new GameObject("ServerRetryConnection");
            root.SetActive(false);
            ServerRetryConnection dialog = root.AddComponent<ServerRetryConnection>();
            dialog.FSM = root.AddComponent<PlayMakerFSM>();
            Button MakeButton(string name)
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(root.transform, false);
                return go.AddComponent<Button>();
            }
            dialog.RetryButton = MakeButton("Retry");
            dialog.CancelButton = MakeButton("Cancel");
            dialog.CenterRetryButton = MakeButton("CenterRetry");
            root.SetActive(true);

            Assert.True(dialog.CenterRetryButton.gameObject.activeSelf);
            Assert.False(dialog.RetryButton.gameObject.activeSelf);
            Assert.False(dialog.CancelButton.gameObject.activeSelf);

            dialog.RetryCancelMode();
            Assert.True(dialog.RetryButton.gameObject.activeSelf && dialog.CancelButton.gameObject.activeSelf);
            Assert.False(dialog.CenterRetryButton.gameObject.activeSelf);

            dialog.CenterRetryButton.onClick.Invoke();
            dialog.CancelButton.onClick.Invoke();
            dialog.RetryButton.onClick.Invoke();
            Assert.Equal(new[] { "Yes", "No", "Yes" }, dialog.FSM.SentEvents);
        }
    }
}
