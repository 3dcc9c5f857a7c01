/*
 * Describes one patchable content entry as a protobuf-net message: id, type and version ints, a
 * list of linked ContentDef entries, a list of PatchContentResource files and a string qn. Each
 * PatchContentResource has a resource name, an int size and a string md5. PatchInfo.contents holds
 * a list of these. Defaults of 0 and "" are omitted on write, and the lists are read-only and
 * appended to on read.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PatchContent")]
    public class PatchContent : global::ProtoBuf.IExtensible
    {
        private int _id;
        /// <summary>
        /// Varint, omitted at 0.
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
        /// <summary>
        /// Omitted at 0; nothing here compares it with PatchInfo.version.
        /// </summary>
        private int _version;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Read-only and appended to in wire order; duplicate ContentDef entries are kept.
        /// </summary>
        private readonly List<ContentDef> _links = new List<ContentDef>();

        [global::ProtoBuf.ProtoMember(4, Name = "links", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ContentDef> links
        {
            get { return _links; }
        }

        /// <summary>
        /// One entry per resource message read.
        /// </summary>
        private readonly List<PatchContent.PatchContentResource> _resources = new List<PatchContent.PatchContentResource>();

        [global::ProtoBuf.ProtoMember(5, Name = "resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PatchContent.PatchContentResource> resources
        {
            get { return _resources; }
        }

        private string _qn = string.Empty;

        /// <summary>
        /// Empty by default and not written when empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = "qn", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string qn
        {
            get { return _qn; }
            set { _qn = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Three scalar fields. The same three appear in PatchInfo.PatchResource, but under field
        /// numbers 1 to 3 here rather than 3 to 5 there, so the two messages are not wire
        /// compatible.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PatchContentResource")]
        public class PatchContentResource : global::ProtoBuf.IExtensible
        {
            private string _resourceName = string.Empty;

            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "resourceName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string resourceName
            {
                get { return _resourceName; }
                set { _resourceName = value; }
            }

            private int _size;
            /// <summary>
            /// Held as an int, so it can only represent sizes up to int.MaxValue (2147483647). It
            /// is omitted at 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int size
            {
                get { return _size; }
                set { _size = value; }
            }

            private string _md5 = string.Empty;

            /// <summary>
            /// Stored as plain text; nothing here checks its length or content.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "md5", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
