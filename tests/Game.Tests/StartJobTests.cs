/*
 * Runs the game's startup from a fresh state and checks that nine systems come up as children of
 * ManagerList and are registered with PacketActionManager. Reflection first resets ManagerList's
 * one-time load flag and empties the registration list, then MainEntry is created and three frames
 * run.
 */
using System.Collections.Generic;
using System.Reflection;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start as the Player runs it: the entry object with MainEntry, then the frame loop.</summary>
    [Collection("FrameLoop")]
    public class StartJobTests
    {
        [Fact]
        public void StartInitializesTheNineSystemsAndRegistersThemForServerReplies()
        {
            FrameLoop.Reset();
            // A fresh process: ManagerList loads its systems once per process.
            typeof(ManagerList).GetField("m_HasInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            var registered = (List<IPacketProcessable>)typeof(PacketActionManager)
                .GetField("m_Systems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PacketActionManager.Instance);
            // Emptied so that only systems registered by this start are counted, not ones left
            // over from an earlier test.
            registered.Clear();

            new GameObject("MainEntry").AddComponent<MainEntry>();
            FrameLoop.RunFrames(3);

            Assert.NotNull(GameConfig.Instance.Config.ComboLookupTable);
            var started = new Dictionary<System.Type, Component>();
            // Keeps only live components parented under ManagerList's object; a repeated type
            // simply overwrites its entry, since the checks below only test for presence.
            foreach (var system in registered)
                if (system is Component c && c != null && c.transform.parent == ManagerList.Instance.transform) started[c.GetType()] = c;
            foreach (var type in new[] { typeof(TeamSystem), typeof(BagSystem), typeof(MailSystem), typeof(LevelSystem), typeof(GachaSystem),
                typeof(AchievementSystem), typeof(StoreSystem), typeof(BonusSystem), typeof(CollectionSystem) })
                Assert.True(started.ContainsKey(type), type.Name + " was not started and registered");
        }
    }
}
