/*
 * Defines the bag reply and the reward messages, all as protobuf-net contracts. ReplyBagSchema
 * combines currency, capacity numbers and three repeated lists. RewardSchema repeats the item,
 * ticket and consumable lists beside a currency pair, and BonusRewardGroupSchema and
 * ReplyBonusChestRewardSchema wrap RewardSchema in two further layers of lists. Separately,
 * ReplyBonusInfoDataSchema holds ExtraBonusGroupDataSchema entries, which hold
 * BonusRewardItemDataSchema entries, which hold RewardItemDataSchema entries. Every collection is
 * a get-only list created with its owner, so deserialization fills it in place and none is ever
 * null.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBagSchema")]
    public class ReplyBagSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBagSchema() {}
        
        /// <summary>
        /// Declared first but tagged 6: the tag identifies the field on the wire, not the
        /// declaration order. Each item is a length-delimited sub-message with key byte (6 &lt;&lt;
        /// 3) | 2 = 50, written once per element.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BagItemSchema> _ItemList = new global::System.Collections.Generic.List<BagItemSchema>();
        [global::ProtoBuf.ProtoMember(6, Name=@"ItemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BagItemSchema> ItemList
        {
            get { return _ItemList; }
        }
  
        /// <summary>
        /// Gold and Crystal are unsigned varints at tags 1 and 2. A value of 0 is not written, so a
        /// reader cannot tell an explicit zero from an absent field.
        /// </summary>
        private uint _Gold;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }
        /// <summary>
        /// DefaultValueAttribute is the full name of the same attribute written as DefaultValue
        /// above, so Crystal and the fields below follow the same rule of leaving out zero.
        /// </summary>
        private uint _Crystal;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
        public uint Crystal
        {
            get { return _Crystal; }
            set { _Crystal = value; }
        }
        /// <summary>
        /// BaseBagSize, ExpandCount and MaxExpandCount are stored as three separate fields at tags
        /// 3 to 5. This class derives nothing from them, so any total capacity or limit check has
        /// to be computed by whoever reads the reply.
        /// </summary>
        private uint _BaseBagSize;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"BaseBagSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
        public uint BaseBagSize
        {
            get { return _BaseBagSize; }
            set { _BaseBagSize = value; }
        }
        private uint _ExpandCount;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ExpandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
        public uint ExpandCount
        {
            get { return _ExpandCount; }
            set { _ExpandCount = value; }
        }
        private uint _MaxExpandCount;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"MaxExpandCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(uint))]
        public uint MaxExpandCount
        {
            get { return _MaxExpandCount; }
            set { _MaxExpandCount = value; }
        }
        /// <summary>
        /// Each GachaTicketSchema element is written as a tag-7 sub-message; its contents are
        /// defined by that type, not here.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GachaTicketSchema> _GachaTickets = new global::System.Collections.Generic.List<GachaTicketSchema>();
        [global::ProtoBuf.ProtoMember(7, Name=@"GachaTickets", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GachaTicketSchema> GachaTickets
        {
            get { return _GachaTickets; }
        }
  
        /// <summary>
        /// Tag 8 holds the consumable entries. As with the other lists, an empty list writes
        /// nothing and reads back as an empty list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ReplyConsumptiveItemSchema> _ConsumptiveItems = new global::System.Collections.Generic.List<ReplyConsumptiveItemSchema>();
        [global::ProtoBuf.ProtoMember(8, Name=@"ConsumptiveItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ReplyConsumptiveItemSchema> ConsumptiveItems
        {
            get { return _ConsumptiveItems; }
        }
  
        /// <summary>
        /// Keeps fields whose tags this reply does not bind, for example a tag-9 field, so
        /// serializing the object again writes them back out unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Describes one reward entry by signed Type, ID and Qty plus a list of Parameters strings.
    /// This class gives no meaning to Type or to the strings, so it cannot check that an ID or a
    /// parameter fits the given Type.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardItemDataSchema")]
    public class RewardItemDataSchema : global::ProtoBuf.IExtensible
    {
        public RewardItemDataSchema() {}
        
        /// <summary>
        /// Type and ID are signed varints at tags 1 and 2; either one being 0 is indistinguishable
        /// on the wire from the field being absent.
        /// </summary>
        private int _Type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        private int _ID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// Qty is signed, so a negative quantity is accepted and round-trips as a ten-byte
        /// sign-extended varint, while 0 is not written at all.
        /// </summary>
        private int _Qty;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Qty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Qty
        {
            get { return _Qty; }
            set { _Qty = value; }
        }
        /// <summary>
        /// Each string is written as its own tag-4 length-delimited UTF-8 field in list order; an
        /// empty string is still written as a zero-length element, so element positions are
        /// preserved.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _Parameters = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(4, Name=@"Parameters", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> Parameters
        {
            get { return _Parameters; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Groups a list of RewardItemDataSchema entries with a Countdown, a remaining-claims count and
    /// a fixed-claims flag. The three scalar values are independent fields, and this class keeps no
    /// relation between them.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BonusRewardItemDataSchema")]
    public class BonusRewardItemDataSchema : global::ProtoBuf.IExtensible
    {
        public BonusRewardItemDataSchema() {}
        
        private readonly global::System.Collections.Generic.List<RewardItemDataSchema> _RewardItemDataList = new global::System.Collections.Generic.List<RewardItemDataSchema>();
        [global::ProtoBuf.ProtoMember(1, Name=@"RewardItemDataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<RewardItemDataSchema> RewardItemDataList
        {
            get { return _RewardItemDataList; }
        }
  
        /// <summary>
        /// Countdown is stored only as a signed number; this class does not advance or decrement
        /// it.
        /// </summary>
        private int _Countdown;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Countdown", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int Countdown
        {
            get { return _Countdown; }
            set { _Countdown = value; }
        }
        /// <summary>
        /// Signed, so a negative RemainingClaimTimes is stored and round-trips as it is; nothing
        /// here clamps it at 0.
        /// </summary>
        private int _RemainingClaimTimes;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"RemainingClaimTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int RemainingClaimTimes
        {
            get { return _RemainingClaimTimes; }
            set { _RemainingClaimTimes = value; }
        }
        /// <summary>
        /// False is the default and is not written, so an absent tag 4 and an explicit false read
        /// back the same.
        /// </summary>
        private bool _HasFixedClaimTimes;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"HasFixedClaimTimes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool HasFixedClaimTimes
        {
            get { return _HasFixedClaimTimes; }
            set { _HasFixedClaimTimes = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Describes one bonus group by ID, a scheduling flag, start and end times held as strings, and
    /// its reward list. The time strings are never parsed here, so their format is whatever the
    /// sender wrote, and both start as "" rather than null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ExtraBonusGroupDataSchema")]
    public class ExtraBonusGroupDataSchema : global::ProtoBuf.IExtensible
    {
        public ExtraBonusGroupDataSchema() {}
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// IsScheduled does not gate StartTime or EndTime here: the strings are stored and written
        /// whether the flag is true or false.
        /// </summary>
        private bool _IsScheduled;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"IsScheduled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsScheduled
        {
            get { return _IsScheduled; }
            set { _IsScheduled = value; }
        }
        private string _StartTime = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"StartTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        private string _EndTime = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        /// <summary>
        /// Each element is a full BonusRewardItemDataSchema, so this list sits two levels of
        /// nesting above the RewardItemDataSchema entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BonusRewardItemDataSchema> _RewardList = new global::System.Collections.Generic.List<BonusRewardItemDataSchema>();
        [global::ProtoBuf.ProtoMember(5, Name=@"RewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BonusRewardItemDataSchema> RewardList
        {
            get { return _RewardList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Top of the bonus-info chain: a time string at tag 1 and a list of ExtraBonusGroupDataSchema
    /// groups at tag 2. An empty reply serializes to nothing and reads back with "" and an empty
    /// list.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBonusInfoDataSchema")]
    public class ReplyBonusInfoDataSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBonusInfoDataSchema() {}
        
        private string _LastChestRecoveredTime = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"LastChestRecoveredTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string LastChestRecoveredTime
        {
            get { return _LastChestRecoveredTime; }
            set { _LastChestRecoveredTime = value; }
        }
        /// <summary>
        /// Groups are kept in the order they arrive; nothing here removes duplicate IDs or sorts by
        /// time.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ExtraBonusGroupDataSchema> _ExtraBonusRewardGroupDataList = new global::System.Collections.Generic.List<ExtraBonusGroupDataSchema>();
        [global::ProtoBuf.ProtoMember(2, Name=@"ExtraBonusRewardGroupDataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ExtraBonusGroupDataSchema> ExtraBonusRewardGroupDataList
        {
            get { return _ExtraBonusRewardGroupDataList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Bundles one reward as two currency amounts and three lists that reuse the bag element types,
    /// so an item decoded here has the same shape as one in ReplyBagSchema.ItemList. Its tags run
    /// from 1 to 5, whereas ReplyBagSchema puts ItemList at tag 6, so the two messages cannot be
    /// decoded as each other even where field names match.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RewardSchema")]
    public class RewardSchema : global::ProtoBuf.IExtensible
    {
        public RewardSchema() {}
        
        private uint _Gold;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Gold
        {
            get { return _Gold; }
            set { _Gold = value; }
        }
        private uint _Crystal;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Crystal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint Crystal
        {
            get { return _Crystal; }
            set { _Crystal = value; }
        }
        /// <summary>
        /// BagItemSchema entries at tag 3; each carries its own optional EquipmentData, which stays
        /// null when absent.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BagItemSchema> _RewardList = new global::System.Collections.Generic.List<BagItemSchema>();
        [global::ProtoBuf.ProtoMember(3, Name=@"RewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BagItemSchema> RewardList
        {
            get { return _RewardList; }
        }
  
        private readonly global::System.Collections.Generic.List<GachaTicketSchema> _GachaTickets = new global::System.Collections.Generic.List<GachaTicketSchema>();
        [global::ProtoBuf.ProtoMember(4, Name=@"GachaTickets", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GachaTicketSchema> GachaTickets
        {
            get { return _GachaTickets; }
        }
  
        private readonly global::System.Collections.Generic.List<ReplyConsumptiveItemSchema> _ConsumptiveItems = new global::System.Collections.Generic.List<ReplyConsumptiveItemSchema>();
        [global::ProtoBuf.ProtoMember(5, Name=@"ConsumptiveItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ReplyConsumptiveItemSchema> ConsumptiveItems
        {
            get { return _ConsumptiveItems; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Pairs a signed group ID with a list of RewardSchema entries. Nothing here keeps IDs unique
    /// within a chest reply, so two groups with the same ID are both stored.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BonusRewardGroupSchema")]
    public class BonusRewardGroupSchema : global::ProtoBuf.IExtensible
    {
        public BonusRewardGroupSchema() {}
        
        private int _ID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private readonly global::System.Collections.Generic.List<RewardSchema> _RewardList = new global::System.Collections.Generic.List<RewardSchema>();
        [global::ProtoBuf.ProtoMember(2, Name=@"RewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<RewardSchema> RewardList
        {
            get { return _RewardList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    /// Outermost chest reward reply. Its one list holds groups, each group holds RewardSchema
    /// entries, and each of those holds item lists, giving three nested layers of length-delimited
    /// sub-messages under tag 1.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyBonusChestRewardSchema")]
    public class ReplyBonusChestRewardSchema : global::ProtoBuf.IExtensible
    {
        public ReplyBonusChestRewardSchema() {}
        
        private readonly global::System.Collections.Generic.List<BonusRewardGroupSchema> _RewardGroupList = new global::System.Collections.Generic.List<BonusRewardGroupSchema>();
        [global::ProtoBuf.ProtoMember(1, Name=@"RewardGroupList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BonusRewardGroupSchema> RewardGroupList
        {
            get { return _RewardGroupList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
