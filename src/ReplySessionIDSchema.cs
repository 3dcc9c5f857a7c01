/*
 * Carries a single signed SessionID at tag 1. A SessionID of 0 is never written, so a session of 0
 * and an empty payload decode to the same object, and a negative ID takes ten varint bytes.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplySessionIDSchema")]
    public class ReplySessionIDSchema : global::ProtoBuf.IExtensible
    {
        public ReplySessionIDSchema() {}
        
        private int _SessionID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"SessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int SessionID
        {
            get { return _SessionID; }
            set { _SessionID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
