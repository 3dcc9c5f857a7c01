/*
 * Protobuf-net message for one gacha. It has six scalar fields under tags 1 to 6 (GachaID, Cost,
 * LinkAtlas and ImageID as int varints, Protect as a uint varint, Renew as a flag) and the
 * repeated GachaChestList under tag 7, each element an embedded GachaChestSchema. Scalars equal to
 * their defaults are left out of the output, so 0 and false read back the same whether they were
 * written or not.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GachaSchema")]
    public class GachaSchema : global::ProtoBuf.IExtensible
    {
        public GachaSchema() {}

        private int _GachaID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"GachaID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int GachaID
        {
            get { return _GachaID; }
            set { _GachaID = value; }
        }
        /// <summary>
        /// A signed int written as a plain varint, so a negative value takes ten bytes on the wire
        /// rather than failing.
        /// </summary>
        private int _Cost;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }
        private bool _Renew;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Renew", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Renew
        {
            get { return _Renew; }
            set { _Renew = value; }
        }
        private uint _Protect;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Protect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Protect
        {
            get { return _Protect; }
            set { _Protect = value; }
        }
        private int _LinkAtlas;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"LinkAtlas", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int LinkAtlas
        {
            get { return _LinkAtlas; }
            set { _LinkAtlas = value; }
        }
        private int _ImageID;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ImageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ImageID
        {
            get { return _ImageID; }
            set { _ImageID = value; }
        }
        /// <summary>
        /// Readonly and getter-only: reading fills this existing list, appending after any entries
        /// it already has, and elements go on the wire in list order.
        /// </summary>
        private readonly List<GachaChestSchema> _GachaChestList = new List<GachaChestSchema>();
        [global::ProtoBuf.ProtoMember(7, Name=@"GachaChestList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<GachaChestSchema> GachaChestList
        {
            get { return _GachaChestList; }
        }
        /// <summary>
        /// Fields of the gacha message that this class lacks are held here; each chest in the list
        /// keeps its own separately.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
