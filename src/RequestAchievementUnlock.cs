/*
 * Builds the request packet with ID 3841, whose body is a serialized
 * RequestAchievementUnlockSchema listing achievement IDs.
 */
namespace GalriVo.Inverse
{
    using System.Collections.Generic;
    using GalriVo.Utility;

    public class RequestAchievementUnlock: RequestPacket
    {
        private RequestAchievementUnlockSchema m_Data;

        public RequestAchievementUnlock(List<int> list) {
            m_Data = new RequestAchievementUnlockSchema();

            // The IDs are copied once here, so a null list throws and later changes to the list
            // are not sent.
            foreach (int rID in list) {
                m_Data.IDList.Add(rID);
            }
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestAchievementUnlockSchema>(m_Data);
        }

        protected override uint GetPacketID() {
            return 3841;
        }
    }
}
