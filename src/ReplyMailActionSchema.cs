/*
 * Carries a uint and a list of ints as a protobuf-net message under tags 1 and 2; the extension
 * object keeps any other tags.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyMailActionSchema")]
    public class ReplyMailActionSchema : global::ProtoBuf.IExtensible
    {
        public ReplyMailActionSchema() {}

        private uint _Action;
        /// <summary>
        /// Shares uint as its underlying type with ReplySmallActionType, so a cast between them
        /// keeps the value. 0 is the default and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Action", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Action
        {
            get { return _Action; }
            set { _Action = value; }
        }
        private readonly List<int> _MailIDList = new List<int>();
        /// <summary>
        /// Each int is its own tag-2 varint because IsPacked is not set, and a negative id takes
        /// ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"MailIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> MailIDList
        {
            get { return _MailIDList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
