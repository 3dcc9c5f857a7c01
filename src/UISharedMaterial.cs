/*
 * Lazily creates and caches one grayscale material for UI, held in a static field.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Static class containing a set of shared UI materials
    /// </summary>
    public static class UISharedMaterial
    {
        private static Material m_GrayOutMaterial;

        public static Material GrayOutMaterial()
        {
            if (m_GrayOutMaterial == null)
            {
                Material mat = Resources.Load<Material>("Materials/UI_Grayscale");
                if (mat != null)
                {
                    // A copy is made so setting _EffectAmount to 1 does not change the material
                    // asset itself.
                    m_GrayOutMaterial = new Material(mat);
                    m_GrayOutMaterial.SetFloat("_EffectAmount", 1);
                }
                else
                {
                    // On failure null is returned and the load is tried again on the next call.
                    Debug.LogError("Materials/UI_Grayscale Material not found!");
                }
            }

            return m_GrayOutMaterial;
        }

        public static Material NoneGrayOutMaterial()
        {
            return null;
        }
    }
}
