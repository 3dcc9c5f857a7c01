/*
 * Defines the protobuf-net message types for store configuration. A root StoreContent holds scalar
 * settings and lists of gachas, drop groups, purchasable items, tickets, sale areas, stamina items
 * and exp items, plus the nested types those lists contain. Gacha and GachaRenew each point at a
 * GachaGroup, whose GachaChest entries hold normal and protect drop lists. SaleArea nests
 * SaleGroup, which nests StoreItem with an optional CostProduct and RewardItem list. The types
 * only hold data: every property maps to a numbered protobuf field, and each type keeps an
 * extension object so fields it does not map survive a read and rewrite.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
namespace GalriVo.Inverse
{
  /// <summary>
  /// Root message of the store tree. Readers match fields by the ProtoMember numbers, not by
  /// property names or order. Changing a number on an existing member makes old data land in the
  /// wrong member or be treated as unknown. The ProtoContract Name only affects schema output.
  /// </summary>
  [Serializable, ProtoContract(Name="StoreContent")]
  public class StoreContent : IExtensible
  {
    /// <summary>
    /// A nested message reference with no initializer. protobuf-net writes nothing for a null
    /// reference, so after a read this stays null whenever the sender left it unset. Callers must
    /// check it before use.
    /// </summary>
    private BaseContent _baseContent;
    /// <summary>
    /// Every scalar initializer in this file must equal the DefaultValue on its property.
    /// protobuf-net omits a value equal to DefaultValue when writing and leaves the field alone
    /// when the tag is absent on read. Example: extendBoxAmount 5 is not written at all, and
    /// reading it back yields 5 only because this initializer supplies it. With a mismatched
    /// initializer, an omitted 5 would come back as that other value.
    /// </summary>
    private int _extendBoxAmount = 5;
    private int _extendBoxCost = 1;
    private int _extendBoxLimit = 100;
    private int _recoverStaminaCost = 99;
    /// <summary>
    /// Collections are created here and exposed through getter-only properties. On read,
    /// protobuf-net appends decoded elements into these existing instances. Without the initializer
    /// there would be no list to fill and no setter through which the serializer could assign one.
    /// </summary>
    private List<StoreContent.Gacha> _gachaList = new List<StoreContent.Gacha>();
    /// <summary>
    /// The element type comes from WorldContent. Changing that contract changes the nested bytes
    /// written for this field as well.
    /// </summary>
    private List<WorldContent.DropGroup> _gachaDropGroupList = new List<WorldContent.DropGroup>();
    private List<StoreContent.IAPItem> _iapList = new List<StoreContent.IAPItem>();
    private List<StoreContent.GachaTicket> _gachaTicketList = new List<StoreContent.GachaTicket>();
    private List<StoreContent.SaleArea> _saleAreaList = new List<StoreContent.SaleArea>();
    private int _tutorialGachaQty = 9;
    private List<StoreContent.StaminaItem> _staminaItemList = new List<StoreContent.StaminaItem>();
    private List<StoreContent.ExpItem> _expItemList = new List<StoreContent.ExpItem>();
    private int _linkToStamina = 1;
    private int _linkToGold = 1;
    private int _linkToCrystal = 1;
    /// <summary>
    /// Holds wire fields this class has no member for. It is created lazily by GetExtensionObject
    /// below and written back out on serialize. Null until the serializer first needs it.
    /// </summary>
    private IExtension extensionObject;

    [ProtoMember(1, IsRequired=false, Name="baseContent", DataFormat=DataFormat.Default), DefaultValue(null)]
    public BaseContent baseContent
    {
      get
      {
        return this._baseContent;
      }
      set
      {
        this._baseContent = value;
      }
    }

    /// <summary>
    /// TwosComplement writes the int as a plain varint. A small positive value such as 5 takes one
    /// byte, but any negative value takes ten bytes because it is sign-extended to 64 bits.
    /// </summary>
    [ProtoMember(2, IsRequired=false, Name="extendBoxAmount", DataFormat=DataFormat.TwosComplement), DefaultValue(5)]
    public int extendBoxAmount
    {
      get
      {
        return this._extendBoxAmount;
      }
      set
      {
        this._extendBoxAmount = value;
      }
    }

    [ProtoMember(3, IsRequired=false, Name="extendBoxCost", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
    public int extendBoxCost
    {
      get
      {
        return this._extendBoxCost;
      }
      set
      {
        this._extendBoxCost = value;
      }
    }

    [ProtoMember(4, IsRequired=false, Name="extendBoxLimit", DataFormat=DataFormat.TwosComplement), DefaultValue(100)]
    public int extendBoxLimit
    {
      get
      {
        return this._extendBoxLimit;
      }
      set
      {
        this._extendBoxLimit = value;
      }
    }

    [ProtoMember(5, IsRequired=false, Name="recoverStaminaCost", DataFormat=DataFormat.TwosComplement), DefaultValue(99)]
    public int recoverStaminaCost
    {
      get
      {
        return this._recoverStaminaCost;
      }
      set
      {
        this._recoverStaminaCost = value;
      }
    }

    /// <summary>
    /// This list has no IsRequired or DefaultValue. An empty list writes no bytes. Each element is
    /// written as its own length-delimited entry with tag 6, and on read each entry is appended in
    /// arrival order.
    /// </summary>
    [ProtoMember(6, Name="gachaList", DataFormat=DataFormat.Default)]
    public List<StoreContent.Gacha> gachaList
    {
      get
      {
        return this._gachaList;
      }
    }

    [ProtoMember(7, Name="gachaDropGroupList", DataFormat=DataFormat.Default)]
    public List<WorldContent.DropGroup> gachaDropGroupList
    {
      get
      {
        return this._gachaDropGroupList;
      }
    }

    [ProtoMember(8, Name="iapList", DataFormat=DataFormat.Default)]
    public List<StoreContent.IAPItem> iapList
    {
      get
      {
        return this._iapList;
      }
    }

    [ProtoMember(9, Name="gachaTicketList", DataFormat=DataFormat.Default)]
    public List<StoreContent.GachaTicket> gachaTicketList
    {
      get
      {
        return this._gachaTicketList;
      }
    }

    [ProtoMember(10, Name="saleAreaList", DataFormat=DataFormat.Default)]
    public List<StoreContent.SaleArea> saleAreaList
    {
      get
      {
        return this._saleAreaList;
      }
    }

    /// <summary>
    /// Same default rule as the fields above: 9 is never written and reads back as 9 from the
    /// initializer. A sender therefore cannot distinguish "absent" from "explicitly 9".
    /// </summary>
    [ProtoMember(11, IsRequired=false, Name="tutorialGachaQty", DataFormat=DataFormat.TwosComplement), DefaultValue(9)]
    public int tutorialGachaQty
    {
      get
      {
        return this._tutorialGachaQty;
      }
      set
      {
        this._tutorialGachaQty = value;
      }
    }

    /// <summary>
    /// Elements are StaminaItem messages, each with its own id, image, value and text fields.
    /// </summary>
    [ProtoMember(12, Name="staminaItemList", DataFormat=DataFormat.Default)]
    public List<StoreContent.StaminaItem> staminaItemList
    {
      get
      {
        return this._staminaItemList;
      }
    }

    /// <summary>
    /// Same handling as staminaItemList. The element type ExpItem has its own contract, so the two
    /// lists stay independent on the wire.
    /// </summary>
    [ProtoMember(13, Name="expItemList", DataFormat=DataFormat.Default)]
    public List<StoreContent.ExpItem> expItemList
    {
      get
      {
        return this._expItemList;
      }
    }

    /// <summary>
    /// linkToStamina, linkToGold and linkToCrystal all default to 1. Each is omitted on write when
    /// 1 and read back as 1 when absent. A value of 0 is written explicitly as a one-byte varint.
    /// </summary>
    [ProtoMember(14, IsRequired=false, Name="linkToStamina", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
    public int linkToStamina
    {
      get
      {
        return this._linkToStamina;
      }
      set
      {
        this._linkToStamina = value;
      }
    }

    [ProtoMember(15, IsRequired=false, Name="linkToGold", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
    public int linkToGold
    {
      get
      {
        return this._linkToGold;
      }
      set
      {
        this._linkToGold = value;
      }
    }

    [ProtoMember(16, IsRequired=false, Name="linkToCrystal", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
    public int linkToCrystal
    {
      get
      {
        return this._linkToCrystal;
      }
      set
      {
        this._linkToCrystal = value;
      }
    }

    /// <summary>
    /// protobuf-net calls this explicit interface method to reach the extension store. The field is
    /// passed by ref so Extensible can create and store a new extension in it when createIfMissing
    /// is true. When it is false and none exists yet, the result is null.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    /// <summary>
    /// One chest inside a GachaGroup: an int type plus two StageDrop lists. Neither list has a
    /// setter, so both keep the instance created by their initializer.
    /// </summary>
    [Serializable, ProtoContract(Name="GachaChest")]
    public class GachaChest : IExtensible
    {
      /// <summary>
      /// No initializer, so the field starts at 0, matching DefaultValue(0). An absent type
      /// therefore reads as 0.
      /// </summary>
      private int _type;
      /// <summary>
      /// StageDrop is a WorldContent.World message type. Both drop lists use it, and each is
      /// written as repeated length-delimited entries under its own tag (2 and 3).
      /// </summary>
      private List<WorldContent.World.StageDrop> _normalDrop = new List<WorldContent.World.StageDrop>();
      private List<WorldContent.World.StageDrop> _protectDrop = new List<WorldContent.World.StageDrop>();
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int type
      {
        get
        {
          return this._type;
        }
        set
        {
          this._type = value;
        }
      }

      [ProtoMember(2, Name="normalDrop", DataFormat=DataFormat.Default)]
      public List<WorldContent.World.StageDrop> normalDrop
      {
        get
        {
          return this._normalDrop;
        }
      }

      [ProtoMember(3, Name="protectDrop", DataFormat=DataFormat.Default)]
      public List<WorldContent.World.StageDrop> protectDrop
      {
        get
        {
          return this._protectDrop;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// Pairs a GachaGroup with a float chance. Gacha keeps a list of these in renewList, separate
    /// from its own data group. The code here does not tie chance to any selection logic.
    /// </summary>
    [Serializable, ProtoContract(Name="GachaRenew")]
    public class GachaRenew : IExtensible
    {
      /// <summary>
      /// Null unless set or read from the wire. protobuf-net writes nothing for null, so a
      /// GachaRenew may arrive with a chance but no group.
      /// </summary>
      private StoreContent.GachaGroup _data;
      private float _chance;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="data", DataFormat=DataFormat.Default), DefaultValue(null)]
      public StoreContent.GachaGroup data
      {
        get
        {
          return this._data;
        }
        set
        {
          this._data = value;
        }
      }

      /// <summary>
      /// FixedSize writes the float as four little-endian bytes, protobuf's 32-bit fixed wire type.
      /// A chance of exactly 0.0f equals the default and is omitted.
      /// </summary>
      [ProtoMember(2, IsRequired=false, Name="chance", DataFormat=DataFormat.FixedSize), DefaultValue(0.0f)]
      public float chance
      {
        get
        {
          return this._chance;
        }
        set
        {
          this._chance = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// Shared message type used by both Gacha.data and GachaRenew.data. Any change to its fields or
    /// numbers affects both places it appears.
    /// </summary>
    [Serializable, ProtoContract(Name="GachaGroup")]
    public class GachaGroup : IExtensible
    {
      private int _cost;
      private int _protect;
      /// <summary>
      /// Getter-only like every list here. Chests are appended during deserialization in the order
      /// they appear on the wire.
      /// </summary>
      private List<StoreContent.GachaChest> _chestList = new List<StoreContent.GachaChest>();
      private int _linkAtlas;
      private int _imageID;
      private IExtension extensionObject;

      /// <summary>
      /// cost, protect, linkAtlas and imageID all have no initializer and DefaultValue(0). A zero
      /// is never written, and absence reads as zero.
      /// </summary>
      [ProtoMember(1, IsRequired=false, Name="cost", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int cost
      {
        get
        {
          return this._cost;
        }
        set
        {
          this._cost = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="protect", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int protect
      {
        get
        {
          return this._protect;
        }
        set
        {
          this._protect = value;
        }
      }

      [ProtoMember(3, Name="chestList", DataFormat=DataFormat.Default)]
      public List<StoreContent.GachaChest> chestList
      {
        get
        {
          return this._chestList;
        }
      }

      [ProtoMember(4, IsRequired=false, Name="linkAtlas", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int linkAtlas
      {
        get
        {
          return this._linkAtlas;
        }
        set
        {
          this._linkAtlas = value;
        }
      }

      [ProtoMember(5, IsRequired=false, Name="imageID", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int imageID
      {
        get
        {
          return this._imageID;
        }
        set
        {
          this._imageID = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// A gacha entry with its own id, text, image, a primary GachaGroup, optional renew groups and
    /// an optional schedule. Tags run 1 to 5 and then 7 and 8. Keep these numbers, because readers
    /// locate schedule and description only by 7 and 8.
    /// </summary>
    [Serializable, ProtoContract(Name="Gacha")]
    public class Gacha : IExtensible
    {
      private int _id;
      /// <summary>
      /// String fields in this file start as "" and declare DefaultValue(""), so an empty string is
      /// not written and reads back as "". protobuf-net also skips a null string on write, so a
      /// null assigned here comes back as "" after a round trip.
      /// </summary>
      private string _name = "";
      private int _imageID;
      private StoreContent.GachaGroup _data;
      private List<StoreContent.GachaRenew> _renewList = new List<StoreContent.GachaRenew>();
      /// <summary>
      /// TimeSchedule is a nested message. Null when absent, so code reading schedule must handle a
      /// gacha that has none.
      /// </summary>
      private TimeSchedule _schedule;
      private string _description = "";
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int id
      {
        get
        {
          return this._id;
        }
        set
        {
          this._id = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
      public string name
      {
        get
        {
          return this._name;
        }
        set
        {
          this._name = value;
        }
      }

      [ProtoMember(3, IsRequired=false, Name="imageID", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int imageID
      {
        get
        {
          return this._imageID;
        }
        set
        {
          this._imageID = value;
        }
      }

      [ProtoMember(4, IsRequired=false, Name="data", DataFormat=DataFormat.Default), DefaultValue(null)]
      public StoreContent.GachaGroup data
      {
        get
        {
          return this._data;
        }
        set
        {
          this._data = value;
        }
      }

      [ProtoMember(5, Name="renewList", DataFormat=DataFormat.Default)]
      public List<StoreContent.GachaRenew> renewList
      {
        get
        {
          return this._renewList;
        }
      }

      /// <summary>
      /// Tag 7 for this member. Reusing 7 for another member would let old data decode into the
      /// wrong type.
      /// </summary>
      [ProtoMember(7, IsRequired=false, Name="schedule", DataFormat=DataFormat.Default), DefaultValue(null)]
      public TimeSchedule schedule
      {
        get
        {
          return this._schedule;
        }
        set
        {
          this._schedule = value;
        }
      }

      [ProtoMember(8, IsRequired=false, Name="description", DataFormat=DataFormat.Default), DefaultValue("")]
      public string description
      {
        get
        {
          return this._description;
        }
        set
        {
          this._description = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// A purchasable entry: numeric id, an ios string, a display name and a list of RewardItem
    /// messages. The items list is appended to on read, like every list here.
    /// </summary>
    [Serializable, ProtoContract(Name="IAPItem")]
    public class IAPItem : IExtensible
    {
      private int _id;
      private string _ios = "";
      private string _name = "";
      private List<RewardItem> _items = new List<RewardItem>();
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int id
      {
        get
        {
          return this._id;
        }
        set
        {
          this._id = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="ios", DataFormat=DataFormat.Default), DefaultValue("")]
      public string ios
      {
        get
        {
          return this._ios;
        }
        set
        {
          this._ios = value;
        }
      }

      [ProtoMember(3, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
      public string name
      {
        get
        {
          return this._name;
        }
        set
        {
          this._name = value;
        }
      }

      [ProtoMember(4, Name="items", DataFormat=DataFormat.Default)]
      public List<RewardItem> items
      {
        get
        {
          return this._items;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    [Serializable, ProtoContract(Name="GachaTicket")]
    public class GachaTicket : IExtensible
    {
      /// <summary>
      /// id and imageID have no initializers and default to 0, so both are omitted when zero.
      /// </summary>
      private int _id;
      private int _imageID;
      private string _name = "";
      private string _description = "";
      private List<int> _gachaList = new List<int>();
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int id
      {
        get
        {
          return this._id;
        }
        set
        {
          this._id = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="imageID", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int imageID
      {
        get
        {
          return this._imageID;
        }
        set
        {
          this._imageID = value;
        }
      }

      /// <summary>
      /// A repeated int written with TwosComplement and not packed, since IsPacked is not set. Each
      /// element gets its own tag-3 varint. Example: the list [3, 7] writes tag 3 twice, one byte
      /// of value each, and a negative element takes ten bytes.
      /// </summary>
      [ProtoMember(3, Name="gachaList", DataFormat=DataFormat.TwosComplement)]
      public List<int> gachaList
      {
        get
        {
          return this._gachaList;
        }
      }

      [ProtoMember(4, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
      public string name
      {
        get
        {
          return this._name;
        }
        set
        {
          this._name = value;
        }
      }

      [ProtoMember(5, IsRequired=false, Name="description", DataFormat=DataFormat.Default), DefaultValue("")]
      public string description
      {
        get
        {
          return this._description;
        }
        set
        {
          this._description = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// Holds two platform strings, ios and android, both defaulting to "". StoreItem refers to it
    /// through costProduct, which may be null.
    /// </summary>
    [Serializable, ProtoContract(Name="CostProduct")]
    public class CostProduct : IExtensible
    {
      private string _ios = "";
      private string _android = "";
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="ios", DataFormat=DataFormat.Default), DefaultValue("")]
      public string ios
      {
        get
        {
          return this._ios;
        }
        set
        {
          this._ios = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="android", DataFormat=DataFormat.Default), DefaultValue("")]
      public string android
      {
        get
        {
          return this._android;
        }
        set
        {
          this._android = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// A single sale entry inside a SaleGroup. It carries identity and text, a cost given by
    /// costType and costValue or by a CostProduct, reward items, and several display and purchase
    /// flags. It has fifteen tagged fields, numbered 1 to 15 in property order.
    /// </summary>
    [Serializable, ProtoContract(Name="StoreItem")]
    public class StoreItem : IExtensible
    {
      private int _id;
      private string _name = "";
      private string _description = "";
      private int _imageID;
      /// <summary>
      /// Initialized to 1 to match DefaultValue(1). A costType of 1 is never written, while 0 or
      /// any other value is written explicitly.
      /// </summary>
      private int _costType = 1;
      private int _costValue;
      /// <summary>
      /// Optional nested message. It is null unless set or present on the wire, so callers must
      /// check it before reading ios or android.
      /// </summary>
      private StoreContent.CostProduct _costProduct;
      private List<RewardItem> _items = new List<RewardItem>();
      /// <summary>
      /// Stored and transmitted as a string, not an int. Nothing in this type parses or validates
      /// it.
      /// </summary>
      private string _unlockLevel = "";
      /// <summary>
      /// Same four-byte fixed float encoding as GachaRenew.chance. Zero is omitted.
      /// </summary>
      private float _chance;
      private bool _canBuyMore;
      private bool _canBuyForever;
      private string _title = "";
      private bool _showDetail;
      /// <summary>
      /// This default is true, so true is omitted on write and false is the value that gets
      /// written. An absent titleVisible reads as true because of this initializer.
      /// </summary>
      private bool _titleVisible = true;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int id
      {
        get
        {
          return this._id;
        }
        set
        {
          this._id = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
      public string name
      {
        get
        {
          return this._name;
        }
        set
        {
          this._name = value;
        }
      }

      [ProtoMember(3, IsRequired=false, Name="description", DataFormat=DataFormat.Default), DefaultValue("")]
      public string description
      {
        get
        {
          return this._description;
        }
        set
        {
          this._description = value;
        }
      }

      [ProtoMember(4, IsRequired=false, Name="imageID", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int imageID
      {
        get
        {
          return this._imageID;
        }
        set
        {
          this._imageID = value;
        }
      }

      [ProtoMember(5, IsRequired=false, Name="costType", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
      public int costType
      {
        get
        {
          return this._costType;
        }
        set
        {
          this._costType = value;
        }
      }

      [ProtoMember(6, IsRequired=false, Name="costValue", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int costValue
      {
        get
        {
          return this._costValue;
        }
        set
        {
          this._costValue = value;
        }
      }

      [ProtoMember(7, IsRequired=false, Name="costProduct", DataFormat=DataFormat.Default), DefaultValue(null)]
      public StoreContent.CostProduct costProduct
      {
        get
        {
          return this._costProduct;
        }
        set
        {
          this._costProduct = value;
        }
      }

      [ProtoMember(8, Name="items", DataFormat=DataFormat.Default)]
      public List<RewardItem> items
      {
        get
        {
          return this._items;
        }
      }

      [ProtoMember(9, IsRequired=false, Name="unlockLevel", DataFormat=DataFormat.Default), DefaultValue("")]
      public string unlockLevel
      {
        get
        {
          return this._unlockLevel;
        }
        set
        {
          this._unlockLevel = value;
        }
      }

      [ProtoMember(10, IsRequired=false, Name="chance", DataFormat=DataFormat.FixedSize), DefaultValue(0.0f)]
      public float chance
      {
        get
        {
          return this._chance;
        }
        set
        {
          this._chance = value;
        }
      }

      /// <summary>
      /// Bools use DataFormat.Default and are written as a varint 0 or 1. With DefaultValue(false),
      /// only true is written, and an absent flag reads as false.
      /// </summary>
      [ProtoMember(11, IsRequired=false, Name="canBuyMore", DataFormat=DataFormat.Default), DefaultValue(false)]
      public bool canBuyMore
      {
        get
        {
          return this._canBuyMore;
        }
        set
        {
          this._canBuyMore = value;
        }
      }

      [ProtoMember(12, IsRequired=false, Name="canBuyForever", DataFormat=DataFormat.Default), DefaultValue(false)]
      public bool canBuyForever
      {
        get
        {
          return this._canBuyForever;
        }
        set
        {
          this._canBuyForever = value;
        }
      }

      [ProtoMember(13, IsRequired=false, Name="title", DataFormat=DataFormat.Default), DefaultValue("")]
      public string title
      {
        get
        {
          return this._title;
        }
        set
        {
          this._title = value;
        }
      }

      [ProtoMember(14, IsRequired=false, Name="showDetail", DataFormat=DataFormat.Default), DefaultValue(false)]
      public bool showDetail
      {
        get
        {
          return this._showDetail;
        }
        set
        {
          this._showDetail = value;
        }
      }

      [ProtoMember(15, IsRequired=false, Name="titleVisible", DataFormat=DataFormat.Default), DefaultValue(true)]
      public bool titleVisible
      {
        get
        {
          return this._titleVisible;
        }
        set
        {
          this._titleVisible = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// Groups StoreItem entries within a SaleArea and adds needUnlock, randomType, onlyone and an
    /// optional TimeSchedule. The code here stores these values and does not act on them.
    /// </summary>
    [Serializable, ProtoContract(Name="SaleGroup")]
    public class SaleGroup : IExtensible
    {
      private bool _needUnlock;
      /// <summary>
      /// Defaults to 1 on both the initializer and DefaultValue. A randomType of 1 is omitted, and
      /// 0 is written explicitly.
      /// </summary>
      private int _randomType = 1;
      private List<StoreContent.StoreItem> _storeItems = new List<StoreContent.StoreItem>();
      private bool _onlyone;
      /// <summary>
      /// Nullable nested schedule under tag 5. Null when absent, like the schedule on Gacha.
      /// </summary>
      private TimeSchedule _schedule;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="needUnlock", DataFormat=DataFormat.Default), DefaultValue(false)]
      public bool needUnlock
      {
        get
        {
          return this._needUnlock;
        }
        set
        {
          this._needUnlock = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="randomType", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
      public int randomType
      {
        get
        {
          return this._randomType;
        }
        set
        {
          this._randomType = value;
        }
      }

      [ProtoMember(3, Name="storeItems", DataFormat=DataFormat.Default)]
      public List<StoreContent.StoreItem> storeItems
      {
        get
        {
          return this._storeItems;
        }
      }

      [ProtoMember(4, IsRequired=false, Name="onlyone", DataFormat=DataFormat.Default), DefaultValue(false)]
      public bool onlyone
      {
        get
        {
          return this._onlyone;
        }
        set
        {
          this._onlyone = value;
        }
      }

      [ProtoMember(5, IsRequired=false, Name="schedule", DataFormat=DataFormat.Default), DefaultValue(null)]
      public TimeSchedule schedule
      {
        get
        {
          return this._schedule;
        }
        set
        {
          this._schedule = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// A named store area. StoreContent.saleAreaList holds these, and each holds its SaleGroup
    /// list. The type field defaults to 1 and timeVisible defaults to true.
    /// </summary>
    [Serializable, ProtoContract(Name="SaleArea")]
    public class SaleArea : IExtensible
    {
      private int _id;
      /// <summary>
      /// Initializer 1 must stay equal to DefaultValue(1). An absent type reads as 1, while 0 is
      /// sent explicitly.
      /// </summary>
      private int _type = 1;
      private string _name = "";
      private List<StoreContent.SaleGroup> _saleGroupList = new List<StoreContent.SaleGroup>();
      /// <summary>
      /// Same rule as StoreItem.titleVisible: true is omitted, false is written, and absence means
      /// true.
      /// </summary>
      private bool _timeVisible = true;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int id
      {
        get
        {
          return this._id;
        }
        set
        {
          this._id = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="type", DataFormat=DataFormat.TwosComplement), DefaultValue(1)]
      public int type
      {
        get
        {
          return this._type;
        }
        set
        {
          this._type = value;
        }
      }

      [ProtoMember(3, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
      public string name
      {
        get
        {
          return this._name;
        }
        set
        {
          this._name = value;
        }
      }

      [ProtoMember(4, Name="saleGroupList", DataFormat=DataFormat.Default)]
      public List<StoreContent.SaleGroup> saleGroupList
      {
        get
        {
          return this._saleGroupList;
        }
      }

      [ProtoMember(5, IsRequired=false, Name="timeVisible", DataFormat=DataFormat.Default), DefaultValue(true)]
      public bool timeVisible
      {
        get
        {
          return this._timeVisible;
        }
        set
        {
          this._timeVisible = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// Field declaration order here differs from tag order. The wire layout follows the ProtoMember
    /// numbers: id 1, imageID 2, value 3, name 4, description 5.
    /// </summary>
    [Serializable, ProtoContract(Name="StaminaItem")]
    public class StaminaItem : IExtensible
    {
      private int _id;
      private string _name = "";
      private string _description = "";
      private int _imageID;
      /// <summary>
      /// No initializer, so it starts at 0 to match DefaultValue(0). A zero value is not written.
      /// </summary>
      private int _value;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int id
      {
        get
        {
          return this._id;
        }
        set
        {
          this._id = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="imageID", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int imageID
      {
        get
        {
          return this._imageID;
        }
        set
        {
          this._imageID = value;
        }
      }

      [ProtoMember(3, IsRequired=false, Name="value", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int value
      {
        get
        {
          return this._value;
        }
        set
        {
          // Inside this setter, the bare value is the implicit setter parameter, not the property
          // of the same name. The line therefore stores the incoming value.
          this._value = value;
        }
      }

      [ProtoMember(4, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
      public string name
      {
        get
        {
          return this._name;
        }
        set
        {
          this._name = value;
        }
      }

      [ProtoMember(5, IsRequired=false, Name="description", DataFormat=DataFormat.Default), DefaultValue("")]
      public string description
      {
        get
        {
          return this._description;
        }
        set
        {
          this._description = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// Same five fields and the same tag numbers as StaminaItem, but declared as a separate
    /// contract. Edits to one type do not carry over to the other.
    /// </summary>
    [Serializable, ProtoContract(Name="ExpItem")]
    public class ExpItem : IExtensible
    {
      private int _id;
      private string _name = "";
      private string _description = "";
      private int _imageID;
      private int _value;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired=false, Name="id", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int id
      {
        get
        {
          return this._id;
        }
        set
        {
          this._id = value;
        }
      }

      [ProtoMember(2, IsRequired=false, Name="imageID", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int imageID
      {
        get
        {
          return this._imageID;
        }
        set
        {
          this._imageID = value;
        }
      }

      [ProtoMember(3, IsRequired=false, Name="value", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
      public int value
      {
        get
        {
          return this._value;
        }
        set
        {
          // As in StaminaItem, value here is the setter's implicit parameter. Renaming the
          // property would not change this line's meaning.
          this._value = value;
        }
      }

      [ProtoMember(4, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
      public string name
      {
        get
        {
          return this._name;
        }
        set
        {
          this._name = value;
        }
      }

      [ProtoMember(5, IsRequired=false, Name="description", DataFormat=DataFormat.Default), DefaultValue("")]
      public string description
      {
        get
        {
          return this._description;
        }
        set
        {
          this._description = value;
        }
      }

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }
    }
  }
}
