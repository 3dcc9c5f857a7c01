/*
 * Holds one weighted reward entry, a float chance paired with a RewardItem, in a protobuf-net
 * message with fields 1 and 2.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code


namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChanceRewardItem")]
    public class ChanceRewardItem : global::ProtoBuf.IExtensible
    {
        private float _chance;
        /// <summary>
        /// Written as a 4-byte fixed float. A chance of 0 equals the declared DefaultValue, so
        /// protobuf-net leaves it off the wire and a reader gets 0 back from the field's own
        /// default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [System.ComponentModel.DefaultValue(default(float))]
        public float chance
        {
            get { return _chance; }
            set { _chance = value; }
        }

        private RewardItem _item;

        /// <summary>
        /// A null item is not written. After reading a message without field 2 it stays null, so
        /// readers of item must allow for that.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "item", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public RewardItem item
        {
            get { return _item; }
            set { _item = value; }
        }
        /// <summary>
        /// Keeps unknown fields met while reading so that they are written back out unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }

}

#endregion
#pragma warning restore CS1591, CS0612
