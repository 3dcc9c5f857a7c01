/*
 * A protobuf-net message holding one repeated int field at tag 1. Fields it does not declare are
 * kept in the extension object, so they survive a read and a rewrite.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeamListSchema")]
    public class TeamListSchema : global::ProtoBuf.IExtensible
    {
        public TeamListSchema() {}

        /// <summary>
        /// The list has no setter. Reading appends into it, so merging a second message adds to the
        /// items already there.
        /// </summary>
        private readonly List<int> _MemberList = new List<int>();
        [global::ProtoBuf.ProtoMember(1, Name=@"MemberList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> MemberList
        {
            get { return _MemberList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
