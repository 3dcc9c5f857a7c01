/*
 * Wraps a repeated list of BagItemSchema entries under tag 1, each written as a length-delimited
 * sub-message. The list is created with the object and never replaced, so an empty reply
 * serializes to zero bytes and still reads back as an empty, non-null list.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagAddItemsSchema")]
    public class ReplyBagAddItemsSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBagAddItemsSchema() {}
        
        private readonly global::System.Collections.Generic.List<BagItemSchema> _ItemList = new global::System.Collections.Generic.List<BagItemSchema>();
        [global::ProtoBuf.ProtoMember(1, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BagItemSchema> ItemList
        {
            get { return _ItemList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
