/*
 * Builds request 0x0503, which names one hero by integer ID for an upgrade. The schema is created
 * in the constructor and serialized when the packet data is requested.
 */
namespace GalriVo.Inverse
{
    public class RequestTeamHeroUpgrade : RequestPacket
    {
        RequestTeamHeroUpgradeSchema m_Data;

        public RequestTeamHeroUpgrade(int heroID)
        {
            // Created here, not at the field, so the schema always exists by the time the ID is
            // written.
            m_Data = new RequestTeamHeroUpgradeSchema();
            m_Data.HeroItemID = heroID;
        }

        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestTeamHeroUpgradeSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x0503;
        }
    }
}
