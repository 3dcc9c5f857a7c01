/*
 * Resolves display text for game content by id. Each Get...ID method builds a localization key
 * from a fixed pattern, and the matching getter first asks SSLocalization for that key. Only when
 * that lookup fails does it fall back to text stored in ContentManager's content data. Heroes,
 * skills, items, sale areas, store items and world maps are fetched through a ContentManager
 * accessor and null-checked; gacha, achievement, daily bonus area, event, ticket, stamina and exp
 * entries are found by scanning a list. Localized text always wins, so a key present in the
 * localization data hides the content's own text.
 */
namespace GalriVo.Inverse
{
    /// <summary>
    /// All members are static, and the public constructor does nothing, so callers use the methods
    /// without creating an instance.
    /// </summary>
    public class ContentLocaleTable
    {
        public ContentLocaleTable()
        {
        }

        /// <summary>
        /// Key for a hero's name; for example, id 12 gives "HERO_12_NAME". GetHeroName looks up
        /// this exact key, so localization entries must follow the same format to be found.
        /// </summary>
        public static string GetHeroNameID(int id)
        {
            return string.Format("HERO_{0}_NAME", id);
        }

        public static string GetHeroName(int id)
        {
            string name = string.Empty;
            // An out argument must be assigned by the callee, so the empty initial value is always
            // replaced. If the key is missing and no hero content exists, the method returns
            // whatever TryGetString left in name.
            if (!SSLocalization.Instance.TryGetString(GetHeroNameID(id), out name))
            {
                // Fallback only: the name comes from the hero's base content record and is used
                // just when no localized entry exists.
                HeroContent heroContent = ContentManager.Instance.GetHeroContent(id);
                if (heroContent != null)
                {
                    name = heroContent.baseContent.name;
                }
            }
            return name;
        }

        /// <summary>
        /// Key for a skill description; for example, id 40 gives "SKILL_40_DESC".
        /// </summary>
        public static string GetSkillDescID(int id)
        {
            return string.Format("SKILL_{0}_DESC", id);
        }

        public static string GetSkillDesc(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetSkillDescID(id), out desc))
            {
                // Skill descriptions fall back to the custom skill content for the id, read from
                // its description field.
                CustomSkillContent customSkillContent = ContentManager.Instance.GetCustomSkillContent(id);
                if (customSkillContent != null)
                {
                    desc = customSkillContent.description;
                }
            }
            return desc;
        }

        public static string GetItemNameID(int id)
        {
            return string.Format("ITEM_{0}_NAME", id);
        }

        public static string GetItemName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetItemNameID(id), out name))
            {
                // The fallback name comes from the item's base content, whereas GetItemDesc reads
                // description directly on the item content.
                ItemContent itemContent = ContentManager.Instance.GetItemContent(id);
                if (itemContent != null)
                {
                    name = itemContent.baseContent.name;
                }
            }
            return name;
        }

        /// <summary>
        /// Shares the ITEM_{id} prefix with GetItemNameID and differs only in the suffix; for
        /// example, id 3 gives "ITEM_3_DESC" next to "ITEM_3_NAME".
        /// </summary>
        public static string GetItemDescID(int id)
        {
            return string.Format("ITEM_{0}_DESC", id);
        }

        public static string GetItemDesc(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetItemDescID(id), out desc))
            {
                // Same accessor as GetItemName. A null result leaves the TryGetString output as
                // the return value.
                ItemContent itemContent = ContentManager.Instance.GetItemContent(id);
                if (itemContent != null)
                {
                    desc = itemContent.description;
                }
            }
            return desc;
        }

        public static string GetGachaNameID(int id)
        {
            return string.Format("GACHA_{0}_NAME", id);
        }

        public static string GetGachaName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetGachaNameID(id), out name))
            {
                // Gacha entries have no direct accessor, so the store content's gacha list is
                // scanned linearly. The break keeps the first entry with a matching id if ids
                // repeat. An id absent from the list returns whatever TryGetString left in name.
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                foreach (StoreContent.Gacha gacha in storeContent.gachaList)
                {
                    if (gacha.id == id)
                    {
                        name = gacha.name;
                        break;
                    }
                }
            }
            return name;
        }

        public static string GetGachaDescID(int id)
        {
            return string.Format("GACHA_{0}_DESC", id);
        }

        public static string GetGachaDesc(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetGachaDescID(id), out desc))
            {
                // Same scan as GetGachaName, but it reads the description of the first gacha with
                // a matching id.
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                foreach (StoreContent.Gacha gacha in storeContent.gachaList)
                {
                    if (gacha.id == id)
                    {
                        desc = gacha.description;
                        break;
                    }
                }
            }
            return desc;
        }

        public static string GetAchievementNameID(int id)
        {
            return string.Format("ACHIEVEMENT_{0}_NAME", id);
        }

        public static string GetAchievementName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetAchievementNameID(id), out name))
            {
                // Achievement text lives in the config content, found by scanning achievementList
                // for the first matching id.
                ConfigContent configContent = ContentManager.Instance.GetConfigContent();
                foreach (ConfigContent.AchievementItem achievement in configContent.achievementList)
                {
                    if (achievement.id == id)
                    {
                        name = achievement.name;
                        break;
                    }
                }
            }
            return name;
        }

        public static string GetAchievementDescID(int id)
        {
            return string.Format("ACHIEVEMENT_{0}_DESC", id);
        }

        public static string GetAchievementDesc(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetAchievementDescID(id), out desc))
            {
                // Mirrors GetAchievementName over the same list, reading description instead of
                // name.
                ConfigContent configContent = ContentManager.Instance.GetConfigContent();
                foreach (ConfigContent.AchievementItem achievement in configContent.achievementList)
                {
                    if (achievement.id == id)
                    {
                        desc = achievement.description;
                        break;
                    }
                }
            }
            return desc;
        }

        /// <summary>
        /// Key for a daily bonus area name; for example, id 2 gives "DAILY_BONUS_AREA_2_NAME".
        /// </summary>
        public static string GetDailyBonusAreaNameID(int id)
        {
            return string.Format("DAILY_BONUS_AREA_{0}_NAME", id);
        }

        public static string GetDailyBonusAreaName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetDailyBonusAreaNameID(id), out name))
            {
                // Daily bonus areas are also read from config content, taking the first entry in
                // dailyBonusAreaList whose id matches.
                ConfigContent configContent = ContentManager.Instance.GetConfigContent();
                foreach (ConfigContent.DailyBonusArea dailyBonusArea in configContent.dailyBonusAreaList)
                {
                    if (dailyBonusArea.id == id)
                    {
                        name = dailyBonusArea.name;
                        break;
                    }
                }
            }
            return name;
        }

        public static string GetDailyBonusAreaDescriptionID(int id)
        {
            return string.Format("DAILY_BONUS_AREA_{0}_DESC", id);
        }

        public static string GetDailyBonusAreaDescription(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetDailyBonusAreaDescriptionID(id), out desc))
            {
                // Same scan as GetDailyBonusAreaName; only the field read differs.
                ConfigContent configContent = ContentManager.Instance.GetConfigContent();
                foreach (ConfigContent.DailyBonusArea dailyBonusArea in configContent.dailyBonusAreaList)
                {
                    if (dailyBonusArea.id == id)
                    {
                        desc = dailyBonusArea.description;
                        break;
                    }
                }
            }
            return desc;
        }

        public static string GetSaleAreaNameID(int id)
        {
            return string.Format("SALE_AREA_{0}_NAME", id);
        }

        public static string GetSaleAreaName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetSaleAreaNameID(id), out name))
            {
                // Sale areas have their own ContentManager accessor, so no list scan is needed. A
                // null result keeps the TryGetString output.
                StoreContent.SaleArea saleArea = ContentManager.Instance.GetSaleArea(id);
                if (saleArea != null)
                {
                    name = saleArea.name;
                }
            }
            return name;
        }

        public static string GetStoreItemNameID(int id)
        {
            return string.Format("STORE_ITEM_{0}_NAME", id);
        }

        public static string GetStoreItemName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetStoreItemNameID(id), out name))
            {
                // Name, title and description of a store item all fall back to the same
                // GetStoreItem lookup, each reading a different field.
                StoreContent.StoreItem storeItem = ContentManager.Instance.GetStoreItem(id);
                if (storeItem != null)
                {
                    name = storeItem.name;
                }
            }
            return name;
        }

        /// <summary>
        /// The title key differs from the name key only in its suffix; for example, id 7 gives
        /// "STORE_ITEM_7_TITLE" rather than "STORE_ITEM_7_NAME".
        /// </summary>
        public static string GetStoreItemTitleID(int id)
        {
            return string.Format("STORE_ITEM_{0}_TITLE", id);
        }

        public static string GetStoreItemTitle(int id)
        {
            string title = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetStoreItemTitleID(id), out title))
            {
                StoreContent.StoreItem storeItem = ContentManager.Instance.GetStoreItem(id);
                if (storeItem != null)
                {
                    title = storeItem.title;
                }
            }
            return title;
        }

        public static string GetStoreItemDescriptionID(int id)
        {
            return string.Format("STORE_ITEM_{0}_DESC", id);
        }

        public static string GetStoreItemDescription(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetStoreItemDescriptionID(id), out desc))
            {
                // Falls back to the store item's description field when no localized description
                // exists.
                StoreContent.StoreItem storeItem = ContentManager.Instance.GetStoreItem(id);
                if (storeItem != null)
                {
                    desc = storeItem.description;
                }
            }
            return desc;
        }

        /// <summary>
        /// Map keys are qualified by world as well as map id; for example, world 2 and map 5 give
        /// "IW_W_2_M_5_NAME". The same map id in another world therefore gets a separate entry.
        /// </summary>
        public static string GetMapNameID(int worldID, int mapID)
        {
            return string.Format("IW_W_{0}_M_{1}_NAME", worldID, mapID);
        }

        public static string GetMapName(int worldID, int mapID)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetMapNameID(worldID, mapID), out name))
            {
                // The fallback resolves the map through both ids, so a map id alone cannot be used
                // here.
                WorldContent.World.Map map = ContentManager.Instance.GetMap(worldID, mapID);
                if (map != null)
                {
                    name = map.name;
                }
            }
            return name;
        }

        /// <summary>
        /// Extends the map key with the chapter id; for example, (2, 5, 1) gives
        /// "IW_W_2_M_5_C_1_NAME".
        /// </summary>
        public static string GetChapterNameID(int worldID, int mapID, int chapterID)
        {
            return string.Format("IW_W_{0}_M_{1}_C_{2}_NAME", worldID, mapID, chapterID);
        }

        public static string GetChapterName(int worldID, int mapID, int chapterID)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetChapterNameID(worldID, mapID, chapterID), out name))
            {
                WorldContent.World.Map.Chapter chapter = ContentManager.Instance.GetChapter(worldID, mapID, chapterID);
                if (chapter != null)
                {
                    name = chapter.name;
                }
            }
            return name;
        }

        /// <summary>
        /// Adds the level id to the chapter key; for example, (1, 2, 3, 4) gives
        /// "IW_W_1_M_2_C_3_L_4_NAME".
        /// </summary>
        public static string GetLevelNameID(int worldID, int mapID, int chapterID, int levelID)
        {
            return string.Format("IW_W_{0}_M_{1}_C_{2}_L_{3}_NAME", worldID, mapID, chapterID, levelID);
        }

        public static string GetLevelName(int worldID, int mapID, int chapterID, int levelID)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetLevelNameID(worldID, mapID, chapterID, levelID), out name))
            {
                // The fallback walks the full world, map, chapter and level path to reach the
                // level record.
                WorldContent.World.Map.Chapter.Level level = ContentManager.Instance.GetLevel(worldID, mapID, chapterID, levelID);
                if (level != null)
                {
                    name = level.name;
                }
            }
            return name;
        }

        /// <summary>
        /// Keyed by event type id; for example, 3 gives "EVENT_TYPE_3_DESC". The fallback reads the
        /// description of the world content's event icon that has the same id.
        /// </summary>
        public static string GetLevelEventDescID(int id)
        {
            return string.Format("EVENT_TYPE_{0}_DESC", id);
        }

        public static string GetLevelEventDesc(int id)
        {
            string desc = string.Empty;
            // Returns as soon as localized text is found, and returns straight from the loop on
            // the first matching icon. This gives the same result as the flag-and-break form the
            // other getters use.
            if (SSLocalization.Instance.TryGetString(GetLevelEventDescID(id), out desc))
            {
                return desc;
            }
            WorldContent worldContent = ContentManager.Instance.GetWorldContent();
            foreach (WorldContent.EventIcon eventIcon in worldContent.eventIconList)
            {
                if (eventIcon.id == id)
                {
                    return eventIcon.description;
                }
            }
            // Reached only when neither source has the id; desc then holds whatever TryGetString
            // assigned.
            return desc;
        }

        public static string GetEventLevelNameID(int id)
        {
            return string.Format("EVENT_LEVEL_{0}_NAME", id);
        }

        public static string GetEventLevelName(int id)
        {
            string name = string.Empty;
            if (SSLocalization.Instance.TryGetString(GetEventLevelNameID(id), out name))
            {
                return name;
            }
            WorldContent worldContent = ContentManager.Instance.GetWorldContent();
            // Event levels are matched by id alone in the flat eventLevelList, unlike
            // GetLevelName, which needs the world, map and chapter ids.
            foreach (WorldContent.World.Map.Chapter.Level eventLevel in worldContent.eventLevelList)
            {
                if (eventLevel.id == id)
                {
                    return eventLevel.name;
                }
            }
            return name;
        }

        /// <summary>
        /// The distinct prefix keeps ticket keys apart from gacha keys; for example, id 5 gives
        /// "GACHA_TICKET_5_NAME", not "GACHA_5_NAME".
        /// </summary>
        public static string GetGachaTicketNameID(int id)
        {
            return string.Format("GACHA_TICKET_{0}_NAME", id);
        }

        public static string GetGachaTicketName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetGachaTicketNameID(id), out name))
            {
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                // Scans the store's gachaTicketList and takes the first ticket whose id matches.
                foreach (StoreContent.GachaTicket gachaTicket in storeContent.gachaTicketList)
                {
                    if (gachaTicket.id == id)
                    {
                        name = gachaTicket.name;
                        break;
                    }
                }
            }
            return name;
        }

        public static string GetGachaTicketDescriptionID(int id)
        {
            return string.Format("GACHA_TICKET_{0}_DESC", id);
        }

        public static string GetGachaTicketDescription(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetGachaTicketDescriptionID(id), out desc))
            {
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                // Same ticket scan as GetGachaTicketName, reading description.
                foreach (StoreContent.GachaTicket gachaTicket in storeContent.gachaTicketList)
                {
                    if (gachaTicket.id == id)
                    {
                        desc = gachaTicket.description;
                        break;
                    }
                }
            }
            return desc;
        }

        public static string GetStaminaItemNameID(int id)
        {
            return string.Format("STAMINA_ITEM_{0}_NAME", id);
        }

        public static string GetStaminaItemName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetStaminaItemNameID(id), out name))
            {
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                // Stamina items are found by scanning the store's staminaItemList; the first match
                // supplies the name.
                foreach (StoreContent.StaminaItem staminaItem in storeContent.staminaItemList)
                {
                    if (staminaItem.id == id)
                    {
                        name = staminaItem.name;
                        break;
                    }
                }
            }
            return name;
        }

        public static string GetStaminaItemDescriptionID(int id)
        {
            return string.Format("STAMINA_ITEM_{0}_DESC", id);
        }

        public static string GetStaminaItemDescription(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetStaminaItemDescriptionID(id), out desc))
            {
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                // Same stamina item scan, reading description.
                foreach (StoreContent.StaminaItem staminaItem in storeContent.staminaItemList)
                {
                    if (staminaItem.id == id)
                    {
                        desc = staminaItem.description;
                        break;
                    }
                }
            }
            return desc;
        }

        public static string GetExpItemNameID(int id)
        {
            return string.Format("EXP_ITEM_{0}_NAME", id);
        }

        public static string GetExpItemName(int id)
        {
            string name = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetExpItemNameID(id), out name))
            {
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                // Exp items are found by scanning the store's expItemList; the break keeps the
                // first matching id.
                foreach (StoreContent.ExpItem expItem in storeContent.expItemList)
                {
                    if (expItem.id == id)
                    {
                        name = expItem.name;
                        break;
                    }
                }
            }
            return name;
        }

        public static string GetExpItemDescriptionID(int id)
        {
            return string.Format("EXP_ITEM_{0}_DESC", id);
        }

        public static string GetExpItemDescription(int id)
        {
            string desc = string.Empty;
            if (!SSLocalization.Instance.TryGetString(GetExpItemDescriptionID(id), out desc))
            {
                StoreContent storeContent = ContentManager.Instance.GetStoreContent();
                // Same exp item scan as GetExpItemName, reading description.
                foreach (StoreContent.ExpItem expItem in storeContent.expItemList)
                {
                    if (expItem.id == id)
                    {
                        desc = expItem.description;
                        break;
                    }
                }
            }
            return desc;
        }
    }
}
