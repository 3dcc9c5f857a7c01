using GalriVo.Utility;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Lock item reply; its body is never read, only its arrival matters.
    /// </summary>
    [ServerReplyAttribute]
    public class ReplyLockItemPacket : IPacketReadable
    { 
        public bool Deserialize(byte[] data)
        {
            // Always succeeds, whatever bytes arrive, even none.
            return true;
        }

        /// <summary>
        /// Packet collect method to delivery general ServerRepliedPacketGroup
        /// </summary>
        /// <param name="group">Packet queue of this frame</param>
        public void Collect(ServerRepliedPacketGroup group)
        {
            // A null group drops the packet without error.
            if (null != group)
                group.Add(this);
        }

        public uint PacketID()
        {
            return 0x10000405;
        }
    }
}
