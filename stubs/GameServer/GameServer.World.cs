// Game-server stand-in, part 2: level, gacha, mail, achievement, bonus, ad and collection state and the requests on them, and GM commands.
using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Inverse;
using GalriVo.Utility;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>
		/// The player's progress and claims, starting from the state a new account gets.
		/// </summary>
		partial class Player
		{
			/// <summary>The levels the player may play ("world-map-chapter-level"): a new account has the first one.</summary>
			public readonly Dictionary<string, LevelStatusSchema> Levels = new Dictionary<string, LevelStatusSchema> {
				{ FIRST_LEVEL, new LevelStatusSchema { ID = FIRST_LEVEL, UnlockDifficulty = 1 } } };
			public string ProgressID = FIRST_LEVEL;
			/// <summary>The level entered and not left yet, with its full ID ("...-difficulty").</summary>
			public ReplyEnterLevelSchema EnteredLevel;
			/// <summary>The stamina the entered level cost, paid as player experience when it is won.</summary>
			public uint EnteredStamina;
			public readonly List<EventLevelSchema> EventLevels = new List<EventLevelSchema> { new EventLevelSchema { ID = 1 } };
			public readonly List<MailContentSchema> Mails = new List<MailContentSchema> {
				new MailContentSchema { ID = 1, Title = "Welcome", Description = "A gift to start with.", AddTime = Now, Reward = new RewardSchema { Gold = 1000, Crystal = 50 } },
				new MailContentSchema { ID = 2, Title = "Notice", Description = "New levels come with the next update.", AddTime = Now, Reward = new RewardSchema() } };
			public int LastMailID = 2;
			/// <summary>The first achievement is reached and its reward not taken yet.</summary>
			public readonly List<AchievementSchema> Achievements = new List<AchievementSchema> {
				new AchievementSchema { ID = 1, Unlock = true }, new AchievementSchema { ID = 2 } };
			/// <summary>The chests of each gacha's current round, by gacha ID, items hidden from the client until opened.</summary>
			public readonly Dictionary<int, List<GachaChestSchema>> GachaRounds = new Dictionary<int, List<GachaChestSchema>>();
			/// <summary>The gacha whose round the player has begun opening, or -1.</summary>
			public int ActiveGacha = -1;
			/// <summary>Long ago, so the regular bonus is stacked full.</summary>
			public string BonusRecoveredTime = DateTime.UtcNow.AddDays(-30).ToString(TIME_FORMAT);
			public readonly List<AdvertisementSchema> Ads = new List<AdvertisementSchema> {
				new AdvertisementSchema { PlacementID = "General" },
				new AdvertisementSchema { PlacementID = "IncreaseStamina" },
				new AdvertisementSchema { PlacementID = "ExpandBagSlots" } };
			/// <summary>The first hero collection is complete and its reward not taken yet.</summary>
			public readonly List<PlayerCollectionGroupSchema> Collection = StartingCollection();

			static List<PlayerCollectionGroupSchema> StartingCollection()
			{
				PlayerCollectionGroupSchema group = new PlayerCollectionGroupSchema { ID = 1, Status = 1 };
				group.CollectedItems.AddRange(new[] { 1, 2, 3 });
				return new List<PlayerCollectionGroupSchema> { group };
			}
		}

		const string FIRST_LEVEL = "1-1-1-1";
		// the equipment the gacha chests hold, by turns
		static readonly int[] GachaEquipment = { 1, 2, 3 };

		WorldContent World
		{
			get { return ServerContent<WorldContent>(1, 6); }
		}

		/// <summary>
		/// The state packets sent with the login reply.
		/// </summary>
		IEnumerable<PacketDataSchema> WorldStatePackets(Player player)
		{
			yield return LevelStatusPacket(player);
			yield return EventLevelPacket(player);
			ReplyGachaListSchema gachas = new ReplyGachaListSchema { ActiveID = player.ActiveGacha };
			gachas.GachaList.AddRange(GachaContents().Select(g => GachaView(player, g)));
			yield return Packet(0x10000E00, gachas);
			yield return AchievementListPacket(player);
			yield return BonusInfoPacket(player);
			yield return AdsPacket(0, player.Ads);
			yield return CollectionPacket(0, player.Collection);
		}

		/// <summary>
		/// The reply to one of this part's requests, or null when the request is not one of them.
		/// </summary>
		byte[] AnswerWorldPacket(Player player, PacketDataSchema request)
		{
			byte[] data = request.PacketData;
			switch (request.PacketID)
			{
			case 0x0200:
				return EnterLevel(player, Serializer.Deserialize<RequestEnterLevelSchema>(data));
			case 0x0201:
				return ExitLevel(player, Serializer.Deserialize<RequestExitLevelSchema>(data));
			case 0x0E05:
				ReplyRequestGachaListSchema list = new ReplyRequestGachaListSchema();
				list.GachaList.AddRange(Serializer.Deserialize<RequestGachaList>(data).GachaIDList.Select(id => GachaContent(id)).Where(g => g != null).Select(g => GachaView(player, g)));
				return Packets(player, Packet(0x10000E05, list));
			case 0x0E04:
				StoreContent.Gacha gacha = GachaContent(Serializer.Deserialize<RequestGachaChest>(data).GachaID);
				return gacha == null ? GachaClosed() : Packets(player, Packet(0x10000E04, GachaView(player, gacha)));
			case 0x0E01:
				RequestGachaOpenSchema open = Serializer.Deserialize<RequestGachaOpenSchema>(data);
				return GachaOpen(player, open.GachaID, new List<uint> { open.ChestIdx }, open.GachaTicketID, false);
			case 0x0E06:
				RequestGachaOpenAllSchema openAll = Serializer.Deserialize<RequestGachaOpenAllSchema>(data);
				return GachaOpen(player, openAll.GachaID, openAll.ChestIdxList, openAll.GachaTicketID, true);
			case 0x0E02:
				return GachaGiveUp(player, Serializer.Deserialize<RequestGachaGiveUpSchema>(data).GachaID);
			case 0x0701:
				ReplyMailSchema mails = new ReplyMailSchema();
				mails.Content.AddRange(player.Mails);
				return Packets(player, Packet(0x10000701, mails));
			case 0x0700:
				return MailSpecify(player, Serializer.Deserialize<RequestMailActionSchema>(data));
			case 0x0F02:
				return AchievementReward(player, Serializer.Deserialize<RequestAchievementGetRewardSchema>(data).IDList);
			case 0x0A00:
				return ClaimBonus(player);
			case 0x5000:
				return ClaimAdReward(player, Serializer.Deserialize<RequestClaimAdvertisementRewardSchema>(data).PlacementID);
			case 0x3000:
				return CollectionReward(player, Serializer.Deserialize<RequestPlayerCollectionRewardSchema>(data).ID);
			case 0x40000001:
				RequestInGameGMCommandSchema command = Serializer.Deserialize<RequestInGameGMCommandSchema>(data);
				return GMCommand(player, command.CommandID, command.Parameter.Split(';').Select(p => p.Split('=')).ToDictionary(p => p[0].ToLowerInvariant(), p => p.Length > 1 ? p[1] : ""));
			}
			return null;
		}

		static byte[] Refused(string why)
		{
			return Error(ERR_UNKNOWN, why);
		}

		// ---- rewards in the forms the replies carry ----

		/// <summary>
		/// Reward items (the content's reward types) as a reward schema; equipment carries its main attribute as new equipment does.
		/// </summary>
		static RewardSchema RewardOf(IEnumerable<RewardItem> rewards)
		{
			RewardSchema reward = new RewardSchema();
			foreach (RewardItem item in rewards)
			{
				uint qty = (uint)Math.Max(item.qty, 1);
				switch (item.type)
				{
				case 1:
					BagItemSchema equipment = NewEquipment(0, item.id);
					equipment.Count = qty;
					reward.RewardList.Add(equipment);
					break;
				case 2:
				case 5:
					reward.RewardList.Add(new BagItemSchema { ItemID = item.id, ItemType = item.type == 2 ? HERO_CLASS : HERO, Count = qty });
					break;
				case 3:
					reward.Crystal += qty;
					break;
				case 4:
					reward.GachaTickets.Add(new GachaTicketSchema { ID = item.id, Qty = (int)qty });
					break;
				case 6:
					reward.Gold += qty;
					break;
				case 7:
				case 8:
					reward.ConsumptiveItems.Add(new ReplyConsumptiveItemSchema { ID = item.id, Type = item.type == 7 ? EXP_PACKAGE : STAMINA_PACKAGE, Qty = (int)qty });
					break;
				}
			}
			return reward;
		}

		/// <summary>
		/// A reward schema as reward items, for AddRewards.
		/// </summary>
		static IEnumerable<RewardItem> RewardItems(RewardSchema reward)
		{
			if (reward.Gold > 0)
				yield return new RewardItem { type = 6, qty = (int)reward.Gold };
			if (reward.Crystal > 0)
				yield return new RewardItem { type = 3, qty = (int)reward.Crystal };
			foreach (BagItemSchema item in reward.RewardList)
				yield return new RewardItem { type = item.ItemType == EQUIPMENT ? 1 : item.ItemType == HERO_CLASS ? 2 : 5, id = item.ItemID, qty = (int)item.Count };
			foreach (GachaTicketSchema ticket in reward.GachaTickets)
				yield return new RewardItem { type = 4, id = ticket.ID, qty = ticket.Qty };
			foreach (ReplyConsumptiveItemSchema item in reward.ConsumptiveItems)
				yield return new RewardItem { type = item.Type == EXP_PACKAGE ? 7 : 8, id = item.ID, qty = item.Qty };
		}

		// ---- levels ----

		PacketDataSchema LevelStatusPacket(Player player, string command = null)
		{
			ReplyLevelStatusSchema status = new ReplyLevelStatusSchema { CurrentProgressID = player.ProgressID, Status = command };
			status.PlayedLevels.AddRange(player.Levels.Values);
			return Packet(0x10000305, status);
		}

		PacketDataSchema EventLevelPacket(Player player)
		{
			ReplyEventLevelStatusSchema status = new ReplyEventLevelStatusSchema();
			status.EventLevelList.AddRange(player.EventLevels);
			return Packet(0x10000307, status);
		}

		/// <summary>
		/// The content's levels in play order, each with its ID ("world-map-chapter-level").
		/// </summary>
		IEnumerable<KeyValuePair<string, WorldContent.World.Map.Chapter.Level>> ContentLevels()
		{
			if (World == null)
				yield break;
			foreach (WorldContent.World world in World.worldList)
				foreach (WorldContent.World.Map map in world.mapList)
					foreach (WorldContent.World.Map.Chapter chapter in map.chapterList)
						foreach (WorldContent.World.Map.Chapter.Level level in chapter.levelList)
							yield return new KeyValuePair<string, WorldContent.World.Map.Chapter.Level>(string.Format("{0}-{1}-{2}-{3}", world.id, map.id, chapter.id, level.id), level);
		}

		/// <summary>
		/// The level of an ID ("world-map-chapter-level" or "event_chapter-N"), or null.
		/// </summary>
		WorldContent.World.Map.Chapter.Level ContentLevel(string id)
		{
			if (LevelSystem.IsEventChapter(id.Split('-')[0]))
				return World == null ? null : World.eventLevelList.FirstOrDefault(l => "event_chapter-" + l.id == id.ToLowerInvariant());
			return ContentLevels().Where(l => l.Key == id).Select(l => l.Value).FirstOrDefault();
		}

		EventLevelSchema PlayerEvent(Player player, string id)
		{
			return player.EventLevels.FirstOrDefault(e => "event_chapter-" + e.ID == id.ToLowerInvariant());
		}

		/// <summary>
		/// Enters a level the player may play, paying the stage's stamina, gold and crystal.
		/// </summary>
		byte[] EnterLevel(Player player, RequestEnterLevelSchema request)
		{
			int difficulty = (int)request.Difficulty;
			bool isEvent = LevelSystem.IsEventChapter(request.ID.Split('-')[0]);
			WorldContent.World.Map.Chapter.Level level = ContentLevel(request.ID);
			LevelStatusSchema status;
			if (level == null || (isEvent ? PlayerEvent(player, request.ID) == null : !player.Levels.TryGetValue(request.ID, out status) || difficulty > status.UnlockDifficulty))
				return Refused("level " + request.ID + " is not open");
			if (difficulty < 1 || difficulty > level.stageList.Count)
				return Refused("no difficulty " + difficulty);

			WorldContent.World.Map.Chapter.Level.Stage stage = level.stageList[difficulty - 1];
			int stamina = Cost(stage.costStamina, level.formulaPrefix + "StageEntryStaminaCost", new Dictionary<string, float> {
				{ "$diffHP", Formula.HPDifficultyParam(stage.diff) }, { "$diffATK", Formula.AttackDifficultyParam(stage.diff) } });
			if (stage.costStamina < 0 && stage.staminaLimit)
				stamina = Math.Min(stamina, World.staminaLimit);
			int gold = Cost(stage.costGold, level.formulaPrefix + "StageEntryFee", new Dictionary<string, float> { { "$difficulty", difficulty }, { "$stamina", stamina } });
			int crystal = Math.Max(stage.costCrystal, 0);
			if (CurrentStamina(player) < stamina)
				return NotEnough("stamina");
			if (player.Gold < gold || player.Crystal < crystal)
				return NotEnough(player.Gold < gold ? "gold" : "crystal");
			player.Gold -= (uint)gold;
			player.Crystal -= (uint)crystal;

			player.EnteredLevel = new ReplyEnterLevelSchema { ID = request.ID + "-" + difficulty, GoldReward = 100, HeroExpReward = 10 };
			player.EnteredStamina = (uint)stamina;
			return Packets(player, Packet(0x10000300, player.EnteredLevel), SetStamina(player, CurrentStamina(player) - stamina), GoldPacket(player), CrystalPacket(player));
		}

		/// <summary>
		/// A stage's cost: its own value, or when negative the config formula's (as LevelSystem.GetCost counts it).
		/// </summary>
		int Cost(int value, string formulaName, Dictionary<string, float> parameters)
		{
			ConfigContent.Formula formula = value >= 0 || Config == null ? null : Config.formulaList.Find(f => f.name == formulaName);
			return formula != null ? (int)new ContentFormulaParser(formula.formula).GetValue(parameters) : Math.Max(value, 0);
		}

		/// <summary>
		/// Leaves the level entered. A cleared stage gives the level's gold, player experience equal to
		/// the stamina it cost (and the next player level, up to playerLvMax, when the total reaches the
		/// config's playerlvToExp of it), experience to the heroes alive, its drops, its one-time rewards
		/// on the first clear, and opens the next level and, when the level's highest unlocked difficulty
		/// is cleared, its next difficulty (announced to the client with the status command
		/// UnlockNewDifficulty).
		/// </summary>
		byte[] ExitLevel(Player player, RequestExitLevelSchema request)
		{
			ReplyEnterLevelSchema entered = player.EnteredLevel;
			if (entered == null || !string.Equals(entered.ID, request.ID, StringComparison.OrdinalIgnoreCase))
				return Refused("level " + request.ID + " was not entered");
			player.EnteredLevel = null;

			int cut = entered.ID.LastIndexOf('-');
			string levelID = entered.ID.Substring(0, cut);
			int difficulty = int.Parse(entered.ID.Substring(cut + 1));
			ReplyLevelRewardSchema reward = new ReplyLevelRewardSchema { ID = entered.ID };
			if (!request.Status)
				return Packets(player, Packet(0x10000301, reward), LevelStatusPacket(player));
			List<PacketDataSchema> packets = new List<PacketDataSchema>();

			player.Gold += entered.GoldReward;
			reward.ExtraGoldReward = entered.GoldReward;
			reward.PlayerExperience = player.EnteredStamina;
			player.Info.Experience += reward.PlayerExperience;
			int playerLevel = player.Info.Level;
			ContentFormulaParser levelToExp = new ContentFormulaParser(Config.formulaList.Find(f => f.name == "playerlvToExp").formula);
			while (player.Info.Level < Config.playerLvMax && player.Info.Experience >= levelToExp.GetValue(new Dictionary<string, float> { { "$lv", player.Info.Level + 1 } }))
				player.Info.Level++;
			if (player.Info.Level > playerLevel)
				packets.Add(Packet(0x10000102, new ReplyPlayerLevelUpSchema { Level = player.Info.Level, Experience = player.Info.Experience, MaxStamina = player.Info.MaxStamina, Stamina = player.Info.Stamina, BasedBagSize = player.BaseBagSize }));
			BagItemSchema[] heroes = request.Heroes.Select(guid => FindItem(player, guid, HERO)).Where(h => h != null).ToArray();
			foreach (BagItemSchema hero in heroes)
				hero.Experience += entered.HeroExpReward;
			ReplyBagHeroesUpdateSchema heroUpdate = new ReplyBagHeroesUpdateSchema();
			heroUpdate.HeroList.AddRange(heroes);
			packets.Add(Packet(0x1000040E, heroUpdate));

			bool firstClear;
			EventLevelSchema eventLevel = PlayerEvent(player, levelID);
			if (eventLevel != null)
			{
				while (eventLevel.DifficultyFinishedCountList.Count < difficulty)
					eventLevel.DifficultyFinishedCountList.Add(0);
				firstClear = eventLevel.DifficultyFinishedCountList[difficulty - 1]++ == 0;
				packets.Add(EventLevelPacket(player));
			}
			else
			{
				LevelStatusSchema status = player.Levels[levelID];
				while (status.ClearedDifficultyList.Count < difficulty)
					status.ClearedDifficultyList.Add(false);
				firstClear = !status.ClearedDifficultyList[difficulty - 1];
				status.ClearedDifficultyList[difficulty - 1] = true;
				string command = null;
				if (difficulty == status.UnlockDifficulty && difficulty < ContentLevel(levelID).stageList.Count)
					command = "UnlockNewDifficulty=" + ++status.UnlockDifficulty;
				string next = ContentLevels().Select(l => l.Key).SkipWhile(id => id != levelID).Skip(1).FirstOrDefault();
				if (next != null && !player.Levels.ContainsKey(next))
				{
					player.Levels[next] = new LevelStatusSchema { ID = next, UnlockDifficulty = 1 };
					player.ProgressID = next;
				}
				packets.Add(LevelStatusPacket(player, command));
			}

			// the drops, each a reward of its own, and the one-time rewards are added to the bag together (one packet of each kind)
			IEnumerable<RewardItem> given = ContentLevel(levelID).stageList[difficulty - 1].opportunityItems.Select(r => r.item).Where(i => i != null).ToArray();
			reward.RegularRewardList.AddRange(given.Select(i => RewardOf(new[] { i })));
			if (firstClear)
			{
				RewardItem[] items = ContentLevel(levelID).stageList[difficulty - 1].rewardItems.Select(r => r.item).Where(i => i != null).ToArray();
				if (items.Length > 0)
				{
					reward.OneTimeDropRewardList.Add(RewardOf(items));
					given = given.Concat(items);
				}
			}
			packets.AddRange(AddRewards(player, given));
			// the gold once the rewards are paid (the client reads the first gold packet, so a gold reward's comes first with the same total)
			packets.Add(GoldPacket(player));
			// the reward packet first, now that it is filled
			packets.Insert(0, Packet(0x10000301, reward));
			return Packets(player, packets.ToArray());
		}

		// ---- gacha ----

		IEnumerable<StoreContent.Gacha> GachaContents()
		{
			return Store == null ? Enumerable.Empty<StoreContent.Gacha>() : Store.gachaList;
		}

		StoreContent.Gacha GachaContent(int id)
		{
			return GachaContents().FirstOrDefault(g => g.id == id);
		}

		/// <summary>
		/// The chests of a gacha's current round; a new round has its chests closed, each holding equipment.
		/// </summary>
		static List<GachaChestSchema> GachaRound(Player player, StoreContent.Gacha gacha)
		{
			List<GachaChestSchema> chests;
			if (!player.GachaRounds.TryGetValue(gacha.id, out chests))
			{
				chests = gacha.data.chestList.Select((c, i) => new GachaChestSchema { Color = c.type, Item = NewEquipment(0, GachaEquipment[i % GachaEquipment.Length]) }).ToList();
				player.GachaRounds[gacha.id] = chests;
			}
			return chests;
		}

		/// <summary>
		/// A gacha as the client sees it: the items of closed chests left out.
		/// </summary>
		static GachaSchema GachaView(Player player, StoreContent.Gacha gacha)
		{
			GachaSchema view = new GachaSchema { GachaID = gacha.id, Cost = gacha.data.cost, Protect = (uint)gacha.data.protect, LinkAtlas = gacha.data.linkAtlas, ImageID = gacha.data.imageID };
			view.GachaChestList.AddRange(GachaRound(player, gacha).Select(c => new GachaChestSchema { Color = c.Color, Open = c.Open, Item = c.Open ? c.Item : null }));
			return view;
		}

		static byte[] GachaClosed()
		{
			return Error((int)ErrorID.ERROR_CODE_QUEST_GACHA_NOT_IN_SCHEDULED, "no such gacha");
		}

		/// <summary>
		/// Opens closed chests, paying a ticket or the cost in crystal for each, and puts their items in the bag.
		/// </summary>
		byte[] GachaOpen(Player player, int gachaID, List<uint> indices, int ticketID, bool all)
		{
			StoreContent.Gacha gacha = GachaContent(gachaID);
			if (gacha == null)
				return GachaClosed();
			List<GachaChestSchema> chests = GachaRound(player, gacha);
			if (indices.Count == 0 || indices.Distinct().Count() != indices.Count || indices.Any(i => i >= chests.Count || chests[(int)i].Open))
				return Refused("those chests can't be opened");

			List<PacketDataSchema> packets = new List<PacketDataSchema>();
			int tickets;
			if (ticketID != 0 && player.GachaTickets.TryGetValue(ticketID, out tickets) && tickets >= indices.Count)
			{
				player.GachaTickets[ticketID] = tickets - indices.Count;
				ReplyBagGachaTicketUpdateSchema update = new ReplyBagGachaTicketUpdateSchema();
				update.GachaTickets.Add(new GachaTicketSchema { ID = ticketID, Qty = player.GachaTickets[ticketID] });
				packets.Add(Packet(0x1000040D, update));
			}
			else if (player.Crystal >= gacha.data.cost * indices.Count)
			{
				player.Crystal -= (uint)(gacha.data.cost * indices.Count);
				packets.Add(CrystalPacket(player));
			}
			else
				return NotEnough("crystal");

			List<BagItemSchema> added = new List<BagItemSchema>();
			foreach (uint index in indices)
			{
				GachaChestSchema chest = chests[(int)index];
				chest.Open = true;
				chest.Item = AddUnit(player, EQUIPMENT, chest.Item.ItemID, added);
			}
			packets.Add(AddedItemsPacket(added));
			if (all)
			{
				ReplyGachaOpenAllSchema opened = new ReplyGachaOpenAllSchema();
				opened.ItemList.AddRange(indices.Select(i => chests[(int)i].Item));
				packets.Insert(0, Packet(0x10000E06, opened));
			}
			else
				packets.Insert(0, Packet(0x10000E01, new ReplyGachaOpenSchema { Item = chests[(int)indices[0]].Item }));

			player.ActiveGacha = gachaID;
			if (chests.All(c => c.Open))
				packets.Add(NextRound(player, gacha));
			return Packets(player, packets.ToArray());
		}

		/// <summary>
		/// Ends the round: the next round's chests, sent as the gacha that follows (ReplyGacha).
		/// </summary>
		PacketDataSchema NextRound(Player player, StoreContent.Gacha gacha)
		{
			player.GachaRounds.Remove(gacha.id);
			player.ActiveGacha = -1;
			return Packet(0x10000E03, GachaView(player, gacha));
		}

		/// <summary>
		/// Gives up a round begun: its closed chests are shown, their items not given.
		/// </summary>
		byte[] GachaGiveUp(Player player, int gachaID)
		{
			StoreContent.Gacha gacha = GachaContent(gachaID);
			if (gacha == null)
				return GachaClosed();
			List<GachaChestSchema> chests = GachaRound(player, gacha);
			if (!chests.Any(c => c.Open))
				return Refused("no chest of this round is open");

			ReplyGachaGiveUpSchema giveUp = new ReplyGachaGiveUpSchema();
			for (int i = 0; i < chests.Count; i++)
				if (!chests[i].Open)
					giveUp.GachaCloseChestList.Add(new GachaCloseChestSchema { ItemID = chests[i].Item.ItemID, ItemContentType = chests[i].Item.ItemType, ChestIdx = (uint)i, ItemCount = 1 });
			return Packets(player, Packet(0x10000E02, giveUp), NextRound(player, gacha));
		}

		// ---- mail ----

		/// <summary>
		/// Reads mails, putting the reward of each mail read the first time into the bag, or deletes them.
		/// </summary>
		byte[] MailSpecify(Player player, RequestMailActionSchema request)
		{
			List<MailContentSchema> mails = request.MailIDList.Select(id => player.Mails.FirstOrDefault(m => m.ID == id)).ToList();
			if (mails.Count == 0 || mails.Contains(null))
				return Refused("no such mail");

			List<PacketDataSchema> packets = new List<PacketDataSchema>();
			ReplyMailActionSchema reply = new ReplyMailActionSchema();
			reply.MailIDList.AddRange(request.MailIDList);
			if (request.Action == (uint)RequestMailSpecify.MailAction.Delete_Mails)
			{
				player.Mails.RemoveAll(mails.Contains);
				reply.Action = 1810;
			}
			else
			{
				foreach (MailContentSchema mail in mails.Where(m => !m.IsRead))
				{
					mail.IsRead = true;
					packets.AddRange(AddRewards(player, RewardItems(mail.Reward)));
				}
				reply.Action = (uint)ReplySmallActionType.Success;
			}
			packets.Insert(0, Packet(0x10000700, reply));
			return Packets(player, packets.ToArray());
		}

		// ---- achievements ----

		PacketDataSchema AchievementListPacket(Player player)
		{
			ReplyAchievementListSchema list = new ReplyAchievementListSchema();
			list.AchievementList.AddRange(player.Achievements);
			return Packet(0x10000F00, list);
		}

		/// <summary>
		/// Gives the rewards of reached achievements not yet rewarded.
		/// </summary>
		byte[] AchievementReward(Player player, List<int> ids)
		{
			List<AchievementSchema> achievements = ids.Select(id => player.Achievements.FirstOrDefault(a => a.ID == id)).ToList();
			if (achievements.Count == 0 || achievements.Any(a => a == null || !a.Unlock || a.GetReward))
				return Refused("no reward to take");

			ReplyAchievementRewardSchema reply = new ReplyAchievementRewardSchema();
			List<PacketDataSchema> packets = new List<PacketDataSchema>();
			foreach (AchievementSchema achievement in achievements)
			{
				achievement.GetReward = true;
				ConfigContent.AchievementItem content = Config == null ? null : Config.achievementList.FirstOrDefault(a => a.id == achievement.ID);
				List<RewardItem> items = content == null ? new List<RewardItem>() : content.RewardItems;
				RewardSchema reward = RewardOf(items);
				AchievementRewardItemSchema given = new AchievementRewardItemSchema { ID = achievement.ID, Crystal = reward.Crystal };
				given.ItemList.AddRange(reward.RewardList);
				reply.AchievementRewardList.Add(given);
				packets.AddRange(AddRewards(player, items));
			}
			packets.Insert(0, Packet(0x10000F02, reply));
			return Packets(player, packets.ToArray());
		}

		// ---- bonus ----

		TimeSpan BonusInterval
		{
			get { return TimeSpan.FromSeconds(Config != null ? Config.dailyBonusGiveInterval : 4 * 3600); }
		}

		int BonusLimit
		{
			get { return Config != null ? Config.dailyBonusGiveLimit : 2; }
		}

		PacketDataSchema BonusInfoPacket(Player player)
		{
			return Packet(0x10000600, new ReplyBonusInfoDataSchema { LastChestRecoveredTime = player.BonusRecoveredTime });
		}

		/// <summary>
		/// Claims one stacked regular bonus (one fills each interval since the last claim, up to the limit): the
		/// rewards of the config's first bonus group.
		/// </summary>
		byte[] ClaimBonus(Player player)
		{
			DateTime last = ParseTime(player.BonusRecoveredTime);
			int stacked = Math.Min(BonusLimit, (int)((DateTime.UtcNow - last).Ticks / BonusInterval.Ticks));
			if (stacked < 1)
				return Refused("no bonus to claim yet");
			last = stacked >= BonusLimit ? DateTime.UtcNow - TimeSpan.FromTicks(BonusInterval.Ticks * (BonusLimit - 1)) : last + BonusInterval;
			player.BonusRecoveredTime = last.ToString(TIME_FORMAT);

			RewardItem[] items = Config == null ? new RewardItem[0] : Config.dailyBonusGiveGroupTable.Take(1).SelectMany(g => g.items).Select(i => i.reward).ToArray();
			BonusRewardGroupSchema group = new BonusRewardGroupSchema();
			group.RewardList.Add(RewardOf(items));
			ReplyBonusChestRewardSchema reply = new ReplyBonusChestRewardSchema();
			reply.RewardGroupList.Add(group);
			return Packets(player, new[] { Packet(0x10000601, reply), BonusInfoPacket(player) }.Concat(AddRewards(player, items)).ToArray());
		}

		// ---- advertisements ----

		static PacketDataSchema AdsPacket(int status, IEnumerable<AdvertisementSchema> ads)
		{
			ReplyAdvertisementSchema reply = new ReplyAdvertisementSchema { Status = status };
			reply.AdvertisementList.AddRange(ads);
			return Packet(0x10005000, reply);
		}

		/// <summary>
		/// The reward of a watched ad, by placement: 10 crystal, a full bar of stamina or one bag expansion;
		/// refused past the placement's limit or within its cooldown (config, in minutes).
		/// </summary>
		byte[] ClaimAdReward(Player player, string placementID)
		{
			AdvertisementSchema ad = player.Ads.FirstOrDefault(a => a.PlacementID == placementID);
			if (ad == null)
				return Refused("no ad " + placementID);
			ConfigContent.AdsSetting setting = Config == null ? null : Config.adsSetting;
			ConfigContent.AdsSetting.AdsItem rule = setting == null ? null : placementID == "General" ? setting.map : placementID == "IncreaseStamina" ? setting.stamina : setting.bag;
			if (rule != null && ((rule.limit > 0 && ad.ClaimedTimes >= rule.limit) || (ad.LastClaimingTime != "" && ParseTime(ad.LastClaimingTime).AddMinutes(rule.cd) > DateTime.UtcNow)))
				return Refused("this ad can't be claimed now");

			ad.ClaimedTimes++;
			ad.LastClaimingTime = Now;
			PacketDataSchema reward;
			if (placementID == "General")
			{
				player.Crystal += 10;
				reward = CrystalPacket(player);
			}
			else if (placementID == "IncreaseStamina")
				reward = SetStamina(player, CurrentStamina(player) + player.Info.MaxStamina);
			else
				reward = Packet(0x10000408, new ReplyBagExpandSchema { ExpandCount = ++player.ExpandCount });
			return Packets(player, reward, AdsPacket(1, new[] { ad }));
		}

		// ---- collection ----

		static PacketDataSchema CollectionPacket(int status, IEnumerable<PlayerCollectionGroupSchema> groups)
		{
			ReplyPlayerCollectionSchema reply = new ReplyPlayerCollectionSchema { Status = status };
			reply.CollectionList.AddRange(groups);
			return Packet(0x10003000, reply);
		}

		/// <summary>
		/// The crystal of a completed collection group not yet claimed.
		/// </summary>
		byte[] CollectionReward(Player player, int groupID)
		{
			PlayerCollectionGroupSchema group = player.Collection.FirstOrDefault(g => g.ID == groupID);
			if (group == null || group.Status != (int)CollectionSystem.CollectionGroup.RewardStatus.Unlock)
				return Refused("no collection reward to claim");
			group.Status = (int)CollectionSystem.CollectionGroup.RewardStatus.Claimed;

			ConfigContent.CollectionGroup content = Config == null ? null : Config.heroCollectionList.Concat(Config.equipmentCollectionList).FirstOrDefault(g => g.id == groupID);
			RewardItem[] items = { new RewardItem { type = 3, qty = content != null ? content.crystal : 0 } };
			ReplyNewlyAddedRewardSchema reply = new ReplyNewlyAddedRewardSchema();
			reply.RewardList.Add(RewardOf(items));
			return Packets(player, new[] { Packet(0x10000303, reply), CollectionPacket(1, new[] { group }) }.Concat(AddRewards(player, items)).ToArray());
		}

		// ---- GM commands (GMMainMenuCommand) ----

		/// <summary>
		/// Applies a GM command to the player's state, replying with the packets of what changed. Commands
		/// on the server's own tables (update tables, purchase info, fixed random value, daily event levels)
		/// have no state here and only succeed.
		/// </summary>
		byte[] GMCommand(Player player, int command, Dictionary<string, string> parameters)
		{
			Func<string, int> number = key => parameters.TryGetValue(key, out string value) && int.TryParse(value, out int n) ? n : 0;
			Func<string, bool> flag = key => parameters.TryGetValue(key, out string value) && value.ToLowerInvariant() == "true";
			List<PacketDataSchema> packets = new List<PacketDataSchema>();
			switch (command)
			{
			case 1: // PlayerLevel value
				player.Info.Level = number("value");
				break;
			case 2: // SetStamina value
				packets.Add(SetStamina(player, number("value")));
				break;
			case 3: // SetGold value
				player.Gold = (uint)number("value");
				packets.Add(GoldPacket(player));
				break;
			case 4: // SetCrystal value
				player.Crystal = (uint)number("value");
				packets.Add(CrystalPacket(player));
				break;
			case 5: // UnlockLevel value=all;unlockdiff: every level open up to that difficulty
				foreach (string id in ContentLevels().Select(l => l.Key))
				{
					if (!player.Levels.ContainsKey(id))
						player.Levels[id] = new LevelStatusSchema { ID = id };
					player.Levels[id].UnlockDifficulty = (uint)Math.Max(1, number("unlockdiff"));
				}
				packets.Add(LevelStatusPacket(player));
				break;
			case 6: // Hero action;id;count
				packets.AddRange(AddRewards(player, new[] { new RewardItem { type = 5, id = number("id"), qty = Math.Max(1, number("count")) } }));
				break;
			case 7: // Equipment id;level
				packets.AddRange(AddRewards(player, new[] { new RewardItem { type = 1, id = number("id"), qty = 1 } }));
				break;
			case 10: // SendMail title;description;gold;crystal
				MailContentSchema mail = new MailContentSchema { ID = ++player.LastMailID, Title = parameters.GetValueOrDefault("title", ""), Description = parameters.GetValueOrDefault("description", ""), AddTime = Now,
					Reward = new RewardSchema { Gold = (uint)Math.Max(0, number("gold")), Crystal = (uint)Math.Max(0, number("crystal")) } };
				player.Mails.Add(mail);
				packets.Add(Packet(0x10000703, mail));
				break;
			case 11: // ResetAchievement value=all or a type;unlock;reward
				string type = parameters.GetValueOrDefault("value", "all");
				foreach (AchievementSchema achievement in player.Achievements)
				{
					ConfigContent.AchievementItem content = Config == null ? null : Config.achievementList.FirstOrDefault(a => a.id == achievement.ID);
					if (type == "all" || (content != null && content.type.ToString() == type))
					{
						achievement.Unlock = flag("unlock");
						achievement.GetReward = flag("reward");
					}
				}
				packets.Add(AchievementListPacket(player));
				break;
			case 13: // GachaTicket id;qty
				packets.AddRange(AddRewards(player, new[] { new RewardItem { type = 4, id = number("id"), qty = number("qty") } }));
				break;
			case 14: // ConsumptiveItem id;type;qty
				packets.AddRange(AddRewards(player, new[] { new RewardItem { type = number("type") == STAMINA_PACKAGE ? 8 : 7, id = number("id"), qty = number("qty") } }));
				break;
			case 15: // DailyBonus action;count: resetinfo stacks the bonus full, setchestcount stacks count of it
				string action = parameters.GetValueOrDefault("action", "");
				if (action == "1" || action == "resetinfo" || action == "2" || action == "setchestcount")
				{
					int stacked = action == "1" || action == "resetinfo" ? BonusLimit : number("count");
					player.BonusRecoveredTime = (DateTime.UtcNow - TimeSpan.FromTicks(BonusInterval.Ticks * stacked)).ToString(TIME_FORMAT);
				}
				packets.Add(BonusInfoPacket(player));
				break;
			case 19: // PlayerCollection reset: every group locked and empty
				if (flag("reset"))
					foreach (PlayerCollectionGroupSchema group in player.Collection)
					{
						group.Status = 0;
						group.CollectedItems.Clear();
					}
				packets.Add(CollectionPacket(0, player.Collection));
				break;
			case 20: // ResetAdvertisement placementid (empty: every one);count
				foreach (AdvertisementSchema ad in player.Ads.Where(a => parameters.GetValueOrDefault("placementid", "") == "" || a.PlacementID == parameters["placementid"]))
				{
					ad.ClaimedTimes = number("count");
					ad.LastClaimingTime = "";
				}
				packets.Add(AdsPacket(0, player.Ads));
				break;
			}
			return Packets(player, packets.ToArray());
		}
	}
}
