namespace GalriVo.Inverse
{
    /// <summary>
    /// An item a hero's level-cap step gives. No script reads its fields.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EGiveItem")]
    public class EGiveItem : global::ProtoBuf.IExtensible
    {
        public EGiveItem() {}

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
