/*
 * Holds one shield's remaining amount and drains it by a fixed value for each elapsed decay
 * interval. Hit absorbs damage up to the amount left and returns whatever passes through.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class ShieldProperty 
	{
		private int m_ShieldAmount;
		private float m_DecayInterval;
		private int m_DecayValue;

		/// <summary>
		/// Accumulates time on every Update, even when decay is not checked, so skipped intervals
		/// are applied at the next checked call.
		/// </summary>
		private float m_Timer;
		
		//----------------------------------------------
		public ShieldProperty (int amount, float decayInterval, int decayValue)
		{
			m_ShieldAmount = amount;
			m_DecayInterval = decayInterval;
			m_DecayValue = decayValue;
			m_Timer = 0;
		}
		//----------------------------------------------
		public int CurrentValue
		{
			get { return m_ShieldAmount; }
		}
		//----------------------------------------------
		public bool IsBroken
		{
			get { return m_ShieldAmount <= 0; }
		}
		//----------------------------------------------
		public void Update (bool isCheckDecay)
		{
			m_Timer += GamePlaySettings.Instance.GetBuffDebuffDeltaTime ();
			// A decay interval of 0 or less disables decay.
			if (isCheckDecay && m_DecayInterval > 0)
			{
				// Example: with an interval of 1, a decay value of 10 and 2.5 s accumulated, the
				// loop removes 20 and leaves 0.5 s on the timer.
				while (m_Timer >= m_DecayInterval)
				{
					m_Timer -= m_DecayInterval;
					//reduce shield by decay amount
					m_ShieldAmount -= m_DecayValue;
					if (m_ShieldAmount <= 0)
						break;
				}
			}
		}
		//----------------------------------------------
		public int Hit(int damage)
		{
			if (m_ShieldAmount <= 0)
				return damage;
			// Example: a shield of 30 hit for 50 returns 20 and drops to 0; a shield of 50 hit for
			// 30 returns 0 and keeps 20.
			if (m_ShieldAmount < damage)
			{
				damage -= m_ShieldAmount;
				m_ShieldAmount = 0;
				return damage;
			}

			m_ShieldAmount -= damage;
			return 0;
		}
	}
}
