/*
 * Keeps a list of ShieldProperty layers for a unit and shows their total stacked on top of HP
 * through the inherited int property. Start must run first, since it creates the list and fetches
 * HPPropertyComponent. Every change rebuilds the cached total through UpdateAmount, which also
 * notifies the HP component.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace GalriVo.Inverse
{
	[RequireComponent(typeof(HPPropertyComponent))]
	public class ShieldPropertyComponent : IntPropertyComponent
	{
		HPPropertyComponent m_HPComponent;
		
		private List<ShieldProperty> m_ShieldList;
		/// <summary>
		/// Decay and removal of broken shields run on a 0.2 s tick driven by buff time.
		/// </summary>
		private float m_ShieldTimer = 0.2f;
		private int m_CachedAmount;

		//--------------------------------------------------
		public int CurrentAmount
		{
			get { return m_CachedAmount; }
		}
		//--------------------------------------------------
		public override void Start ()
		{
			base.Start ();
			
			m_HPComponent = GetComponent<HPPropertyComponent> ();
			m_ShieldList = new List<ShieldProperty> ();
			UpdateAmount();
		}
		//--------------------------------------------------
		void Update()
		{
			if (m_ShieldList != null)
			{
				if (m_ShieldTimer > 0)
				{
					m_ShieldTimer -= GamePlaySettings.Instance.GetBuffDebuffDeltaTime();
				}
				if (m_ShieldTimer <= 0)
				{
					m_ShieldTimer += 0.2f;
					for (int i = m_ShieldList.Count - 1; i >= 0; i--)
					{
						m_ShieldList[i].Update(true);
						if (m_ShieldList[i].IsBroken)
						{
							m_ShieldList.RemoveAt(i);
						}
					}
					//------------
					UpdateAmount();
				}
				else
				{
					// Between ticks, time is only accumulated; decay catches up with the while
					// loop in ShieldProperty at the next tick.
					for (int i = m_ShieldList.Count - 1; i >= 0; i--)
					{
						m_ShieldList[i].Update(false);
					}
				}
			}
		}
		//--------------------------------------------------
		public void RemoveAllShield()
		{
			m_ShieldList.Clear();
			UpdateAmount();
		}
		//--------------------------------------------------
		public void AddShield(int amount, float interval, int decay)
		{
			ShieldProperty newShield = new ShieldProperty(amount, interval, decay);
			m_ShieldList.Add(newShield);
			UpdateAmount();
		}
		//--------------------------------------------------
		public bool CheckShield(int damage)
		{
			if (m_ShieldList == null || m_ShieldList.Count <= 0)
			{
				return false;
			}
			int remain = damage;
			for (int i = 0; i < m_ShieldList.Count; i++)
			{
				remain = m_ShieldList[i].Hit(remain);
				if (remain <= 0)
					break;
			}
			UpdateAmount();
			return remain < damage;
		}
		//--------------------------------------------------
		private void UpdateAmount()
		{
			m_CachedAmount = 0;
			if (m_ShieldList != null)
			{
				for (int i = 0; i < m_ShieldList.Count; i++)
				{
					m_CachedAmount += m_ShieldList[i].CurrentValue;
				}
			}
			// Example: HP max 100, HP value 80 and shields totalling 30 give Initialize(110, 0,
			// 130); the maximum is never below 1.
			int maxValue = Mathf.Max (1, m_CachedAmount + m_HPComponent.Max);
			//Notify UI will update shield visual together with HP;
			m_HPComponent.OnShieldUpdate();
			if (m_CachedAmount > 0)
			{
				Initialize (m_CachedAmount + m_HPComponent.Value, 0, maxValue);
			}
			else
			{
				Initialize (0, 0, maxValue);
			}
		}
	}
}
