/*
 * Tags an object with a ButtonID string and exposes its Button and CustomPointerEvent, looked up
 * with GetComponent on each access.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
public class UIButtonID : MonoBehaviour
{
	public string ButtonID;

	public UnityEngine.UI.Button Button
	{
		get
		{
			return GetComponent<UnityEngine.UI.Button> ();
		}
	}

	public CustomPointerEvent CustomPointerEvent
	{
		get
		{
			return GetComponent<CustomPointerEvent> ();
		}
	}
}

}
