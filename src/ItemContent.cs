/*
 * Describes one item definition as a protobuf-net message: a required BaseContent plus type,
 * subtype, star, icon, description texts and three weighted lists of nested entries (primary
 * attributes, class locations and sub attributes). Each nested type pairs an int key with a float
 * chance and keeps its own extension object. Scalar fields are skipped on write when they equal
 * their DefaultValue. This only works because each field initializer matches that attribute, so a
 * reader that finds the field missing starts from the same value.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Field numbers 1 to 11 are the wire identity of each member. Renumbering any of them makes
    /// stored data read into the wrong members.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ItemContent")]
    public class ItemContent : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The item kinds itemType holds, as ItemInfo.CreateItemInfo reads them: 1 equipment, 2 pet
        /// food, 3 pet experience potion, 4 consumable.
        /// </summary>
        public enum ItemType
        {
            Equipment = 1,
            PetFood,
            PetExpPotion,
            Consumable
        }

        private BaseContent _baseContent;

        /// <summary>
        /// Flagged IsRequired with no DefaultValue, so it is never dropped as a default value. A
        /// new instance starts with it null until it is set or read.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }

        /// <summary>
        /// Starts at 1 to match DefaultValue(1). An item of type 1 is written without field 2 and
        /// reads back as 1. If only one of the two were changed to 0, a stored 1 would be omitted
        /// on write and then come back as 0.
        /// </summary>
        private int _itemType = 1;

        /// <summary>
        /// Kept as a plain int rather than the ItemType enum, so values outside 1 to 4 pass through
        /// unchanged. Being a varint, a negative value takes 10 bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "itemType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(1)]
        public int itemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        /// <summary>
        /// Same pairing of initializer and DefaultValue as itemType: star 1 is omitted on write and
        /// restored on read.
        /// </summary>
        private int _star = 1;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(1)]
        public int star
        {
            get { return _star; }
            set { _star = value; }
        }

        private int _iconImage;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "iconImage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int iconImage
        {
            get { return _iconImage; }
            set { _iconImage = value; }
        }

        /// <summary>
        /// Read-only and created up front, so the property is never null. protobuf-net appends each
        /// repeated entry to this same list. Merging a message into an instance that already holds
        /// entries therefore adds to them rather than replacing them.
        /// </summary>
        private readonly List<ItemContent.PrimaryAttribute> _primaryAttributeList = new List<ItemContent.PrimaryAttribute>();

        [global::ProtoBuf.ProtoMember(5, Name = "primaryAttributeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ItemContent.PrimaryAttribute> primaryAttributeList
        {
            get { return _primaryAttributeList; }
        }

        /// <summary>
        /// Defaults to 1 like itemType and star, and relies on the same initializer and
        /// DefaultValue match.
        /// </summary>
        private int _itemSubType = 1;

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = "itemSubType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(1)]
        public int itemSubType
        {
            get { return _itemSubType; }
            set { _itemSubType = value; }
        }

        /// <summary>
        /// Same append-only list behavior as primaryAttributeList. An empty list writes nothing for
        /// field 7.
        /// </summary>
        private readonly List<ItemContent.ClassLocation> _classLocationList = new List<ItemContent.ClassLocation>();

        [global::ProtoBuf.ProtoMember(7, Name = "classLocationList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ItemContent.ClassLocation> classLocationList
        {
            get { return _classLocationList; }
        }

        /// <summary>
        /// Same append-only list behavior as primaryAttributeList.
        /// </summary>
        private readonly List<ItemContent.SubAttribute> _subAttributeList = new List<ItemContent.SubAttribute>();

        [global::ProtoBuf.ProtoMember(8, Name = "subAttributeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ItemContent.SubAttribute> subAttributeList
        {
            get { return _subAttributeList; }
        }

        /// <summary>
        /// Starts empty rather than null to match DefaultValue(""). An empty description is not
        /// written, and a reader without field 9 gets "".
        /// </summary>
        private string _description = string.Empty;

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Defaults to 1 and is skipped on write at that value.
        /// </summary>
        private int _subAttributeRank = 1;

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "subAttributeRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(1)]
        public int subAttributeRank
        {
            get { return _subAttributeRank; }
            set { _subAttributeRank = value; }
        }

        /// <summary>
        /// Same empty-string default and omission as description.
        /// </summary>
        private string _simpleDescription = string.Empty;

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = "simpleDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string simpleDescription
        {
            get { return _simpleDescription; }
            set { _simpleDescription = value; }
        }
        /// <summary>
        /// Keeps unknown fields of this message for round-tripping; each nested type below keeps
        /// its own.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// One weighted entry of primaryAttributeList. Its index and chance are both omitted at 0,
        /// so an entry of index 0 with chance 0 is written as an empty nested message but still
        /// counts as one list element.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PrimaryAttribute")]
        public class PrimaryAttribute : global::ProtoBuf.IExtensible
        {
            private int _index;

            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int index
            {
                get { return _index; }
                set { _index = value; }
            }

            private float _chance;

            /// <summary>
            /// A 4-byte fixed float. Nothing here requires the chances in the list to add up to any
            /// total.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(default(float))]
            public float chance
            {
                get { return _chance; }
                set { _chance = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Same id and chance shape as SubAttribute with the same field numbers, but a distinct
        /// message type, so the two are not interchangeable in code.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ClassLocation")]
        public class ClassLocation : global::ProtoBuf.IExtensible
        {
            private int _id;

            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            private float _chance;

            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(default(float))]
            public float chance
            {
                get { return _chance; }
                set { _chance = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
        }

        /// <summary>
        /// One weighted entry of subAttributeList. It has the same wire layout as ClassLocation.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SubAttribute")]
        public class SubAttribute : global::ProtoBuf.IExtensible
        {
            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            private float _chance;

            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "chance", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            [System.ComponentModel.DefaultValue(default(float))]
            public float chance
            {
                get { return _chance; }
                set { _chance = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Creates the extension object lazily when createIfMissing is true and otherwise returns
        /// whatever is already held.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }

}

#endregion
#pragma warning restore CS1591, CS0612
