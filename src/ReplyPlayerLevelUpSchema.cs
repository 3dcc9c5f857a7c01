/*
 * Carries the values sent with a level change: signed Level, Stamina and MaxStamina at tags 1 to
 * 3, and unsigned BasedBagSize and Experience at tags 4 and 5. Each is an independent field that
 * is left out when zero, so a reader gets 0 for anything the sender did not set.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyPlayerLevelUpSchema")]
    public class ReplyPlayerLevelUpSchema : global::ProtoBuf.IExtensible
    {
        public ReplyPlayerLevelUpSchema() {}
        
        private int _Level;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        /// <summary>
        /// Stamina and MaxStamina are separate fields, and this class keeps no order between them,
        /// so Stamina above MaxStamina is stored as given.
        /// </summary>
        private int _Stamina;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Stamina
        {
            get { return _Stamina; }
            set { _Stamina = value; }
        }
        private int _MaxStamina;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"MaxStamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MaxStamina
        {
            get { return _MaxStamina; }
            set { _MaxStamina = value; }
        }
        /// <summary>
        /// Spelled BasedBagSize here, while ReplyBagSchema uses BaseBagSize; the wire uses only the
        /// tag, so renaming either property leaves the format unchanged as long as the tag number
        /// stays the same.
        /// </summary>
        private uint _BasedBagSize;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"BasedBagSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint BasedBagSize
        {
            get { return _BasedBagSize; }
            set { _BasedBagSize = value; }
        }
        /// <summary>
        /// Unsigned, as in BagItemSchema: an Experience of 300 is written as key byte 0x28 followed
        /// by 0xAC 0x02.
        /// </summary>
        private uint _Experience;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"Experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Experience
        {
            get { return _Experience; }
            set { _Experience = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
