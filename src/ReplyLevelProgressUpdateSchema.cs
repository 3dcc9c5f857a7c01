/*
 * Carries one signed Progress value at tag 1 as a TwosComplement varint. A Progress of 0 is not
 * written, 5 takes two bytes including its key, and any negative value takes eleven: one key byte
 * plus ten sign-extended varint bytes.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyLevelProgressUpdateSchema")]
    public class ReplyLevelProgressUpdateSchema : global::ProtoBuf.IExtensible
    {
        public ReplyLevelProgressUpdateSchema() {}
        
        private int _Progress;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Progress
        {
            get { return _Progress; }
            set { _Progress = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
