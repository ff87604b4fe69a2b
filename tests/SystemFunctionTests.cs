using System.IO;
using Xunit;

// GameMain's system functions: auto, skip, hiding the window, the backlog, quick save and load, Esc,
// and leaving for Config, Save and Load and coming back. Each plays from the title's Start.
public class SystemFunctionTests
{
	const string Hikari = "「ねえ美緒、今日は一緒に帰らない？」";

	/// <summary>
	/// Turns a missing message-area line into an empty string, so the asserts compare text rather
	/// than null.
	/// </summary>
	static string Text(string screen) { return Game.Line(screen, "(250, 545, 780, 150)") ?? string.Empty; }

	// From the title's Start to the first line; skipUnread as if Config had set "skip unread text too".
	static string ToStory(Game game, bool skipUnread = false)
	{
		game.ToTitleMenu();
		if (skipUnread)
		{
			// Edited after the title menu, when the file already exists, and before Start, so the
			// story runs with this setting. Index 0 is the first SystemData value, "True" by
			// default.
			string path = Path.Combine(game.Dir, "GameMaterial", "SaveData", "SystemData");
			string[] system = File.ReadAllLines(path);
			system[0] = "False";
			File.WriteAllLines(path, system);
		}
		// Start sits at (136, 422, 240, 50) on the title menu; 200 440 falls inside it.
		return game.Type("click 200 440", "wait 6");
	}

	/// <summary>
	/// Presses Return the given number of times, 0.2 s apart, then waits 2 s and returns that last
	/// screen.
	/// </summary>
	static string Read(Game game, int returns)
	{
		for (int i = 0; i < returns; i++) game.Type("key Return", "wait 0.2");
		return game.Type("wait 2");
	}

	[Fact]
	public void AutoAdvancesTheLinesUntilTurnedOff()
	{
		using (Game game = new Game())
		{
			ToStory(game);
			Assert.Contains("sysimage/Sys_auto_on", game.Type("key A", "wait 0.1"));
			Assert.Contains("チャイムが鳴っても", Text(game.Type("wait 5")));
			Assert.Contains("button sysimage/Sys_auto (", game.Type("key A", "wait 0.1"));
			// With auto off, five more seconds leave the same line showing.
			Assert.Contains("チャイムが鳴っても", Text(game.Type("wait 5")));
			// 1080 536 is the on-screen auto button, a second way to turn auto on.
			Assert.Contains("sysimage/Sys_auto_on", game.Type("click 1080 536", "wait 0.1"));
			// A click in the text area turns auto off and advances only one line.
			string off = game.Type("wait 1", "click 600 450", "wait 5");
			Assert.Contains(Hikari, Text(off));
			Assert.Contains("button sysimage/Sys_auto (", off);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void SkipRunsThroughTheLinesAndStopsAtTheChoice()
	{
		using (Game game = new Game())
		{
			ToStory(game, true);
			// A short tap of Ctrl already skips several lines.
			string ctrl = game.Type("down LeftControl", "wait 0.1", "up LeftControl", "wait 0.5");
			Assert.Contains("美緒は鞄に教科書を", Text(ctrl));
			Assert.Contains("sysimage/Sys_skip_on", game.Type("key K"));
			// A click stops skip before the choice is reached.
			string stopped = game.Type("click 600 450", "wait 0.5");
			Assert.Contains("「えっ、本当？」", Text(stopped));
			Assert.DoesNotContain("choice_window", stopped);
			// Skip restarted from the button runs on, then halts when the choice appears.
			string choice = game.Type("click 1080 561", "wait 1");
			Assert.Contains("draw sysimage/choice_window", choice);
			Assert.Contains("button \"パンを買いに行く\"", choice);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void SkipAcrossABackgroundChangeEndsOnTheNewBackground()
	{
		using (Game game = new Game())
		{
			ToStory(game, true);
			// One line read, skip to the first choice, pick it, then skip again past a background
			// change.
			game.Type("key Return", "wait 0.2", "key K", "wait 8", "click 700 220", "wait 0.5");
			string choice = game.Type("key K", "wait 10");
			Assert.Contains("draw bgimage/ev01 (0, 0, 1280, 720)", choice);
			Assert.Contains("button \"何も言わずに走り去る\"", choice);
			// Neither the black screen nor a fade may be left over from the transition that was
			// skipped.
			Assert.DoesNotContain("bgimage/black", choice);
			Assert.DoesNotContain("draw fade", choice);
			string after = game.Type("click 700 280", "wait 5", "key Return", "wait 0.3");
			Assert.Contains("draw bgimage/bg02 (0, 0, 1280, 720)", after);
			Assert.DoesNotContain("bgimage/black", after);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void SkipBeforeAnyPageTurnShowsTheText()
	{
		using (Game game = new Game())
		{
			ToStory(game, true);
			Assert.Equal("label \"ふたりは顔を見合わせた。どうしよう？\" (250, 545, 780, 150)", Text(game.Type("key K", "wait 8")));
			// A label drawn in RGBA all zeros would be invisible; the line after the choice must
			// be visible.
			Assert.DoesNotContain("RGBA(0.00, 0.00, 0.00, 0.00)", Text(game.Type("click 700 220", "wait 0.5", "key Return", "wait 0.2")));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void SpaceHidesAndShowsTheMessageWindow()
	{
		using (Game game = new Game())
		{
			ToStory(game);
			// Return while the window is hidden must not advance; the same first line is shown
			// again afterwards.
			string hidden = game.Type("key Space", "key Return", "wait 1");
			Assert.DoesNotContain("mes_window", hidden);
			string shown = game.Type("key Space", "wait 0.1");
			Assert.Contains("draw sysimage/mes_window", shown);
			Assert.Contains("放課後の教室", Text(shown));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void BacklogShowsTheLinesReadScrollsAndReplaysAVoice()
	{
		using (Game game = new Game())
		{
			ToStory(game);
			Read(game, 12);
			string log = game.Type("key H", "wait 0.2");
			Assert.Contains("draw sysimage/bg_history", log);
			Assert.DoesNotContain("mes_window", log);
			// Speaker name and text are joined without a separator; the newest entry sits at y 65.
			Assert.Contains("label \"光" + Hikari + "\" (160, 65, 960, 80)", log);
			Assert.Contains("label \"店員「購買のパン、まだ残っていますよ！」\"", log);
			Assert.Contains("button sysimage/Sys_speaker (80, 90, 40, 40)", log);
			// One UpArrow moves the entries down by 20 (65 to 85), and DownArrow moves them back.
			Assert.Contains("label \"光" + Hikari + "\" (160, 85,", game.Type("key UpArrow"));
			Assert.Contains("label \"光" + Hikari + "\" (160, 65,", game.Type("key DownArrow"));
			// Opening the log alone must not play a voice. 100 110 is the centre of the speaker
			// button at (80, 90, 40, 40).
			Assert.DoesNotContain("voice/v001", log);
			Assert.Contains("audio voice/v001", game.Type("click 100 110", "wait 0.1"));
			Assert.Contains("draw sysimage/mes_window", game.Type("key H", "wait 0.2"));
			Assert.Contains("bg_history", game.Type("down LeftShift", "key UpArrow", "up LeftShift", "wait 0.2"));
			Assert.Contains("draw sysimage/mes_window", game.Type("rclick 600 300", "wait 0.2"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void QuickSaveWritesThePointAndQuickLoadComesBackToIt()
	{
		using (Game game = new Game())
		{
			ToStory(game);
			Assert.Contains(Hikari, Text(Read(game, 5)));
			game.Type("key F1", "wait 0.5");
			string[] save = game.SaveLines("savedata00d");
			Assert.Equal(33, save.Length);
			Assert.StartsWith("BG bg01 ", save[2]);
			Assert.Equal(new[] { "FGC hikari 01", "FGLL empty empty", "FGRR empty empty", "FGL empty empty", "FGR empty empty", "bgm bgm01", "se empty", "voice v001", "name 光", "nowtext " + Hikari, "flag00 v 0" }, save[3..14]);
			string later = Read(game, 8);
			Assert.Contains("購買のパン", Text(later));
			Assert.Contains("fgimage/mio_a", later);
			// 1080 636 is the quick load button.
			string back = game.Type("click 1080 636", "wait 6");
			Assert.Contains(Hikari, Text(back));
			Assert.Contains("draw bgimage/bg01", back);
			Assert.Contains("draw fgimage/hikari_a (390, 0, 500, 720)", back);
			Assert.DoesNotContain("mio_a", back);
			Assert.Contains("audio sound/bgm01", back);
			Assert.Contains("audio voice/v001", back);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void EscOpensTheQuitDialogNoOrEscGoesBackYesQuits()
	{
		using (Game game = new Game())
		{
			ToStory(game);
			Assert.Contains("draw sysimage/dialog0", game.Type("key Escape", "wait 0.3"));
			string no = game.Type("click 700 380", "wait 1.5");
			Assert.DoesNotContain("dialog0", no);
			Assert.Contains("button sysimage/Sys_auto", no);
			Assert.Contains("draw sysimage/dialog0", game.Type("key Escape", "wait 0.3"));
			// A second Esc closes the dialog like No.
			Assert.DoesNotContain("dialog0", game.Type("key Escape", "wait 0.3"));
			game.Type("key Escape", "wait 0.3", "click 560 380", "wait 1.5");
			Assert.True(game.Player.stopped);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void ConfigSaveAndLoadWriteTheResumeFileAndComeBackToTheSamePoint()
	{
		using (Game game = new Game())
		{
			ToStory(game);
			Read(game, 5);
			game.Type("key C", "wait 2");
			Assert.Equal("GameConfig", UnityEngine.Engine.level);
			// Leaving for Config writes the resume slot savedata99d, the backlog and thumbnail99.
			string[] resume = game.SaveLines("savedata99d");
			Assert.Equal(new[] { "FGC hikari 01", "nowtext " + Hikari }, new[] { resume[3], resume[12] });
			Assert.Contains("1 光" + Hikari + " v001", game.SaveLines("BackLog"));
			Assert.True(File.Exists(Path.Combine(game.Dir, "GameMaterial", "SaveData", "thumbnail99.png")));
			// 1112 42 returns from Config to the story.
			string back = game.Type("click 1112 42", "wait 7");
			Assert.Contains(Hikari, Text(back));
			Assert.Contains("draw bgimage/bg01", back);
			Assert.Contains("draw fgimage/hikari_a (390, 0, 500, 720)", back);
			Assert.Contains("audio sound/bgm01", back);
			string log = game.Type("key H", "wait 0.2");
			Assert.Contains("label \"光" + Hikari + "\"", log);
			Assert.Contains("button sysimage/Sys_speaker", log);
			// The first H closes the log before S opens the save screen.
			game.Type("key H", "wait 0.3", "key S", "wait 2");
			Assert.Equal("SaveScene", UnityEngine.Engine.level);
			Assert.Contains(Hikari, Text(game.Type("key Escape", "wait 7")));
			game.Type("key L", "wait 2");
			Assert.Equal("LoadScene", UnityEngine.Engine.level);
			Assert.Contains(Hikari, Text(game.Type("key Escape", "wait 7")));
			Assert.Equal("GameMain", UnityEngine.Engine.level);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void ALineWithSpacesComesBackWholeInTheTextAndTheBacklog()
	{
		const string Spaced = "Hello Mio, wait = go home.";
		using (Game game = new Game())
		{
			// The script is replaced before Start. Its second line has spaces and "=", and must
			// still come back as one line.
			File.WriteAllText(Path.Combine(game.Dir, "GameMaterial", "data.txt"), ";spaces\n[BG storage=bg01]\n[OnMes]\nはじめ。\n" + Spaced + "\nおわり。\n");
			ToStory(game);
			Assert.Contains(Spaced, Text(game.Type("key Return", "wait 3")));
			game.Type("key C", "wait 2", "click 1112 42");
			Assert.Contains("label \"" + Spaced + "\"", Text(game.Type("wait 7")));
			Assert.Contains("label \"" + Spaced + "\"", game.Type("key H", "wait 0.2"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void QuickLoadIsNotOfferedBeforeAQuickSave()
	{
		using (Game game = new Game())
		{
			ToStory(game);
			game.Type("key C", "wait 2");
			// Kept so the comparison below can show that F2 and the quick load button left it
			// unchanged.
			string resume = game.SaveData("savedata99d");
			game.Restart();
			game.ToTitleMenu();
			// No quick save exists after the restart, so neither F2 nor the quick load button may
			// start a load or a fade.
			string screen = game.Type("click 200 440", "wait 6", "key F2", "wait 0.5", "click 1080 636", "wait 2");
			Assert.Equal("GameMain", UnityEngine.Engine.level);
			Assert.Contains("draw sysimage/mes_window", screen);
			Assert.DoesNotContain("draw fade", screen);
			Assert.Equal(resume, game.SaveData("savedata99d"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void SkipStopsAtUnreadTextUnlessSystemDataSaysOtherwise()
	{
		using (Game game = new Game())
		{
			// Unchanged SystemData: Ctrl held a full second still stops on this unread line.
			ToStory(game);
			string screen = game.Type("down LeftControl", "wait 1", "up LeftControl", "wait 0.5");
			Assert.Contains("チャイムが鳴っても", Text(screen));
			Assert.DoesNotContain("choice_window", screen);
		}
	}

	[Fact]
	public void TheResumeFileKeepsTheFlagsAChoiceSet()
	{
		using (Game game = new Game())
		{
			ToStory(game, true);
			// 400 225 picks a choice option that sets flag00 to 1.
			game.Type("down LeftControl", "wait 0.5", "up LeftControl", "click 400 225", "wait 0.5", "key C", "wait 2");
			Assert.Equal("flag00 v 1", game.SaveLines("savedata99d")[13]);
			game.Type("click 1112 42", "wait 7");
			Read(game, 7);
			Assert.Contains("光はうれしそうにパンの袋を抱えている。", game.Type("key H", "wait 0.2"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}
}
