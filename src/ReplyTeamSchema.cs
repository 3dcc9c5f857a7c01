/*
 * Holds a signed MainTeam value at tag 1 and a list of TeamSchema entries at tag 2. MainTeam is
 * stored as a plain number and never looked up in TeamList here, so it may refer to nothing in the
 * list.
 */
namespace GalriVo.Inverse
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyTeamSchema")]
    public class ReplyTeamSchema : global::ProtoBuf.IExtensible
    {
        public ReplyTeamSchema() {}
        
        private int _MainTeam;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"MainTeam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MainTeam
        {
            get { return _MainTeam; }
            set { _MainTeam = value; }
        }
        /// <summary>
        /// Each TeamSchema is written as a tag-2 sub-message in list order; reading appends to the
        /// existing list, and an empty list still decodes as non-null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<TeamSchema> _TeamList = new global::System.Collections.Generic.List<TeamSchema>();
        [global::ProtoBuf.ProtoMember(2, Name=@"TeamList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<TeamSchema> TeamList
        {
            get { return _TeamList; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
