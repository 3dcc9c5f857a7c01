/*
 * Declares the deserializer for new-mail notifications and collects each one into the group's mail
 * list, creating that list on first use.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [ServerReply]
    public class ReplyMailAddPacket : PacketDeserializer<MailContentSchema>
    {
        public override uint PacketID()
        {
            return (uint)PacketID_Enum.NOTIFY_MAIL_ADD;
        }

        public override void Collect(ServerRepliedPacketGroup group)
        {
            if(group != null)
            {
                if(group.ReplyMailAddPackets == null)
                {
                    group.ReplyMailAddPackets = new List<ReplyMailAddPacket>();
                }

                // Each notification is appended as its own instance, so every one in a group is
                // kept, whereas group.Add keeps only one per type.
                var packet = new ReplyMailAddPacket();

                packet.Data = Data;

                group.ReplyMailAddPackets.Add(packet);
            }
        }
    }
}
