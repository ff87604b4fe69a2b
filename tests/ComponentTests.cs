/*
 * Starts single components or plays routes through the game in the command-driven player, then
 * checks the listing it returns. Tests pass player commands to Game.Type and match lines in the
 * Player.Listing form: the scene header, sprites, draws with their rect and colour, and playing
 * audio. The engine and the scripts' instanse fields are static, so a test can also call a script
 * or read GameObject.Find, Camera.main and Engine.level between commands. Waits are game time,
 * rounded to frames of 1/30 s. Most tests end by requiring Player.Exceptions, the engine's count
 * of exceptions thrown in script messages, to be 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MyClasses;
using UnityEngine;
using Xunit;

// The components in no scene of the game's flow, each started alone; the full-screen switch on every screen; the public helpers.
public class ComponentTests
{
	[Fact]
	public void EndingScriptasdShowsED00ThenED00aThenFadesItsMusicOutToTheTitle()
	{
		using (Game game = new Game())
		{
			// The EndingScriptasd case of the scene table adds the First scene's kept objects
			// before the component, so the music players and the settings exist for it.
			game.Restart("EndingScriptasd");
			// wait 1.2 runs round(1.2 / (1/30)) = 36 frames.
			string first = game.Type("wait 1.2");
			Assert.Contains("label endingdata/ED00 (0, 0, 1280, 720)", first);
			Assert.Contains("audio sound/bgm03 volume 0.70", first);
			Assert.Contains("label endingdata/ED00_a (0, 0, 1280, 720)", game.Type("key Return", "wait 1.5"));
			string fading = game.Type("key Return", "wait 0.8");
			Assert.Contains("draw fade", fading);
			// The audio line reads "audio sound/bgm03 volume 0.xx", so word 3 is the volume, which
			// must be partway down from 0.70 while the fade is drawn.
			Assert.InRange(float.Parse(Game.Line(fading, "audio sound/bgm03").Split(' ')[3]), 0.05f, 0.6f);
			string title = game.Type("wait 2.5");
			Assert.StartsWith("scene GameTitle", title);
			Assert.DoesNotContain("bgm03", title);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void CreateBackImageScriptShowsBlackAndChangeBGShowsAPngOrAPsm()
	{
		using (Game game = new Game("CreateBackImageScript"))
		{
			Assert.Contains("draw bgimage/black (0, 0, 1280, 720)", game.Type("wait 0.1"));
			CreateBackImageScript.instanse.ChangeBG("bg01");
			Assert.Contains("draw bgimage/bg01 (0, 0, 1280, 720)", game.Type("wait 0.1"));
			string bg02 = Path.Combine(game.Dir, "GameMaterial", "bgimage", "bg02");
			byte[] psm = File.ReadAllBytes(bg02 + ".png");
			// Once the .png is deleted, bg02 exists only as the .psm file. Only byte 0 differs
			// from the PNG, and the engine's LoadImage checks bytes 1 to 3.
			psm[0] += 100;
			File.WriteAllBytes(bg02 + ".psm", psm);
			File.Delete(bg02 + ".png");
			CreateBackImageScript.instanse.ChangeBG("bg02");
			Assert.Contains("draw bgimage/bg02 (0, 0, 1280, 720)", game.Type("wait 0.1"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void CreateFrontImageScriptShowsHibikiBlinkingThroughTheThreeEyeFrames()
	{
		using (Game game = new Game("CreateFrontImageScript"))
		{
			// The body is centred: 390 + 500 / 2 = 640, half of the 1280-wide window.
			Assert.Contains("draw fgimage/響/夏制服/響体 (390, 0, 500, 720)", game.Type("wait 0.1"));
			List<string> frames = new List<string>();
			for (int i = 0; i < 25; i++)
			{
				// wait 0.03 gives round(0.03 × 30) = round(0.9) = 1, so each pass advances exactly
				// one frame.
				string eye = Game.Line(game.Type("wait 0.03"), "fgimage/響/夏制服/普通");
				Assert.EndsWith("(646, 139, 200, 100)", eye);
				eye = eye.Split('"')[1];
				// Only changes of the quoted UV part are kept, so frames lists the eye frames in
				// the order they were shown.
				if (frames.Count == 0 || frames.Last() != eye) frames.Add(eye);
			}
			// The three thirds of the eye sheet from left to right, then back to the first.
			Assert.Equal(new[] { "part (0, 0, 0.333, 1)", "part (0.3333, 0, 0.333, 1)", "part (0.6666, 0, 0.333, 1)", "part (0, 0, 0.333, 1)" }, frames.Take(4));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void FadeScriptDrawsItsAlphaOggscriptOverlaysOnAClickAndFOFadesOutItsSprite()
	{
		using (Game game = new Game("FadeScript"))
		{
			// No command is needed here, because the Player constructor already ran one frame,
			// after which the black overlay's alpha is 0.97.
			Assert.Contains("draw bgimage/black (0, 0, 1280, 720) color RGBA(0.00, 0.00, 0.00, 0.97)", game.Player.Listing());
			Assert.Contains("draw bgimage/black (0, 0, 1280, 720) color RGBA(0.00, 0.00, 0.00, 0.00)", game.Type("wait 1"));
			Assert.Equal(0, game.Player.Exceptions);
		}
		using (Game game = new Game("oggscript"))
		{
			Assert.DoesNotContain("draw", game.Type("wait 0.1"));
			Assert.Contains("draw 1x1 (-10, -10, 1290, 730)", game.Type("click 100 100", "wait 0.5"));
			Color overlay = ((Texture2D)oggscript.instanse.renderer.material.mainTexture).GetPixel(0, 0);
			Assert.Equal(0f, overlay.r);
			Assert.InRange(overlay.a, 0.7f, 0.85f);
			Assert.Contains("draw 1x1", game.Type("wait 1.3"));
			Assert.DoesNotContain("draw", game.Type("wait 0.4"));
			Assert.Equal(0, game.Player.Exceptions);
		}
		using (Game game = new Game("FO"))
		{
			Assert.Contains("sprite bgimage/black (0, 0, 1280, 720)", game.Type("wait 0.5"));
			// Half a second, 15 frames, into the fade the sprite's alpha is near the middle.
			Assert.InRange(GameObject.Find("FO").GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
			Assert.DoesNotContain("sprite", game.Type("wait 0.6"));
			Assert.Null(GameObject.Find("FO"));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void ScealeTestKeepsTheCameraAt16By9WithOneBackgroundCamera()
	{
		using (Game game = new Game("ScealeTest"))
		{
			Assert.Contains("label \"end of the world\" (100, 100, 100, 100)", game.Type("wait 0.1"));
			Assert.Equal("(0, 0, 1, 1)", Camera.main.rect.ToString());
			// The fullscreen command takes Screen.currentResolution, which here is 1920x1200, a
			// 16:10 display.
			Assert.StartsWith("scene ScealeTest (1920x1200 full screen)", game.Type("fullscreen", "wait 0.1"));
			Rect bars = Camera.main.rect;
			// At 1920 wide, 16:9 is 1080 tall, and 1080 / 1200 = 0.9 of the height, leaving bars
			// of 0.05 above and below.
			Assert.Equal(0.05, bars.y, 3);
			Assert.Equal(0.9, bars.height, 3);
			Assert.Equal(1, bars.width);
			game.Type("fullscreen", "wait 0.1");
			Assert.Equal("(0, 0, 1, 1)", Camera.main.rect.ToString());
			Assert.Single(Engine.Components<Camera>(), c => c.gameObject.name == "Background Color Camera");
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void ClickableMapScriptCountsTheColoursAndLogsTheColourUnderTheMouse()
	{
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// The logs are read from standard error, so it is swapped for a StringWriter and restored
		// in finally, even when an assertion fails.
		Console.SetError(log);
		try
		{
			using (Game game = new Game("ClickableMapScript"))
			{
				Assert.Contains("draw map/bg_ans (0, 0, 1280, 720)", game.Type("move 100 100", "wait 0.1"));
				Assert.Contains("colornum=6", log.ToString());
				// The last logged line is the colour under the mouse at (100, 100); moving to
				// (100, 620) must log a different colour.
				Assert.EndsWith("nowcolor= RGBA(0.78, 0.16, 0.16, 1.00)", log.ToString().TrimEnd());
				game.Type("move 100 620", "wait 0.1");
				Assert.EndsWith("nowcolor= RGBA(0.16, 0.16, 0.78, 1.00)", log.ToString().TrimEnd());
				Assert.Equal(0, game.Player.Exceptions);
			}
		}
		finally { Console.SetError(error); }
	}

	[Theory]
	[InlineData("test", "box \"Loader Menu\" (10, 10, 100, 90)\nbutton \"Level 1\" (20, 40, 80, 20)\nbutton \"Level 2\" (20, 70, 80, 20)\n")]
	[InlineData("MovieTest", "draw configimage/wall_menu (0, 0, 1280, 720)\nlabel configimage/btn_scene_00 (0, 0, 140, 45)\nlabel configimage/btn_start_00 (100, 0, 140, 45)\nlabel \"sessyaoyakata")]
	[InlineData("testtest", "scene testtest (1280x720)\n")]
	[InlineData("GeneralScript", "scene GeneralScript (1280x720)\n")]
	public void TheTestComponentsDrawWhatTheyHaveWithoutAFault(string scene, string drawn)
	{
		using (Game game = new Game(scene))
		{
			// Carriage returns are dropped so that Windows line ends match the \n in the expected
			// text. The MovieTest line stops inside the label's quoted text, so only its start is
			// matched.
			Assert.Contains(drawn, game.Type("click 50 50", "wait 0.1").Replace("\r", ""));
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void DontdestroyKeepsTheFirstScenesQSaveQLoadObjectThroughEverySceneChange()
	{
		using (Game game = new Game())
		{
			// Taken in the First scene; the same reference is checked again after the changes to
			// GameConfig and GameMain.
			GameObject kept = QSaveQLoadScript.instanse.gameObject;
			Assert.NotNull(kept.GetComponent<Dontdestroy>());
			game.ToTitleMenu();
			game.Type("click 200 500", "wait 2");
			Assert.Equal("GameConfig", Engine.level);
			// Escape leaves the Config screen for the title, whose Start item is at (200, 440).
			game.Type("key Escape", "wait 2", "click 200 440", "wait 2");
			Assert.Equal("GameMain", Engine.level);
			Assert.True(kept);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}

	[Fact]
	public void ThePublicHelpersLoadBytesAndTexturesAndKeepTheWindowPositions()
	{
		using (Game game = new Game("GeneralScript"))
		{
			string bg01 = Path.Combine(game.Dir, "GameMaterial", "bgimage", "bg01.png");
			Assert.Equal(File.ReadAllBytes(bg01), GeneralScript.instanse.LoadBytes(bg01));
			MyClass my = new MyClass();
			foreach (Texture2D texture in new[] { my.LoadTexture2D("bgimage", "bg01"), my.LoadWWWTexture2D("bgimage", "bg01") })
			{
				Assert.Equal("bgimage/bg01", texture.name);
				Assert.Equal(1280, texture.width);
			}
			my.MessageWindowPos = new Vector2(230, 530);
			my.NameWindowPos = new Vector2(240, 490);
			Assert.Equal("(230, 530)", my.MessageWindowPos.ToString());
			Assert.Equal("(240, 490)", my.NameWindowPos.ToString());
		}
	}

	// Each screen moves its layout down by the letterbox offset in full screen on the 16:10 display (1280x800), and back.
	[Theory]
	[InlineData("", "GameTitle", "draw titleimage/titlepage5")]
	[InlineData("click 200 440;wait 4", "GameMain", "draw bgimage/bg01")]
	[InlineData("click 200 440;wait 6;key S;wait 2", "SaveScene", "draw saveloadimage/wall_save")]
	[InlineData("key DownArrow;key DownArrow;key Return;wait 2", "LoadScene", "draw saveloadimage/wall_load")]
	[InlineData("click 200 500;wait 2", "GameConfig", "label configimage/wall_menu")]
	[InlineData("key DownArrow;key DownArrow;key DownArrow;key DownArrow;key Return;wait 2;key DownArrow;key Return;wait 2", "CGMode", "draw recallimage/CGpage")]
	[InlineData("key DownArrow;key DownArrow;key DownArrow;key DownArrow;key Return;wait 2;key DownArrow;key Return;wait 2;click 900 30;wait 2", "SceneMode", "draw recallimage/Scenepage")]
	[InlineData("key DownArrow;key DownArrow;key DownArrow;key DownArrow;key Return;wait 2;key DownArrow;key Return;wait 2;click 1050 30;wait 2", "SoundMode", "draw recallimage/Soundpage")]
	[InlineData("click 200 440;wait 6;key Return;wait 1", "EndingScene", "label endingdata/tend")]
	public void FullScreenMovesEachScreenByTheLetterboxAndBack(string route, string scene, string page)
	{
		using (Game game = new Game())
		{
			// A short scenario that reaches [end] after one line, so Start, one Return and a
			// second's wait arrive at the ending.
			if (scene == "EndingScene")
				File.WriteAllText(Path.Combine(game.Dir, "GameMaterial", "data.txt"), ";end\n[BG storage=bg01]\n[OnMes]\nはじめ。\n[end]\nおわり。\n");
			game.ToTitleMenu();
			game.Type(route.Split(';', StringSplitOptions.RemoveEmptyEntries));
			Assert.Equal(scene, Engine.level);
			string full = game.Type("fullscreen", "wait 3");
			Assert.StartsWith("scene " + scene + " (1280x800 full screen)", full);
			// Full screen on 1280x800 letterboxes the 720-high layout: (800 − 720) / 2 = 40 points
			// down.
			Assert.Contains(page + " (0, 40, 1280, 720)", full);
			string window = game.Type("fullscreen", "wait 3");
			Assert.StartsWith("scene " + scene + " (1280x720)", window);
			Assert.Contains(page + " (0, 0, 1280, 720)", window);
			Assert.Equal(0, game.Player.Exceptions);
		}
	}
}
