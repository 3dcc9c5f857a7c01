/*
 * Builds request 0x1000, which sends a list of consumptive items to use for stamina. Unlike the
 * experience variant, it names no hero.
 */
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class RequestUseStaminaPackage : RequestPacket
    {
        RequestUseStaminaPackageSchema m_Data = new RequestUseStaminaPackageSchema();

        public RequestUseStaminaPackage(List<ConsumptiveItemSchema> itemList)
        {
            // The items are appended to the schema list, so an empty list sends a request with no
            // items.
            m_Data.ItemList.AddRange(itemList);
        }

        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestUseStaminaPackageSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x1000;
        }   
    }
}
