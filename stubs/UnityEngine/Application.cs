// Engine stand-in: Application, Screen, SystemInfo, QualitySettings and their enums.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android, WindowsWebPlayer }
	public enum SystemLanguage { Chinese, English, Japanese, ChineseSimplified, ChineseTraditional }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { LandscapeLeft }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public struct Resolution { public int width, height, refreshRate; }

	public static class Application
	{
		// Folders come from GAME_PERSISTENT_PATH / GAME_DATA_PATH / GAME_STREAMING_PATH, else under the temp folder.
		static string Dir(string env, string fallback)
		{
			var p = Environment.GetEnvironmentVariable(env);
			if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), fallback);
			Directory.CreateDirectory(p);
			return p;
		}
		public static string persistentDataPath => Dir("GAME_PERSISTENT_PATH", "game-persistent");
		public static string dataPath => Dir("GAME_DATA_PATH", "game-data");
		public static string streamingAssetsPath => Dir("GAME_STREAMING_PATH", "game-streaming");
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool isPlaying => true;
		public static string unityVersion => "5.6.0f3";
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName => SceneManager.GetActiveScene().name;
		public static bool HasProLicense() => false;
		/// <summary>
		/// Only logs the address; the engine opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		/// <summary>Set once Quit() was called; the Player stops its loop on it.</summary>
		public static bool quitRequested { get; internal set; }
		/// <summary>
		/// Unlike the engine's Quit, this does not end the process.
		/// </summary>
		public static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			FrameLoop.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, while the engine's Screen.width and height are read-only.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo { public static string deviceModel => "PC"; }

	public static class QualitySettings
	{
		static int level;
		/// <summary>
		/// Only stores the index; the engine switches the quality level.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
	}
}
