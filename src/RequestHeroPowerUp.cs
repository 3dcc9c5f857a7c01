/*
 * Request packet with ID 1027 whose body is a serialized RequestItemPowerUpSchema, with the hero
 * GUID as the target and the listed item GUIDs to use.
 */
namespace GalriVo.Inverse {
    using System.Collections.Generic;
    using GalriVo.Utility;

    public class RequestHeroPowerUp : RequestPacket {
        // Fields
        private RequestItemPowerUpSchema m_Data = new RequestItemPowerUpSchema();

        // Methods
        public RequestHeroPowerUp(ulong heroGUID, List<ulong> GUIDs)
   : base() {
            this.m_Data.TargetItem = heroGUID;

            // GUIDs must not be null; it is copied at construction, so later changes to the list
            // are not sent.
            foreach (ulong guid in GUIDs) {
                this.m_Data.UseItemList.Add(guid);
            }
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestItemPowerUpSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 1027;
        }
    }
}
