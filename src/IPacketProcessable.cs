namespace GalriVo.Inverse
{
    /// <summary>
    /// A system that takes its packets from every replied group, in the order of its Priority.
    /// </summary>
    public interface IPacketProcessable
    {
        int Priority { get; }

        void Process(ServerRepliedPacketGroup group);
    }
}
