/*
 * Builds request 0x0504, which names one extra hero by integer ID to sell. The schema is created
 * in the constructor and serialized when the packet data is requested.
 */
namespace GalriVo.Inverse
{
    public class RequestTeamSellExtraHero : RequestPacket
    {
        RequestTeamSellExtraHeroSchema m_Data;

        public RequestTeamSellExtraHero(int heroID)
        {
            // Created here, not at the field, so the schema exists before the hero ID is assigned
            // to it.
            m_Data = new RequestTeamSellExtraHeroSchema();
            m_Data.HeroItemID = heroID;
        }
        
        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestTeamSellExtraHeroSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x0504;
        }
    }
}
