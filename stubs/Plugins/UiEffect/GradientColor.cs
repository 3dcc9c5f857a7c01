// Plug-in stand-in (UiEffect): the UI gradient effect keeps its colours. Nothing is drawn.
using UnityEngine;

namespace UiEffect
{
	public class GradientColor : MonoBehaviour
	{
		public Color colorTop = Color.white, colorBottom = Color.white, colorLeft = Color.white, colorRight = Color.white;

		/// <summary>Would redraw the gradient with the current colours.</summary>
		public void Refresh() { }
	}
}
