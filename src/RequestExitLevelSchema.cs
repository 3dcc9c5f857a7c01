/*
 * Carries a string id, a bool and two lists as a protobuf-net message under tags 1 to 4. The lists
 * are get-only and are filled by Add or by the deserializer appending.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestExitLevelSchema")]
    public class RequestExitLevelSchema : global::ProtoBuf.IExtensible
    {
        public RequestExitLevelSchema() {}

        private string _ID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private bool _Status;
        /// <summary>
        /// False is the default and is not written, so only true puts a tag-2 byte on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Status", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        private readonly List<ulong> _Heroes = new List<ulong>();
        /// <summary>
        /// Each ulong goes out as its own tag-3 varint because IsPacked is not set, and values of
        /// 2^63 and above take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"Heroes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> Heroes
        {
            get { return _Heroes; }
        }
        private readonly List<int> _UnlockIDList = new List<int>();
        /// <summary>
        /// Separate from Heroes; nothing here enforces any tie in length or order between the two
        /// lists.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"UnlockIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> UnlockIDList
        {
            get { return _UnlockIDList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
