/*
 * Base for buffs and debuffs bound to a CustomSkillComponent. Initialize builds optional start and
 * end conditions and subscribes them to TriggerHandler, Update advances both every frame, and
 * subclasses call TriggerBuffDebuff to apply the skill's basic skills and report the new trigger
 * count. Remove runs the OnRemoved hook, unregisters from the skill, and destroys either this
 * component or its whole game object.
 */
using UnityEngine;
using System;

namespace GalriVo.Inverse
{
    public class BuffDebuffComponent : MonoBehaviour
    {
        /// <summary>
        /// Raised after every trigger with the running count, which is 1 on the first trigger; both
        /// conditions listen to it.
        /// </summary>
        public event Action<int> TriggerHandler;

        protected StartBuffDebuffCondition m_StartCondition;
        protected EndBuffDebuffCondition m_EndCondition;

        protected CustomSkillComponent m_CustomSkillComponent;
        protected bool m_DestroyGameObject;
        protected int m_TriggerCount;

        /// <summary>
        /// A two-element [start, end] pair that limits which basic skills are applied; when it is
        /// null, the overloads without a range are used.
        /// </summary>
        protected int[] m_BasicSkillRange;

        public int TriggerCount { get { return m_TriggerCount; } }
        /// <summary>
        /// The icon name is empty and the caster is null until Initialize sets the skill.
        /// </summary>
        public string IconName
        {
            get
            {
                return m_CustomSkillComponent != null ? m_CustomSkillComponent.IconName : string.Empty;
            }
        }
        public CharacterComponent Caster
        {
            get
            {
                return m_CustomSkillComponent != null ? m_CustomSkillComponent.Caster : null;
            }
        }

        public void Initialize(CustomSkillComponent customSkill, bool destroyGameObject)
        {
            m_CustomSkillComponent = customSkill;
            m_DestroyGameObject = destroyGameObject;
            m_BasicSkillRange = null;

            // Detaching and deinitializing any conditions left from an earlier Initialize keeps a
            // reused component from holding stale subscriptions.
            OnDestroy();
            m_StartCondition = m_CustomSkillComponent.CreateStartBuffDebuffCondition(this);
            if (m_StartCondition != null)
            {
                TriggerHandler += m_StartCondition.TriggerEventHandler;
            }
            m_EndCondition = m_CustomSkillComponent.CreateEndBuffDebuffCondition(this);
            if (m_EndCondition != null)
            {
                TriggerHandler += m_EndCondition.TriggerEventHandler;
            }

            m_TriggerCount = 0;
            OnInitialized();
        }

        private void OnDestroy()
        {
            if (m_StartCondition != null)
            {
                TriggerHandler -= m_StartCondition.TriggerEventHandler;
                m_StartCondition.DeInit();
            }
            if (m_EndCondition != null)
            {
                TriggerHandler -= m_EndCondition.TriggerEventHandler;
                m_EndCondition.DeInit();
            }
        }

        public void SetBasicSkillRange(int start_index, int end_index)
        {
            m_BasicSkillRange = new int[] { start_index, end_index };
        }

        public void Remove()
        {
            // The hook runs while the skill link still exists. Unity's Destroy takes effect later
            // in the frame, and OnDestroy then detaches the conditions.
            OnRemoved();
            m_CustomSkillComponent.RemoveBuffDebuff(this);
            if (m_DestroyGameObject)
            {
                Destroy(gameObject);
            }
            else
            {
                Destroy(this);
            }
        }

        // suggest to use override Update method to wrap this up
        protected virtual void Update()
        {
            // Subclasses call base.Update first, so the conditions advance even on frames the
            // subclass then skips because of a pause.
            if (m_StartCondition != null)
            {
                m_StartCondition.Update();
            }
            if (m_EndCondition != null)
            {
                m_EndCondition.Update();
            }
        }

        protected virtual void OnInitialized()
        {
        }

        protected virtual void OnRemoved()
        {
        }

        public bool IsTheSameSkill(CustomSkillComponent skill)
        {
            return m_CustomSkillComponent == skill;
        }

        protected void TriggerBuffDebuff(CharacterComponent target)
        {
            if (m_BasicSkillRange != null)
            {
                m_CustomSkillComponent.ApplyBasicSkills(target, m_BasicSkillRange[0], m_BasicSkillRange[1], this);
            }
            else
            {
                m_CustomSkillComponent.ApplyBasicSkills(target, this);
            }

            m_TriggerCount++;

            if (TriggerHandler != null) 
                TriggerHandler(m_TriggerCount);
        }
    }
}
