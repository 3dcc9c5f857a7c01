// Player stand-in: does the engine player's part. It starts the game-server stand-in on 127.0.0.1, builds the
// entry scene's root object with MainEntry on it and runs the frame loop, while the engine stand-in prints the log.
using System;
using GalriVo.Inverse;
using UnityEngine;

static class Program
{
	/// <summary>Usage: Player [frames] (default 300), or Player --seconds S (scaled game time). Ends early when the game quits.</summary>
	static int Main(string[] args)
	{
		int frames = 300;
		float seconds = -1f;
		if (args.Length == 2 && args[0] == "--seconds") seconds = float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture);
		else if (args.Length == 1) frames = int.Parse(args[0]);
		using (new GameServerStandIn.GameServer())
		{
			new GameObject("MainEntry").AddComponent<MainEntry>();
			if (seconds >= 0f) FrameLoop.RunUntil(() => Application.quitRequested || Time.time >= seconds, int.MaxValue);
			else FrameLoop.RunUntil(() => Application.quitRequested, frames);
			Application.Quit();
		}
		Console.WriteLine("Player: ran {0} frames, {1:0.00} s of game time.", Time.frameCount, Time.time);
		return 0;
	}
}
