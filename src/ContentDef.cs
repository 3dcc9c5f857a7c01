using ProtoBuf;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Names one content pack by id and type: a patch content's links, a load request.
    /// </summary>
    [ProtoContract(Name = "ContentDef")]
    public class ContentDef
    {
        [ProtoMember(1, Name = "id")] public int id { get; set; }
        [ProtoMember(2, Name = "type")] public int type { get; set; }
    }
}
