/*
 * Provides a lazily created GMToolSystem component that registers its GameObject with ManagerList,
 * and a method-only attribute that carries a name string for tagging methods.
 */
#pragma warning disable 1591       //不顯示 xml說明文件 警告
#define _USE_RELEASE_CODE_

using System;
using UnityEngine;
using GalriVo.Inverse;


namespace GalriVo.Inverse
{
    /// <summary>
    /// 遊戲中作為 Game manager 之用.
    /// </summary>
    public class GMToolSystem : MonoBehaviour
    {
        #region --- [ Singleton instance ] -------------------------------------------------------------------------

        private static GMToolSystem m_Instance;
        public static GMToolSystem Instance
        {
            get
            {
                // Only the cached field is checked, so a GMToolSystem already placed in the scene
                // is not found here and a new GameObject is created on first access.
                if (m_Instance == null)
                {
                    GameObject instance = new GameObject("GMToolSystem");
                    m_Instance = instance.AddComponent<GMToolSystem>();
                    ManagerList.Instance.AddInToList(instance);
                }
                return m_Instance;
            }
        }
        private GMToolSystem()
        {
        }

        #endregion
    }
}
namespace GalriVo.Inverse.Utility.Attribute
{
    /// <summary>
    /// Can be applied to methods only; the name passed to the constructor is exposed read-only
    /// through Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class GmMethodAttribute : System.Attribute
    {
        private string m_Name;

        public GmMethodAttribute(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
        }
    }
}
