/*
 * Carries a repeated list of 64-bit GUIDs under tag 1, written one keyed varint per element
 * because IsPacked is unset. The list is never null, duplicates are kept in the order given, and
 * reading into an existing instance appends to whatever it already holds.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagRemoveItemsSchema")]
    public class ReplyBagRemoveItemsSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBagRemoveItemsSchema() {}
        
        private readonly global::System.Collections.Generic.List<ulong> _GUIDList = new global::System.Collections.Generic.List<ulong>();
        [global::ProtoBuf.ProtoMember(1, Name=@"GUIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<ulong> GUIDList
        {
            get { return _GUIDList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
