/*
 * Builds request 0x0202, which retries the level with the given string ID. It inherits the base
 * that ignores content-version errors.
 */
namespace GalriVo.Inverse
{
    public class RequestRetryLevel : RequestPacketIgnorePatchVersion
    {
        /// <summary>
        /// Filled once by the constructor and then serialized unchanged on every send.
        /// </summary>
        RequestRetryLevelSchema m_Data = new RequestRetryLevelSchema();

        public RequestRetryLevel(string levelID)
        {
            m_Data.ID = levelID;
        }

        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestRetryLevelSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x0202;
        }
    }
}
