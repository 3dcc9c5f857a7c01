/*
 * Defines a message with a required BaseContent at tag 1, an optional keepName flag at tag 2 and a
 * repeated list of integers at tag 3. Protobuf-net reads and writes it through the member
 * attributes. Tags it cannot map are kept in the extension object.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using scg = global::System.Collections.Generic;
namespace GalriVo.Inverse {

    #region Messages
    /// <summary>
    ///骨骼动画的标记
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContractAttribute(Name = @"SpineContent")]
    public class SpineContent : global::ProtoBuf.IExtensible
        {
            public SpineContent() {
            }

            private global::GalriVo.Inverse.BaseContent _baseContent;
            /// <summary>
            /// Tag 1 is marked required, so the serializer writes it even when it holds a default
            /// value.
            /// </summary>
            [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::GalriVo.Inverse.BaseContent baseContent {
                get { return _baseContent; }
                set {
                    _baseContent = value;
                }
            }

            private bool _keepName;
            [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"keepName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValueAttribute(default(bool))]
            public bool keepName {
                get { return _keepName; }
                set {
                    _keepName = value;
                }
            }

            /// <summary>
            /// The list is created once and has no setter, so it is never null. Deserialization
            /// appends to this instance. Each int is a varint, so negative values take ten bytes.
            /// </summary>
            private readonly scg::List<int> _linkSounds = new scg::List<int>();
            [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"linkSounds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public scg::List<int> linkSounds {
                get { return _linkSounds; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

    #endregion

}

#endregion Designer generated code
