/*
 * Fills an inspector-set list of UI Text labels from a variable argument list, pairing them by
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class TextModifyComponent : MonoBehaviour
    {
        [SerializeField]
        private Text[] m_MessageTextList;

        public void SetText(params string[] text_array)
        {
            if (m_MessageTextList != null)
            {
                // Stops at the shorter array: 3 labels and 2 strings set the first two and leave
                // the third unchanged.
                for (int i = 0; i < m_MessageTextList.Length && i < text_array.Length; ++i)
                {
                    if (m_MessageTextList[i] != null)
                    {
                        m_MessageTextList[i].text = text_array[i];
                    }
                }
            }
        }
    }
}
