/*
 * Carries one ulong and a list of ulongs as a protobuf-net message under tags 1 and 2.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestItemPowerUpSchema")]
    public class RequestItemPowerUpSchema : global::ProtoBuf.IExtensible
    {
        public RequestItemPowerUpSchema() {}

        private ulong _TargetItem;
        /// <summary>
        /// A varint ulong. 0 is the default and is not written, and values of 2^63 or more take ten
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"TargetItem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong TargetItem
        {
            get { return _TargetItem; }
            set { _TargetItem = value; }
        }
        private readonly List<ulong> _UseItemList = new List<ulong>();
        /// <summary>
        /// Written as one tag-2 varint per entry because IsPacked is not set. Nothing here stops
        /// the list from repeating an entry or containing TargetItem itself.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"UseItemList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<ulong> UseItemList
        {
            get { return _UseItemList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
