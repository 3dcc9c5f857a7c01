namespace GalriVo.Inverse
{
    /// <summary>
    /// Reply packet IDs: 0x10000000 plus the ID of the request they answer; notices take a free
    /// number in their group.
    /// </summary>
    public enum PacketID_Enum : uint
    {
        NOTIFY_GAME_MAINTENANCE = 0x10000001,
        REPLY_PLAYER_SESSION_ID = 0x10000100,
        REPLY_PLAYER_LEVEL_UP = 0x10000102,
        REPLY_PLAYER_STAMINA_RECOVERY = 0x10000103,
        REPLY_LEVEL_REWARD = 0x10000301,
        REPLY_LEVEL_REWARD_NEWLY_ADDED = 0x10000303,
        NOTIFY_BATTLE_TEAM_LIST = 0x10000500,
        NOTIFY_TEAM_HERO_STATE = 0x10000501,
        REPLY_GET_MAIL_SPECIFY = 0x10000700,
        REPLY_GET_MAIL_LIST = 0x10000701,
        NOTIFY_MAIL_ADD = 0x10000703,
        REPLY_STORE_LIST = 0x10000800,
        REPLY_STORE_UPDATE_ITEM = 0x10000801,
        RESULT_BUY_ITEM = 0x10000802,
        REPLY_RECEIPT_VERIFY = 0x10000900,
        NOTIFY_EQUIPMENT_UPGRADE = 0x10002000,
        REPLY_PLAYER_COLLECTION = 0x10003000,
    }
}
