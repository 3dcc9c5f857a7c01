/*
 * Protobuf message for one mail, using tags 1 to 9, which protobuf-net builds through the
 * parameterless constructor and setters. Text fields start as empty strings and the reward as
 * null, so any field the data leaves out reads back as that starting value. When writing, values
 * equal to their DefaultValue are left out.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MailContentSchema")]
    public class MailContentSchema : global::ProtoBuf.IExtensible
    {
        public MailContentSchema() {}

        private int _ID;
        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative ID takes ten bytes on the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private bool _IsRead;
        /// <summary>
        /// A false IsRead is not written, and a reader that finds no field 2 keeps false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"IsRead", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsRead
        {
            get { return _IsRead; }
            set { _IsRead = value; }
        }
        private string _TitleID = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"TitleID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string TitleID
        {
            get { return _TitleID; }
            set { _TitleID = value; }
        }
        /// <summary>
        /// An empty Title equals its default and is omitted when writing; the same holds for each
        /// string field here.
        /// </summary>
        private string _Title = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        private string _DescriptionID = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"DescriptionID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DescriptionID
        {
            get { return _DescriptionID; }
            set { _DescriptionID = value; }
        }
        private string _Description = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        /// <summary>
        /// AddTime is carried as text; this class only stores the string and does no parsing of it.
        /// </summary>
        private string _AddTime = "";
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"AddTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }
        private string _GroupID = "";
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"GroupID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }
        /// <summary>
        /// Reward is a nested RewardSchema message; when field 9 is absent it stays null, so
        /// callers must check it before reading a reward.
        /// </summary>
        private RewardSchema _Reward = null;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RewardSchema Reward
        {
            get { return _Reward; }
            set { _Reward = value; }
        }
        /// <summary>
        /// Keeps fields with unknown tags so they are written back out; it is created lazily when
        /// GetExtensionObject is called with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
