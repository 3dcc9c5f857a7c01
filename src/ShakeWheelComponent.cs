/*
 * Shakes the current wheel's background each time this object is enabled, if a wheel exists.
 */
using UnityEngine;

namespace GalriVo.Inverse {
	public class ShakeWheelComponent : MonoBehaviour {
		void OnEnable() {
			if (WheelComponent.Current != null) {
				WheelComponent.Current.ShakeWheelBackground();
			}
		}
	};
}
