/*
 * Protobuf-net contracts for event level progress. EventLevelSchema holds one level's ID, its end
 * time and its per-difficulty completion counts. ModifyEventLevelStatusSchema and
 * ReplyEventLevelStatusSchema each wrap a list of these under tag 1. The two wrappers have the
 * same layout, so bytes written as one can be read as the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GalriVo.Inverse
{
  [Serializable, ProtoContract(Name=@"EventLevelSchema")]
  public partial class EventLevelSchema : IExtensible
  {
  	public EventLevelSchema() {}
  	
    private int _ID;
    [ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// The end time is kept as a string under tag 2. It is not parsed here, and an empty string is
    /// omitted from the output.
    /// </summary>
    private string _EndTime = string.Empty;
    [ProtoMember(2, IsRequired = false, Name=@"EndTime", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string EndTime
    {
      get { return _EndTime; }
      set { _EndTime = value; }
    }
    /// <summary>
    /// The counts are positional, one per difficulty in list order, so index 0 is the first
    /// difficulty. Reading appends to the list, and because the member is not marked packed, each
    /// int is written with its own tag.
    /// </summary>
    private readonly List<int> _DifficultyFinishedCountList = new List<int>();
    [ProtoMember(3, Name=@"DifficultyFinishedCountList", DataFormat = DataFormat.TwosComplement)]
    public List<int> DifficultyFinishedCountList
    {
      get { return _DifficultyFinishedCountList; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ModifyEventLevelStatusSchema")]
  public partial class ModifyEventLevelStatusSchema : IExtensible
  {
  	public ModifyEventLevelStatusSchema() {}
  	
    /// <summary>
    /// A reader that receives this list gets one EventLevelSchema for each encoded entry, in stream
    /// order.
    /// </summary>
    private readonly List<EventLevelSchema> _EventLevelList = new List<EventLevelSchema>();
    [ProtoMember(1, Name=@"EventLevelList", DataFormat = DataFormat.Default)]
    public List<EventLevelSchema> EventLevelList
    {
      get { return _EventLevelList; }
    }
		
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReplyEventLevelStatusSchema")]
  public partial class ReplyEventLevelStatusSchema : IExtensible
  {
  	public ReplyEventLevelStatusSchema() {}
  	
    private readonly List<EventLevelSchema> _EventLevelList = new List<EventLevelSchema>();
    [ProtoMember(1, Name=@"EventLevelList", DataFormat = DataFormat.Default)]
    public List<EventLevelSchema> EventLevelList
    {
      get { return _EventLevelList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
