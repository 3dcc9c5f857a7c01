/*
 * Applies two stat modifiers in a chain to an attack value and checks the scaled result, and
 * checks that tapping a mail reward item hands its reward to the click handler. Each test builds
 * its own objects.
 */
using System.Reflection;
using GalriVo.Inverse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Paths through first-commit code that was mended to compile, run as the game runs them.
    /// </summary>
    [Collection("FrameLoop")]
    public class MendJobTests
    {
        [Fact]
        public void UpgradeAddsToTheStatAndAMultiplierScalesIt()
        {
            var upgrade = new AddAttackProperty();
            upgrade.SetValue(15);
            var multiplier = new MultiplyProperty();
            multiplier.SetValue(1.5f);

            // 100 + 15 = 115, and 115 * 1.5 = 172.5, which the assertion expects as 172.
            var attack = (AttackDataField)multiplier.Apply(upgrade.Apply(new AttackDataField(100)));

            Assert.Equal(172, attack.Value);
        }

        [Fact]
        public void TappedMailGoldReportsTheGoldRewardType()
        {
            FrameLoop.Reset();
            var button = new GameObject("Reward", typeof(Button), typeof(UIButtonHelper)).GetComponent<Button>();
            var item = button.gameObject.AddComponent<MailRewardItem>();
            // A component added at runtime has no serialized references, so the private button
            // field is filled by reflection before Init wires its click.
            typeof(MailRewardItem).GetField("m_ItemButton", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(item, button);
            RewardItem tapped = null;
            item.RewardItemClickHandler += reward => tapped = reward;

            // The reward's type and qty are expected back unchanged in the handler (6, 300).
            item.InitMailRewardItem(0, 300);
            button.onClick.Invoke();

            Assert.Equal(6, tapped.type);
            Assert.Equal(300, tapped.qty);
        }
    }
}
