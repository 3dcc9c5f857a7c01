/*
 * A protobuf-net message pairing nested HeroStateSchema messages at tag 1 with ulong members at
 * tag 2. Fields it does not declare are kept in the extension object.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeamSchema")]
    public class TeamSchema : global::ProtoBuf.IExtensible
    {
        public TeamSchema() {}

        /// <summary>
        /// Both lists are exposed without setters, so reading appends entries in wire order and
        /// callers change them in place.
        /// </summary>
        private readonly List<HeroStateSchema> _HeroStateList = new List<HeroStateSchema>();
        [global::ProtoBuf.ProtoMember(1, Name=@"HeroStateList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<HeroStateSchema> HeroStateList
        {
            get { return _HeroStateList; }
        }
        /// <summary>
        /// Unlike the int list in TeamListSchema, these members are ulong, so values beyond int's
        /// range fit here.
        /// </summary>
        private readonly List<ulong> _MemberList = new List<ulong>();
        [global::ProtoBuf.ProtoMember(2, Name=@"MemberList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> MemberList
        {
            get { return _MemberList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
