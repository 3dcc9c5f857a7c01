/*
 * Carries a list of int ids as a protobuf-net message under tag 1, with one varint field per
 * entry.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestAchievementGetRewardSchema")]
    public class RequestAchievementGetRewardSchema : global::ProtoBuf.IExtensible
    {
        public RequestAchievementGetRewardSchema() {}

        private readonly List<int> _IDList = new List<int>();
        /// <summary>
        /// Duplicates are not removed here, and a negative id takes ten bytes on the wire. An empty
        /// list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"IDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> IDList
        {
            get { return _IDList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
