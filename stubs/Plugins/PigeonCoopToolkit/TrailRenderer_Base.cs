// Plug-in stand-in (PigeonCoopToolkit trails): a trail that only keeps whether it emits. Nothing is drawn.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class TrailRenderer_Base : MonoBehaviour
	{
		public bool Emit;

		/// <summary>Drops the trail drawn so far and sets Emit.</summary>
		public void ClearSystem(bool emitState) => Emit = emitState;
	}
}
