// Stand-in for Unity's Input and Touch: pointer state that the host sets between frames.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Only mouse button 0 exists. Down/Up edges last from the host's call until EndFrame.
	public static class Input
	{
		static bool held, down, up;
		static Touch[] current = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		// down: true = pressed now, false = released now, null = only moved.
		internal static void SetMouse(Vector3 position, bool? press)
		{
			mousePosition = position;
			if (press == true && !held)
			{
				held = true;
				down = true;
			}
			else if (press == false && held)
			{
				held = false;
				up = true;
			}
		}

		// Replaces all touches; an empty array lifts them all.
		internal static void SetTouches(Touch[] touches)
		{
			current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		// After a frame: edges clear, touches stop moving (delta zero, Stationary), ended touches go.
		internal static void EndFrame()
		{
			down = up = false;
			current = Array.FindAll(current, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
			for (int i = 0; i < current.Length; i++)
			{
				current[i].deltaPosition = Vector2.zero;
				current[i].phase = TouchPhase.Stationary;
			}
		}
	}
}
