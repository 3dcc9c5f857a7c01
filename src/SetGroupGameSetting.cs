/*
 * PlayMaker action that copies seventeen FSM booleans into the GamePlaySettings singleton, so one
 * FSM state can switch every gameplay flag at once. It acts only in OnEnter and calls Finish right
 * away, so it never runs per frame. Every field must hold a variable, because each Value is read
 * without a null check.
 */
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
	[ActionCategory("GamePlay")]
	[Tooltip("Set all GamePlay settings")]
	public class SetGroupGameSetting : FsmStateAction
	{
	    
		/// <summary>
		/// Besides being stored, this flag decides whether OnEnter calls PauseATB or ResumeATB.
		/// </summary>
		public FsmBool IsGamePaused;
	    public FsmBool IsMonsterATBPaused;
	    public FsmBool IsHeroATBPaused;
	    public FsmBool IsPhasePaused;
	    public FsmBool IsWaitPlayerFirstInput;
	    public FsmBool IsTargetEnabled;
	    public FsmBool IsTeamSkillEnabled;
	    public FsmBool IsWheelRotationEnabled;
	    public FsmBool IsManuallyUpdateMonsterATB;
	    public FsmBool IsManuallyUpdateHeroATB;
	    public FsmBool IsManuallyAbilityTrigger;
	    public FsmBool CanMonsterAttackInAllCondition;
	    public FsmBool IsGemCDPaused;
	    public FsmBool CanHeroUseAbilityInMostCondition;
		public FsmBool IsManuallyCreateBlueSector;
		public FsmBool IsHeroRotationEnabled;
	    public FsmBool IsGamePlayTimerPaused;

	    public override void OnEnter()                //指令开始时的事件
	    {
		    GamePlaySettings.Instance.IsGamePaused = IsGamePaused.Value;
		    // PauseATB or ResumeATB runs before the monster and hero ATB flags below are assigned,
		    // so it sees their values from before this action.
		    if (IsGamePaused.Value)
		    {
			    GamePlaySettings.Instance.PauseATB();
		    }
		    else
		    {
			    GamePlaySettings.Instance.ResumeATB();
		    }
		    // These per-side flags are set independently of IsGamePaused; for example, the game
		    // can be unpaused while IsMonsterATBPaused is true.
		    GamePlaySettings.Instance.IsMonsterATBPaused = IsMonsterATBPaused.Value;
		    GamePlaySettings.Instance.IsHeroATBPaused = IsHeroATBPaused.Value;
	        GamePlaySettings.Instance.IsPhasePaused = IsPhasePaused.Value;
	        GamePlaySettings.Instance.IsWaitPlayerFirstInput = IsWaitPlayerFirstInput.Value;
	        GamePlaySettings.Instance.IsTargetEnabled = IsTargetEnabled.Value;
	        GamePlaySettings.Instance.IsTeamSkillEnabled = IsTeamSkillEnabled.Value;
	        GamePlaySettings.Instance.IsWheelRotationEnabled = IsWheelRotationEnabled.Value;
	        GamePlaySettings.Instance.IsManuallyUpdateMonsterATB = IsManuallyUpdateMonsterATB.Value;
	        GamePlaySettings.Instance.IsManuallyUpdateHeroATB = IsManuallyUpdateHeroATB.Value;
	        GamePlaySettings.Instance.IsManuallyAbilityTrigger = IsManuallyAbilityTrigger.Value;
	        GamePlaySettings.Instance.CanMonsterAttackInAllCondition = CanMonsterAttackInAllCondition.Value;
	        GamePlaySettings.Instance.IsGemCDPaused = IsGemCDPaused.Value;
	        GamePlaySettings.Instance.CanHeroUseAbilityInMostCondition = CanHeroUseAbilityInMostCondition.Value;
			GamePlaySettings.Instance.IsManuallyCreateBlueSector = IsManuallyCreateBlueSector.Value;
		    GamePlaySettings.Instance.IsHeroRotationEnabled = IsHeroRotationEnabled.Value;
	        GamePlaySettings.Instance.IsGamePlayTimerPaused = IsGamePlayTimerPaused.Value;
			// Ends the action in the same frame it was entered, letting the FSM move on.
			Finish();
	    }
	}
}
