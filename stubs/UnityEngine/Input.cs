// Stand-in for the Unity engine: Input fed by the host (one finger as mouse button 0, the mouse wheel and keys), read per frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		static Vector3 s_FedPosition;
		static bool s_FedPressed;
		static float s_FedWheel;
		static HashSet<KeyCode> s_FedKeys = new HashSet<KeyCode>();

		static Vector3 s_Position;
		static bool s_Pressed;
		static bool s_PressedDown;
		static bool s_PressedUp;
		static float s_Wheel;
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		// Host API: where the finger is and whether it touches the screen (takes effect at the next frame).
		public static void SetMouse(Vector3 position, bool pressed)
		{
			s_FedPosition = position;
			s_FedPressed = pressed;
		}

		// Host API: the mouse wheel turned by that much for the next frame (about 0.1 a notch; positive is away from the user).
		public static void SetScrollWheel(float delta)
		{
			s_FedWheel = delta;
		}

		// Host API: a key held or released (takes effect at the next frame).
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
				s_FedKeys.Add(key);
			else
				s_FedKeys.Remove(key);
		}

		// Called by PlayerLoop.Reset: no finger, no wheel, no key.
		internal static void Clear()
		{
			s_FedPosition = s_Position = Vector3.zero;
			s_FedPressed = s_Pressed = false;
			s_FedWheel = s_Wheel = 0f;
			s_FedKeys.Clear();
			s_Keys.Clear();
		}

		// Called by PlayerLoop.Tick at the start of a frame: this frame's state and its edges.
		internal static void BeginFrame()
		{
			s_Position = s_FedPosition;
			s_PressedDown = s_FedPressed && !s_Pressed;
			s_PressedUp = !s_FedPressed && s_Pressed;
			s_Pressed = s_FedPressed;
			s_Wheel = s_FedWheel;
			s_FedWheel = 0f;
			s_KeysDown = new HashSet<KeyCode>(s_FedKeys);
			s_KeysDown.ExceptWith(s_Keys);
			s_Keys = new HashSet<KeyCode>(s_FedKeys);
		}

		public static Vector3 mousePosition { get { return s_Position; } }

		public static int touchCount { get { return s_Pressed ? 1 : 0; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_Pressed;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_PressedDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_PressedUp;
		}

		// The mouse wheel's axis; there is no stick, so the other axes stay at rest.
		public static float GetAxis(string axisName)
		{
			return axisName == "Mouse ScrollWheel" ? s_Wheel : 0f;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key);
		}
	}
}
