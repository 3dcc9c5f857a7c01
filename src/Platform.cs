/*
 * Reports the running platform as a small int code and returns the bundle version string taken
 * from CurrentBundleVersion.
 */
namespace GalriVo.Inverse
{
    using UnityEngine;

    public static class Platform
    {
        /// <summary>
        /// 1 for Android, 2 for the web player, 0 for everything else.
        /// </summary>
        public static int GetPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return 1;
                case RuntimePlatform.WindowsWebPlayer:
                    return 2;
            }
            // The editor and desktop builds also return 0 here.
            return 0;
        }

        public static string GetBundleVersion()
        {
            return CurrentBundleVersion.Version;
        }
    }
}
