namespace GalriVo.Inverse
{
    /// <summary>
    /// Reads one kind of reply packet. ClientRequester hands each packet to the [ServerReply]
    /// readers whose PacketID matches, then lets the reader collect itself into the group.
    /// </summary>
    public interface IPacketReadable
    {
        uint PacketID();

        bool Deserialize(byte[] data);

        void Collect(ServerRepliedPacketGroup group);
    }
}
