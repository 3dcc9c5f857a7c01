/*
 * Holds gameplay tuning values in a singleton component. The first read of Instance creates a
 * GameObject named GameConfig with this component and hands it to ManagerList. Initialize must run
 * before the values are usable: it replaces m_Config with what CommonUtility deserializes from
 * Prototype/Config. Until then, Config returns a blank PrototypeConfig whose lists and array are
 * null. GetSectorSpawnTimeByCombos reads the sector table through Config.
 */
using UnityEngine; 
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class GameConfig : MonoBehaviour
	{

		public class SectorSpawnTime
		{
			public int Combos; 
			public float Time; 
		}

		public class ComboDataInfo
		{     
			public int Min; 
			public int Max; 
			public float AtkRate; 
			public string Effect; 
			public string AudioName; 
			public int TextEffect; 
		} 
		public class TeamAttackData
		{     
			public int SPBonus; 
			public int Combos; 
			public string Effect; 
			public string Effect2; 
		}
 
		public class PrototypeConfig
		{       
			public int DodgeFailedInMonsterAttackStateBarGained; 
			public int DodgeFailedInHeroAttackStateBarGained; 
			public float MonsterSkillPointHurtFactor; 
			public List<ComboDataInfo> ComboLookupTable; 
			public List<SectorSpawnTime> SectorSpawnTimeLookupTable; 
			public List<TeamAttackData> TeamAttackBonus; 
			public float TriggerThreshold; 
			public int EnergyCharge; 
			public int[] HeroInitSlotIndex; 
			public float HeroInIndicatorTriggerTime; 
			public float MinSectorSpawnTime; 
			/// Limit hp ceiling while low hp 
			public float LowHPCapCeiling; 
			/// Limit hp floor while low hp 
			public float LowHPCapFloor; 
		}  

		private static GameConfig m_Instance; 

		private PrototypeConfig m_Config; 

		private GameConfig()
		{
		}

		public static GameConfig Instance
		{
			get
			{
				if (m_Instance == null)
				{
					GameObject inst = new GameObject("GameConfig"); 
					m_Instance = inst.AddComponent<GameConfig>(); 

					ManagerList.Instance.AddInToList(inst); 
				}

				return m_Instance; 
			}
		}
		public PrototypeConfig Config
		{
			get
			{
				// Never returns null, but a config created here has null tables, so readers still
				// check them.
				if (m_Config == null) 
				{
					m_Config = new PrototypeConfig(); 
				}

				return m_Config;
			}
		}

		public bool Initialize()
		{
			m_Config = CommonUtility.DeserializeConfigFile<PrototypeConfig>("Prototype/Config"); 
			// A null result, or any missing table or slot array, shows the fatal error box; the
			// method returns true on every path.
			if (m_Config == null || m_Config.ComboLookupTable == null || m_Config.SectorSpawnTimeLookupTable == null || m_Config.TeamAttackBonus == null || m_Config.HeroInitSlotIndex == null)
			{
				UIUtility.ShowFatalErrorMessageBox();
			}

			return true; 
		}

		public float GetSectorSpawnTimeByCombos(int combos)
		{
			// Walks back from the last entry while each entry's Combos is at least combos and
			// keeps the last one passed, so with ascending Combos it picks the smallest Combos not
			// below the input. With Combos 0, 10, 20: input 15 gives the 20 entry, 5 gives the 10
			// entry, and 25 stops at once and keeps the 20 entry. Negative input or an empty table
			// gives -1.
			if (Config != null && Config.SectorSpawnTimeLookupTable != null && Config.SectorSpawnTimeLookupTable.Count > 0 && combos >= 0)
			{
				int Idx = Config.SectorSpawnTimeLookupTable.Count - 1; 
				SectorSpawnTime Data = Config.SectorSpawnTimeLookupTable[Idx]; 
				while (Idx >= 0)
				{
					SectorSpawnTime D = Config.SectorSpawnTimeLookupTable[Idx]; 
					if (D.Combos < combos)
					{
						break; 
					}

					Idx--; 
					Data = D; 
				}

				return Data.Time; 
			}

			return -1f; 
		} 
	}
}
