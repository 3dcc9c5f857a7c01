/*
 * Carries a string id, a float and an int as a protobuf-net message under tags 1 to 3, with
 * unknown tags kept in the extension object.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestEnterLevelSchema")]
    public class RequestEnterLevelSchema : global::ProtoBuf.IExtensible
    {
        public RequestEnterLevelSchema() {}

        private string _ID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private float _Difficulty;
        /// <summary>
        /// FixedSize means four bytes on the wire for any nonzero value, such as 1.5f. 0 is the
        /// default and is dropped, so reading an absent tag 2 also yields 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Difficulty", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float Difficulty
        {
            get { return _Difficulty; }
            set { _Difficulty = value; }
        }
        private int _TeamID;
        /// <summary>
        /// A varint int: 0 is skipped, small positives take one byte, and a negative value takes
        /// ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"TeamID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int TeamID
        {
            get { return _TeamID; }
            set { _TeamID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
