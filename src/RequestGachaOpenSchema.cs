namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"RequestGachaOpenSchema")]
    public class RequestGachaOpenSchema
    {
        [ProtoMember(1, Name = @"GachaID")]
        public int GachaID { get; set; }

        [ProtoMember(2, Name = @"ChestIdx")]
        public uint ChestIdx { get; set; }

        [ProtoMember(3, Name = @"GachaTicketID")]
        public int GachaTicketID { get; set; }
    }
}
