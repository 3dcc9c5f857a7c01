// Engine stand-in: UnityEngine.GameObject - components, activation, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_Active = true, keep;
		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored as the layer here; Unity accepts only 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			this.components.Add(transform);
			FrameLoop.objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && !destroyed && (transform.m_Parent is null || transform.m_Parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			FrameLoop.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => AddComponent(type, true);
		internal Component AddComponent(Type type, bool wake)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform))
			{
				var old = transform;
				var rt = new RectTransform { gameObject = this, m_Parent = old.m_Parent, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
				rt.m_Children.AddRange(old.m_Children);
				foreach (var c in rt.m_Children) c.m_Parent = rt;
				if (old.m_Parent is not null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
				components[components.IndexOf(old)] = transform = rt;
				old.destroyed = true;
				return rt;
			}
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			if (wake) foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req, wake);
			var comp = (Component)Activator.CreateInstance(type, true);
			comp.gameObject = this;
			components.Add(comp);
			if (wake) FrameLoop.Refresh(comp);
			return comp;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var c in transform.m_Children.ToArray())
				foreach (var g in c.gameObject.Tree(includeInactive)) yield return g;
		}
		internal IEnumerable<GameObject> Ancestry(bool includeInactive)
		{
			for (var t = transform; t is not null; t = t.m_Parent)
				if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component GetComponentInChildren(Type type, bool includeInactive) => Tree(includeInactive).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => Ancestry(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

		/// <summary>Finds an active object by name, or by a path "a/b" ("/a/b" from a root).</summary>
		public static GameObject Find(string name)
		{
			var parts = name.TrimStart('/').Split('/');
			foreach (var go in FrameLoop.objects)
			{
				if (!go.activeInHierarchy) continue;
				var t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t is not null && t.name == parts[i]) { t = t.m_Parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t is null)) return go;
			}
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToArray())
				received |= FrameLoop.Send(c, methodName, value) || FrameLoop.Send(c, methodName);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
