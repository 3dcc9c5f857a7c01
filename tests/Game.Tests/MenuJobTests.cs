/*
 * Exercises the developer console and the GM tool the way a player types into them. CreateConsole
 * builds a console whose every SerializeField is bound to its own child object, and Type fills the
 * command field and presses Enter over a few frames. Commands then reach either a callback
 * registered on the console or a GM component found in the scene. A third test checks that an
 * in-app purchase with no store behind it leaves the purchase state, the connection and the
 * crystal count as they were.
 */
using System.Linq;
using System.Reflection;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Menu jobs through the game's own code: the developer console and the GM tool.
    /// </summary>
    [Collection("FrameLoop")]
    public class MenuJobTests
    {
        /// <summary>
        /// Every test starts from a reset frame loop, so objects from earlier tests are gone.
        /// </summary>
        public MenuJobTests()
        {
            FrameLoop.Reset();
        }

        /// <summary>
        /// Builds the console the way its scene does: every serialized part on a child of its own.
        /// </summary>
        static DevConsole CreateConsole()
        {
            GameObject root = new GameObject("DevConsole", typeof(RectTransform), typeof(CanvasScaler), typeof(CanvasGroup));
            DevConsole console = root.AddComponent<DevConsole>();
            // Only non-public instance fields marked SerializeField are filled, each with its own
            // child object.
            foreach (FieldInfo field in typeof(DevConsole).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.IsDefined(typeof(SerializeField))))
            {
                GameObject part = new GameObject(field.Name, typeof(RectTransform), typeof(DevConsoleDragBar), typeof(InputField));
                part.transform.SetParent(root.transform, false);
                // A RectTransform field takes the child's transform; any other field takes a
                // matching component on the child, which is added if the child lacks it.
                field.SetValue(console, field.FieldType == typeof(RectTransform) ? part.transform : (part.GetComponent(field.FieldType) ?? part.AddComponent(field.FieldType)));
            }
            return console;
        }

        /// <summary>
        /// Types a line into the console's command field and presses Enter.
        /// </summary>
        static void Type(DevConsole console, string line)
        {
            console.ActivateCommandInput();
            InputField input = (InputField)typeof(DevConsole).GetField("commandInputFieldIF", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console);
            input.text = line;
            FrameLoop.RunFrames(12);
            // Return is held for exactly one frame and then released, so the console sees one
            // press.
            Input.SetKey(KeyCode.Return, true);
            FrameLoop.RunFrame();
            Input.SetKey(KeyCode.Return, false);
            FrameLoop.RunFrame();
        }

        [Fact]
        public void TypedConsoleCommandReachesItsCallback()
        {
            DevConsole console = CreateConsole();
            string received = null;
            // The callback gets the command name and its arguments split on spaces.
            console.RegisterCommand("Greet", (cmd, numArgs, args) => received = cmd + ":" + numArgs + ":" + string.Join(",", args));

            Type(console, "GREET world 2");

            // "GREET" matched "Greet" and arrives lowercased; the 2 counts only the words after
            // the command.
            Assert.Equal("greet:2:world,2", received);
        }

        [Fact]
        public void GMCommandIsFoundAndRunByTheGMTool()
        {
            DevConsole console = CreateConsole();
            GameObject gm = new GameObject("GM");
            ShowFPS showFPS = gm.AddComponent<ShowFPS>();
            gm.AddComponent<GMMainMenuCommand>();
            // One frame lets the new components start before the command is typed.
            FrameLoop.RunFrame();

            Type(console, "showfps true");

            Assert.True(showFPS.ShowFps);
            Assert.Contains("showfps done", console.GetLogText());
        }

        [Fact]
        public void InAppPurchaseIsLeftUnpaid()
        {
            StoreContent.StoreItem item = new StoreContent.StoreItem { id = 9, costType = (int)ChargeType.IAP };
            item.costProduct = new StoreContent.CostProduct { android = "crystal_pack" };
            StoreIAPProduct product = new StoreIAPProduct(item, null);
            uint crystal = BagSystem.Instance.Crystal;

            StoreSystem.Instance.InitIAP();
            product.BuyProduct();
            FrameLoop.RunFrames(3);

            // After three frames the store is idle again, no request is in flight and the crystal
            // count is unchanged.
            Assert.Equal(StoreSystem.InAPPPurchaseState.IDLE, StoreSystem.Instance.IAPState);
            Assert.False(ServerConnection.IsBusy);
            Assert.Equal(crystal, BagSystem.Instance.Crystal);
        }
    }
}
