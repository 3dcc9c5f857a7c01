namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyAdvertisementSchema")]
    public class ReplyAdvertisementSchema
    {
        [ProtoMember(1, Name = @"Status")]
        public int Status { get; set; }

        [ProtoMember(2, Name = @"AdvertisementList")]
        public List<AdvertisementSchema> AdvertisementList { get; } = new List<AdvertisementSchema>();
    }
}
