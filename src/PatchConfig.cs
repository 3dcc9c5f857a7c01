/*
 * Describes a patch configuration as a protobuf-net message: an int version, a list of ContentDef
 * entries named brokens, platform and ctag strings, an int locID and a list of
 * PatchContentResourceDef entries. Each PatchContentResourceDef pairs an int id and type with a
 * resource string. Defaults of 0 and "" are omitted on write, and lists are read-only and filled
 * by appending.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PatchConfig")]
    public class PatchConfig : global::ProtoBuf.IExtensible
    {
        private int _version;
        /// <summary>
        /// Written as a varint and left off the wire at 0, so version 0 and a missing version read
        /// the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Holds ContentDef entries appended in wire order.
        /// </summary>
        private readonly List<ContentDef> _brokens = new List<ContentDef>();

        [global::ProtoBuf.ProtoMember(2, Name = "brokens", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ContentDef> brokens
        {
            get { return _brokens; }
        }

        /// <summary>
        /// Empty by default and omitted when empty.
        /// </summary>
        private string _platform = string.Empty;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "platform", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string platform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        private string _ctag = string.Empty;

        /// <summary>
        /// Same empty-default rule as platform; the value is stored as is with no checks.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "ctag", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string ctag
        {
            get { return _ctag; }
            set { _ctag = value; }
        }

        private int _locID;
        /// <summary>
        /// Left off the wire at 0, so a reader cannot tell 0 from a missing locID.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "locID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int locID
        {
            get { return _locID; }
            set { _locID = value; }
        }

        /// <summary>
        /// Same append-on-read list behavior as brokens.
        /// </summary>
        private readonly List<PatchConfig.PatchContentResourceDef> _patchResourceList = new List<PatchConfig.PatchContentResourceDef>();

        [global::ProtoBuf.ProtoMember(6, Name = "patchResourceList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PatchConfig.PatchContentResourceDef> patchResourceList
        {
            get { return _patchResourceList; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Three scalar fields, each omitted at its default.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PatchContentResourceDef")]
        public class PatchContentResourceDef : global::ProtoBuf.IExtensible
        {
            private int _id;
            /// <summary>
            /// Omitted at 0 like type below.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            private int _type;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }

            private string _resource = string.Empty;

            /// <summary>
            /// Empty string by default; an empty resource is not written.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "resource", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string resource
            {
                get { return _resource; }
                set { _resource = value; }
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
