/*
 * Exposes the text typed into the name input field as NewName, returning an empty string when no
 * field is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class PlayerChangeNameContentView : MonoBehaviour
    {
        public string NewName
        {
            get
            {
                if(m_NameField != null)
                {
                    return m_NameField.text;
                }

                return string.Empty;
            }
        }

        [SerializeField]
        InputField m_NameField = null;
    }
}
