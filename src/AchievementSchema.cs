/*
 * Defines protobuf-net message contracts for achievement state and rewards: one achievement's
 * flags, a list reply, an unlock reply carrying IDs, reward payloads and gacha-ticket updates.
 * Larger messages nest smaller ones. AchievementRewardItemSchema embeds BagItemSchema,
 * GachaTicketSchema and ReplyConsumptiveItemSchema entries, and ReplyAchievementRewardSchema and
 * ReplyBagGachaTicketUpdateSchema wrap lists of these. The number in each ProtoMember is the wire
 * tag, so renaming a property is harmless, but changing or reusing a tag breaks compatibility with
 * data already encoded. Each class keeps an extension object, so fields with tags it does not
 * declare survive a read followed by a write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace GalriVo.Inverse
{
  [Serializable, ProtoContract(Name=@"AchievementSchema")]
  public partial class AchievementSchema : IExtensible
  {
		/// <summary>
		/// The parameterless constructor lets protobuf-net create an instance before it fills the
		/// members from the stream.
		/// </summary>
		public AchievementSchema() {}
		
    /// <summary>
    /// Tag 1 is written as a plain varint. Because IsRequired is false and the default is 0, an ID
    /// of 0 is left out of the output and reads back as 0, while a negative ID such as -1 takes ten
    /// bytes.
    /// </summary>
    private int _ID;
    [ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// Both booleans default to false and are written only when true, so a message for an
    /// achievement with neither flag set can carry nothing but its ID.
    /// </summary>
    private bool _Unlock;
    [ProtoMember(2, IsRequired = false, Name=@"Unlock", DataFormat = DataFormat.Default)]
    [DefaultValue(default(bool))]
    public bool Unlock
    {
      get { return _Unlock; }
      set { _Unlock = value; }
    }
    private bool _GetReward;
    [ProtoMember(3, IsRequired = false, Name=@"GetReward", DataFormat = DataFormat.Default)]
    [DefaultValue(default(bool))]
    public bool GetReward
    {
      get { return _GetReward; }
      set { _GetReward = value; }
    }
    /// <summary>
    /// Holds fields read from the stream whose tags this contract does not declare.
    /// GetExtensionObject creates it only when createIfMissing is true and otherwise may return
    /// null.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReplyAchievementListSchema")]
  public partial class ReplyAchievementListSchema : IExtensible
  {
		public ReplyAchievementListSchema() {
      
    }
		
    /// <summary>
    /// The list is created once and has no setter, so it is never null and deserialization appends
    /// parsed entries to it. An empty list writes no bytes for tag 1.
    /// </summary>
    private readonly List<AchievementSchema> _AchievementList = new List<AchievementSchema>();
    [ProtoMember(1, Name=@"AchievementList", DataFormat = DataFormat.Default)]
    public List<AchievementSchema> AchievementList
    {
      get { return _AchievementList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReplyAchievementUnlockSchema")]
  public partial class ReplyAchievementUnlockSchema : IExtensible
  {
		public ReplyAchievementUnlockSchema() {}
			
    /// <summary>
    /// Repeated varint IDs with no IsPacked set, so each element is written with its own tag;
    /// duplicates are kept in the order they were sent.
    /// </summary>
    private readonly List<int> _IDList = new List<int>();
    [ProtoMember(1, Name=@"IDList", DataFormat = DataFormat.TwosComplement)]
    public List<int> IDList
    {
      get { return _IDList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"GachaTicketSchema")]
  public partial class GachaTicketSchema : IExtensible
  {
		public GachaTicketSchema() {}
		
    private int _ID;
    [ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// Reading appends to this list, so deserializing into an instance that already holds IDs
    /// merges the two sets rather than replacing them.
    /// </summary>
    private readonly List<int> _GachaIDList = new List<int>();
    [ProtoMember(2, Name=@"GachaIDList", DataFormat = DataFormat.TwosComplement)]
    public List<int> GachaIDList
    {
      get { return _GachaIDList; }
    }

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
  
  [Serializable, ProtoContract(Name=@"AchievementRewardItemSchema")]
  public partial class AchievementRewardItemSchema : IExtensible
  {
  	public AchievementRewardItemSchema() {}
  	
    private int _ID;
    [ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
		
    /// <summary>
    /// An unsigned amount encoded as a varint. Zero is omitted, so a reward with no crystals
    /// carries only its ID and its lists.
    /// </summary>
    private uint _Crystal;
    [ProtoMember(2, IsRequired = false, Name=@"Crystal", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(uint))]
    public uint Crystal
    {
      get { return _Crystal; }
      set { _Crystal = value; }
    }
	
    /// <summary>
    /// Each element is a nested message written length-prefixed under tag 3 and decoded into a new
    /// BagItemSchema that is appended to the list.
    /// </summary>
    private readonly List<BagItemSchema> _ItemList = new List<BagItemSchema>();
    [ProtoMember(3, Name=@"ItemList", DataFormat = DataFormat.Default)]
    public List<BagItemSchema> ItemList
    {
      get { return _ItemList; }
    }
    
    private readonly List<GachaTicketSchema> _GachaTickets = new List<GachaTicketSchema>();
    [ProtoMember(4, Name=@"GachaTickets", DataFormat = DataFormat.Default)]
    public List<GachaTicketSchema> GachaTickets
    {
      get { return _GachaTickets; }
    }

    /// <summary>
    /// Uses the same ReplyConsumptiveItemSchema contract that ReplyBagConsumptiveItemUpdateSchema
    /// lists, so an item entry has the same layout in both messages.
    /// </summary>
    private readonly List<ReplyConsumptiveItemSchema> _ConsumptiveItems = new List<ReplyConsumptiveItemSchema>();
    [ProtoMember(5, Name=@"ConsumptiveItems", DataFormat = DataFormat.Default)]
    public List<ReplyConsumptiveItemSchema> ConsumptiveItems
    {
      get { return _ConsumptiveItems; }
    }
    
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReplyAchievementRewardSchema")]
  public partial class ReplyAchievementRewardSchema : IExtensible
  {
    /// <summary>
    /// Each reward item in the list is decoded on its own, so one entry can carry crystals while
    /// another carries only gacha tickets.
    /// </summary>
    private readonly List<AchievementRewardItemSchema> _AchievementRewardList = new List<AchievementRewardItemSchema>();
    [ProtoMember(1, Name=@"AchievementRewardList", DataFormat = DataFormat.Default)]
    public List<AchievementRewardItemSchema> AchievementRewardList
    {
      get { return _AchievementRewardList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
 [Serializable, ProtoContract(Name=@"ReplyBagGachaTicketUpdateSchema")]
  public partial class ReplyBagGachaTicketUpdateSchema : IExtensible
  {
    /// <summary>
    /// Carries the same GachaTicketSchema entries as AchievementRewardItemSchema.GachaTickets, but
    /// as a standalone message with the list at tag 1.
    /// </summary>
    private readonly List<GachaTicketSchema> _GachaTickets = new List<GachaTicketSchema>();
    [ProtoMember(1, Name=@"GachaTickets", DataFormat = DataFormat.Default)]
    public List<GachaTicketSchema> GachaTickets
    {
      get { return _GachaTickets; }
    }
		
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);		
  }
}
