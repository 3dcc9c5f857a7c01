namespace GalriVo.Inverse
{
    /// <summary>
    /// The server's reply to a request it refuses: an error code and its message.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ErrorReturn")]
    public class ErrorReturn
    {
        [global::ProtoBuf.ProtoMember(1, Name = @"ErrorID")]
        public int ErrorID { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name = @"ErrorMsg"), global::System.ComponentModel.DefaultValue("")]
        public string ErrorMsg { get; set; } = "";
    }
}
