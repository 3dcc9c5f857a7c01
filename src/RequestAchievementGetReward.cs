/*
 * Builds the request packet with ID 3842, whose body is a serialized
 * RequestAchievementGetRewardSchema listing achievement IDs.
 */
namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using GalriVo.Utility;

    public class RequestAchievementGetReward: RequestPacket
    {
        private RequestAchievementGetRewardSchema m_Data;

        public RequestAchievementGetReward(List<int> list) {
            m_Data = new RequestAchievementGetRewardSchema();

            // The IDs are copied at construction, so later edits to the caller's list are not
            // sent, and a null list throws here.
            foreach (int rID in list) {
                m_Data.IDList.Add(rID);
            }
        }

        protected override byte[] GetPacketData()
        {
            return Serializer.Serialize<RequestAchievementGetRewardSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 3842;
        }
    }
}
