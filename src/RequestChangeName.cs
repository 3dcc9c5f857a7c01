/*
 * Request packet with ID 262 whose body is a serialized RequestChangeNameSchema holding the new
 * name exactly as it was passed to the constructor.
 */
namespace GalriVo.Inverse
{
    using GalriVo.Utility;

    public class RequestChangeName : RequestPacket
    {
        private RequestChangeNameSchema m_Data = new RequestChangeNameSchema();

        public RequestChangeName(string newName)
        {
            m_Data.NewName = newName;
        }

        protected override byte[] GetPacketData()
        {
            return Serializer.Serialize(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 262;
        }
    }
}
