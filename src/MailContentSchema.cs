namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"MailContentSchema")]
    public class MailContentSchema
    {
        [ProtoMember(1, Name = @"ID")]
        public int ID { get; set; }

        [ProtoMember(2, Name = @"IsRead")]
        public bool IsRead { get; set; }

        [ProtoMember(3, Name = @"TitleID"), DefaultValue("")]
        public string TitleID { get; set; } = "";

        [ProtoMember(4, Name = @"Title"), DefaultValue("")]
        public string Title { get; set; } = "";

        [ProtoMember(5, Name = @"DescriptionID"), DefaultValue("")]
        public string DescriptionID { get; set; } = "";

        [ProtoMember(6, Name = @"Description"), DefaultValue("")]
        public string Description { get; set; } = "";

        [ProtoMember(7, Name = @"AddTime"), DefaultValue("")]
        public string AddTime { get; set; } = "";

        [ProtoMember(8, Name = @"GroupID"), DefaultValue("")]
        public string GroupID { get; set; } = "";

        [ProtoMember(9, Name = @"Reward")]
        public RewardSchema Reward { get; set; }
    }
}
