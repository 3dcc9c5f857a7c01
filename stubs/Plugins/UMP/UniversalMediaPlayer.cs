// Plug-in stand-in (UMP media player): nothing can be decoded here, so a played file is prepared on the next frame (a
// 1280x720 video: a blank texture of that size) and reaches its end on the frame after.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniversalMediaPlayer : MonoBehaviour
{
	public string Path;
	public bool Loop;
	public int VideoWidth, VideoHeight;
	readonly List<Action<Texture2D>> prepared = new List<Action<Texture2D>>();
	readonly List<Action> endReached = new List<Action>();
	bool playing, isPrepared;

	public void AddPreparedEvent(Action<Texture2D> handler) => prepared.Add(handler);
	public void AddEndReachedEvent(Action handler) => endReached.Add(handler);
	public void Play() => playing = true;
	public void Pause() => playing = false;
	public void Stop() => playing = isPrepared = false;

	void Update()
	{
		if (!playing) return;
		if (!isPrepared)
		{
			isPrepared = true;
			VideoWidth = 1280;
			VideoHeight = 720;
			foreach (Action<Texture2D> handler in prepared.ToArray()) handler(new Texture2D(VideoWidth, VideoHeight));
			return;
		}
		playing = isPrepared = false;
		foreach (Action handler in endReached.ToArray()) handler();
	}
}
