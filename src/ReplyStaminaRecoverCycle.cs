namespace GalriVo.Inverse
{
    using ProtoBuf;

    [ProtoContract(Name = @"ReplyStaminaRecoverCycle")]
    public class ReplyStaminaRecoverCycle
    {
        [ProtoMember(1, Name = @"StaminaRecoverCycle")]
        public float StaminaRecoverCycle { get; set; }
    }
}
