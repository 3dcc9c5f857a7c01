/*
 * Asks a remote check service, keyed by the bundle version, which server and patch type to use,
 * writes the choice into ServerIPConfig, sets up the game IPs and then tells the flow-control FSM
 * it is done. SetupLiveServerIP starts the coroutine, and the FSM event is sent on every path,
 * failed requests included.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
    public class LiveServerIPSetter : MonoBehaviour
    {
        public PlayMakerFSM m_FlowControlFMS;

        public void SetupLiveServerIP()
        {
            StartCoroutine(QueryBundleStatusAndSetIP());
        }

        IEnumerator QueryBundleStatusAndSetIP()
        {
            var queryServerURLString = string.Format("https://validate.game-host.example/Validate/check.php?version={0}", Platform.GetBundleVersion());
            var www = new WWW(queryServerURLString);

            // Suspends the coroutine until the request completes or fails.
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                int value = 0;
                // An unparsable reply falls back to value 1, the same choice as a reply of 1.
                if (!int.TryParse(www.text, out value))
                {
                    Debug.LogError("Failed to parse value: " + www.text);
                    value = 1;
                }

                // Reply 1 picks Amazon_Debug with Release patches, 2 picks Internal with Design
                // patches, and any other number, such as 0 or 3, picks Amazon_Release with
                // Release.
                switch (value)
                {
                case 1:
                    ServerIPConfig.Instance.CurrentServerType = ServerIPConfig.ServerType.Amazon_Debug;
                    ServerIPConfig.Instance.CurrentPatchType = ServerIPConfig.PatchType.Release;
                    break;
                case 2:
                    ServerIPConfig.Instance.CurrentServerType = ServerIPConfig.ServerType.Internal;
                    ServerIPConfig.Instance.CurrentPatchType = ServerIPConfig.PatchType.Design;
                    break;
                default:
                    ServerIPConfig.Instance.CurrentServerType = ServerIPConfig.ServerType.Amazon_Release;
                    ServerIPConfig.Instance.CurrentPatchType = ServerIPConfig.PatchType.Release;
                    break;
                }
            }
            else
            {
                // A network error picks the same Amazon_Release and Release pair as an unknown
                // reply.
                Debug.LogError("Failed to connect to query server, system will direct to live server instead, err: " + www.error);
                ServerIPConfig.Instance.CurrentServerType = ServerIPConfig.ServerType.Amazon_Release;
                ServerIPConfig.Instance.CurrentPatchType = ServerIPConfig.PatchType.Release;
            }

            // Setup Game IPs
            EntrySceneSettings.SetupGameIPs();

            // Sent only after SetupGameIPs, so the next FSM state sees the configured IPs;
            // m_FlowControlFMS must be assigned or this throws.
            m_FlowControlFMS.SendEvent("Done");
        } 
    }
}
