/*
 * Request packet with ID 3589 whose body is a serialized RequestGachaList of gacha IDs, copied in
 * order from the array given at construction.
 */
namespace GalriVo.Inverse
{
    using GalriVo.Utility;

    public class RequestGachaChestInfoList : RequestPacket
    {
        private RequestGachaList m_Data;

        #region Interface

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gachaIDList">gachaIDList</param>
        public RequestGachaChestInfoList(int[] gachaIDList)
        {
            m_Data = new RequestGachaList();

            // A null array adds no IDs rather than throwing; for example, {4, 7} adds 4 and then
            // 7, and later edits to the array are not sent.
            if (gachaIDList != null)
            {
                for (int i = 0; i < gachaIDList.Length; ++i)
                {
                    m_Data.GachaIDList.Add(gachaIDList[i]);
                }
            }
        }

        #endregion

        #region Protected Methods

        protected override byte[] GetPacketData()
        {
            return Serializer.Serialize<RequestGachaList>(this.m_Data);
        }

        protected override uint GetPacketID()
        {
            return 3589;
        }

        #endregion
    }
}
