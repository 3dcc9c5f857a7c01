/*
 * A protobuf-net reply for an equipment upgrade. It carries a status code, an optional nested
 * equipment item and a list of float values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GalriVo.Inverse
{
  [Serializable, ProtoContract(Name=@"ReplyUpgradeEquipmentSchema")]
  public partial class ReplyUpgradeEquipmentSchema : IExtensible
  {
		public ReplyUpgradeEquipmentSchema() {}
				
		private int _Status;
    [ProtoMember(1, IsRequired = false, Name=@"Status", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int Status
    {
      get { return _Status; }
      set { _Status = value; }
    }
    /// <summary>
    /// A null Equipment is not written. When tag 2 is absent from the stream the property stays
    /// null, so readers must check it before use.
    /// </summary>
    private BagItemSchema _Equipment = null;
    [ProtoMember(2, IsRequired = false, Name=@"Equipment", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue(null)]
    public BagItemSchema Equipment
    {
      get { return _Equipment; }
      set { _Equipment = value; }
    }
			
    /// <summary>
    /// FixedSize makes each float a 4-byte value on the wire. For example, three values cost three
    /// tags plus twelve bytes of data.
    /// </summary>
    private readonly List<float> _UpgradedFields = new List<float>();
    [ProtoMember(3, Name=@"UpgradedFields", DataFormat = DataFormat.FixedSize)]
    public List<float> UpgradedFields
    {
      get { return _UpgradedFields; }
    }
	
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
