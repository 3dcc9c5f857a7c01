/*
 * Base for skill energy components: it charges the inherited value, gates casting on pause, a
 * cooldown and a subclass check, and drives the ready and full effects. Cast starts the cooldown
 * from config and re-arms the ready particle for the next fill.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public abstract class SkillPointPropertyComponent : IntPropertyComponent
	{
		/// <summary>
		/// Starts negative, so a skill can be cast at once, subject to OnCheckCanCast.
		/// </summary>
		private float m_CastCDTimer = -1f;
		/// <summary>
		/// Cleared by Cast, so the ready particle plays again the next time the value is full.
		/// </summary>
		protected bool m_HasPlayedReadyEffect = false;
        private bool m_Pause;

        public Animator SkillFullEffect;
        public ParticleSystem SkillReadyParticle;

        public bool Pause
        {
            get { return m_Pause; }
            set { m_Pause = value; }
        }

		void Update ()
		{
			// The cooldown ticks on skill time, not frame time.
			if (m_CastCDTimer > 0)
				m_CastCDTimer -= GamePlaySettings.Instance.GetSkillDeltaTime();
			OnUpdateEffect();
		}
		//-------------------------------------------------------------------
		public void Charge(int value)
		{
			Value += value;
		}
		//-------------------------------------------------------------------
		public bool CanCast()
		{
			return !Pause && m_CastCDTimer <= 0 && OnCheckCanCast();
		}
		//-------------------------------------------------------------------
		public void Cast()
		{
			OnCast();
			m_CastCDTimer = ContentManager.Instance.ConfigContent.activeSkillCD; 
			m_HasPlayedReadyEffect = false;
		}
		//-------------------------------------------------------------------
		public abstract void Attack();
		public abstract void BeAttacked(int damage);
		public abstract void AutoRecovery();
		public abstract void TeamAttackBonus(int count);
		//-------------------------------------------------------------------
		protected abstract bool OnCheckCanCast();
		protected abstract void OnCast();
		//-------------------------------------------------------------------
		protected virtual void OnUpdateEffect()
		{
			if(SkillReadyParticle != null)
			{
				if(IsFull && !m_HasPlayedReadyEffect)
				{
					SkillReadyParticle.gameObject.SetActive(true);
					SkillReadyParticle.Play();
					m_HasPlayedReadyEffect = true;
				}
				// The particle is hidden until it has played for this fill, and again once it has
				// finished.
				if((!m_HasPlayedReadyEffect) || (!SkillReadyParticle.IsAlive()))
				{
					SkillReadyParticle.gameObject.SetActive(false);
				}
			}

			if(SkillFullEffect != null)
            {
                // The full effect is visible only while the value is full and not paused.
                SkillFullEffect.gameObject.SetActive(IsFull && !m_Pause);
            }
		}
	}
}
