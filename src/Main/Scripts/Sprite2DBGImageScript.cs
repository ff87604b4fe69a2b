/*
 * Shows the background and runs the background-change sequence. ChangeBG stores the new name,
 * hides the message window and flips FadeSwitch.IsFadeIn. Update then steps chenge_bg_prosses:
 * stage 1 waits for FadeCamera to stop fading, swaps the texture through QChengeBGStart and flips
 * the fade again, and stage 2 waits for that fade and reactivates the window. It also tracks
 * fullscreen toggles and keeps winaspx/winaspy as the padding that centers the 1280×720 image,
 * which OnGUI adds when drawing.
 */
using System.IO;
using UnityEngine;

public class Sprite2DBGImageScript : MonoBehaviour
{
	private static string file_name = string.Empty;

	private static string old_name = string.Empty;

	public static Sprite2DBGImageScript instanse;

	public SpriteRenderer sr_bg;

	public static Texture2D t2d;

	private Texture2D bgblack;

	private bool blsw;

	private bool oldFscreen;

	/// <summary>
	/// 0 means idle, 1 waiting on the first fade, 2 waiting on the second; Sprite2DTestScript skips
	/// drawing characters while this is nonzero.
	/// </summary>
	public static int chenge_bg_prosses;

	private static string url;

	private float winaspx;

	private float winaspy;

	private void Awake()
	{
		Camera.main.orthographicSize = 360f;
		instanse = this;
		oldFscreen = Screen.fullScreen;
		if (Screen.fullScreen)
		{
			// Compares aspect ratios without dividing: height*16 > width*9 means taller than 16:9,
			// so the padding is vertical; for example, 1920×1200 gives 1280*1200/1920 = 800 and
			// winaspy = 40.
			if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9)
			{
				float temp1 = 1280 * Screen.currentResolution.height;
				float reso = temp1 / Screen.currentResolution.width;
				winaspy = (reso - 720f) / 2f;
			}
			else
			{
				// At 16:9 or wider the padding is horizontal; for example, 2560×1080 gives
				// 720*2560/1080 ≈ 1706.7 and winaspx ≈ 213.3.
				float temp1 = 720 * Screen.currentResolution.width;
				float reso = temp1 / Screen.currentResolution.height;
				winaspx = (reso - 1280f) / 2f;
			}
		}
	}

	private void Start()
	{
		file_name = "black";
		old_name = string.Empty;
		ChengeBGStart();
		bgblack = new Texture2D(0, 0);
		bgblack = LoadTexture2D("bgimage", "black");
	}

	private void Update()
	{
		if (chenge_bg_prosses != 0)
		{
			if (chenge_bg_prosses == 1)
			{
				if (SingletonMonoBehaviour<FadeCamera>.Instance.fading)
				{
					// A click or key during the first fade sets blsw, which overlays the black
					// texture in OnGUI until the swap clears it.
					if (Input.GetMouseButtonDown(0) || Input.anyKeyDown)
					{
						blsw = true;
					}
				}
				else if (!SingletonMonoBehaviour<FadeCamera>.Instance.fading)
				{
					// The stage advances before the swap, so the next Update waits on the second
					// fade.
					chenge_bg_prosses = 2;
					QChengeBGStart();
					FadeSwitch.IsFadeIn = !FadeSwitch.IsFadeIn;
					blsw = false;
					CreateMessageWindowGUIScript.instanse.BKout();
				}
			}
			else if (chenge_bg_prosses == 2)
			{
				if (!SingletonMonoBehaviour<FadeCamera>.Instance.fading)
				{
					chenge_bg_prosses = 0;
					CreateMessageWindowGUIScript.instanse.ChengeActive(true);
				}
			}
		}
		ChackFullScreen();
	}

	private void ChackFullScreen()
	{
		if (oldFscreen != Screen.fullScreen)
		{
			oldFscreen = Screen.fullScreen;
			if (Screen.fullScreen)
			{
				if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9)
				{
					// Unlike Awake, this uses the current window size rather than 1280 or 720 as
					// the base.
					float temp1 = Screen.width * Screen.currentResolution.height;
					float reso = temp1 / Screen.currentResolution.width;
					// Switches to windowed 1280×720 before asking for the padded fullscreen size.
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution(1280, (int)reso, true);
					winaspy = (reso - 720f) / 2f;
				}
				else
				{
					float temp1 = Screen.height * Screen.currentResolution.width;
					float reso = temp1 / Screen.currentResolution.height;
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution((int)reso, 720, true);
					winaspx = (reso - 1280f) / 2f;
				}
			}
			else
			{
				// Leaving fullscreen restores windowed 1280×720 and drops all padding.
				Screen.SetResolution(1280, 720, false);
				winaspx = 0f;
				winaspy = 0f;
			}
		}
	}

	public void ChangeBG(string fn)
	{
		CreateMessageWindowGUIScript.instanse.BKon();
		// Releases unused assets before the next background is loaded.
		Resources.UnloadUnusedAssets();
		chenge_bg_prosses = 1;
		file_name = fn;
		CreateMessageWindowGUIScript.instanse.ChengeActive(false);
		FadeSwitch.IsFadeIn = !FadeSwitch.IsFadeIn;
	}

	private void ChengeBGStart()
	{
		t2d = new Texture2D(0, 0);
		t2d = LoadTexture2D("bgimage", file_name);
	}

	public void QChengeBGStart()
	{
		// Reloads only when the name differs from the last one loaded here, so repeating the
		// current background skips file reads.
		if (old_name != file_name)
		{
			old_name = file_name;
			t2d = new Texture2D(0, 0);
			t2d = LoadTexture2D("bgimage", file_name);
		}
	}

	private void OnGUI()
	{
		// Depth 4 is drawn behind the character script's depth 3, since a higher GUI.depth renders
		// further back.
		GUI.depth = 4;
		GUI.DrawTexture(new Rect(winaspx, winaspy, t2d.width, t2d.height), t2d);
		if (blsw)
		{
			GUI.DrawTexture(new Rect(winaspx, winaspy, bgblack.width, bgblack.height), bgblack);
		}
	}

	private static byte[] LoadBytesDec(string path)
	{
		FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryReader binaryReader = new BinaryReader(input);
		byte[] bytes = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
		binaryReader.Close();
		// Subtracts 100 from the first byte only, wrapping modulo 256; all later bytes pass
		// through unchanged.
		bytes[0] = (byte)(bytes[0] - 100);
		return bytes;
	}

	private static byte[] LoadBytes(string path)
	{
		FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryReader binaryReader = new BinaryReader(input);
		byte[] result = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
		binaryReader.Close();
		return result;
	}

	private static Texture2D LoadTexture2D(string folder_name, string file_name)
	{
		Texture2D texture2D = new Texture2D(0, 0);
		// url is a shared static that each call overwrites.
		url = Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png";
		// A plain .png wins; otherwise the .psm file is read with the first-byte adjustment, and a
		// missing .psm throws.
		if (File.Exists(url))
		{
			texture2D.LoadImage(LoadBytes(url));
			return texture2D;
		}
		url = Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".psm";
		texture2D.LoadImage(LoadBytesDec(url));
		return texture2D;
	}
}
