using ProtoBuf;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The head every content record carries: which content it is (id and type) and its name.
    /// ContentManager files each record under its id and type.
    /// </summary>
    [ProtoContract(Name = "BaseContent")]
    public class BaseContent
    {
        /// <summary>
        /// Content types, and the item kinds that share the reward numbering (4 ticket, 7 exp, 8 stamina).
        /// Values the enum does not name (1 config, 51 image...) pass through as numbers.
        /// </summary>
        public enum ContentType
        {
            GachaTicket = 4,
            ConsumableItemExp = 7,
            ConsumableItemStamina = 8,
            CustomSkill = 22,
            Hero = 25,
            HeroClass = 26,
            Item = 28,
            Equipment = 28,
        }

        [ProtoMember(1, Name = "id")] public int id { get; set; }
        [ProtoMember(2, Name = "name")] public string name { get; set; } = string.Empty;
        [ProtoMember(3, Name = "type")] public ContentType type { get; set; }
    }
}
