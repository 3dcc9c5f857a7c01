// Plug-in stand-in (iTween): nothing animates. A tween waits its "delay" plus "time" (default 1 s) on the frame loop, then
// MoveTo puts the object at its end position and "oncomplete" is sent to "oncompletetarget" (default: the object).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	bool move;
	float wait;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, true);
	public static void ColorTo(GameObject target, Hashtable args) => Launch(target, args, false);
	public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, args, false);
	public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, args, false);

	/// <summary>Drops the object's tweens without completing them.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.args = null;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, bool move)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.move = move;
		tween.wait = Number(args, "delay", 0f) + Number(args, "time", 1f);
	}

	static float Number(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

	void Update()
	{
		if (args == null || (wait -= Time.deltaTime) > 0f) return;
		Hashtable done = args;
		args = null;
		Destroy(this);
		if (move)
		{
			bool local = done["islocal"] is bool isLocal && isLocal;
			Vector3 p = local ? transform.localPosition : transform.position;
			p = new Vector3(Number(done, "x", p.x), Number(done, "y", p.y), Number(done, "z", p.z));
			if (local) transform.localPosition = p; else transform.position = p;
		}
		if (done["oncomplete"] is string method)
		{
			GameObject receiver = done["oncompletetarget"] as GameObject;
			(receiver != null ? receiver : gameObject).SendMessage(method, done["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
