/*
 * Builds request 0x0802, which buys a single store item by its integer ID. The ID is stored in the
 * schema at construction.
 */
namespace GalriVo.Inverse
{
    public class RequestStoreBuyItem : RequestPacket
    {
        RequestStoreBuySchema m_Data = new RequestStoreBuySchema();

        public RequestStoreBuyItem(int storeItemID)
        {
            // The ID is not checked locally, so an unknown ID reaches the server unchanged.
            m_Data.ItemID = storeItemID;
        }
        
        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestStoreBuySchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x0802;
        }
    }
}
