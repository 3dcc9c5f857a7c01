/*
 * Reports a sell outcome as one bool at tag 1. False is the default and is not written, so a
 * failed result serializes to zero bytes and an empty payload also reads back as false.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagSellResultSchema")]
    public class ReplyBagSellResultSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBagSellResultSchema() {}
        
        private bool _Success;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Success", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
