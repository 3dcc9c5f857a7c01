/*
 * Describes a sound entry as a protobuf-net message: a required BaseContent plus an extension
 * string, with unknown fields kept for round-tripping.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code


namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SoundContent")]
    public class SoundContent : global::ProtoBuf.IExtensible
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

        private string _extension = string.Empty;

        /// <summary>
        /// Empty by default and not written when empty.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "extension", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue("")]
        public string extension
        {
            get { return _extension; }
            set { _extension = value; }
        }
        /// <summary>
        /// Holds unread fields of the message so they are written back; it is separate from the
        /// extension string above.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }

}

#endregion
#pragma warning restore CS1591, CS0612
