/*
 * Protobuf reply that carries a status int and a repeated list of advertisement messages;
 * protobuf-net reads tag 1 into Status and appends each tag-2 entry to the list.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyAdvertisementSchema")]
    public class ReplyAdvertisementSchema : global::ProtoBuf.IExtensible
    {
        public ReplyAdvertisementSchema() {}

        private int _Status;
        /// <summary>
        /// A Status of 0 is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// The list is readonly and getter-only, so protobuf-net adds into this existing list
        /// rather than replacing it; it is never null, and an empty reply leaves it empty.
        /// </summary>
        private readonly List<AdvertisementSchema> _AdvertisementList = new List<AdvertisementSchema>();
        [global::ProtoBuf.ProtoMember(2, Name=@"AdvertisementList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<AdvertisementSchema> AdvertisementList
        {
            get { return _AdvertisementList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
