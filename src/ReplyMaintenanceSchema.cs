namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyMaintenanceSchema")]
    public class ReplyMaintenanceSchema
    {
    }
}
