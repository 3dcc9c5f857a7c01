/*
 * Carries two strings and a list of LevelStatusSchema as a protobuf-net message under tags 1 to 3.
 * The strings default to empty and are dropped from the wire when empty, while the list is written
 * as one embedded message per entry.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyLevelStatusSchema")]
    public class ReplyLevelStatusSchema : global::ProtoBuf.IExtensible
    {
        public ReplyLevelStatusSchema() {}

        private string _CurrentProgressID = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"CurrentProgressID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string CurrentProgressID
        {
            get { return _CurrentProgressID; }
            set { _CurrentProgressID = value; }
        }
        private string _Status = "";
        /// <summary>
        /// A plain string, not an enum: any text the sender puts here round-trips unchanged, and an
        /// empty value can't be told apart from an absent one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Status", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        private readonly List<LevelStatusSchema> _PlayedLevels = new List<LevelStatusSchema>();
        /// <summary>
        /// A get-only list that the deserializer fills in wire order, so entry order is kept.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"PlayedLevels", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<LevelStatusSchema> PlayedLevels
        {
            get { return _PlayedLevels; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
