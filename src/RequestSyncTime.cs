/*
 * Builds the time-sync request 0x0107, which has no payload of its own. Its request code is forced
 * to zero each time the request data is built.
 */
namespace GalriVo.Inverse
{
    public class RequestSyncTime : RequestPacket
    {
        /// <summary>
        /// Will not booking next time sync request
        /// </summary>
        public RequestSyncTime()
            : base()
        {
        }

        protected override byte[] GetPacketData()
        {
            // No fields are added, so the payload is whatever the base class produces.
            return base.GetPacketData();
        }

        protected override uint GetPacketID()
        {
            return 0x0107;
        }

        protected override byte[] GetRequestData()
        {
            // The code is zeroed before the base assembles the bytes, so anything the base reads
            // from m_CurrentRequestCode sees 0.
            m_CurrentRequestCode = 0;
            return base.GetRequestData();
        }
    }
}
