/*
 * Builds request 0x0401, which lists item GUIDs to sell. The list is copied into the schema at
 * construction, so later changes to the caller's list are not sent.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class RequestSellItems : RequestPacket
    {
        RequestSellItemSchema m_Data = new RequestSellItemSchema();

        public RequestSellItems(List<ulong> GUIDs)
        {
            // A null list fails at this loop. Duplicate GUIDs are copied as they are, and an empty
            // list produces a request with no items.
            foreach (ulong GUID in GUIDs)
            {
                m_Data.ItemList.Add(GUID);
            }
        }

        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestSellItemSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x0401;
        }
    }
}
