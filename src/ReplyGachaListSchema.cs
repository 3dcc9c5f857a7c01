/*
 * Carries an int and a list of GachaSchema entries as a protobuf-net message. Tag 1 holds
 * ActiveID, and tag 2 repeats once per list item as its own embedded message; tags this contract
 * doesn't declare are kept in the extension object.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyGachaListSchema")]
    public class ReplyGachaListSchema : global::ProtoBuf.IExtensible
    {
        public ReplyGachaListSchema() {}

        private int _ActiveID;
        /// <summary>
        /// Written as a plain varint. 0 equals the declared default, so it is left out, and a
        /// reader that sees no tag 1 keeps 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ActiveID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ActiveID
        {
            get { return _ActiveID; }
            set { _ActiveID = value; }
        }
        private readonly List<GachaSchema> _GachaList = new List<GachaSchema>();
        [global::ProtoBuf.ProtoMember(2, Name=@"GachaList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<GachaSchema> GachaList
        {
            get { return _GachaList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
