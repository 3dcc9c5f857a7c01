/*
 * Sends a direct attack from the caster to the chosen targets. During PrepareCast, OnSetTarget
 * collects candidates from the hero and/or monster team. It keeps all of them when targeting all,
 * and otherwise a single one. OnCast then creates one CSDirectAttackComponent per target, carrying
 * the hit and trail effect names and m_BasicSkillSplitter. Indicator handling matches
 * CTApplyObjectOnTargetComponent: a single base indicator, or one parent per character in
 * m_IndicatorList built up front only for hero casters on their own side.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class CTDirectAttackComponent : GeneralCastTypeComponent
	{
		private int m_BasicSkillSplitter;
		
		protected string m_HitEffectName = string.Empty;
		protected string m_TrailEffectName = string.Empty;
		
		/// <summary>
		/// Per-character indicator parents, filled at setup or on each show and destroyed with this
		/// component.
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
				// Reads from index 2 on, because indexes 0 and 1 belong to
				// GeneralCastTypeComponent.
				m_HitEffectName= ParameterParserComponent.GetString( parameters, 2 );
				m_TrailEffectName = ParameterParserComponent.GetString( parameters, 3 );
				m_BasicSkillSplitter = ParameterParserComponent.GetInt( parameters, 4 );
				m_DelayTime = ParameterParserComponent.GetFloat( parameters, 5 );
			}
		}
		
		protected override void OnCast()
		{
			base.OnCast();

			for( int i = 0; i < TargetList.Count; i++ )
			{
				// Each target gets its own object, placed under the caster's effect group
				// transform when there is a caster and at the scene root otherwise; the attack
				// itself is carried out by CSDirectAttackComponent.
				GameObject effect = new GameObject( "DirectAttack" ) ;
				if ( Caster != null )
				{
					effect.transform.SetParent( Caster.GetEffectGroupTransform() );
				}
				CSDirectAttackComponent skillComponent = effect.AddComponent<CSDirectAttackComponent>();
				skillComponent.Init( m_OwnerCustomSkillComponent, TargetList[i], m_HitEffectName, m_TrailEffectName, m_BasicSkillSplitter );
			}
		}

		protected override void OnSetupIndicator()
		{
			// Only hero casters targeting their own side get indicators here; other cases build
			// them per target in OnShowIndicator.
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
				// For target-all, one hidden parent per hero is created under its effect rotation
				// transform, with one indicator copy.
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
				if ( !string.IsNullOrEmpty( IndicatorPrefabName ) && TargetList != null )
				{
					for( int i = 0; i < TargetList.Count; i++ )
					{
						// Parent i is reused for target i and missing ones are created; parents
						// past the target count are not touched.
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
					// The animator lives on the spawned prefab under each parent, so children are
					// searched.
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
		
			// Both side checks can pass, pooling heroes and monsters in one list. State 0 alive, 1
			// dead or inactive, 2 all; any other value adds nothing, leaving no target.
			List<CharacterComponent> tempList = new List<CharacterComponent>();
			if ( m_OwnerCustomSkillComponent.IsTargetHeroSide )
			{
				if ( m_TargetStateType == 0 )
				{
					tempList.AddRange( HeroTeamComponent.Current.GetAlivedCharacters( true ) );
				}
				else if ( m_TargetStateType == 1 )
				{
					tempList.AddRange( HeroTeamComponent.Current.GetDeadCharacters() );
				}
				else if ( m_TargetStateType == 2 )
				{
					tempList.AddRange( HeroTeamComponent.Current.GetAllCharacters() );
				}
			}
			if ( m_OwnerCustomSkillComponent.IsTargetMonsterSide )
			{
				if ( m_TargetStateType == 0 )
				{
					tempList.AddRange( MonsterTeamComponent.Current.GetAliveCharacters() );
				}
				else if ( m_TargetStateType == 1 )
				{
					tempList.AddRange( MonsterTeamComponent.Current.GetInactiveCharacters() );
				}
				else if ( m_TargetStateType == 2 )
				{
					tempList.AddRange( MonsterTeamComponent.Current.CharacterComponentList );
				}
			}
			
			if ( tempList != null && tempList.Count > 0 )
			{
				// Pick order: all candidates; else the caster itself when aiming at its own side
				// and being a candidate; else, for hero casters aiming at the other side, the hero
				// team's current target if it is a candidate; else one random candidate. Example:
				// a hero skill whose current target is not among the candidates falls through to a
				// random one.
				if ( m_IsTargetAll )
				{
					TargetList.AddRange( tempList );
				}
				else if ( m_OwnerCustomSkillComponent.TargetTypeObject == CustomSkillComponent.TargetType.CasterSide &&
					tempList.Contains( Caster ))
				{
					TargetList.Add( Caster );
				}
				else if ( m_OwnerCustomSkillComponent.TargetTypeObject == CustomSkillComponent.TargetType.AnotherSide && 
				         CasterType == CustomSkillComponent.CasterType.Hero &&
				         tempList.Contains( HeroTeamComponent.Current.GetCurrentTarget() ) )
				{
					TargetList.Add( HeroTeamComponent.Current.GetCurrentTarget() );
				}
				else
				{
					int index = Random.Range( 0, tempList.Count );
					TargetList.Add( tempList[index] );
				}
			}
		}
	}
}
