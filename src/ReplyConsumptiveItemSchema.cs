/*
 * Protobuf-net contracts for consumable items. ReplyConsumptiveItemSchema describes one entry by
 * ID, type code and quantity. ReplyBagConsumptiveItemUpdateSchema carries a list of such entries.
 * The same entry type also appears inside achievement reward items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GalriVo.Inverse
{
  [Serializable, ProtoContract(Name=@"ReplyConsumptiveItemSchema")]
  public partial class ReplyConsumptiveItemSchema : IExtensible
  {
		public ReplyConsumptiveItemSchema() {}
		
    private int _ID;
    [ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// Type is a bare int code. A value of zero is omitted when writing and reads back as 0.
    /// </summary>
    private int _Type;
    [ProtoMember(2, IsRequired = false, Name=@"Type", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int Type
    {
      get { return _Type; }
      set { _Type = value; }
    }
    /// <summary>
    /// The quantity is signed, so a negative value is accepted and is encoded as a ten-byte varint.
    /// A value of 0 is not written.
    /// </summary>
    private int _Qty;
    [ProtoMember(3, IsRequired = false, Name=@"Qty", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int Qty
    {
      get { return _Qty; }
      set { _Qty = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReplyBagConsumptiveItemUpdateSchema")]
  public partial class ReplyBagConsumptiveItemUpdateSchema : IExtensible
  {
		public ReplyBagConsumptiveItemUpdateSchema() {}
		
    /// <summary>
    /// An update with an empty list writes no fields at all, which gives a zero-length message.
    /// </summary>
    private readonly List<ReplyConsumptiveItemSchema> _ConsumptiveItems = new List<ReplyConsumptiveItemSchema>();
    [ProtoMember(1, Name=@"ConsumptiveItems", DataFormat = DataFormat.Default)]
    public List<ReplyConsumptiveItemSchema> ConsumptiveItems
    {
      get { return _ConsumptiveItems; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
