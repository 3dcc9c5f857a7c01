// Engine stand-in: the player's frame loop (messages, coroutines, destruction), Time and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Steps the engine: Start, Update, coroutines, LateUpdate, end of frame, destruction.</summary>
	public static class FrameLoop
	{
		/// <summary>Seconds each frame advances Time by (before timeScale).</summary>
		public static float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static bool inEndOfFrame;

		public static void RunFrame()
		{
			WWW.WaitPending(FrameTime);
			// Each frame adds the fixed FrameTime (a thirtieth of a second by default), times
			// timeScale, to Time, however much wall time passed; Unity measures the real time
			// between frames.
			Time.Advance(FrameTime);
			Input.NextFrame();
			foreach (var b in Behaviours()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
			StepRoutines(false);
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
			inEndOfFrame = true;
			StepRoutines(true);
			inEndOfFrame = false;
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
		}
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; RunFrame(); }
			return condition();
		}
		/// <summary>Destroys every object, stops every coroutine, forgets the provided prefabs and resets Time, Input and the scene (test isolation).</summary>
		public static void Reset()
		{
			// OnDisable/OnDestroy may bring objects up again (lazy instances): repeat until none remains, at most 10 passes
			for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
				foreach (var go in objects.Where(g => g.transform.m_Parent is null).ToList()) DestroyNow(go);
			objects.Clear(); routines.Clear(); doomed.Clear(); Resources.ClearProvided();
			Time.Reset(); Input.Reset();
			SceneManagement.SceneManager.active = new SceneManagement.Scene();
			Application.quitRequested = false;
		}
		/// <summary>The player lost or regained focus/pause: sends OnApplicationPause(paused) and OnApplicationFocus(!paused).</summary>
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); Broadcast("OnApplicationFocus", !paused); }
		internal static void Broadcast(string message, object arg = null)
		{
			foreach (var b in Behaviours()) if (b.isActiveAndEnabled) { if (arg == null) Send(b, message); else Send(b, message, arg); }
		}

		static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		// Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity.
		internal static void Refresh(GameObject root) { foreach (var go in root.Tree(true).ToList()) foreach (var c in go.components.ToArray()) Refresh(c); }
		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.gameObject.destroyed) return;
			if (!c.awoken && c.gameObject.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
			if (c is Behaviour b)
			{
				bool on = c.awoken && b.isActiveAndEnabled;
				if (on != b.on) { b.on = on; Send(b, on ? "OnEnable" : "OnDisable"); }
			}
			if (c is MonoBehaviour mb && !c.gameObject.activeInHierarchy) mb.StopAllCoroutines();
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
			var go = o as GameObject;
			var comps = go is null ? (o is Component one ? new List<Component> { one } : new List<Component>())
				: go.Tree(true).SelectMany(g => g.components).ToList();
			foreach (var b in comps.OfType<Behaviour>()) if (b.on) { b.on = false; Send(b, "OnDisable"); }
			foreach (var c in comps) if (c.awoken) Send(c, "OnDestroy");
			foreach (var c in comps) { c.destroyed = true; if (c is MonoBehaviour mb) mb.StopAllCoroutines(); }
			if (go is null) { (o as Component)?.gameObject.components.Remove((Component)o); o.destroyed = true; return; }
			go.transform.m_Parent?.m_Children.Remove(go.transform);
			foreach (var g in go.Tree(true).ToList()) { g.destroyed = true; objects.Remove(g); }
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static MethodInfo Method(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
			return methods[(type, name, argc)] = m;
		}
		/// <summary>Calls a message method by name (public or not); an IEnumerator result runs as a coroutine.</summary>
		internal static bool Send(Component c, string name) => Invoke(c, Method(c.GetType(), name, 0), null);
		internal static bool Send(Component c, string name, object arg) => Invoke(c, Method(c.GetType(), name, 1), new[] { arg });
		static bool Invoke(Component c, MethodInfo m, object[] args)
		{
			if (m == null) return false;
			try
			{
				if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException?.ToString()); }
			catch (ArgumentException ex) { Debug.LogError(ex.ToString()); }
			return true;
		}

		internal static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogError(ex.ToString()); co.done = true; break; }
				if (co.done) break;
				if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
				if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = top.Current; co.frame = Time.frameCount; co.waitStart = Time.time; co.atEnd = inEndOfFrame;
				return;
			}
			routines.Remove(co);
		}
		static void StepRoutines(bool endOfFrame)
		{
			foreach (var co in routines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; routines.Remove(co); continue; }
				bool ready = co.wait is WaitForEndOfFrame
					? endOfFrame && (Time.frameCount > co.frame || !co.atEnd)
					: !endOfFrame && Time.frameCount > co.frame && (co.wait is WaitForSeconds w ? Time.time - co.waitStart >= w.seconds : !(co.wait is YieldInstruction y && y.KeepWaiting));
				if (ready) Step(co);
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>Advances by the frame time, regardless of timeScale.</summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// realtimeSinceStartup grows by the unscaled frame time, so it counts simulated seconds;
		/// in Unity it follows the real clock.
		/// </summary>
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; realtimeSinceStartup += dt; frameCount++; }
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
	}

	public class YieldInstruction { internal virtual bool KeepWaiting => false; }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal float waitStart;
		internal bool done, atEnd;
		internal override bool KeepWaiting => !done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitUntil : YieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
		internal override bool KeepWaiting => !predicate();
	}
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// A new operation counts as done from the start, so yielding one resumes on the next
		/// frame; in Unity isDone stays false until the operation finishes.
		/// </summary>
		public bool isDone { get; internal set; } = true;
		internal override bool KeepWaiting => !isDone;
	}
}
