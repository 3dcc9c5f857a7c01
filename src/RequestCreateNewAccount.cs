/*
 * Sends a ClientRequester call under the key NewPlayer to the login service address, carrying a
 * new player name and client details. All the fields are captured in the constructor, so they
 * reflect the moment of construction rather than the moment of sending.
 */
namespace GalriVo.Inverse
{
    using GalriVo.Utility;
    using UnityEngine;

    public class RequestCreateNewAccount : ClientRequester
    {
        private RequestCreateNewAccountSchema m_Data = new RequestCreateNewAccountSchema();

        public RequestCreateNewAccount(string playerName) : base(ClientRequester.SERVICE_LOGIN_IP)
        {
            // generate data

            m_Data.Name = playerName;

            // utility

            m_Data.Platform = Platform.GetPlatform();
            m_Data.AppVersion = CurrentBundleVersion.Version;

            // ContentManager.Instance must be usable when this object is constructed, because the
            // version is read here rather than at send time.
            m_Data.ContentVersion = ContentManager.Instance.GetContentVersion().ToString();

            // DeviceGeneration is always the fixed text Unknown, and InternetType below is the
            // name of Unity's NetworkReachability value, such as ReachableViaLocalAreaNetwork.
            m_Data.DeviceGeneration = "Unknown";

            // Get the current internet type
            m_Data.InternetType = Application.internetReachability.ToString();
        }

        protected override byte[] GetRequestData()
        {
            if (m_Data != null)
            {
                return Serializer.Serialize(m_Data);
            }

            return base.GetRequestData();
        }

        protected override string GetRequestKey()
        {
            return "NewPlayer";
        }
    }
}
