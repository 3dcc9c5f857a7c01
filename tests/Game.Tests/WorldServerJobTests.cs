/*
 * Drives account-facing jobs through the game's request classes and client systems against
 * TestServer, building a new account with NewPlayer in all but the announcement test. Send is the
 * shared path: it requires TestServer to report success, runs frames until BagSystem and
 * MailSystem report ready, and hands back the reply group so a test can read its typed packet.
 * Error cases use TestServer.Fails, which returns the error code instead. The UI parts are built
 * from bare GameObjects, with ViewJobTests.View and reflection filling the fields a prefab would
 * hold. Then frames are run until the page reacts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalriVo.Inverse;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Level, gacha, mail, achievement, bonus, ad, collection and GM jobs through the game's own
    /// request classes and systems against the server stand-in, a new account each, and the
    /// announcement job against its stand-in.
    /// </summary>
    public class WorldServerJobTests
    {
        public WorldServerJobTests()
        {
            // xUnit constructs the class once per test, so the frame loop is reset before every
            // test method.
            FrameLoop.Reset();
        }

        /// <summary>The content loaded and a new account made, its state handed to the systems.</summary>
        internal static void NewPlayer()
        {
            // The order is content, then the server clock, then the system singletons, and only
            // then the account request whose reply feeds them.
            TestContent.Load();
            // The clock is synced once per process; later tests reuse it.
            if (!ServerTimeSystem.HasSynced)
                ServerTimeSystem.Initialize();
            // Every Instance is read before the account request, so each listed system exists when
            // the reply's state is handed out; NotNull fails the test if one is missing.
            foreach (object system in new object[] { PlayerSystem.Instance, BagSystem.Instance, TeamSystem.Instance, LevelSystem.Instance, GachaSystem.Instance, MailSystem.Instance,
                AchievementSystem.Instance, BonusSystem.Instance, AdvertisementSystem.Instance, CollectionSystem.Instance, StoreSystem.Instance })
                Assert.NotNull(system);
            // Account creation goes through Send, so it also waits for bag and mail to be ready.
            Send(new RequestCreateNewAccount("Tester"));
        }

        /// <summary>A request that succeeds, and the frames its systems' content loads take.</summary>
        internal static ServerRepliedPacketGroup Send(ClientRequester request)
        {
            // A failed request stops the test here, rather than at a later assert on stale state.
            Assert.Equal(ClientRequester.Status.Success, TestServer.Send(request));
            // RunUntil returns false after 100 frames without both systems ready, which fails the
            // assert; the reply group is read only once both are ready.
            Assert.True(FrameLoop.RunUntil(() => BagSystem.Instance.IsReady && MailSystem.Instance.IsReady, 100));
            return request.RepliedPacketGroup;
        }

        [Fact]
        public void EnteringALevelSpendsStaminaAndClearingItOpensTheNext()
        {
            NewPlayer();
            int stamina = PlayerSystem.Instance.PlayerInfo.Stamina;
            int equipment = BagSystem.Instance.EquipmentCount;
            Assert.True(LevelSystem.Instance.CanShowTheChapter("1-1-1"));
            Assert.False(LevelSystem.Instance.CanShowTheLevel("1-1-1-2"));

            // The entered level's ID carries one more segment than the requested one, and that
            // longer ID is what RequestExitLevel takes.
            LevelInfoPacket entered = Send(new RequestEnterLevel("1-1-1-1", 1f)).ReplyPacket<LevelInfoPacket>();
            Assert.Equal("1-1-1-1-1", entered.Data.ID);
            // Entry costs 5 stamina, the same 5 that later shows up as player experience.
            Assert.Equal(stamina - 5, PlayerSystem.Instance.PlayerInfo.Stamina);
            // below the maximum, with a recovery start the client's server clock has not reached (an update
            // stamped after the reply's server time): the stamina is the one stored, enough to enter again
            PlayerSystem.Instance.PlayerInfo.StaminaRecoverTime = ServerTimeSystem.CurrentServerTime.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss");
            Assert.Equal(stamina - 5, PlayerSystem.Instance.Stamina);
            bool canEnter = false;
            // Only the success callback sets canEnter, so the assert shows validation passed on
            // the stored stamina.
            LevelSystem.Instance.ValidateToEnterLevel(5, 0, 0, "1-1-1-1-1", () => canEnter = true, null);
            Assert.True(canEnter);

            uint gold = BagSystem.Instance.Gold;
            // The bag's first hero is reused as the hero list for every exit in this test.
            ulong hero = BagSystem.Instance.BagInfoObject.HeroList.First().GUID;
            Send(new RequestExitLevel(entered.Data.ID, true, new[] { hero }, null));
            LevelSystem.LevelStatus status;
            Assert.True(LevelSystem.Instance.TryGetLevelStatus("1-1-1-1", out status));
            // Clearing is read back from the level's status by its short ID, not the entered ID.
            Assert.True(status.IsCleared(1));
            Assert.True(LevelSystem.Instance.CanShowTheLevel("1-1-1-2"));
            // Worked case: with 0 gold before and a GoldReward of 30, the bag must hold exactly
            // 30.
            Assert.Equal(gold + entered.Data.GoldReward, BagSystem.Instance.Gold);
            // its one-time reward and its drop
            Assert.Equal(equipment + 2, BagSystem.Instance.EquipmentCount);
            // player experience: the stamina paid
            Assert.Equal(5u, PlayerSystem.Instance.PlayerInfo.EarnExp);
            // EarnExp and Experience both equal the 5 stamina paid.
            Assert.Equal(5u, PlayerSystem.Instance.PlayerInfo.Experience);

            // leaving again without entering
            Assert.Equal(GameServer.ERR_UNKNOWN, TestServer.Fails(new RequestExitLevel(entered.Data.ID, true, null, null)));

            // clearing the chapter's last level opens the next chapter
            ViewJobTests.ProvideServerConnection();
            // The other two levels of the chapter are entered and exited in order, each exit using
            // the ID with "-1" appended.
            foreach (string level in new[] { "1-1-1-2", "1-1-1-3" })
            {
                Send(new RequestEnterLevel(level, 1f));
                Send(new RequestExitLevel(level + "-1", true, new[] { hero }, null));
            }
            // The new chapter's first level becomes showable once 1-1-1-3 is cleared.
            Assert.True(LevelSystem.Instance.CanShowTheLevel("1-1-2-1"));
            // 5 + 8 + 5 experience reaches level 2 (playerlvToExp 10), which the next login carries
            Assert.Equal(2, PlayerSystem.Instance.PlayerInfo.Level);
            // Login reloads the player from the server, so the level and experience asserted next
            // come from the server's copy.
            Send(new RequestLogin());
            Assert.Equal(2, PlayerSystem.Instance.PlayerInfo.Level);
            // 18 after reaching level 2 shows experience is cumulative: 5 + 8 + 5 is kept, not cut
            // back by the threshold of 10.
            Assert.Equal(18u, PlayerSystem.Instance.PlayerInfo.Experience);
            // no level was left open (the battle's part sets no exit status), so the map reopens no chapter
            Assert.Equal(LevelSystem.LevelExitStatus.None, LevelSystem.Instance.ExitStatus);
            new GameObject("EventSystem", typeof(EventSystem));
            new GameObject("UICanvas", typeof(RectTransform));
            ViewJobTests.ProvideStagePage(ViewJobTests.FunctionBarPrefab());
            // the map page in the content page system, with its map card, chapter icon and map tab templates
            GameObject map = new GameObject("MapPage", typeof(RectTransform));
            FixedItemPosition slider = new GameObject("Slider", typeof(RectTransform)).AddComponent<FixedItemPosition>();
            // The slider's content rect is its own RectTransform.
            slider.ContentRect = slider.GetComponent<RectTransform>();
            GameObject bonus = new GameObject("BonusView");
            // The bonus view starts inactive.
            bonus.SetActive(false);
            ViewJobTests.View<MapPage>(map, slider, bonus.AddComponent<BonusView>());
            // The map card and chapter icon templates are children found by name under the objects
            // View built.
            MapItem card = ViewJobTests.View<MapItem>(map.transform.Find("MapItemTemplate").gameObject);
            ChapterItem icon = ViewJobTests.View<ChapterItem>(card.transform.Find("ChapterItemTemplate").gameObject);
            // The chapter icon's path target is a child of the icon itself.
            icon.PathTemplateTarget = new GameObject("Path");
            icon.PathTemplateTarget.transform.SetParent(icon.transform, false);
            GameObject point = ViewJobTests.View<MapTab>(map.transform.Find("m_MapSlideBehavior").gameObject, slider).transform.Find("MapPointTemplate").gameObject;
            new GameObject("Dot").transform.SetParent(point.transform, false);
            new GameObject("Light").transform.SetParent(point.transform, false);
            // Parenting under the Content page system's transform puts the map page in place; the
            // frame after lets its components run.
            map.transform.SetParent(UIPageManager.Instance.GetPageSystem("Content").transform, false);
            FrameLoop.RunFrame();

            // Single asserts that exactly one icon was given a chapter ID; icons left without an
            // ID are skipped.
            ChapterItem shownChapter = Object.FindObjectsOfType<ChapterItem>().Single(c => c.ChapterID != null);
            Assert.Equal("1-1-2", shownChapter.ChapterID);
            shownChapter.GetComponentInChildren<Button>().onClick.Invoke();
            // Clicking the chapter must list its first level as a stage item within 100 frames.
            Assert.True(FrameLoop.RunUntil(() => Object.FindObjectsOfType<StageItem>().Any(i => i.LevelID == "1-1-2-1"), 100));

            // 1-1-2-1's one-time reward is gold, paid beside the level's gold
            gold = BagSystem.Instance.Gold;
            entered = Send(new RequestEnterLevel("1-1-2-1", 1f)).ReplyPacket<LevelInfoPacket>();
            Send(new RequestExitLevel(entered.Data.ID, true, new[] { hero }, null));
            // Worked case: with 1000 gold and a GoldReward of 50, the bag must hold 1250 after the
            // 200 one-time reward.
            Assert.Equal(gold + entered.Data.GoldReward + 200, BagSystem.Instance.Gold);
        }

        [Fact]
        public void StoreShowsAGachaWhoseChestPageOpensOneIntoTheBagAndGivingUpShowsTheRest()
        {
            NewPlayer();
            // the store page's part: its gacha area from the store's area list
            StoreAreaSelector area = new GameObject("StoreArea").AddComponent<StoreAreaSelector>();
            // The private serialized template field is filled by reflection, as the prefab would
            // fill it.
            typeof(StoreAreaSelector).GetField("m_GachaItemTemplate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(area, ViewJobTests.View<GachaAreaItem>(new GameObject("GachaArea", typeof(RectTransform))));
            // Single fails if the store has no gacha area or more than one.
            Assert.True(area.Init(StoreSystem.Instance.StoreAreas.Single(a => a.AreaType == StoreAreaType.Gacha)));
            // Only the active regular gacha item is taken; Single fails if none or several are
            // active.
            GachaItem item = area.GetComponentInChildren<GachaAreaItem>().RegularGachaItemList.Single(i => i.gameObject.activeSelf);
            GachaInfo gacha = GachaSystem.Instance.GetGachaInfoByID(item.GachaID);
            // A fresh gacha starts with three closed chests.
            Assert.Equal(3, gacha.ChestInfoList.Count(c => !c.isOpen));
            uint crystal = BagSystem.Instance.Crystal;
            int equipment = BagSystem.Instance.EquipmentCount;

            // its chest page as the page system pushes it, then a chest's and the confirm button's parts
            ViewJobTests.ProvideServerConnection();
            // The chest page prefab gets its chest template and its private animation controller
            // before it is registered under the path the page system loads.
            OpenGachaChestPage prefab = ViewJobTests.View<OpenGachaChestPage>(new GameObject("Gacha_Info", typeof(RectTransform)));
            prefab.transform.Find("GachaChestTemplate").gameObject.AddComponent<GachaChestItem>();
            typeof(OpenGachaChestPage).GetField("m_GachaAnimationController", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(prefab, ViewJobTests.View<GachaAnimationController>(new GameObject("GachaAnimation", typeof(RectTransform))));
            Resources.Provide("Prefabs/UI/UIPages/Gacha_Info", prefab.gameObject);
            // The gacha travels to the page as the single entry of the ArrayList argument.
            new GameObject("Gacha").AddComponent<UIPageSystem>().PushPage("Gacha_Info", "Gacha", false, new ArrayList { gacha });
            OpenGachaChestPage page = null;
            // The page is ready once it exists and shows one chest item per closed chest under
            // m_GachaChestTarget.
            Assert.True(FrameLoop.RunUntil(() => (page = Object.FindObjectOfType<OpenGachaChestPage>()) != null
                && page.transform.Find("m_GachaChestTarget").GetComponentsInChildren<GachaChestItem>().Length == 3, 100));
            page.ChooseChest(0);
            page.ConfirmToOpen(false);
            // The open request waits on the ServerConnection; Succeed completes it so the reply
            // can reach the bag.
            ViewJobTests.Succeed(Object.FindObjectOfType<ServerConnection>());
            Assert.True(FrameLoop.RunUntil(() => gacha.ChestInfoList[0].isOpen, 100));
            // Opening one chest takes the gacha's cost in crystal and adds its one item to the
            // bag.
            Assert.Equal(crystal - (uint)gacha.Cost, BagSystem.Instance.Crystal);
            Assert.Equal(equipment + 1, BagSystem.Instance.EquipmentCount);
            // The opened chest's ItemGUID must match an item now in the bag.
            Assert.NotNull(BagSystem.Instance.BagInfoObject.GetEquipmentByGUID(gacha.ChestInfoList[0].ItemGUID));

            ReplyGachaGiveUpSchema shown = Send(new RequestGachaGiveUp(gacha.GachaID)).ReplyPacket<ReplyGachaGiveUp>().Data;
            // Giving up after opening chest 0 shows chests 1 and 2, the two left closed.
            Assert.Equal(new uint[] { 1, 2 }, shown.GachaCloseChestList.Select(c => c.ChestIdx));
            // Giving up adds nothing to the bag; the gacha that follows starts again with three
            // closed chests.
            Assert.Equal(equipment + 1, BagSystem.Instance.EquipmentCount);
            Assert.Equal(3, GachaSystem.Instance.NextGachaInfo.ChestInfoList.Count(c => !c.isOpen));

            // an unknown gacha: the page goes back to the store on this error
            Assert.Equal((int)ErrorID.ERROR_CODE_QUEST_GACHA_NOT_IN_SCHEDULED, TestServer.Fails(new RequestGachaOpen(99, 0, 0)));
        }

        [Fact]
        public void ReadingAMailClaimsItsRewardAndDeletingRemovesIt()
        {
            NewPlayer();
            Send(new RequestMailList());
            // A new account starts with two mails, at least one of them unread.
            Assert.Equal(2, MailSystem.Instance.ContainMails.Count);
            Assert.True(MailSystem.Instance.IsNewMailExisted());
            MailInfo gift = MailSystem.Instance.ContainMails.First(m => m.HasCurrency);
            uint gold = BagSystem.Instance.Gold, crystal = BagSystem.Instance.Crystal;

            RequestMailSpecify read = new RequestMailSpecify { Action = RequestMailSpecify.MailAction.Read_Mails };
            read.MailIDList.Add(gift.ID);
            // The reply's Action is compared as a uint with the Success member of
            // ReplySmallActionType.
            Assert.Equal((uint)ReplySmallActionType.Success, Send(read).ReplyPacket<ReplyMailSpecifyPacket>().Data.Action);
            // The mail's gold and crystal are both added on read.
            Assert.Equal(gold + gift.Gold, BagSystem.Instance.Gold);
            Assert.Equal(crystal + gift.Crystal, BagSystem.Instance.Crystal);

            RequestMailSpecify delete = new RequestMailSpecify { Action = RequestMailSpecify.MailAction.Delete_Mails };
            delete.MailIDList.Add(gift.ID);
            Send(delete);
            // After the delete reply one of the two mails is left; the refetched list confirms the
            // server dropped it too.
            Assert.Single(MailSystem.Instance.ContainMails);
            Send(new RequestMailList());
            Assert.DoesNotContain(MailSystem.Instance.ContainMails, m => m.ID == gift.ID);
        }

        [Fact]
        public void AchievementRewardIsGivenOnce()
        {
            NewPlayer();
            Assert.True(AchievementSystem.Instance.HasAnyUnclaimedAchievementItems());
            AchievementInfo reached = AchievementSystem.Instance.AchievementInfoList.First(a => a.IsUnlock);
            uint crystal = BagSystem.Instance.Crystal;

            ReplyAchievementRewardSchema reward = Send(new RequestAchievementGetReward(new List<int> { reached.ID })).ReplyPacket<ReplyAchievementReward>().Data;
            Assert.Equal(reached.ID, reward.AchievementRewardList.Single().ID);
            // The single reward item's quantity is added to crystal.
            Assert.Equal(crystal + (uint)reached.ItemList.Single().qty, BagSystem.Instance.Crystal);

            // A second claim of the same achievement fails with ERR_UNKNOWN.
            Assert.Equal(GameServer.ERR_UNKNOWN, TestServer.Fails(new RequestAchievementGetReward(new List<int> { reached.ID })));
        }

        [Fact]
        public void ClaimingTheBonusTakesOneStacked()
        {
            NewPlayer();
            int stacked;
            string wait;
            BonusSystem.Instance.GetRegularBonusState(out stacked, out wait);
            // A new account starts with two stacked bonuses, and one claim leaves one.
            Assert.Equal(2, stacked);
            uint gold = BagSystem.Instance.Gold;

            ReplyBonusChestRewardSchema reward = Send(new RequestClaimBonus()).ReplyPacket<ReplyBonusChestRewardPacket>().Data;
            BonusSystem.Instance.GetRegularBonusState(out stacked, out wait);
            Assert.Equal(1, stacked);
            Assert.Equal(gold + reward.RewardGroupList[0].RewardList[0].Gold, BagSystem.Instance.Gold);
            // The gold must be above zero, so the equality check before it is not met by a zero
            // reward.
            Assert.True(reward.RewardGroupList[0].RewardList[0].Gold > 0);
        }

        [Fact]
        public void AdRewardIsGivenAndTheAdWaitsItsCooldown()
        {
            NewPlayer();
            Assert.True(AdvertisementSystem.Instance.IsAvailableToShowAdvertisement(AdvertisementSystem.AdvertisementType.General));
            uint crystal = BagSystem.Instance.Crystal;

            // The ad type goes by its name, General, with an empty second argument.
            Send(new RequestClaimAdvertisementReward("General", string.Empty));
            Assert.True(BagSystem.Instance.Crystal > crystal);
            Assert.Equal(1, AdvertisementSystem.Instance.GetAdvertisementByType(AdvertisementSystem.AdvertisementType.General).ClaimedTimes);
            // After one claim the ad is unavailable until its cooldown passes.
            Assert.False(AdvertisementSystem.Instance.IsAvailableToShowAdvertisement(AdvertisementSystem.AdvertisementType.General));
        }

        [Fact]
        public void CollectionRewardIsClaimed()
        {
            NewPlayer();
            Assert.True(CollectionSystem.Instance.IsDataValid);
            // Group 1 moves from Unlock to Claimed, and crystal grows by its first reward's
            // quantity.
            Assert.Equal(CollectionSystem.CollectionGroup.RewardStatus.Unlock, CollectionSystem.Instance.GetRewardStatus(1));
            uint crystal = BagSystem.Instance.Crystal;

            Send(new RequestPlayerCollectionReward(1));
            Assert.Equal(CollectionSystem.CollectionGroup.RewardStatus.Claimed, CollectionSystem.Instance.GetRewardStatus(1));
            Assert.Equal(crystal + (uint)CollectionSystem.Instance.GetCollectionGroupByID(1).Rewards[0].qty, BagSystem.Instance.Crystal);
        }

        [Fact]
        public void GMSetGoldSetsTheGold()
        {
            NewPlayer();
            // GM command 3 sets gold to the value in its argument.
            Send(new RequestInGameGMCommand(3, "value=12345"));
            Assert.Equal(12345u, BagSystem.Instance.Gold);
        }

        /// <summary>
        /// The announcement UI as its prefab holds it: every serialized part on a child of its own.
        /// </summary>
        static GameObject AnnouncementPrefab()
        {
            GameObject root = new GameObject("AnnouncementUI", typeof(RectTransform), typeof(Canvas));
            AnnouncementUI ui = root.AddComponent<AnnouncementUI>();
            // Every non-public instance field marked SerializeField gets a child named after the
            // field.
            foreach (FieldInfo field in typeof(AnnouncementUI).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.IsDefined(typeof(SerializeField))))
            {
                GameObject part = new GameObject(field.Name, typeof(RectTransform));
                part.transform.SetParent(root.transform, false);
                // A GameObject field takes the child itself; any other field takes a new component
                // of the field's type on that child.
                field.SetValue(ui, field.FieldType == typeof(GameObject) ? part : part.AddComponent(field.FieldType));
            }
            return root;
        }

        static string Title(AnnouncementUI ui)
        {
            // The lookup depends on AnnouncementPrefab naming the child after a TitleText field; a
            // missing child throws here.
            return ui.transform.Find("TitleText").GetComponent<Text>().text;
        }

        [Fact]
        public void AnnouncementIsShownAndNotAgainOnceClosed()
        {
            Assert.NotNull(PlayerSystem.Instance);
            // Unlike NewPlayer, no content is loaded and no frames are waited for after the
            // account request.
            Assert.Equal(ClientRequester.Status.Success, TestServer.Send(new RequestCreateNewAccount("Reader")));
            Announcement.Setting.UIPrefab = AnnouncementPrefab();
            // The count is the baseline every later check returns to.
            int count = Announcement.AnnouncementCount;

            Announcement.ShowAnnouncement("ANNOUNCEMENT", null);
            AnnouncementUI shown = null;
            // A UI counts as shown once its title text is not empty.
            Assert.True(FrameLoop.RunUntil(() => (shown = Object.FindObjectsOfType<AnnouncementUI>().FirstOrDefault(u => Title(u) != "")) != null, 200));
            Assert.Equal("Welcome", Title(shown));
            // The count stays one higher while the announcement is open.
            Assert.Equal(count + 1, Announcement.AnnouncementCount);

            // closing acknowledges the campaign, which is then no longer shown to this player
            Assert.True(shown.transform.Find("CloseButton").gameObject.activeSelf);
            shown.transform.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
            FrameLoop.RunFrames(5);
            // Closing takes the count back to the baseline within five frames.
            Assert.Equal(count, Announcement.AnnouncementCount);
            Announcement.ShowAnnouncement("ANNOUNCEMENT", null);
            // A second show for the same player ends with the baseline count and no titled UI.
            Assert.True(FrameLoop.RunUntil(() => Announcement.AnnouncementCount == count, 200));
            Assert.DoesNotContain(Object.FindObjectsOfType<AnnouncementUI>(), u => Title(u) != "");

            // a reply whose payload array is empty, in place of the stand-in's, ends the pop-up as one with no campaign does
            Announcement[] started = Object.FindObjectsOfType<Announcement>();
            Announcement.ShowAnnouncement("ANNOUNCEMENT", null);
            Announcement pending = Object.FindObjectsOfType<Announcement>().Except(started).Single();
            // Its own coroutines are stopped so the server reply is not used; the private
            // ShowCampaignUI then runs on a reply with an empty payload array.
            pending.StopAllCoroutines();
            pending.StartCoroutine((IEnumerator)typeof(Announcement).GetMethod("ShowCampaignUI", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pending, new object[] { "{\"payload\":[]}", null }));
            // The empty payload must still bring the count back to the baseline.
            Assert.True(FrameLoop.RunUntil(() => Announcement.AnnouncementCount == count, 200));
        }
    }
}
