// Engine stand-in: UnityEngine.Transform (hierarchy, local/world space) and RectTransform (UI rectangle values).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
		internal Quaternion m_LocalRotation = Quaternion.identity;

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		Vector3 WorldScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.WorldScale, m_LocalScale);
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public Transform parent { get => m_Parent; set => SetParent(value); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) { Reparent(p, worldPositionStays); FrameLoop.Refresh(gameObject); }
		internal void Reparent(Transform p, bool worldPositionStays)
		{
			if (p is not null && p.destroyed) p = null;
			if (ReferenceEquals(p, m_Parent)) return;
			Vector3 pos = position, scale = WorldScale; Quaternion rot = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; m_LocalScale = p is null ? scale : Div(scale, p.WorldScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent is null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent is not null) p = m_Parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 InverseTransformVector(Vector3 v)
		{
			if (m_Parent is not null) v = m_Parent.InverseTransformVector(v);
			return Div(Quaternion.Inverse(m_LocalRotation) * v, m_LocalScale);
		}
		public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		/// <summary>Finds a child by name or by a path "a/b" below this transform (inactive ones too).</summary>
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
				if ((t = t.m_Children.FirstOrDefault(c => c.name == part)) is null) return null;
			return t;
		}
		public void SetSiblingIndex(int index)
		{
			// On a root transform this is a no-op here, whereas Unity reorders root objects within
			// the scene.
			if (m_Parent is null) return;
			var list = m_Parent.m_Children;
			list.Remove(this);
			list.Insert(System.Math.Clamp(index, 0, list.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void DetachChildren() { foreach (var c in m_Children.ToArray()) c.SetParent(null); }
		public IEnumerator GetEnumerator() { for (int i = 0; i < childCount; i++) yield return GetChild(i); }
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);

		Rect ParentRect => (m_Parent as RectTransform)?.rect ?? new Rect(0, 0, 0, 0);
		Vector2 AnchorPoint
		{
			get
			{
				var r = ParentRect;
				return new Vector2(r.x + r.width * Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x), r.y + r.height * Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
			}
		}
		public Vector2 anchoredPosition
		{
			get => (Vector2)m_LocalPosition - AnchorPoint;
			set { var p = value + AnchorPoint; m_LocalPosition = new Vector3(p.x, p.y, m_LocalPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get => new Vector3(anchoredPosition.x, anchoredPosition.y, m_LocalPosition.z);
			set { anchoredPosition = value; m_LocalPosition.z = value.z; }
		}
		public Rect rect
		{
			get
			{
				var pr = ParentRect;
				float w = pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}
		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set { var max = offsetMax; sizeDelta = max - value; anchoredPosition = value + Vector2.Scale(sizeDelta, pivot); }
		}
		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set { var min = offsetMin; sizeDelta = value - min; anchoredPosition = min + Vector2.Scale(sizeDelta, pivot); }
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			var pr = ParentRect;
			if (axis == Axis.Horizontal) sizeDelta.x = size - pr.width * (anchorMax.x - anchorMin.x);
			else sizeDelta.y = size - pr.height * (anchorMax.y - anchorMin.y);
		}
		/// <summary>World corners: bottom-left, top-left, top-right, bottom-right.</summary>
		public void GetWorldCorners(Vector3[] corners)
		{
			var r = rect;
			corners[0] = TransformPoint(new Vector3(r.x, r.y));
			corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height));
			corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height));
			corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y));
		}
	}
}
