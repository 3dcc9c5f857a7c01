/*
 * Request packet with ID 513 whose body is a serialized RequestExitLevelSchema carrying the level
 * ID, the result status, the surviving hero GUIDs and the unlock IDs. It derives from
 * RequestPacketIgnorePatchVersion and sets m_ShouldShowPopupMessageBox so that a failed request
 * shows a message box.
 */
namespace GalriVo.Inverse {
    using System.Collections.Generic;
    using GalriVo.Utility;

    public class RequestExitLevel : RequestPacketIgnorePatchVersion {
        // Fields
        private RequestExitLevelSchema m_Data;

        // Methods
        public RequestExitLevel(string levelID, bool status, ulong[] alivedHeroes, List<int> unlockIDList)
   : base() {
            int i;
            this.m_Data = new RequestExitLevelSchema();
            this.m_Data.ID = levelID;
            this.m_Data.Status = status;

            // A null hero array or unlock list adds nothing rather than failing; for example,
            // alivedHeroes {11, 12} with a null unlockIDList adds heroes 11 and 12 and no unlock
            // IDs.
            if (alivedHeroes != null) {
                for (i = 0; i < alivedHeroes.Length; i += 1) {
                    this.m_Data.Heroes.Add(alivedHeroes[i]);
                }
            }

            if (unlockIDList != null) {
                this.m_Data.UnlockIDList.AddRange(unlockIDList);
            }

            // show popup the error message if the request failed
            base.m_ShouldShowPopupMessageBox = true;
            return;
        }

        protected override byte[] GetPacketData() {
            return Serializer.Serialize<RequestExitLevelSchema>(this.m_Data);
        }

        protected override uint GetPacketID() {
            return 513;
        }
    }
}
