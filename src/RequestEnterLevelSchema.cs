namespace GalriVo.Inverse
{
    using System.ComponentModel;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestEnterLevelSchema")]
    public class RequestEnterLevelSchema
    {
        [ProtoMember(1, Name = @"ID"), DefaultValue("")]
        public string ID { get; set; } = "";

        [ProtoMember(2, Name = @"Difficulty")]
        public float Difficulty { get; set; }

        [ProtoMember(3, Name = @"TeamID")]
        public int TeamID { get; set; }
    }
}
