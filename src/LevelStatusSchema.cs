/*
 * Carries one status entry as a protobuf-net message: a string ID, an unlock difficulty number and
 * three repeated fields. The lists have no setters, so deserialization appends decoded elements to
 * the list instances that already exist. Reading into an object that already holds data therefore
 * adds to its contents rather than replacing them.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelStatusSchema")]
    public class LevelStatusSchema : global::ProtoBuf.IExtensible
    {
        public LevelStatusSchema() {}
        
        /// <summary>
        /// Starts as the empty string, and because of DefaultValue("") an empty ID is not written;
        /// a reader then keeps "" rather than null.
        /// </summary>
        private string _ID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private uint _UnlockDifficulty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"UnlockDifficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint UnlockDifficulty
        {
            get { return _UnlockDifficulty; }
            set { _UnlockDifficulty = value; }
        }
        /// <summary>
        /// Readonly and created with the object, so the list is never null. IsPacked is unset, so
        /// each element is written with its own tag-3 key and varint, and three entries cost three
        /// keys.
        /// </summary>
        private readonly global::System.Collections.Generic.List<uint> _ClearedDifficulties = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(3, Name=@"ClearedDifficulties", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> ClearedDifficulties
        {
            get { return _ClearedDifficulties; }
        }
  
        /// <summary>
        /// Both bool lists encode each element as a varint 0 or 1. Nothing in this class ties their
        /// lengths to ClearedDifficulties, so code that indexes the lists together must compare
        /// their counts first.
        /// </summary>
        private readonly global::System.Collections.Generic.List<bool> _ClearedDifficultyList = new global::System.Collections.Generic.List<bool>();
        [global::ProtoBuf.ProtoMember(4, Name=@"ClearedDifficultyList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<bool> ClearedDifficultyList
        {
            get { return _ClearedDifficultyList; }
        }
  
        private readonly global::System.Collections.Generic.List<bool> _OneTimeDropStatusList = new global::System.Collections.Generic.List<bool>();
        [global::ProtoBuf.ProtoMember(5, Name=@"OneTimeDropStatusList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<bool> OneTimeDropStatusList
        {
            get { return _OneTimeDropStatusList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
