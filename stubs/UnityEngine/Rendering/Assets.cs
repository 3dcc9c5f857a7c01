// Engine stand-in: asset types. Blank placeholders that keep what is set on them; nothing is loaded or drawn.
using System;

namespace UnityEngine
{
	public class Shader : Object
	{
		public bool isSupported = true;
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return Animator.StringToHash(name); }
	}

	public class Material : Object
	{
		public Shader shader;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; }
		public void SetFloat(string name, float value) { }
		public void SetInt(string name, int value) { }
		public void SetVector(string name, Vector3 value) { }
	}

	public class MaterialPropertyBlock
	{
		public void SetColor(int nameID, Color value) { }
	}

	public class Texture2D : Object
	{
		static Texture2D s_White;
		public static Texture2D whiteTexture { get { return s_White ?? (s_White = new Texture2D(4, 4)); } }
		public int width;
		public int height;
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public class Font : Object { }

	public class ScriptableObject : Object { }

	/// <summary>A downloaded bundle: its assets are blank placeholders of the art types the callers ask for, named after the bundle's file.</summary>
	public class AssetBundle : Object
	{
		public Object[] LoadAllAssets() { return new Object[] { new Sprite { name = name }, new Texture2D { name = name }, new AudioClip { name = name } }; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class MissingComponentException : Exception { }
}
