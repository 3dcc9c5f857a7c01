// Engine stand-in: Input and KeyCode. No input unless the Player or a test feeds it (SetKey/SetMouseButton/mousePosition).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Tab = 9, Return = 13, Escape = 27, KeypadEnter = 271, UpArrow = 273, DownArrow = 274 }

	public static class Input
	{
		// keys by KeyCode, mouse button b as -1-b
		static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
		static readonly List<(int code, bool pressed)> fed = new List<(int, bool)>();
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetKey(KeyCode key) => held.Contains((int)key);
		public static bool GetKeyUp(KeyCode key) => up.Contains((int)key);
		public static bool GetMouseButton(int button) => held.Contains(-1 - button);
		public static bool GetMouseButtonDown(int button) => down.Contains(-1 - button);
		public static bool GetMouseButtonUp(int button) => up.Contains(-1 - button);

		/// <summary>Presses or releases a key; it shows from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool pressed) => fed.Add(((int)key, pressed));
		/// <summary>Presses or releases a mouse button (0 = left); it shows from the next frame on.</summary>
		public static void SetMouseButton(int button, bool pressed) => fed.Add((-1 - button, pressed));

		internal static void NextFrame()
		{
			down.Clear(); up.Clear();
			foreach (var (code, pressed) in fed)
				if (pressed ? held.Add(code) : held.Remove(code)) (pressed ? down : up).Add(code);
			fed.Clear();
		}
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); fed.Clear(); mousePosition = Vector3.zero; }
	}
}
