using UnityEngine;
using System.Collections.Generic;
using System;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Condition of StartBuffDebuffCondition.
	/// The target comes into the phase.
	/// </summary>
	public class SBDPhaseChangeCondition : StartBuffDebuffCondition
	{
		/// <summary>
		/// Enum for Phase.
		/// </summary>
		[Flags]
		public enum PhaseChangeType
		{
			/// <summary>
			/// Bit flags: AllPhase equals PlayerPhase | EnemyPhase, so the masks in
			/// StateChangeHandler match both phases.
			/// </summary>
			PlayerPhase = 1,
			EnemyPhase = 2,
			AllPhase = 3,
		}
		
		/// <summary>
		/// Current phase type.
		/// </summary>
		private PhaseChangeType m_PhaseType;
		
		/// <summary>
		/// Whether Target is in.
		/// </summary>
		private bool m_PhaseChanged;
		
		/// <summary>
		/// Initializes the condition.
		/// </summary>
		public override bool Initialize(CustomSkillInfo.SkillConditionInfo info, BuffDebuffComponent owner)
		{
			bool ret = base.Initialize(info, owner);
			
			// Subscribes on Initialize; DeInit unsubscribes.
			PhaseManager.Instance.StateChangedHandler += StateChangeHandler;
			
			// Cleared after subscribing so a fresh condition never starts out fulfilled.
			m_PhaseChanged = false;
			
			return ret;
		}
		
		/// <summary>
		/// Deinitializes this instance.
		/// </summary>
		public override void DeInit()
		{
			base.DeInit();
			
			PhaseManager.Instance.StateChangedHandler -= StateChangeHandler;
		}
		
		/// <summary>
		/// Parses the parameter.
		/// </summary>
		protected override bool ParseParameter()
		{
			if (!base.ParseParameter())
			{
				return false;
			}
			
			List<string> parameterList = m_SkillConditionInfo.Parameters;
			if (parameterList == null)
			{
				return false;
			}
			
			if (parameterList.Count < 1)
			{
				UnityEngine.Debug.LogError("SBDPhaseChangeCondition: Parameter Error!");
				
				return false;
			}

			// Any value other than "1" or "2", including an empty string, falls back to AllPhase.
			if (parameterList[0] == "1")
			{
				m_PhaseType = PhaseChangeType.PlayerPhase;
			}
			else if (parameterList[0] == "2")
			{
				m_PhaseType = PhaseChangeType.EnemyPhase;
			}
			else
			{
				m_PhaseType = PhaseChangeType.AllPhase;
			}
			
			return true;
		}
		
		/// <summary>
		/// Phase change handler.
		/// </summary>
		public void StateChangeHandler(PhaseManager.State state)
		{
			// The first phase change of a battle is ignored, so the condition can't fire on the
			// opening phase.
			if (PhaseManager.Instance.IsFirstPhaseChange)
			{
				return;
			}

			// The flag stays set until EndCheckCondition clears it, so a phase entry counts as
			// fulfilled for one check cycle.
			if (((m_PhaseType & PhaseChangeType.PlayerPhase) > 0) && (state == PhaseManager.State.HeroPhaseState))
			{
				m_PhaseChanged = true;
				return;
			}
			
			if (((m_PhaseType & PhaseChangeType.EnemyPhase) > 0) && (state == PhaseManager.State.MonsterPhaseState))
			{
				m_PhaseChanged = true;
			}
		}
		
		/// <summary>
		/// Whether the specified condition is self fulfilled.
		/// </summary>
		protected override bool IsSelfFulfilled(CharacterComponent target)
		{
			if (m_PhaseChanged)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// End check condition
		/// </summary>
		public override void EndCheckCondition()
		{
			base.EndCheckCondition();
			
			// Reset after each check so each phase entry satisfies the condition only once.
			m_PhaseChanged = false;
		}
	}
}
