using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Frame rate per scene: the battle runs at 60 frames a second, the menus at 30.
    /// </summary>
    public static class PerformanceSetting
    {
        public static void SetGamePlayPerformance()
        {
            Application.targetFrameRate = 60;
        }

        public static void SetMainMenuPerformance()
        {
            Application.targetFrameRate = 30;
        }
    }
}
