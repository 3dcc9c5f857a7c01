/*
 * Feeds slot directions around the current wheel into a shader material used by the attached
 * Image. Start builds one material from Custom/WheelMaskShader for all instances and deactivates
 * the object when the Image or shader is missing or the shader is unsupported. Render writes the
 * sine and cosine of each valid slot's angle, their count, the wheel's position, a fixed radius
 * pair and the alphas, and needs WheelComponent.Current set whenever it runs. Update calls Render
 * every frame only while AlwaysUpdate is set; otherwise callers must call Render after changing
 * SlotList, Show or BaseAlpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Image))]
    public class WheelMask : MonoBehaviour
    {
        UnityEngine.UI.Image m_WheelMask;
        public List<int> SlotList;
        public bool Show = false;
        public bool AlwaysUpdate = false;
        static readonly Vector2 Radius = new Vector2(1.9f, 10f);
        /// <summary>
        /// Static, so every WheelMask shares one material, and the values written by the last
        /// Render are what all of them draw with.
        /// </summary>
        static Material m_Material = null;
        public float BaseAlpha = 0.5f;

        void Start()
        {
            if (m_Material == null)
            {
                Shader shader = null;
                if ((shader = Shader.Find("Custom/WheelMaskShader")) != null)
                {
                    m_Material = new Material(shader);
                    // Keeps the runtime-made material out of the hierarchy and out of saved
                    // scenes, which matters because this component also runs in edit mode.
                    m_Material.hideFlags = HideFlags.HideAndDontSave;
                }
            }

            m_WheelMask = GetComponent<Image>();
            if (m_WheelMask == null || m_Material == null || !m_Material.shader.isSupported)
            {
                gameObject.SetActive(false);
                return;
            }

            m_WheelMask.type = Image.Type.Simple;
            m_WheelMask.material = m_Material;
        }

        void Update()
        {
            if (AlwaysUpdate) Render();
        }

        public void Render()
        {
            if (m_Material != null)
            {
                int counter = 0;
                if (SlotList != null)
                {
                    for (int i = 0; i < SlotList.Count; i++)
                    {
                        // Entries outside the wheel's slot range are skipped and do not use up a
                        // property index.
                        if (SlotList[i] >= 0 && SlotList[i] < WheelComponent.Current.NumberOfSlots)
                        {
                            // Slot 3 gives 1.885 rad. The property name uses the count of valid
                            // slots so far, so the third valid slot sets "_Angle02".
                            float degreeRad = SlotList[i] * 0.62832f;
                            m_Material.SetVector("_Angle0" + counter.ToString(), new Vector2(Mathf.Sin(degreeRad), Mathf.Cos(degreeRad)));
                            ++counter;
                        }
                    }
                }

                if (Show)
                {
                    m_Material.SetFloat("_SelectedAlpha", 0f);
                }
                else
                {
                    m_Material.SetFloat("_SelectedAlpha", 1f);
                }

                m_Material.SetInt("_Counter", counter);
                m_Material.SetVector("_Center", WheelComponent.Current.transform.position);
                m_Material.SetVector("_Radius", Radius);
                m_Material.SetFloat("_BaseAlpha", BaseAlpha);
            }
        }
    }
}
