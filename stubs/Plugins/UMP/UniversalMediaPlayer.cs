// Plug-in stand-in (UMP media player): nothing can be decoded here, so a played file is never prepared and reaches its
// end on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniversalMediaPlayer : MonoBehaviour
{
	public string Path;
	public bool Loop;
	public int VideoWidth, VideoHeight;
	readonly List<Action> endReached = new List<Action>();
	bool playing;

	public void AddPreparedEvent(Action<Texture2D> handler) { }
	public void AddEndReachedEvent(Action handler) => endReached.Add(handler);
	public void Play() => playing = true;
	public void Pause() => playing = false;
	public void Stop() => playing = false;

	void Update()
	{
		if (!playing) return;
		playing = false;
		foreach (Action handler in endReached.ToArray()) handler();
	}
}
