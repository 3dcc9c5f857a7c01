/*
 * Request packet with ID 1073741825 whose body is a serialized RequestInGameGMCommandSchema
 * holding a command ID and a parameter text, both sent as given.
 */
namespace GalriVo.Inverse {
    using GalriVo.Utility;

    public class RequestInGameGMCommand : RequestPacket {
        // Fields
        private RequestInGameGMCommandSchema m_Data = new RequestInGameGMCommandSchema();

        // Methods
        public RequestInGameGMCommand(int commandID, string parameter)
   : base() {
            this.m_Data.CommandID = commandID;
            this.m_Data.Parameter = parameter;
            return;
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestInGameGMCommandSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 1073741825;
        }
    }
}
