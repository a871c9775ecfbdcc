// A plain stand-in for Unity's Time, Input (keys, mouse, axes) and Screen, not the engine.
namespace UnityEngine
{
	public static class Time
	{
		internal static double exactTime;
		static double realTime;
		static float scale = 1f;
		static float delta;

		internal static void Reset()
		{
			exactTime = 0;
			realTime = 0;
			scale = 1f;
			delta = 0;
		}

		/// <summary>
		/// Each call moves time by exactly 1 / Engine.FrameRate seconds and never measures real
		/// frame time as Unity does. At a FrameRate of 50, deltaTime is 0.02 with timeScale 1 and
		/// 0.01 with timeScale 0.5.
		/// </summary>
		internal static void Advance()
		{
			double frame = 1.0 / Engine.FrameRate;
			delta = (float)(frame * scale);
			exactTime += frame * scale;
			realTime += frame;
		}

		public static float time { get { return (float)exactTime; } }
		public static float deltaTime { get { return delta; } }
		/// <summary>
		/// Always 0.02 and read-only here. Unity's default is also 0.02, but Unity lets it be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Grows only through Advance, by the unscaled frame step, not with real elapsed time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
	}

	public static class Input
	{
		const int KeyCount = 512;
		static readonly bool[] held = new bool[KeyCount];
		static readonly bool[] pressedSince = new bool[KeyCount];
		static readonly bool[] releasedSince = new bool[KeyCount];
		static readonly bool[] downNow = new bool[KeyCount];
		static readonly bool[] upNow = new bool[KeyCount];
		static Vector3 mouse;

		// mouse buttons are kept as KeyCode.Mouse0.. slots
		static int MouseSlot(int button) { return (int)KeyCode.Mouse0 + button; }

		internal static void Reset()
		{
			System.Array.Clear(held, 0, KeyCount);
			System.Array.Clear(pressedSince, 0, KeyCount);
			System.Array.Clear(releasedSince, 0, KeyCount);
			System.Array.Clear(downNow, 0, KeyCount);
			System.Array.Clear(upNow, 0, KeyCount);
			mouse = Vector3.zero;
		}

		static void Set(int slot, bool down)
		{
			if (slot < 0 || slot >= KeyCount || held[slot] == down)
				return;
			held[slot] = down;
			if (down)
				pressedSince[slot] = true;
			else
				releasedSince[slot] = true;
		}

		internal static void SetKey(KeyCode key, bool down) { Set((int)key, down); }

		internal static void SetMouseButton(int button, bool down)
		{
			if (button >= 0 && button < 7)
				Set(MouseSlot(button), down);
		}

		internal static void BeginFrame()
		{
			for (int i = 0; i < KeyCount; i++)
			{
				downNow[i] = pressedSince[i];
				upNow[i] = releasedSince[i];
				pressedSince[i] = false;
				releasedSince[i] = false;
			}
		}

		internal static void EndFrame()
		{
			System.Array.Clear(downNow, 0, KeyCount);
			System.Array.Clear(upNow, 0, KeyCount);
		}

		static bool Valid(int slot) { return slot >= 0 && slot < KeyCount; }
		public static bool GetKey(KeyCode key) { return Valid((int)key) && held[(int)key]; }
		public static bool GetKeyDown(KeyCode key) { return Valid((int)key) && downNow[(int)key]; }
		public static bool GetKeyUp(KeyCode key) { return Valid((int)key) && upNow[(int)key]; }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 7 && held[MouseSlot(button)]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 7 && downNow[MouseSlot(button)]; }
		public static Vector3 mousePosition { get { return mouse; } internal set { mouse = value; } }

		/// <summary>
		/// Only "Horizontal" is known here, read from the arrow keys and A/D, so holding both sides
		/// gives 0. "Vertical" and the other axes in Unity's default input settings log an error
		/// and give 0.
		/// </summary>
		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Horizontal")
			{
				float v = 0;
				if (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A))
					v -= 1;
				if (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D))
					v += 1;
				return v;
			}
			Debug.LogError("Input Axis " + axisName + " is not setup. To change the input settings use: Edit -> Project Settings -> Input");
			return 0;
		}

		/// <summary>
		/// Only "Jump" is known, and it reads the up arrow or W. Unity's default input settings
		/// bind Jump to the space key.
		/// </summary>
		public static bool GetButton(string buttonName)
		{
			if (buttonName == "Jump")
				return GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W);
			Debug.LogError("Input Button " + buttonName + " is not setup. To change the input settings use: Edit -> Project Settings -> Input");
			return false;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33,
		DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50,
		Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, Colon = 58,
		Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64, LeftBracket = 91, Backslash = 92,
		RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96, A = 97, B = 98, C = 99, D = 100, E = 101,
		F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113,
		R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122, Delete = 127, Keypad0 = 256,
		Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
		Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
		KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272, UpArrow = 273, DownArrow = 274, RightArrow = 275,
		LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281, F1 = 282, F2 = 283,
		F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305,
		LeftControl = 306, RightAlt = 307, LeftAlt = 308, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326,
		Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
	}

	public static class Screen
	{
		static int screenWidth = 1024;
		static int screenHeight = 768;
		static int sleep = SleepTimeout.SystemSetting;

		internal static void Reset()
		{
			screenWidth = 1024;
			screenHeight = 768;
			sleep = SleepTimeout.SystemSetting;
		}

		public static int width { get { return screenWidth; } internal set { screenWidth = value; } }
		public static int height { get { return screenHeight; } internal set { screenHeight = value; } }
		public static int sleepTimeout { get { return sleep; } set { sleep = value; } }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
