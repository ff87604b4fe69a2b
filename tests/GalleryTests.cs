/*
 * Drives the player through the title menu's hidden Gallery item and checks the listings of its
 * three screens: CG mode, scene mode and sound mode. Each test builds a Game on a fresh copy of
 * GameMaterial. Some tests write a SaveData file such as DidCG before reaching the title. The
 * tests then type key, click, move and wait commands and assert on the listing text each Type call
 * returns and on Engine.level. Gallery reaches the title menu first, while FromTitle expects the
 * menu to be already shown, so it can be reused after a tab leads back to the title. Most tests
 * end by asserting the player recorded no exceptions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GalleryTests
{
	// From the start to the title menu, the hidden Gallery item, then item 1 CG, 2 Scene or 3 Sound.
	static string Gallery(Game game, int item)
	{
		// FromTitle counts its key presses from the title menu's first item, so ToTitleMenu has to
		// run first.
		game.ToTitleMenu();
		return FromTitle(game, item);
	}

	static string FromTitle(Game game, int item)
	{
		// Four DownArrows and Return pick the Gallery item. Then item more DownArrows select the
		// entry, so Sound mode (item 3) takes seven DownArrows in all.
		game.Type("key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key Return", "wait 1");
		for (int i = 0; i < item; i++) game.Type("key DownArrow");
		// The listing is taken after a 3-second wait, and callers assert on the finished screen's
		// buttons in it.
		return game.Type("key Return", "wait 3");
	}

	// Return until the level is reached (or n presses).
	static void ReturnsUntil(Game game, string level, int n)
	{
		// The loop stops as soon as Engine.level matches, so n is only an upper bound. The
		// 0.2-second wait after each Return lets a level change show before the next check. If the
		// level is not reached within n presses, the Assert fails.
		for (int i = 0; i < n && Engine.level != level; i++) game.Type("key Return", "wait 0.2");
		Assert.Equal(level, Engine.level);
	}

	static void WriteSave(Game game, string name, string text)
	{
		// Game's copy leaves out the SaveData folder, so whatever this writes is the only earlier
		// save state the player finds, apart from files it makes itself.
		File.WriteAllText(Path.Combine(game.Dir, "GameMaterial", "SaveData", name), text);
	}

	[Fact]
	public void CgModeShowsSeenGroupsAndTheirCgsOneAfterAnother()
	{
		using (Game game = new Game())
		{
			// The player runs for 0.2 seconds on this folder before DidCG is put in place.
			game.Type("wait 0.2");
			WriteSave(game, "DidCG", "ev01\nev02\n");
			string grid = Gallery(game, 1);
			Assert.StartsWith("scene CGMode", grid);
			// Group 1's thumbnail is a live button because its CGs are seen, while the third slot
			// at x 507 shows the hide image.
			Assert.Contains("button Thumbnail/CG_s_01h (147, 157, 160, 90) tip 5", grid);
			Assert.Contains("button recallimage/hide (507, 157, 160, 90) tip 7", grid);
			Assert.Contains("label \"66\"", grid);
			Assert.Contains("audio sound/bgm02", grid);
			// Point 200,200 lies inside the thumbnail at 147..307 by 157..247. The move puts the
			// pointer there before the click opens the group's first CG full screen.
			Assert.Contains("draw bgimage/ev01 (0, 0, 1280, 720)", game.Type("move 200 200", "wait 0.1", "click 200 200", "wait 0.7"));
			// Return steps to the group's next seen CG.
			Assert.Contains("draw bgimage/ev02 (0, 0, 1280, 720)", game.Type("key Return", "wait 0.7"));
			// After the group's last CG, Return leads back to the grid: no ev image is drawn and
			// the thumbnails are listed again.
			string back = game.Type("key Return", "wait 2");
			Assert.DoesNotContain("bgimage/ev0", back);
			Assert.Contains("button Thumbnail/CG_s_01", back);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void CgPercentageCountsSeenCgsAndOnlySeenGroupsOpen()
	{
		using (Game game = new Game())
		{
			game.Type("wait 0.2");
			// The label below reads 33 here against 66 for ev01 and ev02 in the previous test, so
			// only ev03 counts toward the percentage, not bg01.
			WriteSave(game, "DidCG", "ev03\nbg01\n");
			string grid = Gallery(game, 1);
			Assert.Contains("label \"33\"", grid);
			Assert.Contains("button Thumbnail/CG_s_02h (327, 157, 160, 90) tip 6", grid);
			// Point 580,200 is inside the hidden slot (507..667). Clicking it opens no CG and the
			// grid stays.
			string hidden = game.Type("click 580 200", "wait 0.7");
			Assert.DoesNotContain("bgimage/ev0", hidden);
			Assert.Contains("button recallimage/hide (507, 157, 160, 90) tip 7", hidden);
			// Point 400,200 falls in group 2's thumbnail at 327..487, which opens ev03.
			Assert.Contains("draw bgimage/ev03", game.Type("move 400 200", "wait 0.1", "click 400 200", "wait 0.7"));
			// With a single seen CG in the group, one Return is enough to reach the grid again.
			Assert.DoesNotContain("bgimage/ev0", game.Type("key Return", "wait 2"));
		}
	}

	[Fact]
	public void SceneModeReplaysAPlayedSceneWithYesAndComesBackAtSceneEnd()
	{
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			// Point 200,440 is the title's Start, which begins a new game.
			game.Type("click 200 440", "wait 3");
			// DidScene is read before every press, so the player must already have written it. The
			// loop stops once scene 1 is marked.
			for (int i = 0; i < 40 && game.SaveLines("DidScene")[0] != "1"; i++) game.Type("key Return", "wait 0.2");
			// The file has exactly twenty lines: scene 1 is marked 1 and the other nineteen are
			// still 0.
			Assert.Equal(new[] { "1" }.Concat(Enumerable.Repeat("0", 19)), game.SaveLines("DidScene"));

			// Restart keeps the folder, so the new run reads this DidScene while static fields
			// start over.
			game.Restart();
			string list = Gallery(game, 2);
			Assert.Contains("button recallimage/scene_t_01 (146, 156, 988, 130) tip 5", list);
			Assert.Contains("audio sound/bg_slo", list);
			// Point 600,200 lies in scene 1's bar (146..1134, 156..286). A played scene answers
			// the click with the yes sound.
			Assert.Contains("audio SE/sys_yes", game.Type("move 600 200", "wait 0.1", "click 600 200", "wait 0.1"));
			string main = game.Type("wait 5.5");
			Assert.StartsWith("scene GameMain", main);
			Assert.Contains("label \"放課後", main);
			Assert.Contains("draw sysimage/Sys_saveN", main);
			Assert.Contains("draw sysimage/Sys_loadN", main);
			// After the replayed scene ends, the player goes back to SceneMode on its own.
			ReturnsUntil(game, "SceneMode", 40);
			Assert.Contains("button recallimage/scene_t_02", game.Type("wait 2.5"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void AnUnseenSceneIsNotReplayed()
	{
		using (Game game = new Game())
		{
			Gallery(game, 2);
			// Point 600,350 is below scene 1's bar. In a fresh folder no scene is marked played,
			// so the click gives no yes sound and the level stays SceneMode.
			Assert.DoesNotContain("SE/sys_yes", game.Type("move 600 350", "wait 0.1", "click 600 350", "wait 0.1"));
			Assert.StartsWith("scene SceneMode", game.Type("wait 3"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void SoundModePlaysTheTracksOfSystemSoundThePlayingOneLit()
	{
		using (Game game = new Game())
		{
			string page = Gallery(game, 3);
			Assert.StartsWith("scene SoundMode", page);
			Assert.Contains("button recallimage/Sound_05 (463, 489, 354, 60) tip 10", page);
			// Point 600,300 lies in track 2's button (463..817, 285..345). The click swaps in its
			// _on image and plays bgm02.
			string two = game.Type("click 600 300", "wait 0.1");
			Assert.Contains("draw recallimage/Sound_02_on (463, 285, 354, 60)", two);
			Assert.Contains("audio sound/bgm02", two);
			// Picking track 5 (y 489..549) lights it, turns track 2 back into a plain button and
			// drops bgm02 from the listing.
			string five = game.Type("click 600 510", "wait 0.1");
			Assert.Contains("draw recallimage/Sound_05_on (463, 489, 354, 60)", five);
			Assert.Contains("button recallimage/Sound_02 (463, 285, 354, 60) tip 7", five);
			Assert.Contains("audio sound/bgm05", five);
			Assert.DoesNotContain("sound/bgm02", five);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void TabsLinkTheScreensAndBackAndEscGoToTheTitle()
	{
		using (Game game = new Game())
		{
			Gallery(game, 1);
			// Clicks along the top bar: x 900 leads to Scene mode and 1190 to the title, then 760
			// to CG mode and 1050 to Sound mode, as the asserted levels show.
			game.Type("click 900 30", "wait 3");
			Assert.Equal("SceneMode", Engine.level);
			game.Type("click 1190 30", "wait 3");
			Assert.Contains("button titleimage/title_start", game.Player.Listing());
			// FromTitle is used rather than Gallery because the title menu is already up.
			FromTitle(game, 3);
			game.Type("click 760 30", "wait 3");
			Assert.Equal("CGMode", Engine.level);
			game.Type("click 1050 30", "wait 3");
			Assert.Equal("SoundMode", Engine.level);
			game.Type("key Escape", "wait 3");
			Assert.Equal("GameTitle", Engine.level);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void TheEndingShowsTendThenEndThenTheSceneList()
	{
		const int choice = 225; // ずっと友達: [Ending_SetUp name=flagA]
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			game.Type("click 200 440", "wait 3");
			// A fixed run of Returns before each click. The y of 225 falls in the first choice
			// button (210..240), the same item ScenarioTests picks at 220.
			for (int i = 0; i < 30; i++) game.Type("key Return", "wait 0.2");
			game.Type("click 400 225", "wait 0.5");
			for (int i = 0; i < 45; i++) game.Type("key Return", "wait 0.2");
			game.Type("click 400 " + choice, "wait 0.5");
			ReturnsUntil(game, "EndingScene", 40);
			// The ending shows tend first, then end after a Return. It stays on EndingScene until
			// a click moves on to the scene list.
			Assert.Contains("label endingdata/tend (0, 0, 1280, 720)", game.Type("wait 1.2"));
			Assert.Contains("label endingdata/end (0, 0, 1280, 720)", game.Type("key Return", "wait 2"));
			Assert.Equal("EndingScene", Engine.level);
			game.Type("click 600 300", "wait 3.2");
			Assert.Equal("SceneMode", Engine.level);
			// A scene can be replayed from the list reached this way, which brings back GameMain.
			game.Type("wait 2", "move 600 200", "wait 0.1", "click 600 200", "wait 3");
			Assert.Equal("GameMain", Engine.level);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}
}
