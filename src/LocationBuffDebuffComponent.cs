/*
 * An area buff driven by 2D trigger callbacks. Each valid living character that enters or stays in
 * the collider gets its own CharacterBuffDebuffComponent from the skill, tracked per character,
 * and leaving the area removes it. The zone itself checks only its end condition, with a null
 * target, and counts the triggers its child buffs report. Removing the zone removes every child
 * buff it still tracks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class LocationBuffDebuffComponent : BuffDebuffComponent
    {
        /// <summary>
        /// Holds the child buff for each character; it also stops a character from getting a second
        /// child from this zone.
        /// </summary>
        private Dictionary<CharacterComponent, CharacterBuffDebuffComponent> m_AppliedBuffs;

        private void Start()
        {
            m_AppliedBuffs = new Dictionary<CharacterComponent, CharacterBuffDebuffComponent>();
        }

		protected override void Update ()
		{
            base.Update();

            // While paused the end condition is not evaluated, although base.Update has already
            // advanced both conditions.
            if (GamePlaySettings.Instance.IsGamePaused ||
                GamePlaySettings.Instance.IsGemCDPaused ||
                m_CustomSkillComponent == null)
            {
                return;
            }
            
            m_CustomSkillComponent.CalculateCastTypeParameter();
			if (m_EndCondition != null)
            {
                m_EndCondition.BeginCheckCondition();
                if (m_EndCondition.IsFulfilled(null))
                {
                    Remove();
                    return;
                }
                m_EndCondition.EndCheckCondition();
            }
		}

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (m_CustomSkillComponent != null)
            {
                CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
                if (target != null && !target.IsDead)
                {
                    Apply(target);
                }
            }
        }

        /// <summary>
        /// Stay calls Apply on every physics step, and the dictionary check makes repeats return at
        /// once; a character that was dead on entry gets the buff here once it is alive.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collider)
        {
            if (m_CustomSkillComponent != null)
            {
                CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
                if (target != null && !target.IsDead)
                {
                    Apply(target);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (m_AppliedBuffs != null && m_CustomSkillComponent != null)
            {
                CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
                if (target != null && m_AppliedBuffs.ContainsKey(target))
                {
                    m_AppliedBuffs[target].Remove();
                    m_AppliedBuffs.Remove(target);
                }
            }
        }

        private bool Apply(CharacterComponent target)
        {
            if (m_AppliedBuffs.ContainsKey(target))
            {
                return false;
            }

            // A character that already holds any buff from the same skill, for instance from a
            // second zone, is skipped.
            CharacterBuffDebuffComponent[] oldBuffs = target.GetComponents<CharacterBuffDebuffComponent>();
            CharacterBuffDebuffComponent oldBuff = null;
            for (int i = 0; i < oldBuffs.Length; i++)
            {
                oldBuff = oldBuffs[i];
                if (oldBuff.IsTheSameSkill(m_CustomSkillComponent))
                {
                    return false;
                }
            }

            // The child gets this zone's basic skill range, and its trigger events feed this
            // zone's counter.
            CharacterBuffDebuffComponent buff = m_CustomSkillComponent.ApplyBuffDebuffOnCharacter(target, false) as CharacterBuffDebuffComponent;
            if (buff != null)
            {
                if (m_BasicSkillRange != null)
                {
                    buff.SetBasicSkillRange(m_BasicSkillRange[0], m_BasicSkillRange[1]);
                }
                buff.TriggerHandler += TriggerEventHandler;
                m_AppliedBuffs.Add(target, buff);
            }

            // True is returned even when the skill produced no CharacterBuffDebuffComponent.
            return true;
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();

            // Each child's Remove runs its own teardown before the map is emptied.
            foreach (CharacterBuffDebuffComponent buff in m_AppliedBuffs.Values)
            {
                buff.Remove();
            }
            m_AppliedBuffs.Clear();
        }

        public void TriggerEventHandler(int count)
        {
            // Only the counter changes; this zone's own TriggerHandler is not raised.
            m_TriggerCount++;
        }
    }

}
