// Game-server stand-in, part 1: the player's bag, team, store and stamina state and the requests on them.
using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Inverse;
using GalriVo.Utility;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// error codes the client handles without sending the player back to the entry scene (ServerConnection)
		public const int ERR_INVALID_PLAYER_NAME = 512, ERR_ITEM_NOT_ENOUGH = 2048;

		const int HERO = (int)BaseContent.ContentType.Hero, HERO_CLASS = (int)BaseContent.ContentType.HeroClass,
			EQUIPMENT = (int)BaseContent.ContentType.Equipment, EXP_PACKAGE = (int)BaseContent.ContentType.ConsumableItemExp,
			STAMINA_PACKAGE = (int)BaseContent.ContentType.ConsumableItemStamina;

		/// <summary>
		/// The player's bag, teams and currencies, starting from the state a new account gets.
		/// </summary>
		partial class Player
		{
			public uint Gold = 5000;
			public uint Crystal = 30;
			public uint BaseBagSize = 30;
			public uint ExpandCount;
			/// <summary>Heroes, hero classes and equipment, each with its GUID.</summary>
			public readonly List<BagItemSchema> Items = StartingItems();
			public ulong LastGUID = 100;
			/// <summary>Quantities by package ID.</summary>
			public readonly Dictionary<int, int> ExpPackages = new Dictionary<int, int> { { 1, 5 }, { 2, 3 }, { 3, 1 } };
			public readonly Dictionary<int, int> StaminaPackages = new Dictionary<int, int> { { 1, 3 } };
			public readonly Dictionary<int, int> GachaTickets = new Dictionary<int, int>();
			public int MainTeam;
			/// <summary>Each team lists every hero's class and equipment, and the hero GUIDs in its four slots (0 for none).</summary>
			public readonly List<TeamSchema> Teams = StartingTeams();

			/// <summary>Heroes 1 and 2 with the classes of their first rank (11, 21), hero 2 at the
			/// highest level of its rank with a spare copy, ready to rank up, and four pieces of
			/// equipment: two swords (item 1), an armour (item 2) and a ring (item 3).</summary>
			static List<BagItemSchema> StartingItems()
			{
				return new List<BagItemSchema> {
					new BagItemSchema { GUID = 1, ItemID = 1, ItemType = HERO, Level = 1, Rank = 1 },
					new BagItemSchema { GUID = 2, ItemID = 11, ItemType = HERO_CLASS, Level = 1, Rank = 1, Count = 1 },
					new BagItemSchema { GUID = 3, ItemID = 2, ItemType = HERO, Level = 20, Experience = 3610, Rank = 1, Count = 1 },
					new BagItemSchema { GUID = 4, ItemID = 21, ItemType = HERO_CLASS, Level = 1, Rank = 1, Count = 1 },
					NewEquipment(5, 1),
					NewEquipment(6, 1),
					NewEquipment(7, 2),
					NewEquipment(8, 3) };
			}

			/// <summary>Three teams of the two starting heroes, the first wearing the first piece of equipment.</summary>
			static List<TeamSchema> StartingTeams()
			{
				List<TeamSchema> teams = new List<TeamSchema>();
				for (int i = 0; i < 3; i++)
				{
					TeamSchema team = new TeamSchema();
					team.HeroStateList.Add(new HeroStateSchema { HeroItemID = 1, ClassItemID = 11 });
					team.HeroStateList.Add(new HeroStateSchema { HeroItemID = 2, ClassItemID = 21 });
					team.HeroStateList[0].EquipmentGUIDList.Add(5);
					team.MemberList.AddRange(new ulong[] { 1, 3, 0, 0 });
					teams.Add(team);
				}
				return teams;
			}
		}

		/// <summary>
		/// New equipment of an item, its main attribute the content set's equipment attribute skill (5).
		/// </summary>
		static BagItemSchema NewEquipment(ulong guid, int itemID)
		{
			BagItemSchema item = new BagItemSchema { GUID = guid, ItemID = itemID, ItemType = EQUIPMENT, Level = 1, Count = 1 };
			item.EquipmentData = new EquipmentDataSchema { MainAttribute = new EquipmentAttributeSchema { CustomSkillID = 5, ParameterValue = 10 } };
			return item;
		}

		// ---- content the replies read ----

		Dictionary<string, object> m_ServerContent;

		/// <summary>
		/// The content set's record of an ID and type, read from the same files as the content patch.
		/// </summary>
		T ServerContent<T>(int id, int type)
		{
			if (m_ServerContent == null)
			{
				m_ServerContent = new Dictionary<string, object>();
				foreach (JObject record in ContentRecords())
				{
					int recordType = (int)record["baseContent"]["type"];
					m_ServerContent[ContentHelper.GetContentKey((int)record["baseContent"]["id"], recordType)] = record.ToObject(ContentClasses[recordType]);
				}
			}
			object content;
			return m_ServerContent.TryGetValue(ContentHelper.GetContentKey(id, type), out content) && content is T ? (T)content : default(T);
		}

		ConfigContent Config
		{
			get { return ServerContent<ConfigContent>(1, 1); }
		}

		StoreContent Store
		{
			get { return ServerContent<StoreContent>(1, 5); }
		}

		// ---- the state packets sent with the login reply ----

		/// <summary>
		/// The state packets sent with the login reply.
		/// </summary>
		IEnumerable<PacketDataSchema> BagStatePackets(Player player)
		{
			yield return Packet(0x10000103, new ReplyStaminaRecoverCycle { StaminaRecoverCycle = StaminaCycle });
			yield return StaminaPacket(player);
			yield return BagPacket(player);
			yield return TeamPacket(player);
			ReplyStoreListSchema storeList = new ReplyStoreListSchema();
			if (Store != null)
				storeList.StoreItemList.AddRange(Store.saleAreaList.SelectMany(a => a.saleGroupList).SelectMany(g => g.storeItems).Select(i => new StoreItemSchema { ID = i.id }));
			yield return Packet(0x10000800, storeList);
		}

		PacketDataSchema BagPacket(Player player)
		{
			ReplyBagSchema bag = new ReplyBagSchema {
				Gold = player.Gold,
				Crystal = player.Crystal,
				BaseBagSize = player.BaseBagSize,
				ExpandCount = player.ExpandCount,
				MaxExpandCount = (uint)(Store != null ? Store.extendBoxLimit : 0) };
			bag.ItemList.AddRange(player.Items);
			bag.GachaTickets.AddRange(player.GachaTickets.Select(t => new GachaTicketSchema { ID = t.Key, Qty = t.Value }));
			bag.ConsumptiveItems.AddRange(ConsumptiveItems(player));
			return Packet(0x10000400, bag);
		}

		PacketDataSchema TeamPacket(Player player)
		{
			ReplyTeamSchema teams = new ReplyTeamSchema { MainTeam = player.MainTeam };
			teams.TeamList.AddRange(player.Teams);
			return Packet(0x10000500, teams);
		}

		/// <summary>
		/// One hero state a team: the hero's state in each team, or an empty one where the team lacks it.
		/// </summary>
		PacketDataSchema HeroStatePacket(Player player, int heroItemID)
		{
			ReplyTeamHeroStateSchema states = new ReplyTeamHeroStateSchema();
			states.HeroStateList.AddRange(player.Teams.Select(t => t.HeroStateList.FirstOrDefault(s => s.HeroItemID == heroItemID) ?? new HeroStateSchema()));
			return Packet(0x10000501, states);
		}

		static IEnumerable<ReplyConsumptiveItemSchema> ConsumptiveItems(Player player)
		{
			return player.ExpPackages.Select(p => new ReplyConsumptiveItemSchema { ID = p.Key, Type = EXP_PACKAGE, Qty = p.Value })
				.Concat(player.StaminaPackages.Select(p => new ReplyConsumptiveItemSchema { ID = p.Key, Type = STAMINA_PACKAGE, Qty = p.Value }));
		}

		PacketDataSchema ConsumptivePacket(Player player)
		{
			ReplyBagConsumptiveItemUpdateSchema update = new ReplyBagConsumptiveItemUpdateSchema();
			update.ConsumptiveItems.AddRange(ConsumptiveItems(player));
			return Packet(0x10001000, update);
		}

		static PacketDataSchema GoldPacket(Player player)
		{
			return Packet(0x10000404, new ReplyBagCurrencySchema { Gold = player.Gold });
		}

		static PacketDataSchema CrystalPacket(Player player)
		{
			return Packet(0x10000409, new ReplyBagCrystalSchema { Crystal = player.Crystal });
		}

		static PacketDataSchema AddedItemsPacket(IEnumerable<BagItemSchema> items)
		{
			ReplyBagAddItemsSchema add = new ReplyBagAddItemsSchema();
			add.ItemList.AddRange(items);
			return Packet(0x10000402, add);
		}

		static PacketDataSchema HeroesPacket(params BagItemSchema[] heroes)
		{
			ReplyBagHeroesUpdateSchema update = new ReplyBagHeroesUpdateSchema();
			update.HeroList.AddRange(heroes);
			return Packet(0x1000040C, update);
		}

		// ---- stamina ----

		float StaminaCycle
		{
			get { return Config != null && Config.staminaRecoverTime > 0 ? Config.staminaRecoverTime : 300; }
		}

		/// <summary>
		/// The stamina regenerated since the recovery start, a point a cycle up to the maximum, as the client counts it.
		/// </summary>
		int CurrentStamina(Player player)
		{
			PlayerInfoSchema info = player.Info;
			if (info.Stamina >= info.MaxStamina)
				return info.Stamina;
			double elapsed = (DateTime.UtcNow - ParseTime(info.StaminaRecoverTime)).TotalSeconds;
			return Math.Min(info.MaxStamina, info.Stamina + (int)Math.Floor(elapsed / StaminaCycle));
		}

		PacketDataSchema SetStamina(Player player, int stamina)
		{
			player.Info.Stamina = stamina;
			player.Info.StaminaRecoverTime = Now;
			return StaminaPacket(player);
		}

		/// <summary>
		/// The stamina at the recovery start: the client adds what regenerated since.
		/// </summary>
		static PacketDataSchema StaminaPacket(Player player)
		{
			return Packet(0x10000200, new ReplyUpdateStaminaSchema { Stamina = player.Info.Stamina, StaminaRecoverStartTime = player.Info.StaminaRecoverTime });
		}

		// ---- rewards ----

		BagItemSchema FindItem(Player player, ulong guid, int itemType)
		{
			return player.Items.FirstOrDefault(i => i.GUID == guid && i.ItemType == itemType);
		}

		BagItemSchema FindHero(Player player, int heroItemID)
		{
			return player.Items.FirstOrDefault(i => i.ItemType == HERO && i.ItemID == heroItemID);
		}

		/// <summary>
		/// Takes equipment out of the bag and off every hero wearing it.
		/// </summary>
		static void Remove(Player player, BagItemSchema equipment)
		{
			player.Items.Remove(equipment);
			foreach (HeroStateSchema state in player.Teams.SelectMany(t => t.HeroStateList))
				for (int slot = 0; slot < state.EquipmentGUIDList.Count; slot++)
					if (state.EquipmentGUIDList[slot] == equipment.GUID)
						state.EquipmentGUIDList[slot] = 0;
		}

		/// <summary>
		/// Adds a new hero, class or piece of equipment to the bag; a new hero also joins every team's
		/// list with the class of its first rank, which is added too when the player lacks it.
		/// </summary>
		BagItemSchema AddUnit(Player player, int itemType, int itemID, List<BagItemSchema> added)
		{
			ulong guid = ++player.LastGUID;
			BagItemSchema item = itemType == EQUIPMENT ? NewEquipment(guid, itemID) : new BagItemSchema { GUID = guid, ItemID = itemID, ItemType = itemType, Level = 1, Rank = 1, Count = 1 };
			if (itemType == HERO)
				item.Count = 0;
			player.Items.Add(item);
			added.Add(item);
			HeroContent hero = itemType == HERO ? ServerContent<HeroContent>(itemID, HERO) : null;
			if (hero != null && hero.classList.Count > 0)
			{
				if (!player.Items.Any(i => i.ItemType == HERO_CLASS && i.ItemID == hero.classList[0]))
					AddUnit(player, HERO_CLASS, hero.classList[0], added);
				foreach (TeamSchema team in player.Teams)
					team.HeroStateList.Add(new HeroStateSchema { HeroItemID = itemID, ClassItemID = hero.classList[0] });
			}
			return item;
		}

		/// <summary>
		/// Adds rewards to the player's bag by their reward type (1 equipment, 2 hero class, 3 crystal,
		/// 4 gacha ticket, 5 hero, 6 gold, 7 experience package, 8 stamina package) and returns the
		/// packets that tell the client: added items, heroes gaining a copy, gold, crystal, tickets
		/// and packages.
		/// </summary>
		PacketDataSchema[] AddRewards(Player player, IEnumerable<RewardItem> rewards)
		{
			List<BagItemSchema> added = new List<BagItemSchema>();
			List<BagItemSchema> heroes = new List<BagItemSchema>();
			HashSet<int> kinds = new HashSet<int>();
			foreach (RewardItem reward in rewards)
			{
				kinds.Add(reward.type);
				int qty = Math.Max(reward.qty, 1);
				switch (reward.type)
				{
				case 1:
				case 2:
					for (int i = 0; i < qty; i++)
						AddUnit(player, reward.type == 1 ? EQUIPMENT : HERO_CLASS, reward.id, added);
					break;
				case 3:
					player.Crystal += (uint)qty;
					break;
				case 4:
					player.GachaTickets[reward.id] = player.GachaTickets.GetValueOrDefault(reward.id) + qty;
					break;
				case 5:
					BagItemSchema hero = FindHero(player, reward.id);
					if (hero == null)
					{
						AddUnit(player, HERO, reward.id, added);
						qty--;
					}
					if (qty > 0)
					{
						hero = FindHero(player, reward.id);
						hero.Count += (uint)qty;
						heroes.Add(hero);
					}
					break;
				case 6:
					player.Gold += (uint)qty;
					break;
				case 7:
					player.ExpPackages[reward.id] = player.ExpPackages.GetValueOrDefault(reward.id) + qty;
					break;
				case 8:
					player.StaminaPackages[reward.id] = player.StaminaPackages.GetValueOrDefault(reward.id) + qty;
					break;
				}
			}

			List<PacketDataSchema> packets = new List<PacketDataSchema>();
			if (added.Count > 0)
				packets.Add(AddedItemsPacket(added));
			if (heroes.Count > 0)
				packets.Add(HeroesPacket(heroes.Distinct().ToArray()));
			if (kinds.Contains(3))
				packets.Add(CrystalPacket(player));
			if (kinds.Contains(6))
				packets.Add(GoldPacket(player));
			if (kinds.Contains(4))
			{
				ReplyBagGachaTicketUpdateSchema tickets = new ReplyBagGachaTicketUpdateSchema();
				tickets.GachaTickets.AddRange(player.GachaTickets.Select(t => new GachaTicketSchema { ID = t.Key, Qty = t.Value }));
				packets.Add(Packet(0x1000040D, tickets));
			}
			if (kinds.Contains(7) || kinds.Contains(8))
				packets.Add(ConsumptivePacket(player));
			return packets.ToArray();
		}

		// ---- the requests ----

		/// <summary>
		/// The reply to one of this part's requests, or null when the request is not one of them.
		/// </summary>
		byte[] AnswerBagPacket(Player player, PacketDataSchema request)
		{
			byte[] data = request.PacketData ?? new byte[0];
			switch (request.PacketID)
			{
			case 0x0103:
				return StaminaRecover(player, Serializer.Deserialize<RequestStaminaRecoverSchema>(data));
			case 0x0106:
				return ChangeName(player, Serializer.Deserialize<RequestChangeNameSchema>(data));
			case 0x0401:
				return SellItems(player, Serializer.Deserialize<RequestSellItemSchema>(data));
			case 0x0402:
				return LockItems(player, Serializer.Deserialize<RequestItemLockSchema>(data));
			case 0x0405:
				return BagExpand(player);
			case 0x0500:
				return SyncTeam(player, Serializer.Deserialize<RequestTeamCollectionSchema>(data));
			case 0x0501:
				return TeamHeroState(player, Serializer.Deserialize<RequestTeamHeroStateSchema>(data));
			case 0x0502:
				return Unequip(player, Serializer.Deserialize<RequestUnequipSchema>(data));
			case 0x0503:
				return HeroUpgrade(player, Serializer.Deserialize<RequestTeamHeroUpgradeSchema>(data));
			case 0x0504:
				return SellExtraHero(player, Serializer.Deserialize<RequestTeamSellExtraHeroSchema>(data));
			case 0x0802:
				return StoreBuy(player, Serializer.Deserialize<RequestStoreBuySchema>(data));
			case 0x0900:
				// in-app purchases stay unpaid: a receipt buys nothing here
				return Packets(player, Packet(0x10000900, new ReplyReceiptVerifySchema()), CrystalPacket(player));
			case 0x1000:
				return UseStaminaPackage(player, Serializer.Deserialize<RequestUseStaminaPackageSchema>(data));
			case 0x1001:
				return UseExperiencePackage(player, Serializer.Deserialize<RequestUseExpPackageSchema>(data));
			case 0x2000:
				return UpgradeEquipment(player, Serializer.Deserialize<RequestUpgradeEquipmentSchema>(data));
			}
			return null;
		}

		static byte[] NotEnough(string what)
		{
			return Error(ERR_ITEM_NOT_ENOUGH, "not enough " + what);
		}

		/// <summary>
		/// Pays a price in crystal (charge type 1) or gold (2); false when the player has too little.
		/// </summary>
		static bool Pay(Player player, int chargeType, int price)
		{
			if (chargeType == (int)ChargeType.Crystal && player.Crystal >= price)
				player.Crystal -= (uint)price;
			else if (chargeType == (int)ChargeType.Coin && player.Gold >= price)
				player.Gold -= (uint)price;
			else
				return false;
			return true;
		}

		/// <summary>
		/// Buys full stamina a time for the store's crystal price each.
		/// </summary>
		byte[] StaminaRecover(Player player, RequestStaminaRecoverSchema request)
		{
			if (request.Qty <= 0 || !Pay(player, (int)ChargeType.Crystal, Store.recoverStaminaCost * request.Qty))
				return NotEnough("crystal");
			return Packets(player, SetStamina(player, CurrentStamina(player) + player.Info.MaxStamina * request.Qty), CrystalPacket(player));
		}

		byte[] ChangeName(Player player, RequestChangeNameSchema request)
		{
			if (string.IsNullOrWhiteSpace(request.NewName))
				return Error(ERR_INVALID_PLAYER_NAME, "invalid name");
			player.Info.Name = request.NewName;
			return Packets(player, new PacketDataSchema { PacketID = 0x10000106 });
		}

		/// <summary>
		/// Sells unlocked equipment for the gold of its star's upgrade cost.
		/// </summary>
		byte[] SellItems(Player player, RequestSellItemSchema request)
		{
			List<BagItemSchema> items = request.ItemList.Select(guid => FindItem(player, guid, EQUIPMENT)).ToList();
			if (items.Any(i => i == null || i.Locked))
				return NotEnough("items to sell");
			foreach (BagItemSchema item in items)
			{
				Remove(player, item);
				player.Gold += (uint)EquipmentGold(item.ItemID);
			}
			ReplyBagRemoveItemsSchema removed = new ReplyBagRemoveItemsSchema();
			removed.GUIDList.AddRange(request.ItemList);
			return Packets(player, Packet(0x10000403, removed), GoldPacket(player));
		}

		/// <summary>
		/// The gold cost of the item's star in the config's item ranks, 0 when there is none.
		/// </summary>
		int EquipmentGold(int itemID)
		{
			ItemContent item = ServerContent<ItemContent>(itemID, EQUIPMENT);
			return item != null && item.star > 0 && item.star <= Config.itemRankList.Count ? Config.itemRankList[item.star - 1].costGold : 0;
		}

		byte[] LockItems(Player player, RequestItemLockSchema request)
		{
			List<BagItemSchema> items = request.StatusList.Select(s => FindItem(player, s.GUID, EQUIPMENT)).ToList();
			if (items.Contains(null))
				return NotEnough("items to lock");
			for (int i = 0; i < items.Count; i++)
				items[i].Locked = request.StatusList[i].Lock;
			return Packets(player, new PacketDataSchema { PacketID = 0x10000405 });
		}

		byte[] BagExpand(Player player)
		{
			if (player.ExpandCount >= Store.extendBoxLimit || !Pay(player, (int)ChargeType.Crystal, Store.extendBoxCost))
				return NotEnough("crystal");
			player.ExpandCount++;
			return Packets(player, Packet(0x10000408, new ReplyBagExpandSchema { ExpandCount = player.ExpandCount }), CrystalPacket(player));
		}

		/// <summary>
		/// Puts the heroes with the given content IDs into the slots of each team sent.
		/// </summary>
		byte[] SyncTeam(Player player, RequestTeamCollectionSchema request)
		{
			for (int i = 0; i < request.ModifiedIndexList.Count && i < request.TeamList.Count; i++)
			{
				int index = request.ModifiedIndexList[i];
				if (index < 0 || index >= player.Teams.Count)
					return NotEnough("teams");
				List<ulong> slots = new List<ulong>();
				foreach (int heroItemID in request.TeamList[i].MemberList)
				{
					BagItemSchema hero = heroItemID == 0 ? null : FindHero(player, heroItemID);
					if (heroItemID != 0 && hero == null)
						return NotEnough("heroes");
					slots.Add(hero == null ? 0 : hero.GUID);
				}
				player.Teams[index].MemberList.Clear();
				player.Teams[index].MemberList.AddRange(slots);
			}
			return Packets(player, TeamPacket(player));
		}

		/// <summary>
		/// Sets a hero's class and equipment in one team; equipment it takes from another hero of the
		/// team comes off that hero.
		/// </summary>
		byte[] TeamHeroState(Player player, RequestTeamHeroStateSchema request)
		{
			HeroStateSchema state = request.TeamID >= 0 && request.TeamID < player.Teams.Count
				? player.Teams[request.TeamID].HeroStateList.FirstOrDefault(s => s.HeroItemID == request.HeroItemID) : null;
			if (state == null || !player.Items.Any(i => i.ItemType == HERO_CLASS && i.ItemID == request.ClassItemID)
				|| request.EquipmentGUIDList.Any(guid => guid != 0 && FindItem(player, guid, EQUIPMENT) == null))
				return NotEnough("heroes, classes or equipment");
			state.ClassItemID = request.ClassItemID;
			state.EquipmentGUIDList.Clear();
			state.EquipmentGUIDList.AddRange(request.EquipmentGUIDList);
			foreach (HeroStateSchema other in player.Teams[request.TeamID].HeroStateList.Where(s => s != state))
				for (int i = 0; i < other.EquipmentGUIDList.Count; i++)
					if (request.EquipmentGUIDList.Contains(other.EquipmentGUIDList[i]))
						other.EquipmentGUIDList[i] = 0;
			return Packets(player, HeroStatePacket(player, request.HeroItemID));
		}

		/// <summary>
		/// Takes a piece of equipment off its wearers: in one team, or in every team for team ID 99.
		/// </summary>
		byte[] Unequip(Player player, RequestUnequipSchema request)
		{
			if (FindItem(player, request.EquipmentGUID, EQUIPMENT) == null)
				return NotEnough("equipment");
			int heroItemID = request.HeroItemID;
			for (int i = 0; i < player.Teams.Count; i++)
			{
				if (request.TeamID != 99 && request.TeamID != i)
					continue;
				foreach (HeroStateSchema state in player.Teams[i].HeroStateList)
				{
					int slot = state.EquipmentGUIDList.IndexOf(request.EquipmentGUID);
					if (slot >= 0 && (request.HeroItemID == 0 || request.HeroItemID == state.HeroItemID))
					{
						state.EquipmentGUIDList[slot] = 0;
						heroItemID = state.HeroItemID;
					}
				}
			}
			return Packets(player, HeroStatePacket(player, heroItemID));
		}

		/// <summary>
		/// Raises a hero's rank for the copies and gold of its rank in the config; the hero starts the
		/// new rank at level 1 with the class of that rank.
		/// </summary>
		byte[] HeroUpgrade(Player player, RequestTeamHeroUpgradeSchema request)
		{
			BagItemSchema hero = FindHero(player, request.HeroItemID);
			HeroContent content = ServerContent<HeroContent>(request.HeroItemID, HERO);
			if (hero == null || content == null || hero.Rank < 1 || hero.Rank >= content.classList.Count || hero.Rank > Config.rankList.Count)
				return NotEnough("heroes");
			ConfigContent.RankData rank = Config.rankList[(int)hero.Rank - 1];
			if (hero.Count < rank.costHero || hero.Level < rank.maxLv || player.Gold < rank.costGold)
				return NotEnough("copies, levels or gold");
			player.Gold -= (uint)rank.costGold;
			hero.Count -= (uint)rank.costHero;
			hero.Rank++;
			hero.Level = 1;
			hero.Experience = 0;
			int classID = content.classList[(int)hero.Rank - 1];
			List<BagItemSchema> added = new List<BagItemSchema>();
			if (!player.Items.Any(i => i.ItemType == HERO_CLASS && i.ItemID == classID))
				AddUnit(player, HERO_CLASS, classID, added);
			foreach (TeamSchema team in player.Teams)
				foreach (HeroStateSchema state in team.HeroStateList.Where(s => s.HeroItemID == hero.ItemID))
					state.ClassItemID = classID;
			List<PacketDataSchema> packets = new List<PacketDataSchema> { HeroesPacket(hero), GoldPacket(player), HeroStatePacket(player, hero.ItemID) };
			if (added.Count > 0)
				packets.Insert(0, AddedItemsPacket(added));
			return Packets(player, packets.ToArray());
		}

		/// <summary>
		/// Sells one spare copy of a hero for the config's hero value.
		/// </summary>
		byte[] SellExtraHero(Player player, RequestTeamSellExtraHeroSchema request)
		{
			BagItemSchema hero = FindHero(player, request.HeroItemID);
			if (hero == null || hero.Count == 0)
				return NotEnough("heroes");
			hero.Count--;
			player.Gold += (uint)Config.sellHeroValue;
			return Packets(player, HeroesPacket(hero), GoldPacket(player));
		}

		/// <summary>
		/// Buys a store item for its crystal or gold price; its items go into the bag.
		/// </summary>
		byte[] StoreBuy(Player player, RequestStoreBuySchema request)
		{
			StoreContent.StoreItem item = Store.saleAreaList.SelectMany(a => a.saleGroupList).SelectMany(g => g.storeItems).FirstOrDefault(i => i.id == request.ItemID);
			if (item == null || !Pay(player, item.costType, item.costValue))
				return NotEnough(item != null && item.costType == (int)ChargeType.Coin ? "gold" : "crystal");
			PacketDataSchema[] rewards = AddRewards(player, item.items);
			return Packets(player, new[] { Packet(0x10000802, new ReplyStoreBuyItemSchema()), CrystalPacket(player), GoldPacket(player) }.Concat(rewards).ToArray());
		}

		/// <summary>
		/// Takes packages from a quantity map; false when the player holds too few of one. A quantity 0
		/// takes nothing, and a package not held counts as none held.
		/// </summary>
		static bool TakePackages(Dictionary<int, int> held, List<ConsumptiveItemSchema> items)
		{
			if (items.Any(i => i.Qty < 0 || held.GetValueOrDefault(i.ID) < items.Where(o => o.ID == i.ID).Sum(o => o.Qty)))
				return false;
			foreach (ConsumptiveItemSchema item in items.Where(i => i.Qty > 0))
				held[item.ID] -= item.Qty;
			return true;
		}

		/// <summary>
		/// Each stamina package adds its value in the store content to the current stamina.
		/// </summary>
		byte[] UseStaminaPackage(Player player, RequestUseStaminaPackageSchema request)
		{
			if (!TakePackages(player.StaminaPackages, request.ItemList))
				return NotEnough("stamina packages");
			int gain = request.ItemList.Sum(i => i.Qty * Store.staminaItemList.Where(s => s.id == i.ID).Select(s => s.value).FirstOrDefault());
			return Packets(player, ConsumptivePacket(player), SetStamina(player, CurrentStamina(player) + gain));
		}

		/// <summary>
		/// Each experience package adds its value in the store content to the hero's experience; the
		/// level follows the rank's level formula up to the rank's highest level.
		/// </summary>
		byte[] UseExperiencePackage(Player player, RequestUseExpPackageSchema request)
		{
			BagItemSchema hero = FindHero(player, request.HeroItemID);
			if (hero == null || hero.Rank < 1 || hero.Rank > Config.rankList.Count)
				return NotEnough("heroes");
			if (!TakePackages(player.ExpPackages, request.ItemList))
				return NotEnough("experience packages");
			hero.Experience += (uint)request.ItemList.Sum(i => i.Qty * Store.expItemList.Where(e => e.id == i.ID).Select(e => e.value).FirstOrDefault());
			ConfigContent.RankData rank = Config.rankList[(int)hero.Rank - 1];
			ContentFormulaParser formula = new ContentFormulaParser(rank.formulaLvToExp);
			while (hero.Level < rank.maxLv && hero.Experience >= formula.GetValue(new Dictionary<string, float> { { "$lv", hero.Level + 1 } }))
				hero.Level++;
			return Packets(player, HeroesPacket(hero), ConsumptivePacket(player));
		}

		/// <summary>
		/// Feeds unlocked equipment to a piece of equipment for the gold of its star each: every
		/// piece fed raises its HP field a level, by the star's first upgrade value.
		/// </summary>
		byte[] UpgradeEquipment(Player player, RequestUpgradeEquipmentSchema request)
		{
			BagItemSchema equipment = FindItem(player, request.BaseEquipmentGUID, EQUIPMENT);
			List<BagItemSchema> materials = request.UpgradeMaterialList.Distinct().Select(guid => FindItem(player, guid, EQUIPMENT)).ToList();
			ItemContent content = equipment == null ? null : ServerContent<ItemContent>(equipment.ItemID, EQUIPMENT);
			if (content == null || content.star < 1 || content.star > Config.itemRankList.Count || materials.Count == 0
				|| materials.Any(m => m == null || m.Locked || m == equipment))
				return NotEnough("equipment");
			ConfigContent.ItemRankData itemRank = Config.itemRankList[content.star - 1];
			if (equipment.EquipmentData.IsMax || !Pay(player, (int)ChargeType.Coin, itemRank.costGold * materials.Count))
				return NotEnough("gold");

			List<EquipmentDataSchema.UpgradeFieldSchema> fields = equipment.EquipmentData.UpgradeFields;
			while (fields.Count < (int)EquipmentInfo.UpgradeFieldType.Count)
				fields.Add(new EquipmentDataSchema.UpgradeFieldSchema());
			fields[0].Level += (uint)materials.Count;
			fields[0].Value += itemRank.itemLv1UpgradeValue * materials.Count;
			equipment.EquipmentData.IsMax = equipment.Level + fields.Sum(f => (int)f.Level) >= itemRank.maxItemLv;
			foreach (BagItemSchema material in materials)
				Remove(player, material);

			ReplyUpgradeEquipmentSchema upgrade = new ReplyUpgradeEquipmentSchema { Status = 1, Equipment = equipment };
			upgrade.UpgradedFields.Add(itemRank.itemLv1UpgradeValue * materials.Count);
			ReplyBagRemoveItemsSchema removed = new ReplyBagRemoveItemsSchema();
			removed.GUIDList.AddRange(materials.Select(m => m.GUID));
			return Packets(player, Packet(0x10002000, upgrade), Packet(0x10000403, removed), GoldPacket(player));
		}
	}
}
