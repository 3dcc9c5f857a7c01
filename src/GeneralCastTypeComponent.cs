/*
 * Adds target selection to the base cast flow. Parameters 0 and 1 set target-all and the target
 * state, and every prepare clears TargetList before OnSetTarget overrides refill it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class GeneralCastTypeComponent : BaseCastTypeComponent
	{
		protected bool m_IsTargetAll;
		protected int m_TargetStateType;
		
		protected List<CharacterComponent> TargetList;
		
		public override void OnParseParameterList()
		{
			base.OnParseParameterList();
			
			if ( m_OwnerCustomSkillComponent.CastTypeParameterList != null )
			{
				string [] parameters = m_OwnerCustomSkillComponent.CastTypeParameterList.ToArray();
				m_IsTargetAll = ParameterParserComponent.GetBool( parameters, 0 );
				m_TargetStateType = ParameterParserComponent.GetInt( parameters, 1 );
				// Negative states are clamped to 0; larger values are kept as given.
				if ( m_TargetStateType < 0 )
				{
					m_TargetStateType = 0;
				}
			}
		}
		
		protected override void OnSetupCastType()
		{
			base.OnSetupCastType();
			TargetList = new List<CharacterComponent>();
		}
		
		protected override bool OnPrepareCast()
		{
			// Success comes from the base hook only, so an empty TargetList still counts as
			// prepared.
			bool success = base.OnPrepareCast();
			OnSetTarget();
			return success;
		}
		
		protected virtual void OnSetTarget()
		{
			TargetList.Clear();
		}
	}
}
