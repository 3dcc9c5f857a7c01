// Plug-in stand-in (PlayMaker): the state machine as its actions see it, the action base class and the events.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		public GameObject Owner;
		public FsmState ActiveState;
		/// <summary>The events the actions sent, in order.</summary>
		public readonly List<FsmEvent> SentEvents = new List<FsmEvent>();

		public string ActiveStateName => ActiveState?.Name;
		/// <summary>An unset event is not sent.</summary>
		public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) SentEvents.Add(fsmEvent); }
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault) =>
			ownerDefault == null ? null : ownerDefault.GameObject != null ? ownerDefault.GameObject : Owner;
	}

	public class FsmState
	{
		public string Name;
		public FsmStateAction[] Actions;
	}

	/// <summary>An action runs by OnEnter, then OnUpdate each frame until it calls Finish.</summary>
	public class FsmStateAction
	{
		public Fsm Fsm = new Fsm();
		public bool Finished;
		public GameObject Owner => Fsm.Owner;

		public void Finish() => Finished = true;
		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }
	}

	public class FsmEvent { }

	public class FsmEventTarget
	{
		public enum EventTarget { Self, SubFSMs }
		public EventTarget target;
	}

	/// <summary>Names a GameObject; unset, it stands for the FSM's owner.</summary>
	public class FsmOwnerDefault
	{
		public GameObject GameObject;
	}
}
