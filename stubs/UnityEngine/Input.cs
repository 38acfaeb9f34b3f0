// Stand-in for the Unity engine: Time, Input (fed by the player through Engine) and Screen
using System;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		// inside FixedUpdate: the fixed step, as in Unity
		public static float deltaTime { get { return Runtime.inFixedStep ? fixedDeltaTime : Engine.frameTime * scale; } }
		public static float time { get { return (float)(Runtime.inFixedStep ? Runtime.fixedTime : Runtime.time); } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }

		// button 0 is the player's pointer; no other button is ever pressed
		public static bool GetMouseButton(int button) { return button == 0 && Runtime.mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Runtime.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Runtime.mouseUp; }

		public static bool GetKeyDown(KeyCode key) { return Runtime.frameKeys.Contains(key); }


		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? Runtime.frameScroll : 0f; }

		public static int touchCount { get { return Runtime.frameTouches.Length; } }
		public static Touch GetTouch(int index) { return Runtime.frameTouches[index]; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool fullScreen { get; set; }
	}
}
