/*
 * Keeps a list of the characters inside this 2D trigger and tells each one when it enters or
 * leaves the indicator. Disabling the component makes every tracked character leave and empties
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse {
	public class IndicatorComponent : MonoBehaviour {
		List<CharacterComponent> m_CharacterList;

		// Use this for initialization
		void Start() {
			m_CharacterList = new List<CharacterComponent>();
		}

		void OnDisable() {
			if (m_CharacterList != null) {
				for (int i = 0; i < m_CharacterList.Count; i++) {
					if (m_CharacterList[i] != null) {
						m_CharacterList[i].ExitIndicator(this);
					}
				}

				m_CharacterList.Clear();
			}
		}

		/// <summary>
		/// The list is also created here so an enter event never meets a null list. A character
		/// reported by more than one enter is listed once per enter, and each exit removes only one
		/// entry.
		/// </summary>
		void OnTriggerEnter2D(Collider2D collider) {
			if (m_CharacterList == null) {
				m_CharacterList = new List<CharacterComponent>();
			}

			CharacterComponent character = BattleEffectManager.GetCharacterComponentFromCollider(collider);
			if (character != null) {
				character.EnterIndicator(this);
				m_CharacterList.Add(character);
			}
		}

		void OnTriggerExit2D(Collider2D collider) {
			CharacterComponent character = BattleEffectManager.GetCharacterComponentFromCollider(collider);
			if (character != null) {
				character.ExitIndicator(this);

				if (m_CharacterList != null) {
					m_CharacterList.Remove(character);
				}
			}
		}
	}
}
