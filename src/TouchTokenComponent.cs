/*
 * Lets one UnityEngine.Object at a time hold a token on this GameObject. Aquire takes it only when
 * it is free, IsHolding checks the holder, and Release frees it only for the current holder.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// TouchToken 工具类
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/TouchTokenComponent")]
    public class TouchTokenComponent : MonoBehaviour
    {
        public bool IsInUsed { get; private set; }

        private Object m_CurrentTokenOwner;

        /// <summary>
        /// 尝试获取TouchToken
        /// </summary>
        /// <returns>true表示成功获取</returns>
        public bool Aquire(Object owner)
        {
            // A second Aquire by the current holder also returns false; IsHolding tells that case
            // apart from a foreign holder.
            if (null != owner && !IsInUsed)
            {
                m_CurrentTokenOwner = owner;
                IsInUsed = true;
                return true;
            }

            return false;
        }

        public bool IsHolding(Object owner)
        {
            return null != owner && IsInUsed && m_CurrentTokenOwner == owner;
        }

        public void Release(Object owner)
        {
            // Calls from any other object are ignored, so a non-holder can't free the token.
            if (IsInUsed && owner == m_CurrentTokenOwner)
            {
                Reset();
            }
        }

        /// <summary>
        /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
        /// added or reset.
        /// </summary>
        private void Reset()
        {
            IsInUsed = false;
            m_CurrentTokenOwner = null;
        }
    }
}
