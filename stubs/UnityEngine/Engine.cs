// Stand-in for the Unity engine: the part of Unity that runs the scripts. It is not Unity's API: the player
// (player/) drives it. It loads a scene, runs the frames (Awake when a component is added, Start before its first
// Update, then Update, then OnGUI, for active objects in scene order; OnApplicationQuit on quit) and keeps what the
// last frame drew. The messages are private methods found by name, as Unity does; an exception thrown from one is
// written to standard error and counted, and the frame goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static string dataPath = ".";
		public static float frameTime = 1f / 30f;
		public static Action<string> sceneBuilder;
		public static string level, nextLevel;
		public static bool quitting;
		public static int exceptions;
		public static List<Draw> draws = new List<Draw>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Event repaint = new Event();
		internal static bool loading;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// A new run: no objects, no settings, the window at 1280x720.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Remove(go);
			destroyQueue.Clear();
			draws.Clear();
			PlayerPrefs.strings.Clear();
			PlayerPrefs.ints.Clear();
			Input.held.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Array.Clear(Input.buttonHeld);
			Array.Clear(Input.buttonDown);
			Array.Clear(Input.buttonUp);
			Input.mouse = new Vector2(-1, -1);
			Screen.SetResolution(1280, 720, false);
			Time.realtime = 0f;
			level = nextLevel = null;
			quitting = false;
			exceptions = 0;
		}

		// Unity's scene change: every object not kept by DontDestroyOnLoad goes, the scene's objects are made, then awoken in order.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.keep) Remove(go);
			level = name;
			nextLevel = null;
			int kept = objects.Count;
			loading = true;
			try { sceneBuilder(name); }
			finally { loading = false; }
			foreach (GameObject go in objects.Skip(kept).ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (go.active) Send(mb, "Awake");
		}

		public static void Frame()
		{
			Time.dt = frameTime;
			Time.realtime += frameTime;
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour mb in list)
				if (Live(mb) && !mb.started) { mb.started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in list)
				if (Live(mb) && mb.started) Send(mb, "Update");
			draws = new List<Draw>();
			foreach (MonoBehaviour mb in Behaviours())
				if (Live(mb) && mb.started && Find(mb.GetType(), "OnGUI") != null)
				{
					GUI.BeginScript();
					// OnGUI goes once a frame here, while Unity sends it once for each GUI event,
					// layout and repaint among them.
					Send(mb, "OnGUI");
					GUI.EndScript();
				}
			draws = draws.OrderByDescending(d => d.depth).ToList();
			foreach (AudioSource a in Components<AudioSource>()) a.Advance(frameTime);
			foreach (Object o in destroyQueue.ToArray())
			{
				if (o is GameObject) Remove((GameObject)o);
				else if (o is Component) { o.destroyed = true; ((Component)o).go.components.Remove((Component)o); }
				else o.destroyed = true;
			}
			destroyQueue.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Array.Clear(Input.buttonDown);
			Array.Clear(Input.buttonUp);
			if (quitting)
			{
				foreach (MonoBehaviour mb in Behaviours()) Send(mb, "OnApplicationQuit");
			}
			else if (nextLevel != null) LoadScene(nextLevel);
		}

		// What the player types: keys and mouse buttons go down and up, the mouse moves (GUI points, origin top left).
		public static void Key(KeyCode key, bool pressed)
		{
			if (pressed && Input.held.Add(key)) Input.down.Add(key);
			if (!pressed && Input.held.Remove(key)) Input.up.Add(key);
		}

		public static void Mouse(int button, bool pressed, float x, float y)
		{
			Input.mouse = new Vector2(x, y);
			if (button < 0) return;
			if (pressed && !Input.buttonHeld[button]) Input.buttonDown[button] = true;
			if (!pressed && Input.buttonHeld[button]) Input.buttonUp[button] = true;
			Input.buttonHeld[button] = pressed;
		}

		public static List<T> Components<T>() where T : Component
		{
			return objects.Where(go => go.active).SelectMany(go => go.components.OfType<T>()).ToList();
		}

		static List<MonoBehaviour> Behaviours() { return Components<MonoBehaviour>(); }

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.active; }

		/// <summary>
		/// No OnDisable or OnDestroy is sent, unlike Unity, which sends OnDestroy to the scripts of
		/// an object that was active.
		/// </summary>
		static void Remove(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
		}

		static MethodInfo Find(Type type, string message)
		{
			MethodInfo m;
			if (messages.TryGetValue((type, message), out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			messages[(type, message)] = m;
			return m;
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = Find(mb.GetType(), message);
			if (m == null) return;
			try { m.Invoke(mb, null); }
			catch (TargetInvocationException e)
			{
				exceptions++;
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}
