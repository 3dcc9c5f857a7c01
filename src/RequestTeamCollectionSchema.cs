/*
 * Protobuf contract with two repeated fields: int indexes as field 1 and nested TeamListSchema
 * messages as field 2. Nothing in the class ties the two lists together, so any matching of counts
 * or order is left to the code that fills them.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestTeamCollectionSchema")]
    public class RequestTeamCollectionSchema : global::ProtoBuf.IExtensible
    {
        public RequestTeamCollectionSchema() {}

        private readonly List<int> _ModifiedIndexList = new List<int>();
        [global::ProtoBuf.ProtoMember(1, Name=@"ModifiedIndexList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> ModifiedIndexList
        {
            get { return _ModifiedIndexList; }
        }
        /// <summary>
        /// Each team is written as its own length-delimited nested message under tag 2, one per
        /// list element, in list order.
        /// </summary>
        private readonly List<TeamListSchema> _TeamList = new List<TeamListSchema>();
        [global::ProtoBuf.ProtoMember(2, Name=@"TeamList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<TeamListSchema> TeamList
        {
            get { return _TeamList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
