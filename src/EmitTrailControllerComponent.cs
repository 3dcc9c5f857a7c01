/*
 * Switches the trail renderers on its GameObject on when BezierPathComponent announces a new path,
 * and stops their emission when the object is disabled.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/EmitTrailControllerComponent")]
    public class EmitTrailControllerComponent : MonoBehaviour
    {
        private void OnBezierPathSet()
        {
            // Receives the message sent at the end of BezierPathComponent.Init.
            EmitTrailRenderer(true);
        }

        private void OnDisable()
        {
            EmitTrailRenderer(false);
        }

        private void EmitTrailRenderer(bool emit)
        {
			TrailRenderer_Base[] trailRenderer = gameObject.GetComponents<TrailRenderer_Base>();

			foreach (TrailRenderer_Base trail in trailRenderer)
			{
                if(emit)
                {
					// When turning on, ClearSystem(true) is called rather than setting Emit, which
					// drops points left from an earlier flight.
					trail.ClearSystem(emit);
                }
				else
				{
					trail.Emit = emit;
				}
			}
        }
    }
}
