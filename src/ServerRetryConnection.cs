/*
 * Drives a retry dialog whose buttons report to a PlayMaker FSM: both retry buttons send the event
 * "Yes" and the cancel button sends "No". Two layouts exist, a single centered retry button or a
 * retry and cancel pair. Awake applies the single-button layout unless a layout was already
 * chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    public class ServerRetryConnection : MonoBehaviour
    {
        public PlayMakerFSM FSM;
        public Text HeaderText;
        public Text ContentText;

        public Button RetryButton;
        public Button CancelButton;
        public Button CenterRetryButton;

        /// <summary>
        /// Set only when a layout method actually applied, so calling RetryCancelMode before Awake
        /// runs keeps that layout instead of being reset.
        /// </summary>
        bool m_IsModeSet = false;

        void Awake()
        {
            if (null != RetryButton)
            {
                RetryButton.onClick.AddListener(OnRetryClick);
            }

            if (null != CancelButton)
            {
                CancelButton.onClick.AddListener(OnCancelClick);
            }

            if (null != CenterRetryButton)
            {
                CenterRetryButton.onClick.AddListener(OnRetryClick);
            }

            if (m_IsModeSet == false)
            {
                RetryOnlyMode();
            }
        }

        public void RetryOnlyMode()
        {
            // All three buttons must be assigned; if any is missing, the layout and m_IsModeSet
            // stay unchanged.
            if (null != RetryButton &&
                null != CancelButton && 
                null != CenterRetryButton)
            {
                RetryButton.gameObject.SetActive(false);
                CancelButton.gameObject.SetActive(false);
                CenterRetryButton.gameObject.SetActive(true);
                m_IsModeSet = true;
            }
        }

        public void RetryCancelMode()
        {
            if (null != RetryButton &&
                null != CancelButton && 
                null != CenterRetryButton)
            {
                RetryButton.gameObject.SetActive(true);
                CancelButton.gameObject.SetActive(true);
                CenterRetryButton.gameObject.SetActive(false);
                m_IsModeSet = true;
            }
        }

        void OnRetryClick()
        {
            if (null != FSM)
            {
                // The event name must match a transition defined in the FSM.
                FSM.SendEvent("Yes");
            }
        }

        void OnCancelClick()
        {
            if (null != FSM)
            {
                FSM.SendEvent("No");
            }
        }
    }
}
