/*
 * Boots core services: Awake sets up fonts, loads the Core and UI02 textures and initializes the
 * listed singletons in order; Start, which Unity calls after the Awake of every active object in
 * the scene, then starts server time and the manager list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    public class MainEntry : MonoBehaviour
    {
        void Awake()
        {
            /// Initiate Font Manager
            SSFontManager.Initialize();

            /// Load Textures
            SpriteManager.Instance.LoadTextures(new List<string>() {
                "Core",
                "UI02"
            });

            AnalyticsManager.Instance.Initialize();
            SpriteManager.Instance.Initialize();
            GameConfig.Instance.Initialize();
            FaceBookUtility.Instance.Initialize();
            LocalNotificationUtility.Instance.Initialize();
            OneSignalUtility.Instance.Initialize();
            AdvertisementSystem.Instance.Initialize();
        }

        // Use this for initialization
        void Start()
        {
            ServerTimeSystem.Initialize();
            ManagerList.Instance.Initialize();
        }
    }
}
