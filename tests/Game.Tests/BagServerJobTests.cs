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
    /// Bag, team, store, stamina and rename jobs through the game's own requests and systems against
    /// the game-server stand-in, each checked by what the systems show afterwards.
    /// </summary>
    [Collection("FrameLoop")]
    public class BagServerJobTests
    {
        /// <summary>
        /// Looked up on each read rather than stored, so tests see whatever bag object BagSystem
        /// holds at that moment.
        /// </summary>
        static BagInfo Bag { get { return BagSystem.Instance.BagInfoObject; } }

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts here with a reset frame
        /// loop, freshly loaded content, initialized server time and a new account.
        /// </summary>
        public BagServerJobTests()
        {
            FrameLoop.Reset();
            TestContent.Load();
            ServerTimeSystem.Initialize();
            // the systems register for replies when first used, as ManagerList starts them
            Assert.NotNull(BagSystem.Instance);
            Assert.NotNull(TeamSystem.Instance);
            Assert.NotNull(PlayerSystem.Instance);
            Assert.NotNull(StoreSystem.Instance);
            // Going through Send means the constructor returns only after the bag and teams hold
            // the new account's state.
            Send(new RequestCreateNewAccount("Bagger"));
        }

        /// <summary>Sends a request and runs frames until the bag and teams have taken the reply.</summary>
        static void Send(ClientRequester request)
        {
            // TestServer.Send reports the request's status; anything but Success fails the test
            // before any frames run.
            Assert.Equal(ClientRequester.Status.Success, TestServer.Send(request));
            // 1000 caps the frames RunUntil may run; if the condition never holds it returns false
            // and the assertion fails.
            Assert.True(FrameLoop.RunUntil(() => BagSystem.Instance.IsReady && TeamSystem.Instance.IsReady, 1000));
        }

        /// <summary>Sends a request the server refuses; the client gets the error it handles.</summary>
        static void Refused(ClientRequester request)
        {
            Assert.Equal(GameServer.ERR_ITEM_NOT_ENOUGH, TestServer.Fails(request));
        }

        /// <summary>
        /// Sorted by GUID so picks by position and sequence comparisons stay stable; each read
        /// builds a new array from the bag at that moment.
        /// </summary>
        static EquipmentInfo[] Equipment { get { return Bag.EquipmentList.OrderBy(e => e.GUID).ToArray(); } }

        /// <summary>
        /// The starting state the other tests rely on: stamina and recovery time, bag space, both
        /// currencies, at least two heroes, equipment, both package kinds and a stocked store area.
        /// </summary>
        [Fact]
        public void NewAccountStartsWithAUsableState()
        {
            Assert.True(PlayerSystem.Instance.Stamina > 0);
            Assert.True(PlayerSystem.Instance.StaminaRecoveryTime > 0);
            Assert.True(BagSystem.Instance.CurrentBagCapacity > 0);
            Assert.False(BagSystem.Instance.IsBagFull());
            Assert.True(BagSystem.Instance.Gold > 0 && BagSystem.Instance.Crystal > 0);
            Assert.True(BagSystem.Instance.HeroCount >= 2);
            Assert.True(BagSystem.Instance.EquipmentCount > 0);
            Assert.Contains(Bag.StaminaPackageList, p => p.Quantity > 0);
            Assert.Contains(Bag.ExperiencePackageList, p => p.Quantity > 0);
            TeamInfo team = TeamSystem.Instance.GetActiveTeam();
            // Empty team slots are null, so only filled slots with a class count.
            Assert.True(team.TeamMemberArray.Count(m => m != null && m.CurrentClassInfo != null) >= 2);
            Assert.Contains(StoreSystem.Instance.StoreAreas, a => a.Items.Count > 0);
        }

        [Fact]
        public void TeamSyncHeroStateAndUnequipReachTheTeams()
        {
            TeamInfo team = TeamSystem.Instance.GetActiveTeam();
            // Swapping the first two slots locally, then syncing team 0, sends the new order; the
            // reply must keep it.
            TeamInfo.MemberInfo first = team.TeamMemberArray[0], second = team.TeamMemberArray[1];
            team.TeamMemberArray[0] = second;
            team.TeamMemberArray[1] = first;
            Send(new RequestSyncTeam(0));
            team = TeamSystem.Instance.GetActiveTeam();
            Assert.Equal(second.GUID, team.TeamMemberArray[0].GUID);
            Assert.Equal(first.GUID, team.TeamMemberArray[1].GUID);

            TeamInfo.MemberInfo member = team.TeamMemberArray[0];
            // The first piece by GUID that the member's current class can wear.
            EquipmentInfo worn = Equipment.First(e => member.CurrentClassInfo.CanEquip(e));
            // Assert.Same below checks reference identity, so the team slot must hold the bag's
            // own EquipmentInfo object.
            Send(new RequestTeamHeroState(0, member, new List<ulong> { worn.GUID }));
            Assert.Same(worn, TeamSystem.Instance.GetActiveTeam().TeamMemberArray[0].GetEquipment(0));

            // A second sync follows the unequip before slot 0 is checked as empty.
            Send(new RequestUnequipment(worn.GUID));
            Send(new RequestSyncTeam(0));
            Assert.Null(TeamSystem.Instance.GetActiveTeam().TeamMemberArray[0].GetEquipment(0));
        }

        /// <summary>
        /// The hero page, the equip page and the Yes/No box with its change content, as their
        /// prefabs hold them, and the objects of the scene they look for.
        /// </summary>
        static void ProvideEquipPages()
        {
            // The hero page root carries a RectTransform and an Animator, and its detail view gets
            // five star objects for the rank display.
            GameObject heroPage = new GameObject("HeroInfoPage", typeof(RectTransform), typeof(Animator));
            ViewJobTests.View<MemberListPage>(heroPage, ViewJobTests.FunctionBarPrefab());
            MemberDetailView detail = ViewJobTests.View<MemberDetailView>(heroPage.transform.Find("HeroMovePageTemplate").gameObject);
            detail.HeroRankStar.AddRange(Enumerable.Range(0, 5).Select(i => new GameObject("Star")));
            Resources.Provide("Prefabs/UI/UIPages/HeroInfoPage", heroPage);

            GameObject equipPage = new GameObject("Equip_Info", typeof(RectTransform));
            ViewJobTests.View<EquipPage>(equipPage);
            ViewJobTests.View<EquipmentItemController>(equipPage.transform.Find("EquipmentInfoButtonTemplate").gameObject).gameObject.SetActive(false);
            EquipmentItem cell = ViewJobTests.View<EquipmentItem>(new GameObject("EquipmentItem", typeof(RectTransform)));
            // The cell sits under the page and becomes the infinite scroll window's ItemTemplate,
            // giving the equipment list a row to copy.
            cell.transform.SetParent(equipPage.transform, false);
            cell.ClickButton.gameObject.AddComponent<UIButtonHelper>();
            equipPage.GetComponentInChildren<VerticalInfiniteScrollWindow>().ItemTemplate = cell.gameObject;
            Resources.Provide("Prefabs/UI/UIPages/Equip_Info", equipPage);

            Resources.Provide("Prefabs/UI/UIPages/YesNoPage", new GameObject("YesNoPage", typeof(RectTransform), typeof(YesNoPage)));
            Resources.Provide("Prefabs/UI/UIPages/EquipChangeContent", ViewJobTests.View<EquipmentChangeContentView>(new GameObject("EquipChangeContent", typeof(RectTransform))).gameObject);
            ViewJobTests.ProvideMessageBox();
            ViewJobTests.ProvideServerConnection();
            // Scene objects the pages look for: an EventSystem, the player info panel and a
            // MessageBox page system.
            new GameObject("EventSystem", typeof(EventSystem));
            new GameObject("PlayerInfoNew", typeof(Animator));
            new GameObject("MessageBox", typeof(UIPageSystem));
        }

        [Fact]
        public void EquipPageMovesASwordFromTheOtherMember()
        {
            ProvideEquipPages();
            // the content page system, its root page the team page (inactive: not started)
            UIPageSystem pages = UIPageManager.Instance.GetPageSystem("Content");
            pages.RootPage = new GameObject("TeamPage");
            pages.RootPage.SetActive(false);
            TeamInfo team = TeamSystem.Instance.GetActiveTeam();
            TeamInfo.MemberInfo owner = team.TeamMemberArray[0], member = team.TeamMemberArray[1];
            // Requires an empty slot in the active team, a piece in the first member's slot 0 and
            // nothing in the second member's.
            Assert.Contains(null, team.TeamMemberArray);
            EquipmentInfo sword = owner.GetEquipment(0);
            Assert.Null(member.GetEquipment(0));

            // the team page's part: the second member's slot of the team, with its empty slots, opens the hero page; then its weapon button
            MemberItem slot = new GameObject("MemberItem").AddComponent<MemberItem>();
            slot.TeamUI = pages.RootPage.AddComponent<TeamPage>();
            slot.InitTeamSlotItem(member);
            slot.OnButtonClicked();
            // Two frames let the hero page open before it is looked up.
            FrameLoop.RunFrames(2);
            MemberListPage heroPage = Object.FindObjectOfType<MemberListPage>();
            // The weapon button is found by its ButtonID, and the click handler on its enclosing
            // detail view is called directly.
            Object.FindObjectsOfType<UIButtonID>().Single(b => b.ButtonID == "ui_button_weapon").GetComponentInParent<MemberDetailView>().OnWeaponButtonClick();
            FrameLoop.RunFrames(2);

            // Cells with no equipment bound are left out.
            EquipmentItem[] cells = Object.FindObjectsOfType<EquipmentItem>().Where(c => c.EquipmentInfo != null).ToArray();
            // the weapons the class wears: the two swords, not the ring (a weapon of another kind) nor the armour
            EquipmentInfo unwearable = Bag.EquipmentList.Single(e => !member.CurrentClassInfo.CanEquip(e));
            // Expects exactly the bag's ItemType 1 pieces, minus the single piece the member's
            // class cannot wear, both in GUID order; Single also requires the bag to hold exactly
            // one unwearable piece.
            Assert.Equal(Equipment.Where(e => e.ItemType == 1 && e != unwearable), cells.Select(c => c.EquipmentInfo).OrderBy(e => e.GUID));

            // tap the sword, then the controller's equip button and Yes on the change box
            cells.Single(c => c.EquipmentInfo == sword).ClickButton.onClick.Invoke();
            Object.FindObjectOfType<EquipmentItemController>().OnEquipButtonClicked();
            // Two frames for the change box to open; it must carry the equipment change content.
            FrameLoop.RunFrames(2);
            MessageBoxComponent box = Object.FindObjectOfType<MessageBoxComponent>();
            Assert.NotNull(box.GetContentGameObject().GetComponent<EquipmentChangeContentView>());
            // Yes makes the move; up to 100 frames are allowed for the page system to go idle with
            // the hero page active again and no EquipPage left.
            box.OnYesEvent();
            Assert.True(FrameLoop.RunUntil(() => pages.IsIdle && heroPage.gameObject.activeSelf && Object.FindObjectOfType<EquipPage>() == null, 100));

            // back: the hero page sends the member's equipment, and the reply reaches the teams
            heroPage.GetComponentsInChildren<FunctionBar>().Last().GetComponentInChildren<Button>().onClick.Invoke();
            // The back press sends through the scene's ServerConnection, which the test connects
            // and reports as succeeded so the request goes out.
            ServerConnection connection = Object.FindObjectOfType<ServerConnection>();
            ViewJobTests.Connect(connection);
            connection.HandleConnectionSucceeded();
            Assert.True(FrameLoop.RunUntil(() => TeamSystem.Instance.IsReady, 100));
            // Checked on the same MemberInfo objects taken before the move.
            Assert.Same(sword, member.GetEquipment(0));
            Assert.Null(owner.GetEquipment(0));

            // the server's teams say the same
            Send(new RequestLogin());
            // A new login rebuilds the teams from the server, so these checks compare GUIDs rather
            // than object identity.
            team = TeamSystem.Instance.GetActiveTeam();
            Assert.Equal(sword.GUID, team.TeamMemberArray[1].GetEquipment(0).GUID);
            Assert.Null(team.TeamMemberArray[0].GetEquipment(0));
        }

        [Fact]
        public void ExperiencePackageRaisesTheHerosLevel()
        {
            // The lowest-level hero, leaving room to level up.
            HeroInfo hero = Bag.HeroList.OrderBy(h => h.Level).First();
            ConsumptiveItemInfo small = Bag.GetExperienceItemInfoByID(1), large = Bag.GetExperienceItemInfoByID(2);
            // Requires package values to rise from 1 to 3 and some of package 3 in stock.
            Assert.True(small.ItemValue < large.ItemValue && large.ItemValue < Bag.GetExperienceItemInfoByID(3).ItemValue && Bag.GetExperienceItemInfoByID(3).Quantity > 0);
            int smalls = small.Quantity, larges = large.Quantity, level = hero.Level;
            uint experience = hero.Experience;

            // the experience view as its prefab holds it: its rank stars, a use count text per package slot and the level-up effect hidden
            ViewJobTests.ProvideServerConnection();
            HeroUseExperiencePackageView view = ViewJobTests.View<HeroUseExperiencePackageView>(new GameObject("HeroUseExperience", typeof(RectTransform)));
            view.HeroRankStar.AddRange(Enumerable.Range(0, 5).Select(i => new GameObject("Star")));
            view.transform.Find("m_LevelUpAnimation").gameObject.SetActive(false);
            // The view keeps its per-package count texts in a private field, set here by
            // reflection with one Text per package slot.
            Text[] counts = Enumerable.Range(0, 3).Select(i => new GameObject("Count" + i).AddComponent<Text>()).ToArray();
            typeof(HeroUseExperiencePackageView).GetField("m_ExpPackUseCountText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, counts);
            // The class comes from the active team member wrapping this hero, so the hero must be
            // in the active team.
            view.InitHeroInfo(hero, TeamSystem.Instance.GetActiveTeam().MemberList.First(m => m.Info == hero).CurrentClassInfo);
            // its buttons: package 1 twice, package 2 once, then Confirm
            view.IncreaseQuantity();
            // The view starts on the first package, so this call and the one above both count
            // against it.
            view.IncreaseQuantity();
            view.SelectPackage(1);
            view.IncreaseQuantity();
            // Shown counts per slot: two of the first, one of the second, none of the third.
            Assert.Equal(new[] { "2", "1", "0" }, counts.Select(t => t.text));
            view.ConfirmUsePackage();
            // The confirm goes out through the scene's ServerConnection, which Succeed completes
            // before the checks.
            ViewJobTests.Succeed(Object.FindObjectOfType<ServerConnection>());

            Assert.Equal(smalls - 2, small.Quantity);
            Assert.Equal(larges - 1, large.Quantity);
            // The gain is two small plus one large: with values 100 and 500 that is 2×100+500 =
            // 700 experience.
            Assert.Equal(experience + (uint)(2 * small.ItemValue + large.ItemValue), hero.Experience);
            Assert.True(hero.Level > level);
            // Asking again for the original small count must fail now that two have been used.
            Refused(new RequestUseExperiencePackage(hero.ItemID, new List<ConsumptiveItemSchema> { new ConsumptiveItemSchema { ID = small.ID, Qty = smalls } }));
        }

        [Fact]
        public void HeroUpgradeRaisesTheRankForCopiesAndGold()
        {
            // Needs a hero with spare copies at its maximum level; notReady is simply the first
            // other hero.
            HeroInfo ready = Bag.HeroList.First(h => h.Count > 0 && h.Level == h.MaxLevel);
            HeroInfo notReady = Bag.HeroList.First(h => h != ready);
            uint gold = BagSystem.Instance.Gold;

            // The other hero must be refused, and the ready one accepted.
            Refused(new RequestTeamHeroUpgrade(notReady.ItemID));
            Send(new RequestTeamHeroUpgrade(ready.ItemID));

            // The rank ends at 2, the copy count is spent to 0, and gold drops by the first rank
            // entry's costGold.
            Assert.Equal(2, ready.Rank);
            Assert.Equal(0u, ready.Count);
            Assert.Equal(gold - (uint)ContentManager.Instance.ConfigContent.rankList[0].costGold, BagSystem.Instance.Gold);
            // Afterwards the only available class is the hero's second class, and its team member
            // switches to it.
            Assert.Equal(new List<int> { ready.ClassList[1] }, ready.AvailableClassList);
            Assert.Equal(ready.ClassList[1], TeamSystem.Instance.GetActiveTeam().MemberList.First(m => m.Info == ready).CurrentClassInfo.ItemID);
        }

        [Fact]
        public void EquipmentLockSellAndUpgrade()
        {
            EquipmentInfo[] equipment = Equipment;
            // Three pieces taken by GUID order, so the bag must hold at least three.
            EquipmentInfo kept = equipment[0], locked = equipment[1], sold = equipment[2];
            uint gold = BagSystem.Instance.Gold;

            // Once locked, the piece can be neither sold nor used as upgrade material, and it
            // stays in the bag.
            Send(new RequestLockItem(new List<ItemLockStatus> { new ItemLockStatus { GUID = locked.GUID, Lock = true } }));
            Refused(new RequestSellItems(new List<ulong> { locked.GUID }));
            Refused(new RequestUpgradeEquipment(kept.GUID, new List<ulong> { locked.GUID }));
            Assert.True(Bag.IsEquipmentExisted(locked.GUID));

            int hp = kept.GetMaxHp();
            // Upgrading with sold as material consumes it, costs gold and raises max HP.
            Send(new RequestUpgradeEquipment(kept.GUID, new List<ulong> { sold.GUID }));
            Assert.True(kept.GetMaxHp() > hp);
            // TotalLevel must equal Level + 1 after one upgrade.
            Assert.Equal(kept.Level + 1, kept.TotalLevel);
            Assert.False(Bag.IsEquipmentExisted(sold.GUID));
            Assert.True(BagSystem.Instance.Gold < gold);

            gold = BagSystem.Instance.Gold;
            // After unlocking, the sale goes through, removing the piece and paying gold.
            Send(new RequestLockItem(new List<ItemLockStatus> { new ItemLockStatus { GUID = locked.GUID, Lock = false } }));
            Send(new RequestSellItems(new List<ulong> { locked.GUID }));
            Assert.False(Bag.IsEquipmentExisted(locked.GUID));
            Assert.True(BagSystem.Instance.Gold > gold);

            // equipment that comes without its optional main attribute adds nothing
            Bag.AddUnit(new BagItemSchema { GUID = 404, ItemID = 1, ItemType = (int)BaseContent.ContentType.Equipment, Level = 1, Count = 1, EquipmentData = new EquipmentDataSchema() });
            // GUID 404 was added straight to the bag, without the server, with an empty
            // EquipmentDataSchema.
            Assert.Equal(0, Bag.GetEquipmentByGUID(404).GetMaxHp());
        }

        [Fact]
        public void CrystalBuysBagSlotsStaminaAndStoreItemsAndGoldBuysItsItems()
        {
            uint capacity = BagSystem.Instance.CurrentBagCapacity, crystal = BagSystem.Instance.Crystal;
            Send(new RequestBagExpand());
            // Each expansion adds Bag.BagSlotSize slots: capacity 50 with slot size 10 becomes 60.
            Assert.Equal(capacity + (uint)Bag.BagSlotSize, BagSystem.Instance.CurrentBagCapacity);
            Assert.True(BagSystem.Instance.Crystal < crystal);

            crystal = BagSystem.Instance.Crystal;
            int stamina = PlayerSystem.Instance.Stamina;
            Send(new RequestStaminaRecover(2));
            // Recovering with 2 adds twice MaxStamina: from 10 with a maximum of 60, stamina
            // becomes 130.
            Assert.Equal(stamina + 2 * PlayerSystem.Instance.MaxStamina, PlayerSystem.Instance.Stamina);
            Assert.True(BagSystem.Instance.Crystal < crystal);

            // the gold pack the store page links to, bought for crystal until the crystal runs short
            StoreProduct product = StoreSystem.Instance.StoreAreas.First(a => a.ID == StoreSystem.Instance.GoldAreaID).Items[0];
            // The gold pack the store page links to must be priced in crystal.
            Assert.Equal(ChargeType.Crystal, product.ChargeType);
            uint gold = BagSystem.Instance.Gold;
            crystal = BagSystem.Instance.Crystal;
            // Buys while the crystal covers the price, each buy taking exactly the price: 100
            // crystal at price 30 buys three times and leaves 10.
            while (crystal >= product.ChargePrice)
            {
                Send(new RequestStoreBuyItem(product.StoreItemID));
                Assert.Equal(crystal - (uint)product.ChargePrice, BagSystem.Instance.Crystal);
                crystal = BagSystem.Instance.Crystal;
            }
            Assert.True(BagSystem.Instance.Gold > gold);

            gold = BagSystem.Instance.Gold;
            // With crystal short, the buy is refused and neither currency changes.
            Refused(new RequestStoreBuyItem(product.StoreItemID));
            Assert.Equal(crystal, BagSystem.Instance.Crystal);
            Assert.Equal(gold, BagSystem.Instance.Gold);

            // an item priced in gold
            product = StoreSystem.Instance.StoreAreas.SelectMany(a => a.Items).First(p => p.ChargeType == ChargeType.Coin);
            // The first coin-priced item in any area, paid from the gold left after the crystal
            // buys.
            Send(new RequestStoreBuyItem(product.StoreItemID));
            Assert.Equal(gold - (uint)product.ChargePrice, BagSystem.Instance.Gold);
        }

        [Fact]
        public void StaminaPackageRaisesStamina()
        {
            ConsumptiveItemInfo package = Bag.StaminaPackageList.First(p => p.Quantity > 0);
            int packages = package.Quantity, stamina = PlayerSystem.Instance.Stamina;

            // Uses exactly one of the package.
            Send(new RequestUseStaminaPackage(new List<ConsumptiveItemSchema> { new ConsumptiveItemSchema { ID = package.ID, Qty = 1 } }));

            Assert.Equal(packages - 1, package.Quantity);
            // Stamina rises by the package's ItemValue.
            Assert.Equal(stamina + package.ItemValue, PlayerSystem.Instance.Stamina);
        }

        [Fact]
        public void RenameShowsAtTheNextLogin()
        {
            // The reply must carry packet 0x10000106.
            RequestChangeName rename = new RequestChangeName("Renamed");
            Send(rename);
            // SettingPage shows the new name when the reply carries this packet
            Assert.Contains(rename.RepliedPacketGroup.ReplyPacketSchema.ServerPackets, p => p.PacketID == 0x10000106);

            // A new login reads the player back from the server, so the name shows the server kept
            // it.
            Send(new RequestLogin());
            // The login must bring back the new name.
            Assert.Equal("Renamed", PlayerSystem.Instance.PlayerInfo.Name);
        }
    }
}
