// Engine stand-in: UnityEngine.EventSystems. The event system keeps the selection; nothing reads real input.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	/// <summary>current is the first enabled event system, as each one adds itself when enabled.</summary>
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Enabled = new List<EventSystem>();
		public static EventSystem current { get { s_Enabled.RemoveAll(e => e == null); return s_Enabled.Count > 0 ? s_Enabled[0] : null; } }
		public GameObject currentSelectedGameObject;

		void OnEnable() { s_Enabled.Add(this); }
		void OnDisable() { s_Enabled.Remove(this); }
	}

	public class StandaloneInputModule : UIBehaviour { }

	public class PointerEventData
	{
		/// <summary>
		/// The event system argument is dropped; the engine's event data keeps it.
		/// </summary>
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position;
		public Vector2 delta;
		public int pointerId;
		public int clickCount;
		public bool dragging;
		public GameObject pointerPress;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
