/*
 * Describes a scene as a protobuf-net message: a required BaseContent, an int imageID and a list
 * of SceneObject entries. Each SceneObject holds a name and an int layer. Scalar defaults of 0 and
 * "" are omitted on write, and the list is read-only and appended to on read.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SceneContent")]
    public class SceneContent : global::ProtoBuf.IExtensible
    {
        private BaseContent _baseContent;
        /// <summary>
        /// Flagged IsRequired with no DefaultValue, and null on a new instance.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "baseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BaseContent baseContent
        {
            get { return _baseContent; }
            set { _baseContent = value; }
        }

        private int _imageID;

        /// <summary>
        /// Omitted at 0, so 0 and a missing imageID read the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "imageID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(int))]
        public int imageID
        {
            get { return _imageID; }
            set { _imageID = value; }
        }

        /// <summary>
        /// Entries keep wire order; duplicate names are kept.
        /// </summary>
        private readonly List<SceneContent.SceneObject> _sceneObjectList = new List<SceneContent.SceneObject>();

        [global::ProtoBuf.ProtoMember(3, Name = "sceneObjectList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<SceneContent.SceneObject> sceneObjectList
        {
            get { return _sceneObjectList; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// A name and layer pair. An object with an empty name and layer 0 is written as an empty
        /// nested message but still adds one list element.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SceneObject")]
        public class SceneObject : global::ProtoBuf.IExtensible
        {
            private string _name = string.Empty;

            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }

            private int _layer;
            /// <summary>
            /// Varint, omitted at 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "layer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [System.ComponentModel.DefaultValue(default(int))]
            public int layer
            {
                get { return _layer; }
                set { _layer = value; }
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
