using System;
using System.Linq;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Bonus reminders: posted when the game pauses, delivered to BonusSystem on resume, cancelled by user info.</summary>
    [Collection("FrameLoop")]
    public class NotificationJobTests
    {
        [Fact]
        public void PausedBonusPostsRemindersAFiredOneReachesBonusSystemOnResumeAndCancelByKeyValueRemovesMatches()
        {
            FrameLoop.Reset();
            LocalNotificationUtility.Instance.Initialize();
            LocalNotificationService.clock = () => ServerTimeSystem.CurrentServerTime;
            string now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            ServerTimeSystem.SyncServerTime(now);
            // The reply as the login's would carry it: the server time and the last claim, just now.
            var group = new ServerRepliedPacketGroup { ReplyPacketSchema = new ReplyPacketSchema { ServerTime = now } };
            new ReplyBonusInfoPacket { Data = new ReplyBonusInfoDataSchema { LastChestRecoveredTime = now } }.Collect(group);
            BonusSystem bonus = BonusSystem.Instance;
            PacketActionManager.Instance.Process(group);
            Assert.True(FrameLoop.RunUntil(() => bonus.IsReady, 300));

            FrameLoop.Pause(true);
            var posted = LocalNotificationService.scheduled;
            Assert.Equal(11, posted.Count);
            Assert.Equal(new[] { "id_notification_bonus_regular_1", "id_notification_bonus_regular_2" }, posted.Take(2).Select(n => n.userInfo["Data"]));
            Assert.All(posted.Skip(2), n => Assert.Equal("id_notification_bonus_regular_repeat", n.userInfo["Data"]));

            // The first reminder's time comes on the game's clock while the game is paused.
            ServerTimeSystem.LastSyncServerTime = posted[0].fireDate;
            string log = TestSetup.LogOf(() => FrameLoop.Pause(false));
            Assert.Contains("BonusSystem::HandleReceivedNotification... id_notification_bonus_regular_1", log);
            Assert.DoesNotContain("id_notification_bonus_regular_2", log);
            Assert.Empty(LocalNotificationService.received);

            LocalNotificationUtility.Instance.CancelNotificationByKeyValue("Data", "id_notification_bonus_regular_2");
            Assert.Equal(9, LocalNotificationService.scheduled.Count);
            Assert.DoesNotContain(LocalNotificationService.scheduled, n => n.userInfo["Data"] == "id_notification_bonus_regular_2");
            LocalNotificationService.clock = () => DateTime.UtcNow;
        }
    }
}
