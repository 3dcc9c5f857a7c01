/*
 * Abstract base for basic skill effects. BasicSkillFactory adds a subclass and calls Initialize;
 * Apply then rereads parameters through ParseParameters, filters the critical flag and calls the
 * subclass's OnApply unless gem cooldowns are paused. Remove forwards to OnRemove under the same
 * pause check.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// RequireComponent makes Unity add a ParameterParserComponent next to any subclass, so the
    /// GetComponent call in Initialize finds one.
    /// </summary>
    [RequireComponent(typeof(ParameterParserComponent))]
    public abstract class BasicSkillComponent : MonoBehaviour
    {
        protected BasicSkillInfo m_BasicSkillInfo;
        protected ParameterParserComponent m_ParameterParser;

        protected BasicSkillComponent()
        {
        }

        // virtual function
        public virtual void Initialize(BasicSkillInfo basicSkillInfo)
        {
            m_BasicSkillInfo = basicSkillInfo;
            m_ParameterParser = GetComponent<ParameterParserComponent>();
        }

        public void Apply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff)
        {
            // Parsing runs on every call, even while paused, so the fields follow the current
            // parameter list.
            ParseParameters();

            // A hit counts as critical only when the caller says so and the skill info allows
            // critical damage.
            bool actualCritical = isCritical && m_BasicSkillInfo.IsUsingCriticalDamage();
            if (!GamePlaySettings.Instance.IsGemCDPaused)
            {
                OnApply(customSkillComponent, target, actualCritical, fromBuff);
            }
        }

        public void Remove(CustomSkillComponent customSkillComponent, CharacterComponent target,
            BuffDebuffComponent fromBuff)
        {
            if (!GamePlaySettings.Instance.IsGemCDPaused)
            {
                OnRemove(customSkillComponent, target, fromBuff);
            }
        }

        public abstract void ParseParameters();

        protected abstract void OnApply(CustomSkillComponent customSkillComponent, CharacterComponent target,
            bool isCritical, BuffDebuffComponent fromBuff);

        // virtual
        protected virtual void OnRemove(CustomSkillComponent customSkillComponent, CharacterComponent target,
            BuffDebuffComponent fromBuff)
        {
        }
    }

}
