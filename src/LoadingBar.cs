/*
 * Shows a progress fraction on a slider, clamped to 0..1: 3 of 4 gives 0.75, and a zero or
 * negative total shows empty.
 */
namespace GalriVo.Inverse
{
	using UnityEngine;
	using UnityEngine.UI;
	
	/// <summary>
	/// 从滑动条组件
	/// </summary>
	public class LoadingBar : MonoBehaviour {

		// UGUI:滑动条组件
		public Slider LoadingSlider;

		// 根据传入的数据，设置当前滑动条显示的进度
		public void SetProgress( int progress, int total ) {
			if ( total > 0 ) {
				float f = Mathf.Clamp01( (float)progress / (float)total );
				LoadingSlider.value = f;
			} 
			else {
				LoadingSlider.value = 0;
			}
		}
	}
}
