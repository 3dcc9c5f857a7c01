/*
 * PlayMaker action that writes one boolean gameplay switch on the GamePlaySettings singleton. The
 * designer picks a member of the GameSetting enum and an IsEnabled value. OnEnter maps the enum
 * through a switch to the matching property, or for ATB pausing to a pause or resume call, and
 * then finishes in the same frame. The action keeps no state between entries.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    [ActionCategoryAttribute("GamePlay")]
    [Tooltip("Set GamePlay settings")]
    public class SetGameSetting : FsmStateAction
    {
        /// <summary>
        /// Selects which GamePlaySettings member OnEnter changes. None is 0 and each later name
        /// takes the next integer. Unity stores enum fields as integers, so reordering or inserting
        /// members changes what values already saved on actions refer to.
        /// </summary>
        public enum GameSetting
        {
            None = 0,
            IsGamePaused,
            IsATBPaused,
            IsMonsterATBPaused,
            IsHeroATBPaused,
            IsTargetEnabled,
            IsTeamSkillEnabled,
            IsWheelRotationEnabled,
            IsManuallyUpdateMonsterATB,
            IsManuallyUpdateHeroATB,
            IsManuallyAbilityTrigger,
            CanMonsterAttackInAllCondition,
            IsGemCDPaused,
            CanHeroUseAbilityInMostCondition,
            IsPhasePaused,
            IsManuallyCreateBlueSector,
            IsHeroRotationEnabled
        }

        /// <summary>
        /// The chosen setting. None, or any value that has no case below, leaves every setting
        /// unchanged.
        /// </summary>
        public GameSetting Setting;
        /// <summary>
        /// The value applied to the chosen setting.
        /// </summary>
        public FsmBool IsEnabled;

        public override void Reset()
        {
            // Reset does not touch Setting, so a reset action keeps its chosen enum value and only
            // IsEnabled goes back to false.
            IsEnabled = false;
        }

        public override void OnEnter()
        {
            // Most cases copy IsEnabled.Value directly into the property with the same name. For
            // example, IsGemCDPaused with IsEnabled true sets
            // GamePlaySettings.Instance.IsGemCDPaused to true.
            switch (Setting)
            {
                case GameSetting.IsGamePaused:
                    {
                        GamePlaySettings.Instance.IsGamePaused = IsEnabled.Value;
                        break;
                    }
                // IsATBPaused is the one case that calls methods instead of assigning a flag: true
                // calls PauseATB and false calls ResumeATB.
                case GameSetting.IsATBPaused:
                    {
                        if (IsEnabled.Value)
                        {
                            GamePlaySettings.Instance.PauseATB();
                        }
                        else
                        {
                            GamePlaySettings.Instance.ResumeATB();
                        }
                        break;
                    }
                // Monster and hero ATB pausing are their own properties, separate from the
                // IsATBPaused case above.
                case GameSetting.IsMonsterATBPaused:
                    {
                        GamePlaySettings.Instance.IsMonsterATBPaused = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsHeroATBPaused:
                    {
                        GamePlaySettings.Instance.IsHeroATBPaused = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsTargetEnabled:
                    {
                        GamePlaySettings.Instance.IsTargetEnabled = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsTeamSkillEnabled:
                    {
                        GamePlaySettings.Instance.IsTeamSkillEnabled = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsWheelRotationEnabled:
                    {
                        GamePlaySettings.Instance.IsWheelRotationEnabled = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsManuallyUpdateMonsterATB:
                    {
                        GamePlaySettings.Instance.IsManuallyUpdateMonsterATB = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsManuallyUpdateHeroATB:
                    {
                        GamePlaySettings.Instance.IsManuallyUpdateHeroATB = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsManuallyAbilityTrigger:
                    {
                        GamePlaySettings.Instance.IsManuallyAbilityTrigger = IsEnabled.Value;
                        break;
                    }
                case GameSetting.CanMonsterAttackInAllCondition:
                    {
                        GamePlaySettings.Instance.CanMonsterAttackInAllCondition = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsGemCDPaused:
                    {
                        GamePlaySettings.Instance.IsGemCDPaused = IsEnabled.Value;
                        break;
                    }
                case GameSetting.CanHeroUseAbilityInMostCondition:
                    {
                        GamePlaySettings.Instance.CanHeroUseAbilityInMostCondition = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsPhasePaused:
                    {
                        GamePlaySettings.Instance.IsPhasePaused = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsManuallyCreateBlueSector:
                    {
                        GamePlaySettings.Instance.IsManuallyCreateBlueSector = IsEnabled.Value;
                        break;
                    }
                case GameSetting.IsHeroRotationEnabled:
                    {
                        GamePlaySettings.Instance.IsHeroRotationEnabled = IsEnabled.Value;
                        break;
                    }
            }

            // Finish runs for every setting, including None, so this action never stays active
            // past OnEnter.
            Finish();
        }
    }
}
