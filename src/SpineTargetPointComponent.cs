/*
 * Gives world-space points where effects aim on a Spine character, read from two named bones. Each
 * falls back to a "Body" bone, and then to a fixed height above the transform. Start resolves the
 * bones and then tells a parent MonsterComponent that the Spine setup is ready.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/SpineTargetPointComponent")]
    public class SpineTargetPointComponent : MonoBehaviour
    {
        public string SpineTargetBoneName = "TargetPoint";
        public string SpineAttackPointBoneName = "EffectTarget";
        
        protected SkeletonAnimation m_SkeletonAnimation;
        protected Bone m_TargetPointBone = null;
        protected Bone m_AttackPointBone = null;

        /// <summary>
        /// Until Start has run, both points use the fixed-height fallback.
        /// </summary>
        public Vector3 WorldTargetPoint
        {
            get 
            {
                Vector3 targetPoint = Vector3.zero;

                // The bone position is in skeleton space, so TransformPoint takes it into world
                // space; without a bone, the point sits BattleEffectManager.MONSTERUI_OFFSET_Y
                // above the local origin. z is forced to 0 either way.
                if (m_TargetPointBone != null) targetPoint = transform.TransformPoint(new Vector3(m_TargetPointBone.WorldX, m_TargetPointBone.WorldY));
                else
                {
                    targetPoint = transform.TransformPoint(new Vector3(0, BattleEffectManager.MONSTERUI_OFFSET_Y));
                }

                targetPoint.z = 0;

                return targetPoint;
            }
        }

        public Vector3 WorldAttackPoint
        {
            get
            {
                Vector3 attackPoint = Vector3.zero;

                if (m_AttackPointBone != null) attackPoint = transform.TransformPoint(new Vector3(m_AttackPointBone.WorldX, m_AttackPointBone.WorldY));
                else
                {
                    attackPoint = transform.TransformPoint(new Vector3(0, BattleEffectManager.MONSTERUI_OFFSET_Y));
                }

                attackPoint.z = 0;

                return attackPoint;
            }
        }

        void Start()
        {
            m_SkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();

            if (null != m_SkeletonAnimation)
            {
                m_TargetPointBone = m_SkeletonAnimation.skeleton.Bones.Find(bone => bone.Data.Name == SpineTargetBoneName);
                // Each lookup falls back to the "Body" bone when the configured name is missing,
                // so both points may end up on that bone.
                if (m_TargetPointBone == null) m_TargetPointBone = m_SkeletonAnimation.skeleton.Bones.Find(bone => bone.Data.Name == "Body");

                m_AttackPointBone = m_SkeletonAnimation.skeleton.Bones.Find(bone => bone.Data.Name == SpineAttackPointBoneName);
                if (m_AttackPointBone == null) m_AttackPointBone = m_SkeletonAnimation.skeleton.Bones.Find(bone => bone.Data.Name == "Body");
            }

            // The notification comes after the bone lookups, so by then both points use the
            // resolved bones.
            MonsterComponent monsterComponent = gameObject.GetComponentInParent<MonsterComponent>();
            if (monsterComponent != null) monsterComponent.OnMonsterSpineReady();
        }
    }
}
