/*
 * Keeps the player's teams in sync with server replies. A team info packet rebuilds every TeamInfo
 * and marks which team uses each equipped item, and a hero state packet updates members in place.
 * Both paths wait for BagSystem to be ready, because team building looks up heroes, classes and
 * equipment in the bag. IsReady stays false until the main packet has arrived and the most
 * recently started coroutine has finished.
 */
using System.Collections.Generic;
using System;
namespace GalriVo.Inverse {
	using System.Collections;
	using UnityEngine;

	public class TeamSystem : MonoBehaviour, IPacketProcessable {

		static TeamSystem m_Instance = null;

		// FORMULA LV [level] and expToNextLv
		private Dictionary<string, float> m_FormulaParameterMap = new Dictionary<string, float>();
		public int ActiveTeamIndex = 0;
		public List<TeamInfo> TeamList = new List<TeamInfo>();

		private bool m_IsTeamSystemReady = false;
		private bool m_HasProcessMainPacket;

		public static TeamSystem Instance {
			get {
				// The instance is created on first access on its own GameObject and registered
				// with ManagerList and PacketActionManager. Packet processing therefore starts
				// only after something reads Instance.
				if(null == m_Instance) {
					GameObject go = new GameObject("TeamSystem");
					m_Instance = go.AddComponent<TeamSystem>();
					ManagerList.Instance.AddInToList(go);

					PacketActionManager.Instance.Register(m_Instance);
				}

				return m_Instance;
			}
		}

		public int Priority {
			get {
				return PacketActionManager.Process_Priority_DEFAULT;
			}
		}

		public bool IsReady {
			get {
				return m_HasProcessMainPacket && m_IsTeamSystemReady;
			}
		}

		public bool Initialize() {
			return true;
		}

		/// <summary>
		/// Clears only the main-packet flag, making IsReady false until the next team info packet.
		/// </summary>
		public void Reset() {
			m_HasProcessMainPacket = false;
		}

		public void Process(ServerRepliedPacketGroup group) {
			if (group.Contains<TeamInfoPacket> ()) {
				m_HasProcessMainPacket = true;
				ReplyTeamSchema data = group.ReplyPacket<TeamInfoPacket> ().Data;
				StartCoroutine (WaitForBagReady (data));
			}
			if(group.Contains<ReplyTeamHeroState>()) {
				ReplyTeamHeroStateSchema data = group.ReplyPacket<ReplyTeamHeroState>().Data;
				StartCoroutine (SetUpHeroState (data));
			}
		}

		private IEnumerator WaitForBagReady(ReplyTeamSchema data) {
			m_IsTeamSystemReady = false;

			while (!BagSystem.Instance.IsReady) {
				yield return null;
			}
			if (data != null) {
				this.TeamList.Clear();
				
				if (PlayerPrefs.HasKey("mainTeam")) {
					// A saved mainTeam index is not range-checked here, and GetTeamByIndex returns
					// null for an index with no team.
					this.ActiveTeamIndex = PlayerPrefs.GetInt("mainTeam");
				} else {
					this.ActiveTeamIndex = 0;
				}
				
				for (int i = 0; i < data.TeamList.Count; i++) {
					this.TeamList.Add(new TeamInfo(data.TeamList[i]));
				}
				
				for (int i = 0; i < TeamSystem.Instance.TeamList.Count; ++i) {
					// MemberList holds every built member, including those not placed in a slot,
					// and team i flags their equipment for index i.
					foreach (TeamInfo.MemberInfo memberInfo in TeamSystem.Instance.TeamList[i].MemberList) {
						memberInfo.UpdateIsUsedInTeamFlags(i);
					}
				}
			}
			
			m_IsTeamSystemReady = true;
		}
		
		private IEnumerator SetUpHeroState(ReplyTeamHeroStateSchema data) {
			m_IsTeamSystemReady = false;
			
			while (!BagSystem.Instance.IsReady) {
				yield return null;
			}
			if(data != null) {
				
				// States are applied only when there is one entry per team, with entry i updating
				// team i; otherwise the reply is ignored.
				if(data.HeroStateList.Count == TeamSystem.Instance.TeamList.Count){
					for(int i = 0; i < TeamSystem.Instance.TeamList.Count; ++i) {
						TeamSystem.Instance.TeamList[i].UpdateHeroInfo(data.HeroStateList[i]);
						
					}
				}
			}
			m_IsTeamSystemReady = true;
		}
		
		public float GetHeroLvExp(int level, int rank) {
			// Rank 1 uses the formula in rankList[0], evaluated with $lv set to level, while a
			// rank outside the list returns 0.
			int rankIndex = rank - 1;
			
			if(rankIndex >= 0 && rankIndex < ContentManager.Instance.ConfigContent.rankList.Count) {
				string rankExpString = ContentManager.Instance.ConfigContent.rankList [rankIndex].formulaLvToExp;

				ContentFormulaParser parser = new ContentFormulaParser(rankExpString);

				this.m_FormulaParameterMap.Clear();
				this.m_FormulaParameterMap["$lv"] = level;

                return parser.GetValue(this.m_FormulaParameterMap);
			}

			return 0f;
		}

		public TeamInfo GetActiveTeam() {
			return GetTeamByIndex(ActiveTeamIndex);
		}
		
		public TeamInfo GetTeamByIndex(int index) {
			if(index >= 0 && this.TeamList.Count > index) {
				return TeamList[index];
			}
			return null;
		}
	}
}
