/*
 * Groups Unity KeyCode values into nested static classes by kind: letters, top-row digits,
 * function keys, mouse buttons, modifiers, arrows, keypad keys and platform-specific keys. Each
 * member is a mutable static field initialised from the matching KeyCode, so reassigning one at
 * run time changes the key that every later reader sees.
 */
using UnityEngine;

public static class XKeyCode {
	/// <summary>
	/// Space is the only key at the top level; every other member sits in a nested class.
	/// </summary>
	public static KeyCode Space = KeyCode.Space;

	/// <summary>
	/// One field per letter, A through Z, each mapped to the KeyCode of the same name.
	/// </summary>
	public static class Letter {
		public static KeyCode A = KeyCode.A;
		public static KeyCode B = KeyCode.B;
		public static KeyCode C = KeyCode.C;
		public static KeyCode D = KeyCode.D;
		public static KeyCode E = KeyCode.E;
		public static KeyCode F = KeyCode.F;
		public static KeyCode G = KeyCode.G;
		public static KeyCode H = KeyCode.H;
		public static KeyCode I = KeyCode.I;
		public static KeyCode J = KeyCode.J;
		public static KeyCode K = KeyCode.K;
		public static KeyCode L = KeyCode.L;
		public static KeyCode M = KeyCode.M;
		public static KeyCode N = KeyCode.N;
		public static KeyCode O = KeyCode.O;
		public static KeyCode P = KeyCode.P;
		public static KeyCode Q = KeyCode.Q;
		public static KeyCode R = KeyCode.R;
		public static KeyCode S = KeyCode.S;
		public static KeyCode T = KeyCode.T;
		public static KeyCode U = KeyCode.U;
		public static KeyCode V = KeyCode.V;
		public static KeyCode W = KeyCode.W;
		public static KeyCode X = KeyCode.X;
		public static KeyCode Y = KeyCode.Y;
		public static KeyCode Z = KeyCode.Z;
	}

	/// <summary>
	/// Digits on the main keyboard row, Alpha0 to Alpha9. The N prefix is needed because C#
	/// identifiers cannot start with a digit; keypad digits live in KeyPad.Number instead.
	/// </summary>
	public static class Number {
		public static KeyCode N0 = KeyCode.Alpha0;
		public static KeyCode N1 = KeyCode.Alpha1;
		public static KeyCode N2 = KeyCode.Alpha2;
		public static KeyCode N3 = KeyCode.Alpha3;
		public static KeyCode N4 = KeyCode.Alpha4;
		public static KeyCode N5 = KeyCode.Alpha5;
		public static KeyCode N6 = KeyCode.Alpha6;
		public static KeyCode N7 = KeyCode.Alpha7;
		public static KeyCode N8 = KeyCode.Alpha8;
		public static KeyCode N9 = KeyCode.Alpha9;
	}

	/// <summary>
	/// Function keys F1 through F14, each mapped to the KeyCode of the same name.
	/// </summary>
	public static class Function {
		public static KeyCode F1 = KeyCode.F1;
		public static KeyCode F2 = KeyCode.F2;
		public static KeyCode F3 = KeyCode.F3;
		public static KeyCode F4 = KeyCode.F4;
		public static KeyCode F5 = KeyCode.F5;
		public static KeyCode F6 = KeyCode.F6;
		public static KeyCode F7 = KeyCode.F7;
		public static KeyCode F8 = KeyCode.F8;
		public static KeyCode F9 = KeyCode.F9;
		public static KeyCode F10 = KeyCode.F10;
		public static KeyCode F11 = KeyCode.F11;
		public static KeyCode F12 = KeyCode.F12;
		public static KeyCode F13 = KeyCode.F13;
		public static KeyCode F14 = KeyCode.F14;
	}

	/// <summary>
	/// Mouse0, Mouse1 and Mouse2 are named Left, Right and Middle; the extra buttons Mouse3 to
	/// Mouse6 keep their numbers as M3 to M6.
	/// </summary>
	public static class Mouse {
		public static KeyCode Left = KeyCode.Mouse0;
		public static KeyCode Right = KeyCode.Mouse1;
		public static KeyCode Middle = KeyCode.Mouse2;
		public static KeyCode M3 = KeyCode.Mouse3;
		public static KeyCode M4 = KeyCode.Mouse4;
		public static KeyCode M5 = KeyCode.Mouse5;
		public static KeyCode M6 = KeyCode.Mouse6;
	}

	/// <summary>
	/// Left and right modifiers are separate KeyCodes, so accepting either side means checking both
	/// fields.
	/// </summary>
	public static class Ctrl {
		public static KeyCode Right = KeyCode.RightControl;
		public static KeyCode Left = KeyCode.LeftControl;
	}

	public static class Alt {
		public static KeyCode Right = KeyCode.RightAlt;
		public static KeyCode Left = KeyCode.LeftAlt;
	}

	public static class Arrow {
		public static KeyCode Right = KeyCode.RightArrow;
		public static KeyCode Left = KeyCode.LeftArrow;
		public static KeyCode Up = KeyCode.UpArrow;
		public static KeyCode Down = KeyCode.DownArrow;
	}

	/// <summary>
	/// Keypad operator keys, where Equal maps to KeypadEquals and Period to KeypadPeriod. The
	/// nested Number class holds Keypad0 to Keypad9, which are distinct from the top-row digits in
	/// XKeyCode.Number.
	/// </summary>
	public static class KeyPad {
		public static KeyCode Divide = KeyCode.KeypadDivide;
		public static KeyCode Enter = KeyCode.KeypadEnter;
		public static KeyCode Equal = KeyCode.KeypadEquals;
		public static KeyCode Minus = KeyCode.KeypadMinus;
		public static KeyCode Multiply = KeyCode.KeypadMultiply;
		public static KeyCode Period = KeyCode.KeypadPeriod;
		public static KeyCode Plus = KeyCode.KeypadPlus;

		public static class Number {
			public static KeyCode N0 = KeyCode.Keypad0;
			public static KeyCode N1 = KeyCode.Keypad1;
			public static KeyCode N2 = KeyCode.Keypad2;
			public static KeyCode N3 = KeyCode.Keypad3;
			public static KeyCode N4 = KeyCode.Keypad4;
			public static KeyCode N5 = KeyCode.Keypad5;
			public static KeyCode N6 = KeyCode.Keypad6;
			public static KeyCode N7 = KeyCode.Keypad7;
			public static KeyCode N8 = KeyCode.Keypad8;
			public static KeyCode N9 = KeyCode.Keypad9;
		}
	}

	/// <summary>
	/// The left and right Command keys.
	/// </summary>
	public static class OSX {
		public static class Cmd {
			public static KeyCode Right = KeyCode.RightCommand;
			public static KeyCode Left = KeyCode.LeftCommand;
		}
	}

	/// <summary>
	/// Back is mapped to KeyCode.Escape, the code Unity reports for the Android back button; Home
	/// and Menu map to the keys of the same name.
	/// </summary>
	public static class Android {
		public static KeyCode Home = KeyCode.Home;
		public static KeyCode Back = KeyCode.Escape;
		public static KeyCode Menu = KeyCode.Menu;
	}
}
