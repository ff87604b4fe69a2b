/*
 * Checks the save and load screens: saving to empty and used slots, the yes/no dialogs, page
 * switching, and the buttons that lead back to the game or the title. Each slot NN is a text file
 * savedataNNd and a thumbnail savedataNNt.png in GameMaterial/SaveData. The tests compare a slot's
 * text with savedata99d: saving copies 99d into the slot, and loading copies the slot back into
 * 99d. WriteSlot1 stands in for an earlier session's save, so loading can be tested without
 * playing first.
 */
using System.IO;
using System.Linq;
using Xunit;

public class SaveLoadTests
{
	/// <summary>
	/// These are the game's first two text lines. Line1 is shown right after Start, and Line2 after
	/// two more Returns, as AUsedSlotIsOverwrittenOnlyAfterYes relies on.
	/// </summary>
	const string Line1 = "放課後の教室。窓の外で、夕日がゆっくりと沈んでいく。";
	const string Line2 = "チャイムが鳴っても、光はまだ帰りの支度をしていなかった。";

	// From the title's Start into the game, then S: the save screen.
	static string ToSaveScreen(Game game)
	{
		game.ToTitleMenu();
		// Six seconds lets the opening fade finish so the first line is on screen when the save is
		// made.
		game.Type("click 200 440", "wait 6");
		// S opens the save screen from GameMain.
		return game.Type("key S", "wait 3");
	}

	// The title's hidden Load item: DownArrow twice, then Return.
	static string ToLoadScreenFromTitle(Game game)
	{
		game.ToTitleMenu();
		return game.Type("key DownArrow", "key DownArrow", "key Return", "wait 2");
	}

	// A save in slot 1 left by an earlier session: the resume file's 33 lines and a thumbnail.
	static void WriteSlot1(Game game)
	{
		string dir = Path.Combine(game.Dir, "GameMaterial", "SaveData");
		// Fourteen header lines plus the nineteen flags added below make 33. The load test expects
		// the header's background, centre figure, music, name and line back on screen.
		string[] head = { "savedata 99", "text_num 11", "BG bg01 black", "FGC hikari 01", "FGLL empty empty", "FGRR empty empty",
			"FGL empty empty", "FGR empty empty", "bgm bgm01", "se empty", "voice empty", "name 光", "nowtext 「ねえ美緒、今日は一緒に帰らない？」", "flag00 v 3" };
		// Range(1, 19) yields flag01 through flag19; the "00" format pads single digits.
		File.WriteAllLines(Path.Combine(dir, "savedata01d"), head.Concat(Enumerable.Range(1, 19).Select(i => "flag" + i.ToString("00") + " empty 0")));
		// A blank 160×90 texture, so the load screen lists it as "draw 160x90", unlike the
		// 1280x720 capture a real save makes.
		File.WriteAllBytes(Path.Combine(dir, "savedata01t.png"), new UnityEngine.Texture2D(160, 90).EncodeToPNG());
	}

	static string Png(Game game, string name)
	{
		byte[] b = File.ReadAllBytes(Path.Combine(game.Dir, "GameMaterial", "SaveData", name));
		// Bytes 1 to 3 of the PNG signature are the ASCII letters PNG, so this returns "PNG" for a
		// file written as PNG.
		return System.Text.Encoding.ASCII.GetString(b, 1, 3);
	}

	[Fact]
	public void SaveAnEmptySlotSavesAtOnceWithNumberThumbnailAndText()
	{
		using (Game game = new Game())
		{
			string screen = ToSaveScreen(game);
			Assert.StartsWith("scene SaveScene", screen);
			// The save screen opens on page 1.
			Assert.Contains("draw saveloadimage/pbtn_sel1_on (752, 672, 80, 40)", screen);
			Assert.Contains("draw recallimage/hide (327, 130, 160, 90)", screen);
			Assert.Contains("draw recallimage/number_1 (284, 149, 20, 30)", screen);
			// Slot text appears only for used slots, so a fresh folder lists no label.
			Assert.DoesNotContain("label", screen);
			// Point 600,178 is slot 1's row. An empty slot is written at once, with no dialog.
			screen = game.Type("click 600 178", "wait 0.5");
			Assert.DoesNotContain("dialog", screen);
			// The thumbnail is now a 1280x720 capture fitted into the 160×90 box, while slot 2's
			// row at y 250 stays hidden.
			Assert.Contains("draw 1280x720 (327, 130, 160, 90)", screen);
			Assert.Contains("label \"" + Line1 + "\" (504, 143, 482, 80)", screen);
			Assert.Contains("draw recallimage/hide (327, 250, 160, 90)", screen);
			Assert.Equal(game.SaveData("savedata99d"), game.SaveData("savedata01d"));
			Assert.Equal("PNG", Png(game, "savedata01t.png"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void LoadAUsedSlotAfterYesResumesTheGameThere()
	{
		using (Game game = new Game())
		{
			// The player runs briefly before the slot files are written into SaveData.
			game.Type("wait 0.2");
			WriteSlot1(game);
			string screen = ToLoadScreenFromTitle(game);
			Assert.StartsWith("scene LoadScene", screen);
			Assert.Contains("draw 160x90 (327, 130, 160, 90)", screen);
			Assert.Contains("label \"「ねえ美緒、今日は一緒に帰らない？」\" (504, 143, 482, 80)", screen);
			// A used slot on the load screen asks first with dialog3.
			Assert.Contains("draw sysimage/dialog3", game.Type("click 600 178", "wait 0.5"));
			// Point 565,390 is the yes button, the same point that confirms dialog1 and dialog2
			// elsewhere. Eight seconds covers the move into GameMain.
			screen = game.Type("click 565 390", "wait 8");
			Assert.StartsWith("scene GameMain", screen);
			Assert.Contains("draw bgimage/bg01 (0, 0, 1280, 720)", screen);
			Assert.Contains("draw fgimage/hikari_a (390, 0, 500, 720)", screen);
			Assert.Contains("label \"「ねえ美緒、今日は一緒に帰らない？」\"", screen);
			Assert.Contains("label \"光\"", screen);
			Assert.Contains("audio sound/bgm01", screen);
			Assert.Equal(game.SaveData("savedata01d"), game.SaveData("savedata99d"));
			// After S, the resume file still holds flag00 v 3 from the slot, so flag values
			// survive a load.
			game.Type("key S", "wait 3");
			Assert.Contains("flag00 v 3", game.SaveLines("savedata99d"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void PagesSwitchNumberTheSlotsAndAreRememberedOnTheLoadScreen()
	{
		using (Game game = new Game())
		{
			ToSaveScreen(game);
			// Point 958,692 lies in page button 3 (918..998, 672..712).
			string screen = game.Type("click 958 692", "wait 0.5");
			Assert.Contains("draw saveloadimage/pbtn_sel3_on (918, 672, 80, 40)", screen);
			Assert.Contains("button saveloadimage/pbtn_sel1 (752, 672, 80, 40)", screen);
			// Rows are 120 apart (149, 269, 389, 509), four slots to a page, so page 3 holds slots
			// 9 to 12. A two-digit number is drawn as two digits at x 274 and 294 instead of one
			// at 284.
			Assert.Contains("draw recallimage/number_9 (284, 149, 20, 30)", screen);
			Assert.Contains("draw recallimage/number_1 (274, 269, 20, 30)\ndraw recallimage/number_0 (294, 269, 20, 30)", screen);
			Assert.Contains("draw recallimage/number_1 (274, 509, 20, 30)\ndraw recallimage/number_2 (294, 509, 20, 30)", screen);
			// Point 600,298 is the second row, which is slot 10 on page 3.
			game.Type("click 600 298", "wait 0.5");
			Assert.Equal(game.SaveData("savedata99d"), game.SaveData("savedata10d"));
			Assert.Equal("PNG", Png(game, "savedata10t.png"));
			// Point 820,42 switches to the load screen, which opens on the page last used, page 3.
			screen = game.Type("click 820 42", "wait 2.5");
			Assert.StartsWith("scene LoadScene", screen);
			Assert.Contains("draw saveloadimage/pbtn_sel3_on (918, 672, 80, 40)", screen);
			Assert.Contains("draw 1280x720 (327, 250, 160, 90)", screen);
			Assert.Contains("label \"" + Line1 + "\" (504, 263, 482, 80)", screen);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void TheWayBackBackEscSaveLoadAndTitle()
	{
		using (Game game = new Game())
		{
			ToSaveScreen(game);
			// Point 1110,42 lies in the back button (1042..1182). It returns to GameMain showing
			// the line the save screen was opened from.
			string screen = game.Type("click 1110 42", "wait 7");
			Assert.StartsWith("scene GameMain", screen);
			Assert.Contains("label \"" + Line1 + "\"", screen);
			game.Type("key S", "wait 3");
			screen = game.Type("click 820 42", "wait 2.5");
			Assert.StartsWith("scene LoadScene", screen);
			Assert.Contains("button saveloadimage/btn_back (1042, 20, 140, 45)", screen);
			// On a load screen reached from the save screen, the same point leads back to saving.
			Assert.StartsWith("scene SaveScene", game.Type("click 820 42", "wait 2.5"));
			screen = game.Type("key Escape", "wait 7");
			Assert.StartsWith("scene GameMain", screen);
			Assert.Contains("label \"" + Line1 + "\"", screen);
			game.Type("key S", "wait 3");
			// From the save screen, 960,42 asks with dialog1 before going to the title.
			Assert.Contains("draw sysimage/dialog1 (450, 260, 380, 200)", game.Type("click 960 42", "wait 0.5"));
			Assert.StartsWith("scene GameTitle", game.Type("click 565 390", "wait 3.5"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void AUsedSlotIsOverwrittenOnlyAfterYes()
	{
		using (Game game = new Game())
		{
			ToSaveScreen(game);
			// Saves slot 1 at Line1, goes back to the game, and presses Return twice so Line2 is
			// the current line.
			game.Type("click 600 178", "wait 0.5", "click 1110 42", "wait 7", "key Return", "wait 0.3", "key Return", "wait 0.3");
			string first = game.SaveData("savedata01d");
			game.Type("key S", "wait 3");
			// A used slot asks with dialog2 and leaves the file as it was until answered.
			Assert.Contains("draw sysimage/dialog2", game.Type("click 600 178", "wait 0.5"));
			Assert.Equal(first, game.SaveData("savedata01d"));
			// Point 708,390 is no: the dialog closes and slot 1 keeps the first save.
			string screen = game.Type("click 708 390", "wait 1.5");
			Assert.DoesNotContain("dialog", screen);
			Assert.Equal(first, game.SaveData("savedata01d"));
			game.Type("click 600 178", "wait 0.5");
			// Yes overwrites slot 1, whose label now shows Line2.
			screen = game.Type("click 565 390", "wait 1.5");
			Assert.Contains("label \"" + Line2 + "\" (504, 143, 482, 80)", screen);
			Assert.Equal(game.SaveData("savedata99d"), game.SaveData("savedata01d"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void OnTheLoadScreenAnEmptySlotDoesNothingAndNoGoesBack()
	{
		using (Game game = new Game())
		{
			game.Type("wait 0.2");
			WriteSlot1(game);
			ToLoadScreenFromTitle(game);
			// Slot 2's row is empty, so clicking it opens no dialog.
			Assert.DoesNotContain("dialog", game.Type("click 600 298", "wait 1.5"));
			game.Type("click 600 178", "wait 0.5");
			string screen = game.Type("click 708 390", "wait 1.5");
			Assert.StartsWith("scene LoadScene", screen);
			Assert.DoesNotContain("dialog", screen);
			// Nothing was loaded, so no resume file was written either.
			Assert.False(File.Exists(Path.Combine(game.Dir, "GameMaterial", "SaveData", "savedata99d")));
		}
	}

	[Fact]
	public void FromTheTitleTheLoadScreenHasNoSaveOrBackAndLeavesWithoutAsking()
	{
		using (Game game = new Game())
		{
			string screen = ToLoadScreenFromTitle(game);
			// Opened from the title, the load screen offers btn_start in place of the save and
			// back buttons.
			Assert.Contains("button saveloadimage/btn_start (897, 20, 140, 45)", screen);
			Assert.DoesNotContain("btn_save", screen);
			Assert.DoesNotContain("btn_back", screen);
			Assert.StartsWith("scene GameTitle", game.Type("key Escape", "wait 3"));
			game.Type("key DownArrow", "key DownArrow", "key Return", "wait 2");
			// Point 960,42 lies in btn_start (897..1037) and goes straight to the title without a
			// dialog.
			Assert.StartsWith("scene GameTitle", game.Type("click 960 42", "wait 3"));
		}
	}
}
