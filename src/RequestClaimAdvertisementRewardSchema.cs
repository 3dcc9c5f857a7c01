/*
 * A request made of two optional strings, PlacementID in field 1 and Parameter in field 2. Both
 * start empty, so an untouched instance serializes to zero bytes.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
    [global::ProtoBuf.ProtoContract(Name = @"RequestClaimAdvertisementRewardSchema")]
    [global::System.Serializable]
    public partial class RequestClaimAdvertisementRewardSchema : global::ProtoBuf.IExtensible
    {
        private string _PlacementID = string.Empty;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"PlacementID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string PlacementID
        {
            get { return _PlacementID; }
            set { _PlacementID = value; }
        }

        /// <summary>
        /// Free-form text with no structure enforced here. An empty Parameter is dropped on write
        /// and reads back as empty.
        /// </summary>
        private string _Parameter = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Parameter", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Parameter
        {
            get { return _Parameter; }
            set { _Parameter = value; }
        }

        /// <summary>
        /// Undeclared fields from the input are kept here and written back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
