/*
 * Shows a server reply in header and content text fields, and turns a click on its button into an
 * "Exit" event for the FSM.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GalriVo;

namespace GalriVo.Inverse
{
    public class ServerRepliedMessage : MonoBehaviour
    {
        public PlayMakerFSM FSM;

        public Text HeaderText;

        public Text ContentText;

        public Button Button;
        // Use this for initialization
        void Start()
        {
            // The listener is added only if a button is assigned.
            if (Button != null)
            {
                Button.onClick.AddListener(OnClick);
            }
        }

        private void OnClick()
        {
            if (null != FSM)
            {
                FSM.SendEvent("Exit");
            }
        }
    }
}
