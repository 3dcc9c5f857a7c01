/*
 * Describes a patch manifest as a protobuf-net message: an int version, a ctag string, a list of
 * PatchContent entries and a list of PatchResource entries. Each PatchResource carries the id and
 * type of its content together with resource name, size and md5, so resources can be listed
 * without walking contents. The code here does not check that a PatchResource's contentID matches
 * any PatchContent in contents. Defaults of 0 and "" are omitted on write, and lists are filled by
 * appending.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PatchInfo")]
    public class PatchInfo : global::ProtoBuf.IExtensible
    {
        private int _version;
        /// <summary>
        /// Varint, omitted at 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }
        private string _ctag = string.Empty;

        /// <summary>
        /// Empty by default and not written when empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "ctag", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string ctag
        {
            get { return _ctag; }
            set { _ctag = value; }
        }

        /// <summary>
        /// Each element is a full PatchContent with its own nested lists, read in wire order.
        /// </summary>
        private readonly List<PatchContent> _contents = new List<PatchContent>();

        [global::ProtoBuf.ProtoMember(3, Name = "contents", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PatchContent> contents
        {
            get { return _contents; }
        }

        /// <summary>
        /// Read-only and appended to on read.
        /// </summary>
        private readonly List<PatchInfo.PatchResource> _patchResourceList = new List<PatchInfo.PatchResource>();

        [global::ProtoBuf.ProtoMember(4, Name = "patchResourceList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PatchInfo.PatchResource> patchResourceList
        {
            get { return _patchResourceList; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Fields 1 and 2 hold the content id and type; fields 3 to 5 mirror
        /// PatchContent.PatchContentResource under different numbers.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PatchResource")]
        public class PatchResource : global::ProtoBuf.IExtensible
        {
            private int _contentID;
            /// <summary>
            /// Omitted at 0, so a resource for content id 0 carries no field 1.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "contentID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int contentID
            {
                get { return _contentID; }
                set { _contentID = value; }
            }

            private int _contentType;
            /// <summary>
            /// Omitted at 0 like contentID.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "contentType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int contentType
            {
                get { return _contentType; }
                set { _contentType = value; }
            }

            private string _resourceName = string.Empty;

            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "resourceName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string resourceName
            {
                get { return _resourceName; }
                set { _resourceName = value; }
            }

            private int _size;
            /// <summary>
            /// An int, limited to int.MaxValue and omitted at 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int size
            {
                get { return _size; }
                set { _size = value; }
            }

            private string _md5 = string.Empty;

            /// <summary>
            /// Plain text, not checked here.
            /// </summary>
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "md5", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string md5
            {
                get { return _md5; }
                set { _md5 = value; }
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
