/*
 * Builds request 0x0500 from the TeamSystem singleton's team list. It sends each team index
 * together with that team's composed schema. One constructor covers every team and the other
 * covers a single index, and the snapshot is taken at construction.
 */
namespace GalriVo.Inverse
{
    /// <summary>
    /// Request sync team(name)
    /// </summary>
    public class RequestSyncTeam : RequestPacket
    {
        /// <summary>
        /// ModifiedIndexList and TeamList are filled in step, so position k in one matches position
        /// k in the other.
        /// </summary>
        RequestTeamCollectionSchema m_Data = new RequestTeamCollectionSchema();

        /// <summary>
        /// 전체 팀 데이터의 변경사항을 요청
        /// </summary>
        public RequestSyncTeam()
        {
            // With three teams, the indexes sent are 0, 1 and 2, each paired with its own schema.
            // An empty team list sends two empty lists.
            for (int i = 0; i < TeamSystem.Instance.TeamList.Count; ++i)
            {
                TeamInfo team = TeamSystem.Instance.TeamList[i];
                TeamListSchema data = new TeamListSchema();

                // The team writes its current state into the new schema. Edits made to the team
                // after construction are not included.
                team.ComposeTeamListSchema(ref data, true);

                m_Data.ModifiedIndexList.Add(i);
                m_Data.TeamList.Add(data);
            }
        }
        /// <summary>
        /// 특정 팀 데이터의 변경사항을 요청
        /// </summary>
        public RequestSyncTeam(int teamIndex)
        {
            // The index is not range-checked here, so an index outside TeamList fails at the
            // indexer before anything is added.
            TeamInfo team = TeamSystem.Instance.TeamList[teamIndex];
            TeamListSchema data = new TeamListSchema();

            team.ComposeTeamListSchema(ref data, true);

            // The requested index is sent, not zero, so the server knows which team slot changed.
            m_Data.ModifiedIndexList.Add(teamIndex);
            m_Data.TeamList.Add(data);
        }
        
        protected override byte[] GetPacketData()
        {
            return GalriVo.Utility.Serializer.Serialize<RequestTeamCollectionSchema>(m_Data);
        }

        protected override uint GetPacketID()
        {
            return 0x0500;
        }
    }
}
