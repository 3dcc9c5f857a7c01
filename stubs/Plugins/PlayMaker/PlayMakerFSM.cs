// Plug-in stand-in (PlayMaker): the FSM component. Its graphs are scene content and are not written here: it holds its
// name, named variables and template, and records the events sent to it.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public string FsmName;
	public FsmVariables FsmVariables = new FsmVariables();
	public FsmTemplate Template;
	public readonly List<string> SentEvents = new List<string>();

	public void SetFsmTemplate(FsmTemplate template) => Template = template;
	public void SendEvent(string eventName) => SentEvents.Add(eventName);
}

public class FsmTemplate : ScriptableObject { }
