/*
 * Skill piece that registers itself on an owner character under the skill's object prefab name
 * when initialised, and detaches that same name when deinitialised.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class AttachableComponent : SkillBaseComponent
    {
        protected string m_ObjectName;
        protected CharacterComponent m_Owner;

        public AttachableComponent()
        {
        }

        /// <summary>
        /// Init must run before OnDeInit for the detach to use the same name; with no custom skill
        /// the name stays null and is passed as null to both calls.
        /// </summary>
        public virtual void Init(CustomSkillComponent customSkill, CharacterComponent owner, string[] parameters)
        {
            base.Init(customSkill);

            if (m_CustomSkillComponent != null)
            {
                m_ObjectName = m_CustomSkillComponent.ObjectPrefabName;
            }

            m_Owner = owner;

            if (null != m_Owner) 
                owner.AttachObject(m_ObjectName, this);
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();

            if (null != m_Owner)
                m_Owner.DetachComponent(m_ObjectName);
        }
    }
}
