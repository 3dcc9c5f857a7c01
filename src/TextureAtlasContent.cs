/*
 * Describes a serialized texture atlas entry as a protobuf message: a required nested BaseContent
 * at field 1, an optional keepName flag at field 2, and an extension slot that keeps undeclared
 * fields through a read and rewrite.
 */
using System;

//ProtoBuf
using ProtoBuf;
using System.ComponentModel;

namespace GalriVo.Inverse
{
    [Serializable]
    [ProtoContract(Name = "TextureAtlasContent")]
    public class TextureAtlasContent : IExtensible
    {
        private BaseContent _baseContent;
        [ProtoMember(1, IsRequired = true, Name = "baseContent", DataFormat = DataFormat.Default)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }

        /// <summary>
        /// Left at false, keepName is not written, since protobuf-net skips a value equal to its
        /// DefaultValue.
        /// </summary>
        private bool _keepName;
        [ProtoMember(2, IsRequired = false, Name = "keepName", DataFormat = DataFormat.Default)]
        [DefaultValue(false)]
        public bool keepName
        {
            get { return _keepName; }
            set { _keepName = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
