/*
 * Lifecycle base for skill objects spawned by a CustomSkillComponent. Init registers the object
 * with its skill, and Update forwards to OnUpdate until disposal or scene exit. DeInit runs the
 * OnDeInit hook, unregisters the object and destroys the GameObject, at most once. The basic-skill
 * index fields stay -1 until set and narrow which basic skills ApplyBasicSkillsOnCharacter
 * applies.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class SkillBaseComponent : MonoBehaviour
    {
        protected CustomSkillComponent m_CustomSkillComponent;
        protected bool m_IsDisposing = false;

        protected int m_BasicSkillBeginIndex = -1;
        protected int m_BasicSkillEndIndex = -1;

        protected int m_BuffBasicSkillBeginIndex = -1;
        protected int m_BuffBasicSkillEndIndex = -1;

        public virtual void Init(CustomSkillComponent customSkill)
        {
            m_CustomSkillComponent = customSkill;
            m_CustomSkillComponent.RegisterCastEffect(this);
            m_IsDisposing = false;
        }

        private void OnDestroy()
        {
            // Marks the object as disposed when it is destroyed other than through DeInit, so a
            // later DeInit neither reruns OnDeInit nor unregisters.
            m_IsDisposing = true;
        }

        public void DeInit()
        {
            // During scene exit or application quit, DeInit does nothing and leaves teardown to
            // the scene.
            if (m_IsDisposing || GamePlaySettings.IsExitingGamePlayScene || ManagerList.IsQuitting)
            {
                return;
            }

            m_IsDisposing = true;
            // OnDeInit runs before destruction, so subclasses can still read transform.position
            // when spawning their effects.
            OnDeInit();
            m_CustomSkillComponent.UnregisterCastEffect(this);
            Destroy(gameObject);
        }

        protected virtual void OnDeInit()
        { 
        }

        private void Update()
        {
            if (m_IsDisposing || GamePlaySettings.IsExitingGamePlayScene)
            {
                return;
            }

            OnUpdate();
        }

        protected virtual void OnUpdate()
        { 
        }

        protected virtual void OnCompleted()
        {
        }

        /// <summary>
        /// Invoked by BTSkillBaseComponent after OnCompleted when progress finishes; subclasses
        /// override it to stay alive past that point.
        /// </summary>
        protected virtual void OnLastBreath()
        {
            DeInit();
        }

        public void SetBasicSkillIndexRange(int beginIndex, int endIndex)
        {
            m_BasicSkillBeginIndex = beginIndex;
            m_BasicSkillEndIndex = endIndex;
        }

        public void SetBuffBasicSkillIndexRange(int beginIndex, int endIndex)
        {
            m_BuffBasicSkillBeginIndex = beginIndex;
            m_BuffBasicSkillEndIndex = endIndex;
        }

        protected virtual void ApplyBasicSkillsOnCharacter(CharacterComponent target)
        {
            if (m_CustomSkillComponent != null)
            {
                // Both indices must be non-negative for the range to apply; -1 in either one means
                // every basic skill is applied.
                if (m_BasicSkillBeginIndex >= 0 && m_BasicSkillEndIndex >= 0)
                {
                    m_CustomSkillComponent.ApplyBasicSkills(target, m_BasicSkillBeginIndex, m_BasicSkillEndIndex);
                }
                else
                {
                    m_CustomSkillComponent.ApplyBasicSkills(target);
                }
            }
        }
    }
}
