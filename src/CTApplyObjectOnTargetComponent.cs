/*
 * Applies one skill-behaviour object to each chosen character of the hero team. During
 * PrepareCast, OnSetTarget fills the inherited TargetList. It prefers characters that do not
 * already carry this skill's prefab and trims or tops up at random to m_TargetCount. OnCast then
 * spawns the first behaviour's prefab on every target. Indicators are either the base single
 * indicator or one parent object per character in m_IndicatorList. These parents are built up
 * front for hero casters aiming at their own side, and created or reused on each show otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class CTApplyObjectOnTargetComponent : GeneralCastTypeComponent
	{
		protected int m_TargetCount;
		protected bool m_IsTargetImmune;
		protected bool m_IsRotate;
		
		/// <summary>
		/// One parent per indicated character, each holding a spawned indicator prefab as its
		/// child; all are destroyed with this component.
		/// </summary>
		private List<GameObject> m_IndicatorList = new List<GameObject>();

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if ( m_IndicatorList != null )
			{
				for( int i = 0; i < m_IndicatorList.Count; i++ )
				{
					Destroy( m_IndicatorList[i] );
				}
				m_IndicatorList = null;
			}
		}
		
		public override void OnParseParameterList()
		{
			base.OnParseParameterList();
			
			if ( m_OwnerCustomSkillComponent.CastTypeParameterList != null )
			{
				string [] parameters = m_OwnerCustomSkillComponent.CastTypeParameterList.ToArray();
				// Indexes 0 and 1 are consumed by GeneralCastTypeComponent, so this class reads
				// from index 2 on.
				m_TargetCount = ParameterParserComponent.GetInt( parameters, 2 );
				m_IsTargetImmune = ParameterParserComponent.GetBool( parameters, 3 );
				m_IsRotate = ParameterParserComponent.GetBool( parameters, 4 );
				m_DelayTime = ParameterParserComponent.GetFloat( parameters, 5 );
			}
		}
		
		protected override void OnCast()
		{
			base.OnCast();
			
			// Only the first entry of SkillBehaviorList is used, and one copy of its prefab is
			// spawned per target.
			if ( m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.SkillBehaviorList != null && 
				m_OwnerCustomSkillComponent.SkillBehaviorList.Count > 0 && m_OwnerCustomSkillComponent.SkillBehaviorList[0] != null )
			{
				CustomSkillInfo.SkillBehaviorType skillBehaviorType = m_OwnerCustomSkillComponent.SkillBehaviorList[0];
				for( int i = 0; i < TargetList.Count; i++ )
				{
					GameObject effect = BattleEffectManager.Instance.SpawnManualRecycledEffect( skillBehaviorType.PrefabName, Vector3.zero, true, null );
					if ( effect != null ) 
					{
						// The behaviour type is resolved by name inside this namespace, e.g. a
						// BehaviorName of Poison resolves GalriVo.Inverse.PoisonComponent, and it
						// must derive from BTSkillBaseComponent to be initialised.
						System.Type type = System.Type.GetType( string.Format( "GalriVo.Inverse.{0}Component", skillBehaviorType.BehaviorName ) );
						if ( type != null )
						{
							BTSkillBaseComponent skillBehaviorComponent = effect.AddComponent( type ) as BTSkillBaseComponent;
							if ( skillBehaviorComponent != null && m_OwnerCustomSkillComponent.Caster != null ) 
							{
								string[] customParameterList = ( skillBehaviorType.ParameterList == null ) ? null : skillBehaviorType.ParameterList.ToArray();
								skillBehaviorComponent.Init( m_OwnerCustomSkillComponent, customParameterList, null, 0, false );
								
								if ( m_IsTargetImmune )
								{
									skillBehaviorComponent.SetImmuneDamageTarget( TargetList[i] );
								}
								
								// m_IsRotate selects GetEffectTransform, otherwise
								// GetEffectRotationTransform; either way the effect is then placed
								// at that transform's origin.
								if ( m_IsRotate )
								{
									effect.transform.SetParent( BattleEffectManager.GetEffectTransform( TargetList[i] ), false );
								}
								else
								{
									effect.transform.SetParent( BattleEffectManager.GetEffectRotationTransform( TargetList[i] ), false );
								}
								
								effect.transform.localPosition = Vector3.zero;
							}
							else
							{
								// On failure this effect is destroyed and the method returns, so
								// later targets get nothing while effects already placed stay.
								Debug.LogError( "CTApplyObjectOnTargetComponent: Add SkillBaseComponent failed!" );
								Destroy( effect );
								return;
							}
						}
						else
						{
							Debug.LogError( "CTApplyObjectOnTargetComponent: Can't find monster skill component type!" );
							Destroy( effect );
							return;
						}
					}
				}
			}
		}
		
		protected override void OnSetupIndicator()
		{
			// Up-front indicators exist only for hero casters targeting their own side; in every
			// other case OnShowIndicator builds them per target after PrepareCast has chosen the
			// targets.
			if ( m_OwnerCustomSkillComponent == null ||
				m_OwnerCustomSkillComponent.TargetTypeObject != CustomSkillComponent.TargetType.CasterSide ||
				m_OwnerCustomSkillComponent.CasterTypeObject != CustomSkillComponent.CasterType.Hero )
			{
				return;
			}

			if ( !m_IsTargetAll )
			{
				base.OnSetupIndicator();
			}
			else if ( !string.IsNullOrEmpty( IndicatorPrefabName ) )
			{
				// With target-all, each hero gets a hidden parent under its effect rotation
				// transform, holding one indicator copy.
				List<HeroComponent> heroes = HeroTeamComponent.Current.GetAllHeroes();
				for( int i = 0; i < heroes.Count; i++ )
				{
					GameObject parent = new GameObject( "IndicatorParent" );
					if ( parent != null ) 
					{
						parent.transform.SetParent( BattleEffectManager.GetEffectRotationTransform( heroes[i] ), false );
						parent.SetActive( false );
						m_IndicatorList.Add( parent );
						
						BattleEffectManager.Instance.SpawnManualRecycledEffect( IndicatorPrefabName, heroes[i].transform.position, true, parent.transform );
					}
				}
			}
		}

		protected override void OnShowIndicator()
		{
			base.OnShowIndicator();

			if ( m_OwnerCustomSkillComponent == null ||
			    m_OwnerCustomSkillComponent.TargetTypeObject != CustomSkillComponent.TargetType.CasterSide ||
			    m_OwnerCustomSkillComponent.CasterTypeObject != CustomSkillComponent.CasterType.Hero )
			{
				// Parent i is reused and moved onto target i, and missing parents are created.
				// Parents past TargetList.Count are left untouched, e.g. with 3 parents and 2
				// targets the third is not moved or shown here.
				if ( !string.IsNullOrEmpty( IndicatorPrefabName ) && TargetList != null )
				{
					for( int i = 0; i < TargetList.Count; i++ )
					{
						if ( i < m_IndicatorList.Count ) 
						{
							m_IndicatorList[i].SetActive( true );
							m_IndicatorList[i].transform.SetParent( BattleEffectManager.GetEffectRotationTransform( TargetList[i] ), false );
						}
						else
						{
							GameObject parent = new GameObject( "IndicatorParent" );
							if ( parent != null ) 
							{
								parent.transform.SetParent( BattleEffectManager.GetEffectRotationTransform( TargetList[i] ), false );
								m_IndicatorList.Add( parent );
								
								BattleEffectManager.Instance.SpawnManualRecycledEffect( IndicatorPrefabName, TargetList[i].transform.position, true, parent.transform );
							}
						}
					}
				}
			}
			else if ( m_IndicatorList != null )
			{
				for( int i = 0; i < m_IndicatorList.Count; i++ )
				{
					m_IndicatorList[i].SetActive( true );
				}
			}
		}

		protected override void OnUpdateIndicator( float progress )
		{
			base.OnUpdateIndicator( progress );

			if ( m_IndicatorList != null )
			{
				for( int i = 0; i < m_IndicatorList.Count; i++ )
				{
					// The animator is searched among each parent's children because it sits on the
					// spawned prefab, not on the parent.
					Animator animator = m_IndicatorList[i].GetComponentInChildren<Animator>();
					if ( animator != null )
					{
						animator.Play( 0, 0, progress );
					}
				}
			}
		}

		protected override void OnHideIndicator()
		{
			base.OnHideIndicator();
			
			if ( m_IndicatorList != null )
			{
				for( int i = 0; i < m_IndicatorList.Count; i++ )
				{
					m_IndicatorList[i].SetActive( false );
				}
			}
		}

		protected override void OnSetTarget()
		{
			base.OnSetTarget();
			
			List<CharacterComponent> tempList = null;
			// Candidates always come from the hero team: 0 alive, 1 dead, 2 all. Any other value
			// leaves tempList null, so nothing is targeted.
			if ( m_TargetStateType == 0 )
			{
				tempList = HeroTeamComponent.Current.GetAlivedCharacters( true );
			}
			else if ( m_TargetStateType == 1 )
			{
				tempList = HeroTeamComponent.Current.GetDeadCharacters();
			}
			else if ( m_TargetStateType == 2 )
			{
				tempList = HeroTeamComponent.Current.GetAllCharacters();
			}
			
			if ( tempList != null && tempList.Count > 0 )
			{
				TargetList.AddRange( tempList );
				// Target-all keeps every candidate with no filtering or count limit.
				if ( !m_IsTargetAll )
				{
					// Delete object has the same effect
					for( int i = TargetList.Count-1; i >= 0; i-- )
					{
						CharacterComponent character = TargetList[i];
						// IsObjectAttached(PrefabName) is the same-effect test; walking backwards
						// keeps RemoveAt from shifting entries not yet visited.
						if ( character == null || character.IsObjectAttached( PrefabName ) )
						{
							TargetList.RemoveAt( i );
						}
					}

					// Add targets or random remove targets
					if ( TargetList.Count > m_TargetCount )
					{
						// Random remove targets
						int listCount = TargetList.Count;
						// Removes listCount - m_TargetCount random entries, e.g. 5 remaining with
						// a count of 2 removes 3.
						for( int i = m_TargetCount; i < listCount; i++ )
						{
							int index = Random.Range( 0, TargetList.Count );
							TargetList.RemoveAt( index );
						}
					}
					else
					{
						// Random add targets
						int tempListCount = tempList.Count;
						// Refills from the unfiltered candidates, so characters already carrying
						// the effect can be picked when too few lack it. Each draw removes the
						// candidate from tempList, so each is tried at most once. Example: 4
						// heroes, 3 affected, count 2 keeps the unaffected one and adds one of the
						// other three at random.
						for( int i = 0; i < tempListCount && TargetList.Count  < m_TargetCount; i++ )
						{
							int randomIndex = Random.Range( 0, tempList.Count );
							if ( !TargetList.Contains( tempList[randomIndex] ) )
							{
								TargetList.Add( tempList[randomIndex] );
							}
							tempList.RemoveAt( randomIndex );
						}
					}
				}
			}
		}
	}
}
