// Engine stand-in: UnityEngine.UI.ScrollRect. A drag moves the content by the pointer's delta; positions are kept values.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public MovementType movementType = MovementType.Elastic;
		public bool inertia = true;
		public Vector2 velocity;
		public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
		Vector2 m_Normalized;
		public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { SetNormalized(new Vector2(value, m_Normalized.y)); } }
		public float verticalNormalizedPosition { get { return m_Normalized.y; } set { SetNormalized(new Vector2(m_Normalized.x, value)); } }

		void SetNormalized(Vector2 position) { m_Normalized = position; onValueChanged.Invoke(position); }
		public void StopMovement() { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (content == null) return;
			// No clamping, elasticity or inertia is applied, and the normalized position is left
			// as it was, unlike Unity.
			content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
			// The value passed is the kept normalized position, which a drag does not change.
			onValueChanged.Invoke(m_Normalized);
		}
	}
}
