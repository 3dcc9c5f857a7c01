/*
 * Fires one beam behaviour object per path of a PathList built from parameter 0, or a single one
 * from the caster's attack point when there is no path. SetupIndicator must run before
 * PrepareCast. OnSetupIndicator decides the slot count, spawns one indicator per slot and
 * allocates m_PrefabTransformList. OnPrepareCast then fills that list with a position and rotation
 * per slot. OnShowIndicator places the indicators on those slots, and OnCast spawns beams on the
 * slot values current at fire time.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class CTBeamComponent : BaseCastTypeComponent
	{
		/// <summary>
		/// World position and rotation for one beam slot.
		/// </summary>
		private struct PrefabTransform
		{
			public Vector3 Position;
			public Quaternion Direction;
		}

		/// <summary>
		/// Fallback rotation about the Z axis by the parameter 1 angle in degrees, used for slots
		/// without path points.
		/// </summary>
		private Quaternion m_Rotation;
		private PathList m_TargetList;

		private string m_TargetString;

		private PrefabTransform[] m_PrefabTransformList;

		public override void OnParseParameterList()
		{
			base.OnParseParameterList();
			
			if ( m_OwnerCustomSkillComponent.CastTypeParameterList != null )
			{
				string [] parameters = m_OwnerCustomSkillComponent.CastTypeParameterList.ToArray();
				m_TargetString = ParameterParserComponent.GetString( parameters, 0 );
				float vAngle = ParameterParserComponent.GetFloat( parameters, 1 );
				m_DelayTime = ParameterParserComponent.GetFloat( parameters, 2 );
				m_Rotation = Quaternion.Euler( new Vector3( 0, 0, vAngle ) );
			}
		}

		protected override void OnSetupIndicator()
		{
			// With no target string or an empty PathList a single slot remains, which falls back
			// to the caster's attack point.
			int indicatorCount = 1;

			if ( !string.IsNullOrEmpty( m_TargetString ) )
			{
				GameObject tempReferenceObject = null;
				if ( m_OwnerCustomSkillComponent != null &&  m_OwnerCustomSkillComponent.Caster != null )
				{
					tempReferenceObject = m_OwnerCustomSkillComponent.Caster.gameObject;
				}
				m_TargetList = new PathList( m_TargetString, tempReferenceObject );
				if ( m_TargetList != null && m_TargetList.Paths != null && m_TargetList.Paths.Count > 0 )
				{
					indicatorCount = m_TargetList.Paths.Count;
				}
			}

			if ( !string.IsNullOrEmpty( IndicatorPrefabName ) && m_IndicatorObject != null )
			{
				for( int i = 0; i < indicatorCount; i++ )
				{
					BattleEffectManager.Instance.SpawnManualRecycledEffect( IndicatorPrefabName, Vector3.zero, true, m_IndicatorObject.transform );
				}
			}

			// The slot array length equals the indicator count; its elements are overwritten on
			// each prepare.
			m_PrefabTransformList = new PrefabTransform[indicatorCount];
		}

		protected override bool OnPrepareCast()
		{
			// Fails until OnSetupIndicator has allocated the slots.
			if ( !base.OnPrepareCast() || m_PrefabTransformList == null )
			{
				return false;
			}

			// Hero casters rebuild the paths from the caster's current object on every prepare;
			// other casters keep the list built at indicator setup.
			if ( m_OwnerCustomSkillComponent != null && 
			    m_OwnerCustomSkillComponent.CasterTypeObject == CustomSkillComponent.CasterType.Hero &&
			    !string.IsNullOrEmpty( m_TargetString ) )
			{
				m_TargetList = new PathList( m_TargetString, m_OwnerCustomSkillComponent.Caster.gameObject );
			}

			for( int i = 0; i < m_PrefabTransformList.Length; i++ )
			{
				if ( m_TargetList != null && m_TargetList.Paths != null && 
				    i < m_TargetList.Paths.Count && m_TargetList.Paths[i].Count > 0 )
				{
					// Path points are read as pairs of start and aim point. Example: 5 points give
					// (5+1)/2 = 3 choices. startIndex 1 places the slot at point 2 aimed at point
					// 3, while startIndex 2 uses point 4 and, with no following point, keeps the
					// slot's previous Direction.
					int startIndex = Random.Range( 0, (m_TargetList.Paths[i].Count+1)/2 );

					m_PrefabTransformList[i].Position = m_TargetList.Paths[i][startIndex*2];
					if ( startIndex*2+1 < m_TargetList.Paths[i].Count )
					{
						// FromToRotation turns the prefab's down axis toward the aim point.
						m_PrefabTransformList[i].Direction = Quaternion.FromToRotation( Vector3.down, 
							m_TargetList.Paths[i][startIndex*2+1] - m_PrefabTransformList[i].Position );
					}
				}
				else
				{
					// Without a path for this slot, the caster's attack point is used when there
					// is a caster (otherwise the previous position), together with the fixed Z
					// rotation.
					if ( m_OwnerCustomSkillComponent.Caster != null )
					{
						m_PrefabTransformList[i].Position = BattleEffectManager.GetAttackPoint( m_OwnerCustomSkillComponent.Caster.gameObject );
					}
					m_PrefabTransformList[i].Direction = m_Rotation;
				}
			}
			return true;
		}

		protected override void OnShowIndicator()
		{
			base.OnShowIndicator();

			if ( m_PrefabTransformList != null && m_IndicatorObject != null )
			{
				// Indicator children are matched to slots by sibling index, stopping at the
				// shorter of the two.
				for( int i = 0; i < m_PrefabTransformList.Length && i < m_IndicatorObject.transform.childCount; i++ )
				{
					Transform indicator = m_IndicatorObject.transform.GetChild(i);
					if ( indicator != null )
					{
						indicator.position = m_PrefabTransformList[i].Position;
						indicator.rotation = m_PrefabTransformList[i].Direction;
					}
				}
			}
		}

		protected override void OnCast()
		{
			base.OnCast();
			GenerateBeam();
		}

		private void GenerateBeam()
		{
			if ( m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.SkillBehaviorList != null && 
					m_OwnerCustomSkillComponent.SkillBehaviorList.Count > 0 && m_OwnerCustomSkillComponent.SkillBehaviorList[0] != null &&
					m_PrefabTransformList != null )
			{
				CustomSkillInfo.SkillBehaviorType skillBehaviorType = m_OwnerCustomSkillComponent.SkillBehaviorList[0];
				for( int i = 0; i < m_PrefabTransformList.Length; i++ )
				{
					GameObject effect = BattleEffectManager.Instance.SpawnManualRecycledEffect( skillBehaviorType.PrefabName, Vector3.zero, true, null );
					if ( effect != null ) 
					{
						System.Type type = System.Type.GetType( string.Format( "GalriVo.Inverse.{0}Component", skillBehaviorType.BehaviorName ) );
						if ( type != null )
						{
							BTSkillBaseComponent skillBehaviorComponent = effect.AddComponent( type ) as BTSkillBaseComponent;
							if ( skillBehaviorComponent != null && m_OwnerCustomSkillComponent.Caster != null ) 
							{
								string[] customParameterList = ( skillBehaviorType.ParameterList == null ) ? null : skillBehaviorType.ParameterList.ToArray();
								skillBehaviorComponent.Init( m_OwnerCustomSkillComponent, customParameterList, null, 0, false );
								
								// The beam is parented with worldPositionStays false and then
								// given world position and rotation, so the slot values are
								// absolute while the beam still moves with the caster's rotation
								// transform afterwards.
								effect.transform.SetParent( BattleEffectManager.GetEffectRotationTransform( m_OwnerCustomSkillComponent.Caster ), false );
								effect.transform.position = m_PrefabTransformList[i].Position;
								effect.transform.rotation = m_PrefabTransformList[i].Direction;
							}
							else
							{
								// A failure here leaves the remaining slots without a beam.
								Debug.LogError( "CTBeamComponent: Add SkillBaseComponent failed!" );
								Destroy( effect );
								return;
							}
						}
						else
						{
							Debug.LogError( "CTBeamComponent: Can't find monster skill component type!" );
							Destroy( effect );
							return;
						}
					}
				}
			}
		}
	}
}
