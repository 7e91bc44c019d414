// Stand-in for Unity's Input: touches, tilt, keys, axes and the pointer, fed by the host through HostInput.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static List<Touch> current = new List<Touch>();
		internal static Vector2[] pendingTouch;
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool? pendingMouse;
		internal static bool mouseDown, mouseUp;
		internal static Vector3 mousePos;

		public static Vector3 acceleration { get; internal set; }
		public static int touchCount { get { return current.Count; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		internal static void Reset()
		{
			current.Clear(); pendingTouch = null; pendingKeys.Clear(); keysDown.Clear(); axes.Clear();
			pendingMouse = null; mouseDown = mouseUp = false; mousePos = Vector3.zero; acceleration = Vector3.zero;
		}

		/// <summary>Applies what the host set since the last frame; one-frame states (key down, touch ended) last a frame.</summary>
		internal static void NextFrame()
		{
			keysDown = pendingKeys; pendingKeys = new HashSet<KeyCode>();
			mouseDown = mouseUp = false;
			current = current.Where(t => t.phase != TouchPhase.Ended)
				.Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToList();
			if (pendingTouch != null)
			{
				var next = new List<Touch>();
				for (int i = 0; i < pendingTouch.Length; i++)
				{
					var t = new Touch { position = pendingTouch[i], phase = TouchPhase.Began };
					if (i < current.Count)
					{
						t.deltaPosition = pendingTouch[i] - current[i].position;
						t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
					}
					next.Add(t);
				}
				for (int i = pendingTouch.Length; i < current.Count; i++)
				{
					var t = current[i]; t.phase = TouchPhase.Ended; next.Add(t);
				}
				// The first finger also drives the pointer, as on a device (mouse simulated from touches).
				if (next.Count > 0)
				{
					mousePos = next[0].position;
					if (next[0].phase == TouchPhase.Began) { mouseDown = true; }
					if (next[0].phase == TouchPhase.Ended) { mouseUp = true; }
				}
				current = next;
				pendingTouch = null;
			}
			if (pendingMouse == true) { mouseDown = true; }
			if (pendingMouse == false) { mouseUp = true; }
			pendingMouse = null;
		}
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>The host's side of input: what a player's fingers, tilt, keys and pointer do.</summary>
	public static class HostInput
	{
		/// <summary>Fingers down or moved to these points (deltas from the last ones); no points: all lifted.</summary>
		public static void Touch(params Vector2[] points) { Input.pendingTouch = points; }
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }
		/// <summary>The key reads as pressed (GetKeyDown) for the next frame.</summary>
		public static void Key(KeyCode key) { Input.pendingKeys.Add(key); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		/// <summary>Moves the pointer; down/up press or release button 0 on the next frame.</summary>
		public static void Mouse(Vector2 position, bool? down = null) { Input.mousePos = position; Input.pendingMouse = down; }
	}
}
