/*
 * Carries a single unsigned Gold amount under tag 1. For a Gold of 150 the serializer writes the
 * key byte 0x08 followed by the varint bytes 0x96 0x01, while a Gold of 0 is left out and reads
 * back as 0.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagCurrencySchema")]
    public class ReplyBagCurrencySchema : global::ProtoBuf.IExtensible
    {
        public ReplyBagCurrencySchema() {}
        
        private uint _Gold;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
