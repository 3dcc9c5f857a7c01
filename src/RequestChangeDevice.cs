/*
 * Sends a ClientRequester call under the key Inherit that carries a player ID and a change-device
 * code, along with the platform and the requester's current request code. Unlike the login
 * requests, it uses the base constructor without a service address.
 */
namespace GalriVo.Inverse
{
    using GalriVo.Utility;

    public class RequestChangeDevice : ClientRequester
    {
        // m_PlayerID

        string m_PlayerID;

        // m_ChangeDeviceCode

        string m_ChangeDeviceCode;

        RequestInheritAccountSchema m_Data = new RequestInheritAccountSchema();

        public RequestChangeDevice(string playerID, string changeDeviceCode)
        {
            m_PlayerID = playerID;
            m_ChangeDeviceCode = changeDeviceCode;
        }

        /// <summary>
        /// The fields are filled at serialization time rather than in the constructor, so
        /// m_CurrentRequestCode is taken as it stands when this is called.
        /// </summary>
        protected override byte[] GetRequestData()
        {
            if (m_Data != null)
            {
                m_Data.PlayerID = m_PlayerID;
                m_Data.InheritCode = m_ChangeDeviceCode;

                m_Data.Platform = Platform.GetPlatform();
                m_Data.RequestCode = m_CurrentRequestCode;

                return Serializer.Serialize(m_Data);
            }

            return base.GetRequestData();
        }

        protected override string GetRequestKey()
        {
            return "Inherit";
        }
    }
}
