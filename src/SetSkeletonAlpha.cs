/*
 * PlayMaker action that sets the alpha of a Spine SkeletonAnimation, once or every frame, and
 * flags success in StoreResult. OnEnter finds the component and applies Alpha; when EveryFrame is
 * set, the action stays running and OnUpdate reapplies the value.
 */
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory("Spine")]
    [Tooltip("Set Skeleton Alpha")]
    public class SetSkeletonAlpha : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault GameObjectInstance;

        [RequiredField]
        public FsmFloat Alpha;

        [RequiredField]
        public bool IsChild;

        [RequiredField]
        public bool EveryFrame;

        /// <summary>
        /// Found in OnEnter and reused by OnUpdate, so the per-frame path does no component lookup.
        /// </summary>
        Spine.Unity.SkeletonAnimation m_Animation;

        [ActionSection("Store Result")]
        public FsmBool StoreResult;

        public override void Reset()
        {
            GameObjectInstance = null;
            m_Animation = null;
            IsChild = false;
            StoreResult = null;
        }

        public override void OnEnter()
        {
            // Cleared first so that any early exit below leaves StoreResult false.
            StoreResult.Value = false;
            var go = Fsm.GetOwnerDefaultTarget(GameObjectInstance);
            if (go == null)
            {
                Finish(); 
                return;
            }
            if (IsChild)
            {
                // The child search includes inactive objects and can return the target's own
                // component.
                m_Animation = go.GetComponentInChildren<Spine.Unity.SkeletonAnimation>(true);
            }
            else
            {
                m_Animation = go.GetComponent<Spine.Unity.SkeletonAnimation>();
            }

            if (m_Animation == null || m_Animation.skeleton == null)
            {
                Finish();
                return;
            }

            m_Animation.skeleton.A = Alpha.Value;

            StoreResult.Value = true;

            // Without Finish the action stays active and PlayMaker calls OnUpdate each frame, so
            // an Alpha animated from 1 to 0 is followed frame by frame.
            if (!EveryFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (Alpha == null || m_Animation == null || m_Animation.skeleton == null)
            {
                return;
            }
            m_Animation.skeleton.A = Alpha.Value;

            StoreResult.Value = true;
        }
    }
}
