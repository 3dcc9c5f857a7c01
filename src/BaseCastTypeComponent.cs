/*
 * Runs one skill's cast for a CustomSkillComponent owner, which hands itself in through the public
 * OnSetupCastType. PrepareCast re-reads parameters and lets subclasses pick where to aim. The
 * indicator methods create, show, scrub and hide a preview object. Cast fires the effect at once
 * or after m_DelayTime seconds. Subclasses change behaviour only through the protected virtual On*
 * hooks, while the public methods fix the order in which those hooks run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class BaseCastTypeComponent : MonoBehaviour
	{
		protected CustomSkillComponent m_OwnerCustomSkillComponent;
		protected CharacterComponent Caster
		{
			get
			{
				return ( m_OwnerCustomSkillComponent == null ) ? null : m_OwnerCustomSkillComponent.Caster;
			}
		}
		public CustomSkillComponent.CasterType CasterType
		{
			get
			{
				return ( m_OwnerCustomSkillComponent == null ) ? default( CustomSkillComponent.CasterType ) : m_OwnerCustomSkillComponent.CasterTypeObject;
			}
		}
		public string PrefabName
		{
			get
			{
				return ( m_OwnerCustomSkillComponent == null ) ? string.Empty : m_OwnerCustomSkillComponent.ObjectPrefabName;
			}
		}
		public string IndicatorPrefabName
		{
			get
			{
				return ( m_OwnerCustomSkillComponent == null ) ? string.Empty : m_OwnerCustomSkillComponent.IndicatorPrefabName;
			}
		}

		protected GameObject m_IndicatorObject;
		protected Animator m_IndicatorAnimator;
		protected List<GameObject> m_SpawnedEffect;
		protected float m_DelayTime;
		
		/// <summary>
		/// Stores the owner, starts a fresh effect list and parses parameters at once, so
		/// m_DelayTime and subclass fields are set before the first prepare or cast.
		/// </summary>
		public void OnSetupCastType( CustomSkillComponent customSkillComponent )
		{
			m_OwnerCustomSkillComponent = customSkillComponent;
			m_SpawnedEffect = new List<GameObject>();
			ParseParameterList();
		}

		/// <summary>
		/// Start runs only the parameterless virtual hook, not the public overload above, so
		/// per-instance setup such as GeneralCastTypeComponent's TargetList happens here.
		/// </summary>
		void Start()
		{
			OnSetupCastType();
		}

		protected virtual void OnDestroy()
		{
			if ( m_IndicatorObject != null ) Destroy( m_IndicatorObject );
		}

		/// <summary>
		/// The owner recomputes its parameter list before any override reads it; with no owner
		/// nothing is parsed and fields keep their current values.
		/// </summary>
		protected void ParseParameterList()
		{
			if ( m_OwnerCustomSkillComponent != null )
			{
				m_OwnerCustomSkillComponent.CalculateCastTypeParameter();
				OnParseParameterList();
			}
		}

		public virtual void OnParseParameterList()
		{
		}
		
		protected virtual void OnSetupCastType()
		{
		}
		
		public bool PrepareCast()
		{
			ParseParameterList();
			return OnPrepareCast();
		}
		
		public void ShowIndicator()
		{
			OnShowIndicator();
		}
		
		public void HideIndicator()
		{
			OnHideIndicator();
		}

		public void UpdateIndicator( float progress )
		{
			OnUpdateIndicator( progress );
		}

		/// <summary>
		/// Returns false with no side effects when CanCast fails. Hero casters re-run PrepareCast
		/// here, so targets chosen for the preview can change at fire time; other casters keep what
		/// the last PrepareCast chose.
		/// </summary>
		public bool Cast()
		{
			if ( CanCast() )
			{
				HideIndicator();

				if ( m_OwnerCustomSkillComponent != null && 
				    m_OwnerCustomSkillComponent.CasterTypeObject == CustomSkillComponent.CasterType.Hero )
				{
					PrepareCast();
				}
				
				// A positive delay defers OnCast through a coroutine that Interrupt can still
				// cancel; zero or less fires immediately.
				if ( m_DelayTime > 0 )
				{
					StartCoroutine( DelayCast() );
				}
				else
				{
					OnCast();
				}

				return true;
			}

			return false;
		}

		protected IEnumerator DelayCast()
		{
			yield return new WaitForSeconds( m_DelayTime );

			OnCast();
		}

		public void SetupIndicator()
		{
			// Parenting with worldPositionStays false puts the container at its parent's origin.
			// Bound hero indicators are moved to the attack point once here, while bound monster
			// indicators are moved on every show.
			m_IndicatorObject = new GameObject( "Indicator" );
			if ( m_IndicatorObject != null )
			{
				if ( IsIndicatorBindToCaster() )
				{
					m_IndicatorObject.transform.SetParent( BattleEffectManager.GetEffectRotationTransform( Caster ), false );
					
					if ( CasterType == CustomSkillComponent.CasterType.Hero )
					{
						m_IndicatorObject.transform.position = BattleEffectManager.GetAttackPoint( m_OwnerCustomSkillComponent.Caster.gameObject );
					}
				}
				else
				{
					m_IndicatorObject.transform.SetParent( BattleEffectManager.Instance.GetSpawnRoot().transform, false );
				}

				m_IndicatorObject.SetActive( false );
			}
			OnSetupIndicator();
		}
		
		protected virtual bool OnPrepareCast()
		{
			return true;
		}
		
		protected virtual void OnCast()
		{
		}
		
		protected virtual bool IsIndicatorBindToCaster()
		{
			return true;
		}
		
		protected virtual void OnSetupIndicator()
		{
			if ( !string.IsNullOrEmpty( IndicatorPrefabName ) && m_IndicatorObject != null )
			{
				GameObject indictor = BattleEffectManager.Instance.SpawnManualRecycledEffect( IndicatorPrefabName, Vector3.zero, true, null );
				if ( indictor != null )
				{
					indictor.transform.SetParent( m_IndicatorObject.transform, false );

					m_IndicatorAnimator = indictor.GetComponent<Animator>();
				}
			}
		}

		protected virtual void OnShowIndicator()
		{
			if ( m_IndicatorObject != null )
			{
				if ( IsIndicatorBindToCaster() && CasterType == CustomSkillComponent.CasterType.Monster )
				{
					m_IndicatorObject.transform.position = BattleEffectManager.GetAttackPoint( m_OwnerCustomSkillComponent.Caster.gameObject );
				}

				m_IndicatorObject.SetActive( true );
			}
		}
		
		protected virtual void OnHideIndicator()
		{
			if ( m_IndicatorObject != null ) 
			{
				m_IndicatorObject.SetActive( false );
			}
		}

		protected virtual void OnUpdateIndicator( float progress )
		{
			if ( m_IndicatorAnimator != null )
			{
				// Seeks layer 0 to normalized time progress, so 0.5 shows the indicator
				// animation's halfway pose.
				m_IndicatorAnimator.Play( 0, 0, progress );
			}
		}
		
		protected virtual bool CanCast()
		{
			return m_OwnerCustomSkillComponent != null && m_OwnerCustomSkillComponent.CanCast && !GamePlaySettings.Instance.IsGameOver;
		}

		public virtual void Interrupt()
		{
			// Stopping coroutines cancels a pending DelayCast, so its OnCast never runs.
			StopAllCoroutines();
		}
	}
}
