/*
 * Builds request 0x3000, which asks for the collection reward of one group ID. The ID is set once
 * in the constructor and serialized when the packet data is requested.
 */
namespace GalriVo.Inverse
{
    public class RequestPlayerCollectionReward : RequestPacket
    {
        /// <summary>
        /// The schema is created with the instance, so the constructor can write the ID straight
        /// into it.
        /// </summary>
        RequestPlayerCollectionRewardSchema m_Data = new RequestPlayerCollectionRewardSchema();

        public RequestPlayerCollectionReward(int groupID)
        {
            m_Data.ID = groupID;
        }
        
        /// <summary>
        /// Serializes the stored schema each time the base asks for the payload.
        /// </summary>
        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestPlayerCollectionRewardSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x3000;
        }
    }
}
