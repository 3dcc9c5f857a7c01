/*
 * Describes one reward as a protobuf-net message of ints for type, id and qty plus a list of
 * string parameters. ChanceRewardItem wraps it with a chance. Each int is omitted on write at 0
 * and reads back as 0, and parameters is a read-only list that is appended to on read.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RewardItem")]
    public class RewardItem : global::ProtoBuf.IExtensible
    {
        private int _type;
        /// <summary>
        /// A varint. A negative value is legal and takes 10 bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        private int _id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _qty;

        /// <summary>
        /// Omitted at 0, so a zero quantity and a missing quantity read the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "qty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int qty
        {
            get { return _qty; }
            set { _qty = value; }
        }

        /// <summary>
        /// Kept in wire order. An empty string in the list is still written as its own element,
        /// unlike an empty scalar string field.
        /// </summary>
        private readonly List<string> _parameters = new List<string>();

        [global::ProtoBuf.ProtoMember(4, Name = "parameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> parameters
        {
            get { return _parameters; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }

}

#endregion
#pragma warning restore CS1591, CS0612
