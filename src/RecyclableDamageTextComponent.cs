using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Reused floating number effect driven by a PlayMaker FSM.
    /// </summary>
    public class RecyclableDamageTextComponent : RecyclableObjectComponent
    {
        private PlayMakerFSM m_FSM;

        /// <summary>
        /// Enable skips the base activation and only fires the FSM "Execute" event; m_FSM is
        /// fetched here if Initialize did not set it.
        /// </summary>
        public override void Enable()
        {
            if (m_FSM == null)
            {
                m_FSM = gameObject.GetComponent<PlayMakerFSM>();
            }
            m_FSM.SendEvent("Execute");
        }

        /// <summary>
        /// Disable only resets position and leaves the object active.
        /// </summary>
        public override void Disable()
        {
            transform.localPosition = Vector3.zero;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_FSM = gameObject.GetComponent<PlayMakerFSM>();
        }
    }
}
