using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Battle flags set by the level, the FSM actions and the menus. Each Get*DeltaTime getter is
    /// Time.deltaTime, or 0 while a flag stops that clock: the game pause stops all of them.
    /// </summary>
    public class GamePlaySettings
    {
        private static GamePlaySettings m_Instance;
        public static GamePlaySettings Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new GamePlaySettings();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Set from a battle's exit until the next battle is built, so teardown code skips
        /// references to objects that may already be gone.
        /// </summary>
        public static bool IsExitingGamePlayScene;

        public bool IsGameStarted;
        public bool IsGamePaused;
        public bool IsGamePlayTimerPaused;
        public bool IsMonsterATBPaused;
        public bool IsHeroATBPaused;
        public bool IsPhasePaused;
        public bool IsGemCDPaused;
        public bool IsWaitPlayerFirstInput;
        public bool IsSetupWave;
        public bool IsTimeUp;
        public bool IsTargetEnabled = true;
        public bool IsTeamSkillEnabled = true;
        public bool IsWheelRotationEnabled = true;
        public bool IsHeroRotationEnabled = true;
        public bool IsManuallyUpdateMonsterATB;
        public bool IsManuallyUpdateHeroATB;
        public bool IsManuallyAbilityTrigger;
        public bool IsManuallyCreateBlueSector;
        public bool CanMonsterAttackInAllCondition;
        public bool CanHeroUseAbilityInMostCondition;

        /// <summary>
        /// The game is over once the time is up or every hero set up on the wheel is dead.
        /// </summary>
        public bool IsGameOver
        {
            get
            {
                HeroTeamComponent team = HeroTeamComponent.Current;
                return IsTimeUp || (team != null && team.GetAllHeroes().Count > 0 && !team.IsAnyOneStillAlived);
            }
        }

        public void Pause()
        {
            IsGamePaused = true;
        }

        public void Resume()
        {
            IsGamePaused = false;
        }

        public void PauseATB()
        {
            IsMonsterATBPaused = true;
            IsHeroATBPaused = true;
        }

        public void ResumeATB()
        {
            IsMonsterATBPaused = false;
            IsHeroATBPaused = false;
        }

        public float GetDeltaTime()
        {
            return IsGamePaused ? 0f : Time.deltaTime;
        }

        public float GetGamePlayDeltaTime()
        {
            return IsGamePlayTimerPaused ? 0f : GetDeltaTime();
        }

        public float GetSkillDeltaTime()
        {
            return GetDeltaTime();
        }

        public float GetBuffDebuffDeltaTime()
        {
            return IsGemCDPaused ? 0f : GetDeltaTime();
        }

        public float GetPhaseDeltaTime()
        {
            return IsPhasePaused ? 0f : GetDeltaTime();
        }

        /// <summary>
        /// Stands still while the monster ATB is paused or driven by hand.
        /// </summary>
        public float GetMonsterATBDeltaTime()
        {
            return (IsMonsterATBPaused || IsManuallyUpdateMonsterATB) ? 0f : GetDeltaTime();
        }
    }
}
