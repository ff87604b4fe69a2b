/*
 * Drives the Config screen by clicking points of its layout, then checks which option buttons are
 * lit and what SystemData holds afterwards. On the speed rows a button's middle digit is its
 * position 0 to 3, at x 755, 825, 895 and 965, and its last digit is 1 for the chosen one.
 * SystemData keeps one value per line: index 2 is the text speed, and indexes 7 to 9 are the BGM,
 * SE and voice volumes. The two helpers reach the screen either from the title or from inside the
 * story.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConfigTests
{
	// From the title's Config item to the Config screen, once its buttons answer.
	static string ToConfig(Game game)
	{
		game.ToTitleMenu();
		return game.Type("click 200 500", "wait 2.5");
	}

	// From the title's Start to the first line of the story.
	static string ToGame(Game game)
	{
		game.ToTitleMenu();
		return game.Type("click 200 440", "wait 8");
	}

	[Fact]
	public void OptionsAreLitWrittenToSystemDataAndUsedByTheNextGame()
	{
		using (Game game = new Game())
		{
			string screen = ToConfig(game);
			// At the defaults, the second text-speed position (825), speed 2, is lit.
			Assert.Contains("button configimage/btn_spd_11 (825, 272,", screen);
			Assert.Contains("button configimage/btn_fc_01 (757, 444,", screen);
			// unread skip off, name colours off, text speed 4, auto speed 1, the other voice pair of each
			screen = game.Type("click 950 400", "click 950 460", "click 990 290", "click 780 340", "click 950 180", "click 800 240", "wait 0.1");
			foreach (string lit in new[] { "btn_read_11 (902, 384", "btn_fc_11 (902, 444", "btn_spd_31 (965, 272", "btn_spd_10 (825, 272", "btn_spd_01 (755, 324", "btn_vb_11 (902, 164", "btn_cv_01 (757, 219" })
				Assert.Contains("button configimage/" + lit, screen);
			Assert.StartsWith("scene GameTitle", game.Type("click 960 40", "wait 3"));
			// Indexes 2 and 3 hold the chosen speeds; indexes 7 to 9 keep the untouched volumes.
			Assert.Equal(new[] { "False", "False", "4", "1", "False", "True", "True", "0.7", "1", "1" }, game.SaveLines("SystemData"));

			game.Type("click 200 440", "wait 8");
			Assert.Equal(4, QSaveQLoadScript.instanse.WordSpeed);
			Assert.False(QSaveQLoadScript.instanse.MessegeColor);
			// at speed 4 the second line is whole after a second (at the default speed 2, half of it)
			Assert.Contains("label \"チャイムが鳴っても、光はまだ帰りの支度をしていなかった。\"", game.Type("key Return", "wait 1"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void VolumeSlidersSetThePlayingSoundsAndAreKept()
	{
		using (Game game = new Game())
		{
			Assert.Contains("audio sound/bgm01 volume 0.70", ToConfig(game));
			// drag the BGM knob from the middle to a quarter
			Assert.Contains("audio sound/bgm01 volume 0.50", game.Type("move 873 527", "down Mouse0", "wait 0.1"));
			// While the button is held, (815 − 756) / 234 = 0.25.
			Assert.Contains("audio sound/bgm01 volume 0.25", game.Type("move 815 527", "wait 0.1"));
			Assert.Contains("audio SE/sys_yes", game.Type("up Mouse0", "wait 0.1", "click 1030 590", "wait 0.1"));
			Assert.Contains("audio voice/testvoice000 volume 1.00", game.Type("click 1030 653", "wait 0.1"));
			// 873 sets the voice slider to 0.50; 738 lies left of the SE slider's start at 756 and
			// gives 0.00.
			string screen = game.Type("click 873 653", "click 738 595", "wait 0.1");
			Assert.Contains("slider \"0.50\" (756, 643, 234, 20)", screen);
			Assert.Contains("slider \"0.00\" (756, 580, 234, 20)", screen);
			game.Type("click 960 40", "wait 3");
			string[] data = game.SaveLines("SystemData");
			Assert.StartsWith("0.25", data[7]);
			// Index 8 is the SE volume and index 9 the voice volume, in the order the sliders run
			// from the top.
			Assert.Equal(new[] { "0", "0.5" }, new[] { data[8], data[9] });
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void FullScreenSwitchesThroughAFadeAndMovesTheLayoutByTheLetterbox()
	{
		using (Game game = new Game())
		{
			ToConfig(game);
			Assert.Contains("draw fade", game.Type("click 970 130", "wait 0.5"));
			string full = game.Type("wait 2.5");
			Assert.StartsWith("scene GameConfig (1280x800 full screen)", full);
			Assert.Contains("label configimage/wall_menu (0, 40, 1280, 720)", full);
			// The display buttons move by the letterbox too: 107 + 40 = 147.
			Assert.Contains("button configimage/btn_disp_11 (902, 147, 140, 45)", full);
			Assert.True(Screen.fullScreen);
			string window = game.Type("click 830 170", "wait 3");
			Assert.StartsWith("scene GameConfig (1280x720)", window);
			Assert.Contains("button configimage/btn_disp_01 (757, 107, 140, 45)", window);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void FromTheGameReturnGoesBackAndTitleAsksFirst()
	{
		using (Game game = new Game())
		{
			ToGame(game);
			Assert.Contains("button configimage/btn_return_00 (1042, 20,", game.Type("key C", "wait 5.5"));
			Assert.Contains("draw sysimage/dialog1", game.Type("click 960 40", "wait 0.5"));
			// (700, 380) is No: the dialog closes and the Config buttons stay on screen.
			string no = game.Type("click 700 380", "wait 1.5");
			Assert.DoesNotContain("sysimage/dialog1", no);
			Assert.Contains("button configimage/btn_start_00", no);
			// Return goes back to the story at the same line.
			string back = game.Type("click 1100 40", "wait 6");
			Assert.StartsWith("scene GameMain", back);
			Assert.Contains("label \"放課後の教室。窓の外で、夕日がゆっくりと沈んでいく。\"", back);
			// This time (560, 380), which is Yes, leaves for the title.
			game.Type("key C", "wait 5.5", "click 960 40", "wait 0.5", "click 560 380", "wait 3.5");
			Assert.Equal("GameTitle", Engine.level);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void InAReplayTheSceneButtonAsksAndNoLeavesTheScreenUsable()
	{
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			// Twenty lines, with only the first set to 1.
			File.WriteAllText(Path.Combine(game.Dir, "GameMaterial", "SaveData", "DidScene"), "1\n" + string.Concat(Enumerable.Repeat("0\n", 19)));
			// the gallery's Scene mode, then the first scene's replay (a scene seen in play)
			game.Type("key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key Return", "wait 1");
			game.Type("key DownArrow", "key DownArrow", "key Return", "wait 3", "click 600 200");
			Assert.Contains("button configimage/btn_scene_00 (752, 20,", game.Type("wait 13", "key C", "wait 5.5"));
			Assert.Contains("draw sysimage/dialog4", game.Type("click 820 40", "wait 0.5"));
			game.Type("click 700 380", "wait 1.5");
			// After No in the replay, the option buttons still toggle.
			Assert.Contains("button configimage/btn_fc_11 (902, 444,", game.Type("click 950 460", "wait 0.1"));
			game.Type("click 820 40", "wait 0.5", "click 560 380", "wait 3.5");
			// Yes on the scene button returns to the Scene mode, not to the title.
			Assert.Equal("SceneMode", Engine.level);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Theory]
	[InlineData(false, "GameTitle")]
	[InlineData(true, "GameMain")]
	public void EscapeLeavesAndKeepsTheChangedSettings(bool fromGame, string scene)
	{
		using (Game game = new Game())
		{
			if (fromGame) { ToGame(game); game.Type("key C", "wait 5.5"); }
			else ToConfig(game);
			// (990, 290) is text speed 4; after Escape it is saved at index 2.
			game.Type("click 990 290", "key Escape", "wait 3");
			Assert.Equal(scene, Engine.level);
			Assert.Equal("4", game.SaveLines("SystemData")[2]);
		}
	}

	[Fact]
	public void TheScreenShowsTheValuesInSystemData()
	{
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			// Written before Config opens, so the screen built next shows these values.
			File.WriteAllText(Path.Combine(game.Dir, "GameMaterial", "SaveData", "SystemData"), "False\nFalse\n3\n4\nFalse\nTrue\nTrue\n0.2\n0.5\n0\n");
			string screen = game.Type("click 200 500", "wait 2.5");
			foreach (string lit in new[] { "btn_read_11 (902, 384", "btn_fc_11 (902, 444", "btn_spd_21 (895, 272", "btn_spd_31 (965, 324", "btn_vb_11 (902, 164", "btn_cv_01 (757, 219" })
				Assert.Contains("button configimage/" + lit, screen);
			Assert.Contains("slider \"0.20\" (756, 517", screen);
			Assert.Contains("slider \"0.50\" (756, 580", screen);
			Assert.Contains("slider \"0.00\" (756, 643", screen);
		}
	}
}
