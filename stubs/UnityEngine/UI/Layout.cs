// Engine stand-in: UnityEngine.UI layout components. They keep their settings; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[System.Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
	}
}

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout;
		public float minWidth = -1f;
		public float minHeight = -1f;
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
		public TextAnchor childAlignment;
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual void SetLayoutVertical() { }
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
		public enum Axis { Horizontal, Vertical }
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
		public Corner startCorner;
		public Axis startAxis;
		public Constraint constraint;
		public int constraintCount = 2;
	}

	public class VerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public void SetLayoutVertical() { }
	}

	public static class LayoutRebuilder
	{
		/// <summary>
		/// No sizes or positions change, unlike Unity, which lays out the root and its children at
		/// once.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
