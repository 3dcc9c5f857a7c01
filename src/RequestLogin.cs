/*
 * Sends a ClientRequester call under the key Login to the login service address. The body is built
 * only when the request is serialized, from PlayerSystem's current PlayerInfo and device private
 * code, the bundle version and a content version. The content version depends on the configured
 * patch type.
 */
namespace GalriVo.Inverse
{
    using GalriVo.Utility;

    public class RequestLogin : ClientRequester
    {
        private RequestLoginSchema m_Data = new RequestLoginSchema();

        public RequestLogin() : base(ClientRequester.SERVICE_LOGIN_IP)
        {
            
        }

        protected override byte[] GetRequestData()
        {
            PlayerInfo playerInfo = PlayerSystem.Instance.PlayerInfo;
            
            // Without PlayerInfo nothing is filled, and the request falls back to whatever the
            // base class's GetRequestData returns.
            if (playerInfo != null && m_Data != null)
            {
                m_Data.PlayerID = playerInfo.PlayerID;
                m_Data.PrivateID = playerInfo.PrivateID;

                // join device private code
                m_Data.PrivateCode = PlayerSystem.Instance.DevicePrivateCode;

                // append some extra fields
                m_Data.AppVersion = CurrentBundleVersion.Version;

                // With no patch configured the locally loaded content version is sent; otherwise
                // ServerIPConfig.PatchVersion is sent in its place.
                if (ServerIPConfig.Instance.CurrentPatchType == PatchType.PT_None)
                {
                    m_Data.ContentVersion = ContentManager.Instance.GetContentVersion().ToString();
                }
                else
                {
                    m_Data.ContentVersion = ServerIPConfig.PatchVersion.ToString();
                }

                m_Data.AccountID = playerInfo.AccountID;
                m_Data.AccPrivateID = playerInfo.AccountPrivateID;

                return Serializer.Serialize(m_Data);
            }

            return base.GetRequestData();
        }

        protected override string GetRequestKey()
        {
            return "Login";
        }
    }
}
