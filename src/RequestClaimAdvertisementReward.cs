/*
 * Request packet with ID 20480 whose body is a serialized RequestClaimAdvertisementRewardSchema
 * carrying the placement ID and the parameter text given at construction, both sent unchanged.
 */
namespace GalriVo.Inverse
{
    using GalriVo.Utility;

    public class RequestClaimAdvertisementReward : RequestPacket
    {
        private RequestClaimAdvertisementRewardSchema m_Data = new RequestClaimAdvertisementRewardSchema();

        public RequestClaimAdvertisementReward(string placementID, string parameter)
        {
            m_Data.PlacementID = placementID;
            m_Data.Parameter = parameter;
        }

        protected override byte[] GetPacketData()
        {
            return Serializer.Serialize(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 20480;
        }       
    }
}
