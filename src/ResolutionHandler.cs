/*
 * On start, hides the cover and sets each assigned helper object active only on a lower screen
 * aspect ratio. Null entries are skipped.
 */
using UnityEngine;
namespace GalriVo.Inverse
{
    public class ResolutionHandler : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Cover;

        [SerializeField]
        private GameObject[] m_HelperObjectList;

        private void Start()
        {
            if (m_Cover != null)
            {
                m_Cover.SetActive(false);
            }

            if (m_HelperObjectList != null)
            {
                // Computed once before the loop, so every helper gets the same answer.
                bool isLowerScreenAspectRatio = CommonUtility.IsLowerScreenAspectRatio();
                for (int i = 0; i < m_HelperObjectList.Length; ++i)
                {
                    if (m_HelperObjectList[i] != null)
                    {
                        m_HelperObjectList[i].SetActive(isLowerScreenAspectRatio);
                    }
                }
            }
        }
    }
}
