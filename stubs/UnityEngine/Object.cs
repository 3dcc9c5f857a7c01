// Engine stand-in: UnityEngine.Object - names, destruction, the engine's null comparison, Find and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_Name;
		public virtual string name { get => m_Name; set => m_Name = value; }
		public HideFlags hideFlags { get; set; }

		static bool Alive(Object o) => o is not null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj, float t = 0f) { if (Alive(obj)) FrameLoop.doomed.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => FrameLoop.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// A child's root object is marked here; Unity accepts only root objects (or their
			// components) and warns otherwise.
			if (go) { var t = go.transform; while (t.parent) t = t.parent; t.gameObject.keep = true; }
		}

		static IEnumerable<Object> Live(Type type) => FrameLoop.objects.Where(g => g.activeInHierarchy)
			.SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType).Cast<Object>());
		public static T FindObjectOfType<T>() where T : Object => (T)Live(typeof(T)).FirstOrDefault();
		public static Object FindObjectOfType(Type type) => Live(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Live(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Live(type).ToArray();
			var arr = (Object[])Array.CreateInstance(type, found.Length);
			found.CopyTo(arr, 0);
			return arr;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			var o = Clone(original, parent, false);
			var t = (o as GameObject)?.transform ?? ((Component)o).transform;
			t.position = position; t.rotation = rotation;
			FrameLoop.Refresh(t.gameObject);
			return (T)o;
		}

		// Deep copy of the object tree and its components' fields; references into the tree point to the copy.
		static Object Clone(Object original, Transform parent, bool wake)
		{
			var src = original as GameObject ?? (original as Component)?.gameObject;
			// A non-GameObject such as a ScriptableObject gets a shallow copy here, so lists and
			// other reference fields stay shared with the original; Unity copies its serialized
			// data.
			if (src is null) { var c = (Object)original.MemberwiseClone(); c.name = original.name + "(Clone)"; return c; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var kv in map.ToList()) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			if (parent) copy.transform.Reparent(parent, false);
			if (wake) FrameLoop.Refresh(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { m_Active = src.m_Active, tag = src.tag, layer = src.layer };
			map[src] = go;
			foreach (var c in src.components)
			{
				if (c is Transform t)
				{
					if (t is RectTransform) go.AddComponent(typeof(RectTransform), false);
					go.transform.m_LocalPosition = t.m_LocalPosition; go.transform.m_LocalRotation = t.m_LocalRotation; go.transform.m_LocalScale = t.m_LocalScale;
					map[c] = go.transform;
				}
				else map[c] = go.AddComponent(c.GetType(), false);
			}
			foreach (var child in src.transform.m_Children)
				CopyTree(child.gameObject, map).transform.Reparent(go.transform, false);
			return go;
		}

		static readonly object Skip = new object();
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
			// Every instance field is copied here, private and [NonSerialized] ones included;
			// Unity's Instantiate copies only serialized fields (public or [SerializeField]) and
			// leaves the rest as the clone's constructor set them.
			for (var t = from.GetType(); t != null && !IsCore(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = CopyValue(f.GetValue(from), map);
					if (v != Skip) f.SetValue(to, v);
				}
		}
		static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Object) return v;
			var t = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				var b = (Array)a.Clone(); map[v] = b;
				for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map); b.SetValue(e == Skip ? null : e, i); }
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t); map[v] = l;
				foreach (var e in (IList)v) { var c = CopyValue(e, map); l.Add(c == Skip ? null : c); }
				return l;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(t.Namespace ?? "").StartsWith("System"))
			{
				var c = RuntimeHelpers.GetUninitializedObject(t); map[v] = c;
				for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{ var e = CopyValue(f.GetValue(v), map); f.SetValue(c, e == Skip ? null : e); }
				return c;
			}
			return Skip; // not serialized by the engine: the copy keeps what its own constructor made
		}
	}

	public enum HideFlags { None = 0, HideAndDontSave = 61 }
}
