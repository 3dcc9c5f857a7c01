namespace GalriVo.Inverse
{
    /// <summary>
    /// How a tutorial click step finds its target: a named button, or an item on the active page by
    /// index or ID.
    /// </summary>
    public enum UITutorialTargetType
    {
        UI_BUTTON,
        CHAPTER_ITEM_INDEX,
        TEAM_MEMBER_SLOT_NUMBER,
        LEVEL_ITEM_INDEX,
        BAG_HERO_ID,
        BAG_HERO_INDEX,
        BAG_EQUIPMENT_ID,
        GACHA_CHEST_INDEX,
        BAG_EQUIPMENT_INDEX,
    }
}
