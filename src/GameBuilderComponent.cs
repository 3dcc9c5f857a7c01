/*
 * Resets the shared gameplay flags, restarts analytics with an enter-level count, then passes the
 * level held by LevelSystem to the assigned LevelComponent for setup. On success it marks the game
 * as built and fires the static one-shot callback, then clears it, so each later build needs a new
 * subscription.
 */
namespace GalriVo.Inverse 
{
    using UnityEngine;
    using UnityEngine.UI;

    // this class is used to init the difference features.
    [AddComponentMenu("Inverse/GamePlay/GameBuilderComponent")]
    public class GameBuilderComponent : MonoBehaviour
    {
        public delegate void OnAfterGameBuilt();
        
        public static OnAfterGameBuilt OnAfterGameBuiltDelegator;

        // public objects
        public LevelComponent LevelComponent;

        public bool HasGameBuilt;

        public bool BuildGame(int levelID)
        {
            // Cleared first so that a build which fails below leaves it false.
            HasGameBuilt = false;

            GamePlaySettings.Instance.IsGameStarted = false;
            GamePlaySettings.Instance.IsWaitPlayerFirstInput = true;
            GamePlaySettings.Instance.IsTimeUp = false;
            GamePlaySettings.IsExitingGamePlayScene = false;

			LevelInfo levelInfo = LevelSystem.Instance.CurrentLevel;
            AnalyticsManager.Instance.ResetData();
            AnalyticsManager.Instance.OnAnalyticsCounterUpdate(AnalyticsManager.AnalyticsCounterType.EnterLevel);
            if(null != levelInfo && null != LevelComponent)
            {
                LevelComponent.SetupLevel(levelInfo);
            }
            else
            {
                Debug.LogError(string.Format("BuildGame error! level_info: {0}, level id: {1}" ,levelInfo ,LevelSystem.Instance.LevelID));
                // Returning here skips both HasGameBuilt and the callback, so a pending callback
                // stays registered for a later successful build.
                return false;
            }
            
            HasGameBuilt = true;

            if(null != OnAfterGameBuiltDelegator)
            {
                OnAfterGameBuiltDelegator();
                OnAfterGameBuiltDelegator = null;
            }

            return true;
        }
    }
}
