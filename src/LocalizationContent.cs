/*
 * Holds localization data as a protobuf-net message: a required BaseContent, a list of language
 * strings, a list of LangData for fonts and a list of LocData rows. Each LocData row has a
 * required int id and a sheet of LangData, each LangData pairing a required string id with a list
 * of string values. All lists are read-only and appended to on read. The code here does not tie
 * the order of languages to the order of values inside a LangData; that pairing is left to
 * whatever reads them.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LocalizationContent")]
    public class LocalizationContent : global::ProtoBuf.IExtensible
    {
        private BaseContent _baseContent;
        /// <summary>
        /// Flagged IsRequired with no DefaultValue, and null until set or read.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }

        /// <summary>
        /// Read-only and never null; repeated field 2 entries are appended in wire order.
        /// </summary>
        private readonly List<string> _languages = new List<string>();

        [global::ProtoBuf.ProtoMember(2, Name = "languages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> languages
        {
            get { return _languages; }
        }

        /// <summary>
        /// Reuses LangData, the same type that LocData.sheet holds.
        /// </summary>
        private readonly List<LocalizationContent.LangData> _fonts = new List<LocalizationContent.LangData>();

        [global::ProtoBuf.ProtoMember(3, Name = "fonts", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<LocalizationContent.LangData> fonts
        {
            get { return _fonts; }
        }

        /// <summary>
        /// One entry per LocData message read, appended in wire order; duplicate ids are kept as
        /// separate entries.
        /// </summary>
        private readonly List<LocalizationContent.LocData> _locData = new List<LocalizationContent.LocData>();

        [global::ProtoBuf.ProtoMember(4, Name = "locData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<LocalizationContent.LocData> locData
        {
            get { return _locData; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// An id with a list of strings.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LangData")]
        public class LangData : global::ProtoBuf.IExtensible
        {
            private string _id;

            /// <summary>
            /// Required and with no initializer, so unlike most string fields in this program it
            /// starts null rather than empty.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "id", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string id
            {
                get { return _id; }
                set { _id = value; }
            }

            private readonly List<string> _values = new List<string>();

            [global::ProtoBuf.ProtoMember(2, Name = "values", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<string> values
            {
                get { return _values; }
            }
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
        }

        /// <summary>
        /// One localization row.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LocData")]
        public class LocData : global::ProtoBuf.IExtensible
        {
            private int _id;
            /// <summary>
            /// IsRequired makes protobuf-net write the id even when it is 0, so a row with id 0
            /// still carries field 1.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            /// <summary>
            /// Same append-on-read behavior as the outer lists. Each row can hold any number of
            /// LangData, including none.
            /// </summary>
            private readonly List<LocalizationContent.LangData> _sheet = new List<LocalizationContent.LangData>();

            [global::ProtoBuf.ProtoMember(2, Name = "sheet", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<LocalizationContent.LangData> sheet
            {
                get { return _sheet; }
            }
            private global::ProtoBuf.IExtension extensionObject;

            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }

}

#endregion
#pragma warning restore CS1591, CS0612
