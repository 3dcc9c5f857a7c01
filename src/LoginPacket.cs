/*
 * Deserializes the login reply, packet 0x10000101, and can point the client at a redirect server
 * named in it.
 */
namespace GalriVo.Inverse
{
    [ServerReplyAttribute]
    public class LoginPacket : PacketDeserializer<ReplyLoginSchema>
    {
        public override uint PacketID()
        {
            return 0x10000101;
        }

        public void RedirectServerIP()
        {
            // Call only after Deserialize succeeds, since Data is read directly; a redirect needs
            // both a host and a nonzero port, joined as "host:port".
            if (string.IsNullOrEmpty(Data.RedirectIP) == false && 0 != Data.RedirectPort)
            {
                ClientRequester.ChangeServerIP(string.Format("{0}:{1}", Data.RedirectIP, Data.RedirectPort));
            }
        }
    }
}
