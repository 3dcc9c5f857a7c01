namespace GalriVo.Inverse
{
    using UnityEngine;

    /// <summary>
    /// Keeps the player's data (PlayerSystem's player info and device private code) in
    /// PlayerPrefs. Once LoadPlayerPreferanceByServerType has run, each server choice keeps its own.
    /// </summary>
    public class GameDataParser
    {
        static GameDataParser m_Instance;

        string m_KeyPrefix = string.Empty;

        public static GameDataParser Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new GameDataParser();
                }

                return m_Instance;
            }
        }

        string PlayerDataKey { get { return m_KeyPrefix + "PlayerData"; } }
        string DeviceDataKey { get { return m_KeyPrefix + "DeviceData"; } }

        /// <summary>
        /// Uses the data kept for the server chosen in ServerIPConfig.
        /// </summary>
        public void LoadPlayerPreferanceByServerType()
        {
            m_KeyPrefix = ServerIPConfig.CurrentKey + ".";
        }

        /// <summary>
        /// False when no player info is kept or it cannot be read.
        /// </summary>
        public bool LoadFromPlayerPrefs()
        {
            if (PlayerPrefs.HasKey(DeviceDataKey))
            {
                PlayerSystem.Instance.DeserializeDeviceData(PlayerPrefs.GetString(DeviceDataKey));
            }

            return PlayerPrefs.HasKey(PlayerDataKey) && PlayerSystem.Instance.DeserializePlayerData(PlayerPrefs.GetString(PlayerDataKey));
        }

        public void SaveToPlayerPrefs()
        {
            string data;
            if (PlayerSystem.Instance.SerializePlayerData(out data))
            {
                PlayerPrefs.SetString(PlayerDataKey, data);
            }

            if (PlayerSystem.Instance.SerializeDeviceData(out data))
            {
                PlayerPrefs.SetString(DeviceDataKey, data);
            }

            PlayerPrefs.Save();
        }

        public void DeleteData()
        {
            PlayerPrefs.DeleteKey(PlayerDataKey);
            PlayerPrefs.DeleteKey(DeviceDataKey);
            PlayerPrefs.Save();
        }
    }
}
