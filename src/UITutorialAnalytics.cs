/*
 * Maps tutorial types and statuses to the strings sent through
 * AnalyticsManager.SendTutorialSelectionEvent. As a PlayMaker action, it sends its configured type
 * and status once on entry and then finishes. The static Send overloads and GetTutorialTypeByName
 * let other code send the same events: the int overload goes through the lookup tables, and the
 * string overload sends directly.
 */
using HutongGames.PlayMaker;
using GalriVo.Inverse;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse {
    [ActionCategory("UI")]
    [Tooltip("Send Tutorial Analytics")]
    public class UITutorialAnalytics : FsmStateAction {
        // tutorial index, Must be sync with AnalyticsManager.
        public enum TutorialType {
            EnterLevel,
            EditTeam,
            PowerUpHero,
            UnlockSkill,
            Gacha,
            Equipment
        }
        
        // status, corresponding to m_StatusTypeStringList
        public enum Status {
            Accept,
            Skip,
            Complete
        }

        [RequiredField]
        public TutorialType TutorialTypeObject;
        [RequiredField]
        public Status StatusType;

        // Data
        private class TutorialInfo {
            public string TutorialName;
            public string TutorialType;

            public TutorialInfo(string tutorialName, string tutorialType) {
                TutorialName = tutorialName;
                TutorialType = tutorialType;
            }
        }

        /// <summary>
        /// Keyed by TutorialType value. Each entry pairs a tutorial message key with the type
        /// string sent to analytics, which need not match the enum name: UnlockSkill sends
        /// UpgradeSkill.
        /// </summary>
        private static Dictionary<int, TutorialInfo> m_TutorialInfoMap = new Dictionary<int, TutorialInfo>() {
            { (int)TutorialType.EnterLevel, new TutorialInfo("UI_TUTORIAL_MESSAGE_ENTER_LEVEL_1", "EnterLevel") },
            { (int)TutorialType.EditTeam, new TutorialInfo("UI_TUTORIAL_TEAM_EDIT_1", "EditTeam") },
            { (int)TutorialType.PowerUpHero, new TutorialInfo("UI_TUTORIAL_POWER_UP_1", "PowerUpHero") },
            { (int)TutorialType.UnlockSkill, new TutorialInfo("UI_TUTORIAL_UNLOCK_SKILL_1", "UpgradeSkill") },
            { (int)TutorialType.Gacha, new TutorialInfo("UI_TUTORIAL_GACHA_1", "Gacha") },
            { (int)TutorialType.Equipment, new TutorialInfo("UI_TUTORIAL_EQUIPMENT_1", "Equipment") }
        };
        /// <summary>
        /// Indexed by Status value, so its order must match the Status enum.
        /// </summary>
        protected static string[] m_StatusTypeStringList = new string[] {
                    "Accept",
                    "Skip",
                    "Complete"
                };

        public override void OnEnter() {

            Send((int)TutorialTypeObject, (int)StatusType);

            Finish();
        }

        /// <summary>
        /// Linear search by message key. For UI_TUTORIAL_GACHA_1 it returns Gacha; for an empty or
        /// unknown key it returns an empty string.
        /// </summary>
        public static string GetTutorialTypeByName(string name) {
            if (!string.IsNullOrEmpty(name)) {
                foreach(var item in m_TutorialInfoMap) {
                    if(!string.IsNullOrEmpty(item.Value.TutorialName) && item.Value.TutorialName.Equals(name)) {
                        return item.Value.TutorialType;
                    }
                }
            }

            return string.Empty;
        }

        public static void Send(int type, int status) {
            // An unknown type, or a status outside 0 to 2, sends nothing and raises no error.
            if (m_TutorialInfoMap.ContainsKey(type) && status >= 0 && status < m_StatusTypeStringList.Length) {
                Send(m_TutorialInfoMap[type].TutorialType, m_StatusTypeStringList[status]);
            }
        }

        // Use This One Directly to send tutorial analytcisis
        public static void Send(string type, string status) {
            if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(status)) {
                AnalyticsManager.SendTutorialSelectionEvent(type, status);
            }
        }
    }
}
