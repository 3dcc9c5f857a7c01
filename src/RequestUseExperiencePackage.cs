/*
 * Builds request 0x1001, which applies a list of consumptive items to one hero. The hero ID and
 * the item list are copied into the schema at construction.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class RequestUseExperiencePackage : RequestPacket
    {
        RequestUseExpPackageSchema m_Data = new RequestUseExpPackageSchema();

        public RequestUseExperiencePackage(int heroID, List<ConsumptiveItemSchema> itemList)
        {
            m_Data.HeroItemID = heroID;
            // The elements are appended, not cloned, and a null list fails at this call.
            m_Data.ItemList.AddRange(itemList);
        }

        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestUseExpPackageSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x1001;
        }   
    }
}
