/*
 * Request packet with ID 1026 whose body is a serialized RequestItemLockSchema listing
 * ItemLockStatus entries.
 */
namespace GalriVo.Inverse {
    using System.Collections.Generic;
    using GalriVo.Utility;

    public class RequestLockItem : RequestPacket {
        // Fields
        private RequestItemLockSchema m_Data = new RequestItemLockSchema();

        // Methods
        public RequestLockItem(List<ItemLockStatus> LockList)
   : base() {
            // LockList must not be null; each entry is copied at construction, so entries added to
            // the list later are not sent.
            foreach (ItemLockStatus status in LockList) {
                this.m_Data.StatusList.Add(status);
            }
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestItemLockSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 1026;
        }
    }
}
