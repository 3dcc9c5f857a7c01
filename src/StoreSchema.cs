/*
 * Protobuf-net contracts for store data. TriggerTimeSchema gives a time window as start and end
 * strings plus a CanBuy flag. StoreItemSchema pairs an item ID and an unsigned status with a list
 * of those windows. ReplyStoreListSchema and ReplyStoreUpdateItemSchema each send a list of store
 * items under tag 1, and ReplyStoreItemSchema sends a single optional item. Times are carried as
 * text and are not interpreted by these classes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GalriVo.Inverse
{
  [Serializable, ProtoContract(Name=@"TriggerTimeSchema")]
  public partial class TriggerTimeSchema : IExtensible
  {
		public TriggerTimeSchema() {}
		
    /// <summary>
    /// Both times are strings that default to empty and are skipped when empty, so a window with
    /// only an end time sends just tag 2.
    /// </summary>
    private string _StartTime = string.Empty;
    [ProtoMember(1, IsRequired = false, Name=@"StartTime", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }
    private string _EndTime = string.Empty;
    [ProtoMember(2, IsRequired = false, Name=@"EndTime", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string EndTime
    {
      get { return _EndTime; }
      set { _EndTime = value; }
    }
    /// <summary>
    /// CanBuy defaults to false and is written only when true, so a window with no tag 3 in the
    /// stream reads back as false.
    /// </summary>
    private bool _CanBuy;
    [ProtoMember(3, IsRequired = false, Name=@"CanBuy", DataFormat = DataFormat.Default)]
    [DefaultValue(default(bool))]
    public bool CanBuy
    {
      get { return _CanBuy; }
      set { _CanBuy = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"StoreItemSchema")]
  public partial class StoreItemSchema : IExtensible
  {
		public StoreItemSchema() {}
		
	/// <summary>
	/// Status takes tag 1 and ID takes tag 2, so code that builds or reads raw bytes must not
	/// assume the ID comes first. A status of 0 is omitted.
	/// </summary>
	private uint _Status;
	[ProtoMember(1, IsRequired = false, Name=@"Status", DataFormat = DataFormat.TwosComplement)]
	[DefaultValue(default(uint))]
	public uint Status
	{
		get { return _Status; }
		set { _Status = value; }
	}
    private int _ID;
    [ProtoMember(2, IsRequired = false, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// An item can carry several windows. They are appended in stream order during reading, and
    /// nothing here merges or sorts them.
    /// </summary>
    private readonly List<TriggerTimeSchema> _TriggerTimeList = new List<TriggerTimeSchema>();
    [ProtoMember(3, Name=@"TriggerTimeList", DataFormat = DataFormat.Default)]
    public List<TriggerTimeSchema> TriggerTimeList
    {
      get { return _TriggerTimeList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReplyStoreListSchema")]
  public partial class ReplyStoreListSchema : IExtensible
  {
		public ReplyStoreListSchema() {}
		
    private readonly List<StoreItemSchema> _StoreItemList = new List<StoreItemSchema>();
    [ProtoMember(1, Name=@"StoreItemList", DataFormat = DataFormat.Default)]
    public List<StoreItemSchema> StoreItemList
    {
      get { return _StoreItemList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReplyStoreUpdateItemSchema")]
  public partial class ReplyStoreUpdateItemSchema : IExtensible
  {
		public ReplyStoreUpdateItemSchema() {}
			
    /// <summary>
    /// Holds the same StoreItemSchema entries as ReplyStoreListSchema with the same tag and layout,
    /// so the two messages encode identically.
    /// </summary>
    private readonly List<StoreItemSchema> _UpdateStoreItemList = new List<StoreItemSchema>();
    [ProtoMember(1, Name=@"UpdateStoreItemList", DataFormat = DataFormat.Default)]
    public List<StoreItemSchema> UpdateStoreItemList
    {
      get { return _UpdateStoreItemList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
 [Serializable, ProtoContract(Name=@"ReplyStoreItemSchema")]
  public partial class ReplyStoreItemSchema : IExtensible
  {
		public ReplyStoreItemSchema() {}
		
    /// <summary>
    /// A single nested item that stays null when tag 1 is missing from the stream, so callers
    /// should check it before use.
    /// </summary>
    private StoreItemSchema _StoreItem = null;
    [ProtoMember(1, IsRequired = false, Name=@"StoreItem", DataFormat = DataFormat.Default)]
    [System.ComponentModel.DefaultValue(null)]
    public StoreItemSchema StoreItem
    {
      get { return _StoreItem; }
      set { _StoreItem = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
