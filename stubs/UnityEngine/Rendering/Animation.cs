// Engine stand-in: animation and particles. No clips run: the Animator keeps its parameters and the state last played,
// whose normalized time counts up from the play at one state length per second; a particle system plays for main.duration.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public class AnimationEvent
	{
		public float floatParameter;
		public string stringParameter;
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
		public float normalizedTime;
		public float length;
		public bool IsName(string name) { return Animator.StringToHash(name) == fullPathHash; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool isInitialized { get { return true; } }
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		int m_StateHash;
		float m_StartTime = Time.time, m_StartNormalized;

		public static int StringToHash(string name)
		{
			unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
		}
		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; }
		/// <summary>
		/// A trigger stays true here until it is set again, because no transition ever consumes it
		/// as one does in Unity.
		/// </summary>
		public void SetTrigger(string name) { m_Parameters[name] = true; }
		public void StopPlayback() { }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			m_StateHash = stateNameHash;
			m_StartTime = Time.time;
			m_StartNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// The length is always 1 second and the layer index is ignored, unlike Unity, which
			// reports the real clip length of the state on the given layer.
			return new AnimatorStateInfo { fullPathHash = m_StateHash, length = 1f, normalizedTime = m_StartNormalized + (Time.time - m_StartTime) * speed };
		}
	}

	public class ParticleSystem : Component
	{
		[System.Serializable] public class MainModule { public Color startColor = Color.white; public float duration = 1f; public bool loop; }
		[System.Serializable] public class EmissionModule { public bool enabled = true; }
		public readonly MainModule main = new MainModule();
		public readonly EmissionModule emission = new EmissionModule();
		float m_StartTime = float.NegativeInfinity;

		bool Alive { get { return main.loop ? !float.IsNegativeInfinity(m_StartTime) : Time.time < m_StartTime + main.duration; } }
		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
		public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.m_StartTime = Time.time; }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.m_StartTime = float.NegativeInfinity; }
		/// <summary>
		/// Clear does nothing in this stub, unlike Unity, where it removes every live particle.
		/// </summary>
		public void Clear(bool withChildren = true) { }
		/// <summary>
		/// Aliveness here comes only from the time since Play and main.duration (or loop), not from
		/// particles that still exist as in Unity.
		/// </summary>
		public bool IsAlive(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) if (p.Alive) return true; return false; }
	}
}
