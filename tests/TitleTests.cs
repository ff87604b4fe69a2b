/*
 * Drives the title scene through a fresh Game per test by typing text commands ("wait", "move",
 * "click", "key"), then checks the returned screen listing, the files under GameMaterial/SaveData,
 * or UnityEngine.Engine.level. Waits in one Game add up, so later checks see the scene further
 * along. Several tests first call ToTitleMenu so they start from the menu rather than the logo
 * pages.
 */
using System.IO;
using System.Linq;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartWritesSaveDataAndGoesToTheTitle()
	{
		using (Game game = new Game())
		{
			string screen = game.Type("wait 0.2");
			Assert.StartsWith("scene GameTitle", screen);
			string[] backlog = game.SaveLines("BackLog");
			// The backlog is 100 "0 empty empty" entries followed by one final line, 101 lines in
			// all.
			Assert.Equal(101, backlog.Length);
			Assert.All(backlog.Take(100), l => Assert.Equal("0 empty empty", l));
			Assert.Equal("1", backlog[100]);
			// Compared line by line, so both the order and the count of settings must match.
			Assert.Equal(new[] { "True", "True", "2", "2", "True", "False", "True", "0.7", "1", "1" }, game.SaveLines("SystemData"));
			Assert.Equal(Enumerable.Repeat("0", 20), game.SaveLines("DidScene"));
			Assert.True(File.Exists(Path.Combine(game.Dir, "GameMaterial", "SaveData", "DidCG")));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void ExistingSystemDataIsKept()
	{
		using (Game game = new Game())
		{
			game.Type("wait 0.2");
			string path = Path.Combine(game.Dir, "GameMaterial", "SaveData", "SystemData");
			// The third value, 4, differs from the default 2 that a fresh start writes, so reading
			// 4 after the restart shows the file was kept.
			File.WriteAllText(path, "False\nTrue\n4\n1\nTrue\nFalse\nTrue\n0.2\n0.5\n0.5\n");
			game.Restart();
			game.Type("wait 0.2");
			Assert.Equal("4", File.ReadAllLines(path)[2]);
		}
	}

	[Fact]
	public void LogoPagesPlayThenTheMenuWithTheTitleMusic()
	{
		using (Game game = new Game())
		{
			// The waits add up, so these checks happen at 1, 7, 14, 21 and 31 seconds of play.
			Assert.Contains("titleimage/titlepage1", game.Type("wait 1"));
			Assert.Contains("titleimage/titlepage2", game.Type("wait 6"));
			Assert.Contains("titleimage/titlepage3", game.Type("wait 7"));
			Assert.Contains("titleimage/titlepage4", game.Type("wait 7"));
			string menu = game.Type("wait 10");
			Assert.Contains("draw titleimage/titlepage5", menu);
			Assert.Contains("button titleimage/title_start", menu);
			Assert.Contains("audio sound/bgm01", menu);
		}
	}

	[Fact]
	public void ReturnSkipsTheLogosToTheMenu()
	{
		using (Game game = new Game())
		{
			string menu = game.ToTitleMenu();
			Assert.Contains("button titleimage/title_start (136, 422, 240, 50)", menu);
			Assert.Contains("audio sound/bgm01", menu);
		}
	}

	[Fact]
	public void HoveringLightsAButtonAndPlaysTheHoverSound()
	{
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			// The point (200, 440) lies inside the start button's rectangle (136, 422, 240, 50),
			// which spans x 136 to 376 and y 422 to 472.
			string screen = game.Type("move 200 440", "wait 0.1");
			Assert.Contains("button titleimage/title_start_on", screen);
			Assert.Contains("audio SE/sys_over", screen);
			string next = game.Type("move 200 500", "wait 0.1");
			Assert.Contains("button titleimage/title_config_on", next);
			// The plain start name followed by "(" shows the start button lost its lit "_on" image
			// once the pointer moved away.
			Assert.Contains("button titleimage/title_start (", next);
		}
	}

	[Theory]
	[InlineData("click 200 440", "GameMain")]
	[InlineData("click 200 500", "GameConfig")]
	public void ClickingAMenuItemChangesScene(string click, string scene)
	{
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			game.Type(click, "wait 1.5");
			Assert.Equal(scene, UnityEngine.Engine.level);
		}
	}

	[Fact]
	public void ArrowsMoveTheCursorAndReachTheHiddenLoadItem()
	{
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			// The red cursor is one pixel larger than the start button on each side: 136 minus 1
			// is 135, and 240 plus 2 is 242.
			Assert.Contains("draw system/red (135, 421, 242, 52)", game.Type("key DownArrow"));
			game.Type("key DownArrow", "key Return", "wait 1.5");
			Assert.Equal("LoadScene", UnityEngine.Engine.level);
		}
	}

	[Fact]
	public void TheHiddenGalleryItemOpensTheGalleryMenuWithItsCursor()
	{
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			string menu = game.Type("key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key Return", "wait 1");
			Assert.Contains("button titleimage/title_cg (136, 359, 240, 50)", menu);
			Assert.Contains("button titleimage/title_back (136, 548, 240, 50)", menu);
			Assert.Contains("draw system/red (135, 421, 242, 52)", game.Type("key DownArrow", "key DownArrow"));
			game.Type("move 200 500", "wait 0.1", "click 200 500", "wait 3");
			Assert.Equal("SoundMode", UnityEngine.Engine.level);
		}
	}

	[Fact]
	public void QuitDialogNoGoesBackAndYesQuits()
	{
		using (Game game = new Game())
		{
			game.ToTitleMenu();
			string dialog = game.Type("key Escape", "wait 0.2");
			Assert.Contains("draw sysimage/dialog0", dialog);
			// (700, 380) picks the No side of the dialog; the Yes click later is at (560, 380).
			string back = game.Type("click 700 380", "wait 1.5");
			Assert.DoesNotContain("sysimage/dialog0", back);
			Assert.Contains("button titleimage/title_start", back);
			game.Type("click 200 570", "wait 0.2");
			// This reads the listing directly to confirm that the click at (200, 570) opened the
			// same dialog again.
			Assert.Contains("draw sysimage/dialog0", game.Player.Listing());
			game.Type("click 560 380", "wait 1.5");
			Assert.True(game.Player.stopped);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}
}
