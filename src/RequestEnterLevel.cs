/*
 * Request packet with ID 512 whose body is a serialized RequestEnterLevelSchema holding the level
 * ID, the difficulty and the active team index.
 */
namespace GalriVo.Inverse {
    using GalriVo.Utility;

    public class RequestEnterLevel : RequestPacket {
        // Fields
        private RequestEnterLevelSchema m_Data;

        // Methods
        public RequestEnterLevel(string levelID, float difficulty)
   : base() {
            this.m_Data = new RequestEnterLevelSchema();
            this.m_Data.ID = levelID;
            // The active team index below is read once at construction, so a team change made
            // afterwards is not reflected in the packet.
            this.m_Data.Difficulty = difficulty;

            // feed team ID
            this.m_Data.TeamID = TeamSystem.Instance.ActiveTeamIndex;

            return;
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestEnterLevelSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 512;
        }
    }
}
