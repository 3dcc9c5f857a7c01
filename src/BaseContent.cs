namespace GalriVo.Inverse
{
    /// <summary>
    /// The head every content record carries: which content it is (id and type) and its name.
    /// ContentManager files each record under its id and type.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BaseContent")]
    public class BaseContent : global::ProtoBuf.IExtensible
    {
        public BaseContent() {}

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

        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private ContentType _type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(ContentType))]
        public ContentType type
        {
            get { return _type; }
            set { _type = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
