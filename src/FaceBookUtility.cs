using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Facebook is a sign-in service that is not used here; Initialize only logs.
    /// </summary>
    public class FaceBookUtility
    {
        private static FaceBookUtility m_Instance;

        public static FaceBookUtility Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new FaceBookUtility();
                }
                return m_Instance;
            }
        }

        public bool Initialize()
        {
            Debug.Log("FaceBookUtility: Facebook sign-in is not available.");
            return true;
        }
    }
}
