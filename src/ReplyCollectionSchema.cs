/*
 * Protobuf-net contracts for a player's collection progress. ReplyPlayerCollectionSchema pairs an
 * overall status code with a list of PlayerCollectionGroupSchema groups. Each group holds a group
 * ID, its own status and the IDs of the items collected in it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GalriVo.Inverse
{
  [Serializable, ProtoContract(Name=@"PlayerCollectionGroupSchema")]
  public partial class PlayerCollectionGroupSchema : IExtensible
  {
  	public PlayerCollectionGroupSchema() {}
  	
    private int _ID;
    [ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// Status is a plain int with a default of 0, so a group whose status is 0 is sent without tag
    /// 2 and reads back as 0.
    /// </summary>
    private int _Status;
    [ProtoMember(2, IsRequired = false, Name=@"Status", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int Status
    {
      get { return _Status; }
      set { _Status = value; }
    }
    /// <summary>
    /// Collected item IDs are appended during reading. Each is a separate varint entry, and nothing
    /// here removes duplicates.
    /// </summary>
    private readonly List<int> _CollectedItems = new List<int>();
    [ProtoMember(3, Name=@"CollectedItems", DataFormat = DataFormat.TwosComplement)]
    public List<int> CollectedItems
    {
      get { return _CollectedItems; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReplyPlayerCollectionSchema")]
  public partial class ReplyPlayerCollectionSchema : IExtensible
  {
  	public ReplyPlayerCollectionSchema() {}
  	
  	/// <summary>
  	/// The top-level status uses tag 1 and the group list tag 2, whereas in the group type the
  	/// status is tag 2. Code that reads raw bytes must keep the two layouts apart.
  	/// </summary>
  	private int _Status;
    [ProtoMember(1, IsRequired = false, Name=@"Status", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int Status
    {
      get { return _Status; }
      set { _Status = value; }
    }
  	
    private readonly List<PlayerCollectionGroupSchema> _CollectionList = new List<PlayerCollectionGroupSchema>();
    [ProtoMember(2, Name=@"CollectionList", DataFormat = DataFormat.Default)]
    public List<PlayerCollectionGroupSchema> CollectionList
    {
      get { return _CollectionList; }
    }
		
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
