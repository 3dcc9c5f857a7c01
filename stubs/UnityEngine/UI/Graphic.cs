// Engine stand-in: UnityEngine.UI graphics. They keep their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }
		public virtual void SetMaterialDirty() { }
		public virtual void SetVerticesDirty() { }
		/// <summary>
		/// Unity's base method fills the helper with a quad covering the rect, but here it is only
		/// cleared, and Clear itself does nothing.
		/// </summary>
		protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
	}

	public class VertexHelper
	{
		public void Clear() { }
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
		float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Mask : UIBehaviour { }

	public class Outline : UIBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}

	public class GraphicRaycaster : UIBehaviour
	{
		public virtual int sortOrderPriority { get { return int.MinValue; } }
	}
}
