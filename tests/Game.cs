// Test helper: the player started in-process on a fresh copy of GameMaterial in a temp folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
	/// <summary>
	/// A new folder per Game, so runs never share save files.
	/// </summary>
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
	public Player Player { get; private set; }

	public Game(string scene = "First")
	{
		string from = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(from, "GameMaterial"))) from = Path.GetDirectoryName(from);
		Copy(Path.Combine(from, "GameMaterial"), Path.Combine(Dir, "GameMaterial"));
		Restart(scene);
	}

	// The program started again on the same folder (what the earlier run saved is still there).
	public void Restart(string scene = "First")
	{
		// Statics are reset before the Player is built, so its scripts start as at a first launch.
		FreshStatics();
		Player = new Player(Dir, scene, TextWriter.Null);
	}

	// Each game is a new start of the program: the scripts' static fields take the values they had at the first.
	static Dictionary<FieldInfo, object> first;

	/// <summary>
	/// The snapshot is taken once, before any player has run. Arrays are cloned on each restore so
	/// a run's writes never reach the snapshot. Constants and readonly fields are left out, and so
	/// are open generic types, whose static fields cannot be read.
	/// </summary>
	static void FreshStatics()
	{
		if (first == null)
		{
			first = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(FirstScript).Assembly.GetTypes())
				if (!t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) first[f] = f.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> f in first)
			f.Key.SetValue(null, f.Value is Array ? ((Array)f.Value).Clone() : f.Value);
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (string d in Directory.GetDirectories(from))
			if (Path.GetFileName(d) != "SaveData") Copy(d, Path.Combine(to, Path.GetFileName(d)));
	}

	// Types each command; returns the screen listing after the last.
	public string Type(params string[] commands)
	{
		foreach (string c in commands) Player.Command(c);
		return Player.Listing();
	}

	// From the start, past the logo pages (Return skips one at a time), to the title menu.
	public string ToTitleMenu()
	{
		Type("wait 0.5");
		// Ten Returns are more than the logo pages, so none is left when the title menu is
		// reached.
		for (int i = 0; i < 10; i++) Type("key Return");
		return Type("wait 3.5");
	}

	public string SaveData(string name) { return File.ReadAllText(Path.Combine(Dir, "GameMaterial", "SaveData", name)); }

	public string[] SaveLines(string name) { return File.ReadAllLines(Path.Combine(Dir, "GameMaterial", "SaveData", name)); }

	public static string Line(string screen, string part) { return screen.Split('\n').FirstOrDefault(l => l.Contains(part)); }

	public void Dispose()
	{
		// A folder still in use is left behind rather than failing the test.
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
