// The player: a stand-in for the Unity player. It builds each scene from the scene table below (Unity's scene files
// are not written), runs the frames at a fixed frame time, takes typed commands and lists what is on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class Player
{
	readonly TextWriter output;
	Vector2 mouse = new Vector2(-1, -1);
	int windowWidth = 1280, windowHeight = 720;
	public bool stopped;

	// A new run on DIR/GameMaterial, from SCENE.
	public Player(string dir, string scene, TextWriter output)
	{
		this.output = output;
		Engine.Reset();
		// The scripts load from dataPath + "/../GameMaterial", so this makes them read
		// DIR/GameMaterial.
		Engine.dataPath = Path.GetFullPath(dir) + "/Program_Data";
		// Build must be set before LoadScene, which builds the scene through it.
		Engine.sceneBuilder = Build;
		Engine.LoadScene(scene);
		// The start scene runs one frame before the first command is read.
		Engine.Frame();
	}

	public int Exceptions { get { return Engine.exceptions; } }

	static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		string dir = ".", scene = "First";
		// "--data DIR" sets the folder; any other argument names the start scene, and the last one
		// wins. A trailing "--data" with no folder is taken as a scene name.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) dir = args[++i];
			else scene = args[i];
		}
		Player player = new Player(dir, scene, Console.Out);
		string line;
		while (!player.stopped && (line = Console.ReadLine()) != null)
		{
			// A command with a missing or unreadable argument, or an unknown key, is skipped.
			try { player.Command(line); }
			catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException) { Console.WriteLine("bad command: " + line); }
		}
		// End of input quits as "quit" does, so a last frame runs with quitting set.
		if (!player.stopped) player.Quit();
		return 0;
	}

	void Frames(int count)
	{
		// This stops early once the game sets Engine.quitting.
		for (int i = 0; i < count && !stopped; i++)
		{
			Engine.Frame();
			if (Engine.quitting) stopped = true;
		}
	}

	public void Quit()
	{
		// One more frame with quitting set lets the scripts see the quit. A quit the game started
		// has already had its frame.
		if (!Engine.quitting)
		{
			Engine.quitting = true;
			Frames(1);
		}
		stopped = true;
		// The count goes to standard error so standard output holds only listings and messages.
		Console.Error.WriteLine("exceptions: " + Engine.exceptions);
	}

	// One typed command: key, down, up, click, rclick, move, wait, fullscreen, screen or quit.
	public void Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines, and anything after a stop, are ignored.
		if (w.Length == 0 || stopped) return;
		switch (w[0])
		{
			case "key":
				// The key is pressed one frame and released the next, so key-down and key-up each
				// get a frame of their own.
				Engine.Key(KeyName(w[1]), true);
				Frames(1);
				Engine.Key(KeyName(w[1]), false);
				Frames(1);
				break;
			// A button set down stays down until a matching up. Mouse buttons use the position of
			// the last click or move, which is (-1,-1), off the window, before any.
			case "down":
			case "up":
				// Mouse0 and Mouse1 (as Unity names them) hold the mouse buttons, for a drag.
				if (w[1].StartsWith("Mouse")) Engine.Mouse(int.Parse(w[1].Substring(5)), w[0] == "down", mouse.x, mouse.y);
				else Engine.Key(KeyName(w[1]), w[0] == "down");
				Frames(1);
				break;
			case "click":
			case "rclick":
				int button = w[0] == "click" ? 0 : 1;
				mouse = new Vector2(Number(w[1]), Number(w[2]));
				Engine.Mouse(button, true, mouse.x, mouse.y);
				Frames(1);
				Engine.Mouse(button, false, mouse.x, mouse.y);
				Frames(1);
				break;
			case "move":
				mouse = new Vector2(Number(w[1]), Number(w[2]));
				// Button -1 changes no button, only the position.
				Engine.Mouse(-1, false, mouse.x, mouse.y);
				Frames(1);
				break;
			case "wait":
				// Seconds become whole frames, at least one. With a frame time of 0.02, "wait 0.5"
				// runs 25 frames and "wait 0" runs one.
				Frames(Math.Max(1, (int)Math.Round(Number(w[1]) / Engine.frameTime)));
				break;
			case "fullscreen":
				// As Alt+Enter: the window goes to the display's size and back.
				if (Screen.fullScreen) Screen.SetResolution(windowWidth, windowHeight, false);
				else
				{
					// The window size is kept so that leaving full screen restores it.
					windowWidth = Screen.width;
					windowHeight = Screen.height;
					Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
				}
				Frames(1);
				break;
			case "screen":
				output.Write(Listing());
				break;
			case "quit":
				Quit();
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
		}
	}

	/// <summary>
	/// Names are case-insensitive. An unknown name throws ArgumentException, which Main reports as
	/// a bad command.
	/// </summary>
	static KeyCode KeyName(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	/// <summary>
	/// Invariant culture makes "0.5" read the same in every locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// What a person would see and hear: the sprites, then each draw of the last frame from back to front, then the sounds.
	public string Listing()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene " + Engine.level + " (" + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen)" : ")"));
		foreach (SpriteRenderer r in Engine.Components<SpriteRenderer>())
		{
			if (!r.enabled || r.sprite == null) continue;
			Vector3 p = r.transform.localPosition;
			// This turns the world position into a screen rect: origin at the centre, y downward,
			// one unit per pixel, pivot as a fraction of size. A 200x100 sprite with pivot (0.5,
			// 0.5) at (0, 0) on 1280x720 gives x 540, y 310.
			Rect rect = new Rect(Screen.width / 2 + p.x - r.sprite.pivot.x * r.sprite.rect.width, Screen.height / 2 - p.y - (1 - r.sprite.pivot.y) * r.sprite.rect.height, r.sprite.rect.width, r.sprite.rect.height);
			s.AppendLine("sprite " + r.sprite.name + " " + rect);
		}
		foreach (Draw d in Engine.draws)
		{
			s.Append(d.kind);
			if (d.texture != null) s.Append(" " + d.texture);
			// Newlines are escaped so each draw stays on one line.
			if (!string.IsNullOrEmpty(d.text)) s.Append(" \"" + d.text.Replace("\n", "\\n") + "\"");
			s.Append(" " + d.rect);
			if (!string.IsNullOrEmpty(d.tooltip)) s.Append(" tip " + d.tooltip);
			// Colors are listed only when not white.
			if (d.color != Color.white) s.Append(" color " + d.color);
			if (d.textColor != Color.white) s.Append(" text " + d.textColor);
			s.AppendLine();
		}
		foreach (AudioSource a in Engine.Components<AudioSource>())
			if (a.isPlaying) s.AppendLine("audio " + a.clip.name + " volume " + a.volume.ToString("0.00", CultureInfo.InvariantCulture) + (a.loop ? " loop" : ""));
		return s.ToString();
	}

	static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	static T Sound<T>() where T : Component, new()
	{
		GameObject go = new GameObject(typeof(T).Name);
		// The AudioSource is added before T, so it is already on the object when T is added.
		go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	// What the First scene keeps through every scene: the settings, and the music, sound effect and voice players.
	static void Kept()
	{
		// Only the settings object carries Dontdestroy.
		Add<QSaveQLoadScript>("QSaveQLoadScript").gameObject.AddComponent<Dontdestroy>();
		Sound<CreateSoundScript>();
		Sound<CreateSeScript>();
		Sound<CreateVoiceScript>();
	}

	// The scene table: the objects of each scene, with their components, tags and inspector fields, in the order
	// their Awake and Start must run.
	static void Build(string scene)
	{
		// Every scene gets the main camera first.
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		switch (scene)
		{
			case "First":
				Add<FirstScript>("FirstScript");
				Kept();
				break;
			case "GameTitle":
				Add<TitleScript>("TitleScript");
				Add<InformationScript>("InformationScript");
				break;
			case "GameMain":
				Add<QSaveQLoadScript>("QSaveQLoadScript");
				Add<LoadScenarioScript>("LoadScenarioScript");
				Add<Sprite2DBGImageScript>("Sprite2DBGImageScript");
				foreach (string tag in new[] { "charaC", "charaLL", "charaRR", "charaL", "charaR" })
				{
					Sprite2DTestScript chara = Add<Sprite2DTestScript>(tag);
					chara.gameObject.tag = tag;
					chara.sr_body = Add<SpriteRenderer>(tag + "/body");
					chara.sr_face = Add<SpriteRenderer>(tag + "/face");
				}
				Add<CreateDialogScript>("CreateDialogScript");
				Add<CreateScrollViewGUIScript>("CreateScrollViewGUIScript");
				Add<InformationScript>("InformationScript");
				CreateMessageWindowGUIScript window = Add<CreateMessageWindowGUIScript>("CreateMessageWindowGUIScript");
				window.sr = new[] { Add<SpriteRenderer>("mes_window"), Add<SpriteRenderer>("name_window"), Add<SpriteRenderer>("choice_window") };
				camera.AddComponent<FadeCamera>();
				break;
			case "GameConfig":
				Add<ConfigScript>("ConfigScript");
				Add<InformationScript>("InformationScript");
				break;
			case "SaveScene":
				Add<SaveScript>("SaveScript");
				Add<InformationScript>("InformationScript");
				break;
			case "LoadScene":
				Add<LoadScript>("LoadScript");
				Add<InformationScript>("InformationScript");
				break;
			case "CGMode":
				Add<CGModeScript>("CGModeScript");
				Add<InformationScript>("InformationScript");
				break;
			case "SceneMode":
				Add<SceneModeScript>("SceneModeScript");
				Add<InformationScript>("InformationScript");
				break;
			case "SoundMode":
				Add<SoundModeScript>("SoundModeScript");
				Add<InformationScript>("InformationScript");
				break;
			case "EndingScene":
				Add<EndingScript>("EndingScript");
				break;
			// The components in no scene of the game's flow start alone.
			case "EndingScriptasd":
				// With what the First scene keeps (the music it plays, the settings it reads from the SaveData First writes).
				Kept();
				Add<EndingScriptasd>(scene);
				break;
			case "CreateFrontImageScript":
				Add<CreateFrontImageScript>(scene).gameObject.tag = "chara0";
				break;
			case "FadeScript":
				Add<FadeScript>(scene).blackTexture = FileLoad.LoadTexture2D("bgimage", "black");
				break;
			case "FO":
				Texture2D black = FileLoad.LoadTexture2D("bgimage", "black");
				Add<SpriteRenderer>(scene).sprite = Sprite.Create(black, new Rect(0, 0, black.width, black.height), new Vector2(0.5f, 0.5f), 1f);
				GameObject.Find(scene).AddComponent<FO>();
				break;
			case "oggscript":
				Add<Renderer>(scene).gameObject.AddComponent<oggscript>();
				break;
			case "ScealeTest":
				camera.AddComponent<ScealeTest>();
				break;
			default:
				// Any other name must be a MonoBehaviour type of the game's assembly, added alone
				// on an object of that name. Anything else is rejected with ArgumentException.
				Type type = typeof(FirstScript).Assembly.GetType(scene);
				if (type == null || !type.IsSubclassOf(typeof(MonoBehaviour))) throw new ArgumentException("no scene or component named " + scene);
				typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(new GameObject(scene), null);
				break;
		}
	}
}
