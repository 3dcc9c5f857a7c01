// Engine stand-in: cameras, canvases, renderers and 2D physics components. Value holders; nothing renders or collides.
namespace UnityEngine
{
	/// <summary>main is the first camera tagged MainCamera. Points map through an orthographic view centred on the camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main { get { foreach (Camera c in FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c; return null; } }

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
		/// <summary>
		/// The camera's rotation and projection are ignored: the view is always orthographic and
		/// axis-aligned, while Unity maps through the camera's full view and projection.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / UnitsPerPixel + Screen.width * 0.5f, d.y / UnitsPerPixel + Screen.height * 0.5f, d.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width * 0.5f) * UnitsPerPixel, (p.y - Screen.height * 0.5f) * UnitsPerPixel, p.z);
		}
	}

	public class Canvas : Behaviour
	{
		public bool overrideSorting;
		public float scaleFactor = 1f;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// cam is ignored and screen pixels are treated as world units, unlike Unity, which
			// projects the point through the camera onto the rectangle's plane.
			Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
			localPoint = new Vector2(p.x, p.y);
			return true;
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material[] sharedMaterials = new Material[0];
		public void SetPropertyBlock(MaterialPropertyBlock properties) { }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D { }

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}
}
