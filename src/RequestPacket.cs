namespace GalriVo.Inverse
{
    using GalriVo.Utility;

    /// <summary>
    /// A numbered request. It travels in the reply's own envelope: a ReplyPacketSchema naming the
    /// player, with one PacketDataSchema holding the packet ID and the protobuf payload.
    /// </summary>
    public class RequestPacket : ClientRequester
    {
        protected RequestPacket()
        {
        }

        protected virtual uint GetPacketID()
        {
            return 0;
        }

        /// <summary>
        /// The payload; empty for requests that the packet ID alone describes.
        /// </summary>
        protected virtual byte[] GetPacketData()
        {
            return new byte[0];
        }

        protected override byte[] GetRequestData()
        {
            ReplyPacketSchema envelope = new ReplyPacketSchema();
            PlayerInfo playerInfo = PlayerSystem.Instance.PlayerInfo;
            if (playerInfo != null)
            {
                envelope.PrivateID = playerInfo.PrivateID;
                envelope.PlayerID = playerInfo.PlayerID;
            }

            PacketDataSchema packet = new PacketDataSchema();
            packet.PacketID = GetPacketID();
            packet.PacketData = GetPacketData();
            envelope.ServerPackets.Add(packet);

            return Serializer.Serialize(envelope);
        }

        protected override string GetRequestKey()
        {
            return "Packet";
        }
    }
}
