namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"RequestGachaOpenAllSchema")]
    public class RequestGachaOpenAllSchema
    {
        [ProtoMember(1, Name = @"GachaID")]
        public int GachaID { get; set; }

        [ProtoMember(2, Name = @"ChestIdxList")]
        public List<uint> ChestIdxList { get; } = new List<uint>();

        [ProtoMember(3, Name = @"GachaTicketID")]
        public int GachaTicketID { get; set; }
    }
}
