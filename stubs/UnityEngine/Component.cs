// Engine stand-in: UnityEngine.Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject?.transform;
		public override string name { get => gameObject?.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => gameObject.GetComponentsInChildren(includeInactive, result);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive) => gameObject.GetComponentsInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true, on;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value) return; m_Enabled = value; if (gameObject != null) FrameLoop.Refresh(this); }
		}
		public bool isActiveAndEnabled => m_Enabled && !destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			FrameLoop.routines.Add(co);
			FrameLoop.Step(co);
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var co in FrameLoop.routines) if (co.owner == this && co.stack.Contains(routine)) co.done = true; }
		/// <summary>As in the engine, stops only coroutines started by name; src starts none that way.</summary>
		public void StopCoroutine(string methodName) { }
		public void StopAllCoroutines() { foreach (var co in FrameLoop.routines) if (co.owner == this) co.done = true; }
	}
}
