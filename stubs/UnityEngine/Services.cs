// Stand-in for the Unity engine (UnityEngine), written from the game scripts' calls: the static services.
// Their state is set by the player each frame through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
	public static class Screen
	{
		internal static int w = 1280, h = 720;
		internal static bool full;
		/// <summary>
		/// The desktop resolution is fixed here, while Unity reports the display's own.
		/// </summary>
		internal static Resolution display = new Resolution { width = 1920, height = 1200 };

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen { get { return full; } }
		public static Resolution currentResolution { get { return display; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			w = width;
			h = height;
			full = fullscreen;
		}
	}

	public static class Application
	{
		public static string dataPath { get { return Engine.dataPath; } }
		public static void LoadLevel(string name) { Engine.nextLevel = name; }
		public static void Quit() { Engine.quitting = true; }

		// There is no renderer: the shot is a blank picture of the screen's size.
		public static void CaptureScreenshot(string filename)
		{
			PngBuilder shot = PngBuilder.Create(Screen.width, Screen.height, false);
			File.WriteAllBytes(filename, shot.Save());
		}
	}

	public class AsyncOperation
	{
	}

	public static class Resources
	{
		/// <summary>
		/// Nothing is unloaded and the operation carries no progress, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static string GetString(string key) { string v; return strings.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { strings[key] = value; }
		public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Time
	{
		internal static float dt, realtime;
		public static float deltaTime { get { return dt; } }
		public static float realtimeSinceStartup { get { return realtime; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public static class Mathf
	{
		public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
	}

	public static class Random
	{
		internal static System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>
		/// max is never returned here, while Unity's float Range includes it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly bool[] buttonHeld = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
		internal static Vector2 mouse;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return buttonHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonUp[button]; }
		public static bool anyKeyDown { get { return down.Count > 0 || buttonDown[0] || buttonDown[1] || buttonDown[2]; } }

		// The origin is the bottom left of the screen, as in Unity (GUI points have it at the top left).
		public static Vector3 mousePosition { get { return new Vector3(mouse.x, Screen.height - mouse.y, 0); } }
	}

	public class Event
	{
		public EventType type = EventType.Repaint;
		public static Event current { get { return Engine.repaint; } }
	}
}
