// GameMain plays GameMaterial/data.txt: each job from the title's Start, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using Xunit;

public class ScenarioTests
{
	/// <summary>
	/// Hikari is the colour of that speaker's name and lines. Lit is the colour a choice button
	/// takes when hovered or selected with the arrow keys.
	/// </summary>
	const string Hikari = "text RGBA(1.00, 0.67, 0.78, 1.00)", Lit = "text RGBA(0.00, 1.00, 1.00, 1.00)";

	// The title, then Start; before runs at the title menu (to leave SaveData as an earlier play would).
	static Game Begin(Action<Game> before = null)
	{
		// The constructor has already started the player. Begin only brings it to the title menu
		// and clicks Start at 200,440.
		Game game = new Game();
		game.ToTitleMenu();
		// before runs while the title is up, so files it writes are in place before Start reads
		// them.
		if (before != null) before(game);
		game.Type("click 200 440");
		// The Game is returned undisposed. Callers wrap it in using so its temp folder is deleted.
		return game;
	}

	// Past the first background's fade, the first line shown whole.
	static string First(Game game) { return game.Type("wait 5.5", "key Return", "wait 0.2"); }

	// Return goes on to the next line, a second Return shows it whole.
	static string Next(Game game, int lines)
	{
		string screen = null;
		// In each pass the first Return moves to the next line and the second completes its
		// typing, so one pass shows one whole line. With lines of 0 or less the method returns
		// null.
		for (int i = 0; i < lines; i++) screen = game.Type("key Return", "wait 0.1", "key Return", "wait 0.2");
		return screen;
	}

	// Clicks the choice at y; the line it jumps to, whole.
	static string Pick(Game game, int y) { return game.Type("click 700 " + y, "wait 0.2", "key Return", "wait 0.2"); }

	// With the first choice window on: its first item, on to the click into the [wait] after the school gate.
	static string ToWait(Game game)
	{
		// Point 220 lies in the first choice button (210..240). Four lines on, the click at
		// 600,600 reaches the wait.
		Pick(game, 220);
		Next(game, 4);
		return game.Type("click 600 600", "wait 0.1");
	}

	static void Save(Game game, string name, string text) { File.WriteAllText(Path.Combine(game.Dir, "GameMaterial", "SaveData", name), text); }

	static string Message(string screen) { return Game.Line(screen, "label \""); }

	// The alpha of FadeCamera's black veil, 0 when none is drawn.
	static float Veil(string screen)
	{
		// The line is found by its fixed prefix, and the alpha is the last space-separated number
		// with its ')' trimmed. For example, "... 1.00, 0.42)" gives 0.42. The invariant culture
		// makes '.' the decimal point under any locale.
		string line = Game.Line(screen, "draw bgimage/black (0, 0, 1280, 720) color RGBA(1.00, 1.00, 1.00, ");
		return line == null ? 0 : float.Parse(line.Substring(line.LastIndexOf(' ') + 1).TrimEnd(')'), System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void TextTypesACharacterAtATimeAndNamesShowInTheirColours()
	{
		using (Game game = Begin())
		{
			// At 5.9 seconds the fade is over but the first line is still typing, so only its
			// start is listed.
			string typing = game.Type("wait 5.9");
			Assert.Contains("label \"放課", typing);
			Assert.DoesNotContain("沈んでいく。", typing);
			Assert.Contains("label \"放課後の教室。窓の外で、夕日がゆっくりと沈んでいく。\"", game.Type("key Return", "wait 0.2"));
			string hikari = Next(game, 2);
			Assert.Contains("label \"「ねえ美緒、今日は一緒に帰らない？」\" (250, 545, 780, 150) " + Hikari, hikari);
			Assert.Contains("draw sysimage/name_window (230, 490, 220, 40)", hikari);
			Assert.Contains("label \"光\" (230, 490, 220, 40) " + Hikari, hikari);
			// Four lines further on, a different speaker's name is listed in grey.
			Assert.Contains("label \"店員\" (230, 490, 220, 40) text RGBA(0.86, 0.86, 0.86, 1.00)", Next(game, 4));
			// After [cpg] no name; a line longer than 30 characters breaks before the 30th when a 、 would start the next row.
			string wrapped = Next(game, 2);
			Assert.DoesNotContain("name_window", wrapped);
			// The expected label holds a literal backslash-n wherever the listing breaks a row.
			Assert.StartsWith("label \"美緒はいつも先に帰ってしまう。ふたり並んで歩くのは久しぶり\\nで、光は少しくすぐったい気持ちになった。\\n", Message(wrapped));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void BackgroundFadesToBlackSwapsAndFadesBackAndAnEventIsRecorded()
	{
		using (Game game = Begin())
		{
			// FadeCamera's veil (bgimage/black at an alpha) thickens over the old picture, then thins over the new one.
			string[] old = { game.Type("wait 2"), game.Type("wait 0.5") }, swapped = { game.Type("wait 1"), game.Type("wait 0.5") };
			Assert.All(old, s => Assert.StartsWith("scene GameMain (1280x720)\ndraw bgimage/black (0, 0, 1280, 720)\n", s));
			Assert.All(swapped, s => Assert.StartsWith("scene GameMain (1280x720)\ndraw bgimage/bg01 (0, 0, 1280, 720)\n", s));
			// The veil's alpha rises across the first pair and falls across the second.
			Assert.True(Veil(old[0]) < Veil(old[1]) && Veil(swapped[0]) > Veil(swapped[1]));
			Assert.DoesNotContain("mes_window", string.Concat(old.Concat(swapped)));
			// At 6 seconds the veil is gone and the message window is shown.
			string back = game.Type("wait 2", "key Return", "wait 0.2");
			Assert.Equal(0, Veil(back));
			Assert.Contains("draw sysimage/mes_window", back);
			Next(game, 10);
			ToWait(game);
			// 4.5 seconds after the wait is clicked, ev01 is drawn with the veil still over it and
			// no message window.
			string cg = game.Type("wait 4.5");
			Assert.Contains("draw bgimage/ev01 (0, 0, 1280, 720)\ndraw bgimage/black", cg);
			Assert.DoesNotContain("mes_window", cg);
			Assert.Contains("label \"帰り道。", game.Type("wait 2"));
			// Showing ev01 wrote DidCG, with that one name as its only line.
			Assert.Equal(new[] { "ev01" }, game.SaveLines("DidCG"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void CharactersShowWithBlinkingFacesAndFOHidesThem()
	{
		using (Game game = Begin())
		{
			First(game);
			string centre = Next(game, 2);
			Assert.Contains("draw fgimage/hikari_a (390, 0, 500, 720)\ndraw fgimage/hikari_a_01/", centre);
			var faces = Enumerable.Range(0, 30).Select(i => Game.Line(game.Type("wait 0.1"), "hikari_a_01/")).Distinct().ToList();
			Assert.Contains("draw fgimage/hikari_a_01/1 (540, 120, 200, 100)", faces);
			Assert.Contains("draw fgimage/hikari_a_01/2 (540, 120, 200, 100)", faces);
			string two = Next(game, 1);
			Assert.Contains("draw fgimage/hikari_a (110, 0, 500, 720)", two);
			Assert.Contains("draw fgimage/mio_a (670, 0, 500, 720)\ndraw fgimage/mio_a_01/", two);
			Assert.DoesNotContain("(390, 0, 500, 720)", two);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void MusicSoundEffectsAndVoicesPlayAndStop()
	{
		// SystemData line 5 False: a voice lowers the music.
		using (Game game = Begin(g => Save(g, "SystemData", "True\nTrue\n2\n2\nFalse\nFalse\nTrue\n0.7\n1\n1\n")))
		{
			Assert.Contains("audio sound/bgm01 volume 0.70", First(game));
			string voice = Next(game, 2);
			// While the voice plays, the music volume is lowered. Two seconds later it is back at
			// 0.70 and the voice is gone.
			Assert.Contains("audio sound/bgm01 volume 0.18", voice);
			Assert.Contains("audio voice/v001 volume 1.00", voice);
			string after = game.Type("wait 2");
			Assert.Contains("audio sound/bgm01 volume 0.70", after);
			Assert.DoesNotContain("voice/", after);
			// The sound effect is listed three lines on and is no longer listed one line later.
			Assert.Contains("audio SE/se001", Next(game, 3));
			Assert.DoesNotContain("SE/se001", Next(game, 1));
			Next(game, 4);
			string quiet = ToWait(game);
			// At the wait no music is listed, and bgm02 starts 1.5 seconds later.
			Assert.DoesNotContain("audio sound/", quiet);
			Assert.Contains("audio sound/bgm02 volume 0.70", game.Type("wait 1.5"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void ChoiceWindowLightsTheHoveredChoiceAndAClickJumpsToItsLabel()
	{
		using (Game game = Begin())
		{
			First(game);
			string window = Next(game, 10);
			// The choice buttons sit 50 apart from y 210, so a click at y 220 picks the first and
			// 270 picks the second.
			Assert.Contains("draw sysimage/choice_window (240, 160, 800, 200)\nbutton \"パンを買いに行く\" (260, 210, 800, 30) tip 11\nbutton \"まっすぐ帰る\" (260, 260, 800, 30) tip 12\n", window);
			string lit = game.Type("move 700 270", "wait 0.1");
			// Only the hovered button takes the Lit colour; the other is listed without it.
			Assert.Contains("button \"まっすぐ帰る\" (260, 260, 800, 30) tip 12 " + Lit, lit);
			Assert.Contains("button \"パンを買いに行く\" (260, 210, 800, 30) tip 11\n", lit);
			// The picked choice jumps to its label's line, and the choice window is gone.
			string jumped = Pick(game, 270);
			Assert.StartsWith("label \"「今日はやめておこうか。晩ごはんが入らなくなるよ」\"", Message(jumped));
			Assert.DoesNotContain("choice_window", jumped);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void EvalIfAndJumpChooseTheLines()
	{
		using (Game game = Begin())
		{
			First(game);
			Next(game, 10);
			Assert.StartsWith("label \"「やった、メロンパンにしよう！」\"", Message(Pick(game, 220)));
			// v=0, v+=1: the jump past the other choice's lines, v>=1 holds, v==5 and the unset flagA do not.
			string[] lines = { "「光は本当にパンが好きだね」", "ふたりは購買へ駆けていき、最後のメロンパンを半分こにした。", "光はうれしそうにパンの袋を抱えている。", "校門を出ると、空は茜色に染まっていた。" };
			// Each Next shows the next of these lines, in order.
			foreach (string line in lines) Assert.StartsWith("label \"" + line + "\"", Message(Next(game, 1)));
			Assert.Equal(0, game.Player.Exceptions);
		}
		// a strict comparison
		using (Game game = Begin(g => File.WriteAllText(Path.Combine(g.Dir, "GameMaterial", "data.txt"), ";if\n[BG storage=bg01]\n[OnMes]\n[eval exp=\"v=1\"]\n[if exp=\"v>0\"]\nvは0より大きい。\n[endif]\nおわり。\n")))
			Assert.StartsWith("label \"vは0より大きい。\"", Message(First(game)));
	}

	[Fact]
	public void WaitHidesTheWindowsUntilAClick()
	{
		using (Game game = Begin())
		{
			First(game);
			Next(game, 10);
			// During the wait and 1.1 seconds after it, no message window, text or character is
			// listed.
			string hidden = ToWait(game) + game.Type("wait 1.1");
			Assert.DoesNotContain("mes_window", hidden);
			Assert.DoesNotContain("label", hidden);
			Assert.DoesNotContain("fgimage", hidden);
			// A click ends the wait, and the scene's music bgm02 starts.
			Assert.Contains("audio sound/bgm02", game.Type("click 600 600"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Theory]
	[InlineData(220, "EndingScene", "flagA", "ev01 ev02", 124)]
	[InlineData(250, "EndingScene", null, "ev01 ev03", 135)]
	[InlineData(280, "GameTitle", null, "ev01", 146)]
	public void EndingsRecordAndLeave(int choice, string scene, string flag, string cgs, int last)
	{
		// An earlier play saw ev01.
		using (Game game = Begin(g => Save(g, "DidCG", "ev01\n")))
		{
			First(game);
			Next(game, 10);
			ToWait(game);
			// This passes the CG shown after the wait and brings up the next line whole.
			game.Type("wait 5.5", "key Return", "wait 0.2");
			Next(game, 7);
			game.Type("click 700 " + choice, "wait 4.5", "key Return", "wait 0.2");
			// The routes with a flag or a return to the title have one line more before the last
			// Return.
			Next(game, scene == "GameTitle" || flag != null ? 3 : 2);
			Assert.Equal("GameMain", UnityEngine.Engine.level);
			// The last Return leaves GameMain.
			game.Type("key Return", "wait 0.2");
			Assert.Equal(scene, UnityEngine.Engine.level);
			// CLF exists only when the ending sets a flag.
			Assert.Equal(flag != null, File.Exists(Path.Combine(game.Dir, "GameMaterial", "SaveData", "CLF")));
			if (flag != null) Assert.Equal(new[] { flag }, game.SaveLines("CLF"));
			Assert.Equal(cgs.Split(' '), game.SaveLines("DidCG"));
			// In all three rows scenes 1 and 2 are marked, and the third is marked only on the
			// flagA route.
			Assert.Equal(new[] { "1", "1", flag != null ? "1" : "0", "0" }, game.SaveLines("DidScene").Take(4));
			string read = game.SaveLines("Didread")[0];
			// Didread's first line is read as characters. On every route index last is '1' and
			// index 71 is '0'.
			Assert.Equal('1', read[last]);
			Assert.Equal('0', read[71]);
			// From the title a new game plays again.
			if (scene == "GameTitle") Assert.Contains("label \"放課後", game.Type("wait 3", "click 200 440", "wait 6"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void ArrowKeysAndReturnPickAChoice()
	{
		using (Game game = Begin())
		{
			First(game);
			Next(game, 10);
			// Two DownArrows light the second choice.
			Assert.Contains("button \"まっすぐ帰る\" (260, 260, 800, 30) tip 12 " + Lit, game.Type("key DownArrow", "wait 0.1", "key DownArrow", "wait 0.1"));
			// Return picks the lit choice, and a second Return shows its line whole.
			string jumped = game.Type("key Return", "wait 0.2", "key Return", "wait 0.2");
			Assert.StartsWith("label \"「今日はやめておこうか。", Message(jumped));
		}
	}

	[Fact]
	public void AChoiceReachedWithReturnAfterAKeyboardPickWaitsForItsPick()
	{
		using (Game game = Begin())
		{
			First(game);
			Next(game, 10);
			// Picks the first choice with the keyboard and plays on to the next choice window.
			game.Type("key DownArrow", "wait 0.1", "key Return", "wait 0.2", "key Return", "wait 0.2");
			Next(game, 4);
			game.Type("click 600 600", "wait 1.1", "click 600 600", "wait 5.5", "key Return", "wait 0.2");
			Next(game, 7);
			// The second choice window opens with no item lit while the line before it stays
			// listed.
			string window = game.Type("wait 1");
			Assert.Contains("draw sysimage/choice_window", window);
			Assert.Contains("label \"光は少し迷ってから、口を開いた。\"", window);
			Assert.DoesNotContain(Lit, window);
			// Two DownArrows and Return pick the second item of this window.
			string jumped = game.Type("key DownArrow", "wait 0.1", "key DownArrow", "wait 0.1", "key Return", "wait 4.5", "key Return", "wait 0.2");
			Assert.StartsWith("label \"ふたりは手を振って", Message(jumped));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void MinusEqualsFailsTheIfAndAnEarlierEndingsFlagShowsItsLines()
	{
		// CLF holds flagA, as an earlier ending would leave it.
		using (Game game = Begin(g => Save(g, "CLF", "flagA\n")))
		{
			First(game);
			Next(game, 10);
			// The second choice leads to the lines where the test expects the if to fail after v
			// is lowered.
			Pick(game, 270);
			Assert.StartsWith("label \"光は少しだけ残念そうに", Message(Next(game, 2)));
			// This line is shown because flagA was read from CLF.
			Assert.StartsWith("label \"（二周目）", Message(Next(game, 1)));
			Assert.StartsWith("label \"校門を出ると", Message(Next(game, 1)));
		}
	}
}
