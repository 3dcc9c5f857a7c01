namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyLevelStatusSchema")]
    public class ReplyLevelStatusSchema
    {
        [ProtoMember(1, Name = @"CurrentProgressID"), DefaultValue("")]
        public string CurrentProgressID { get; set; } = "";

        [ProtoMember(2, Name = @"Status"), DefaultValue("")]
        public string Status { get; set; } = "";

        [ProtoMember(3, Name = @"PlayedLevels")]
        public List<LevelStatusSchema> PlayedLevels { get; } = new List<LevelStatusSchema>();
    }
}
