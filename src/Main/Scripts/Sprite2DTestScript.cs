/*
 * Draws a character with immediate-mode GUI as a body texture plus one of three face frames,
 * placed by the object's tag. Start registers the instance in one of five static slots and
 * allocates the texture and sprite arrays. ShowFGImage reads the face offset from a 0.asd text
 * file, loads the body and three face frames through FileLoad.LoadTexture2D, and positions the
 * body. While on_load is set, Update cycles eye and OnGUI draws body then face, but only with no
 * background change running and the message window's oneshot1 false. The fullscreen padding uses
 * the same arithmetic as Sprite2DBGImageScript.
 */
using System.IO;
using UnityEngine;

public class Sprite2DTestScript : MonoBehaviour
{
	[Header("■体と表情のスプライトレンダラー")]
	public SpriteRenderer sr_body;

	public SpriteRenderer sr_face;

	[Header("■目パチ数")]
	public int eye_num = 3;

	private float INTERVAL = 0.5f;

	[Header("■体のテクスチャと表情(目パチ)のテクスチャ")]
	public Texture2D[] t2d;

	[Header("■目パチのスプライト")]
	public Sprite[] e_sprite;

	[Header("■表情の座標")]
	public Vector2 face_pos = new Vector2(256f, 139f);

	private Vector2 pos;

	public static Sprite2DTestScript instanseC;

	public static Sprite2DTestScript instanseLL;

	public static Sprite2DTestScript instanseRR;

	public static Sprite2DTestScript instanseL;

	public static Sprite2DTestScript instanseR;

	private int eye;

	private float oldTime;

	private bool oldFscreen;

	private bool on_load;

	[Header("■ヘッダー名(ここなら日本語が使えるっ！)")]
	public int hugu;

	[Space(10f)]
	public int aaa;

	private int MemoryResetCount;

	private float winaspx;

	private float winaspy;

	private byte[] LoadBytes(string path)
	{
		FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryReader binaryReader = new BinaryReader(input);
		byte[] result = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
		binaryReader.Close();
		return result;
	}

	private void Awake()
	{
		oldFscreen = Screen.fullScreen;
		if (Screen.fullScreen)
		{
			if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9)
			{
				float temp1 = 1280 * Screen.currentResolution.height;
				float reso = temp1 / Screen.currentResolution.width;
				winaspy = (reso - 720f) / 2f;
			}
			else
			{
				float temp1 = 720 * Screen.currentResolution.width;
				float reso = temp1 / Screen.currentResolution.height;
				winaspx = (reso - 1280f) / 2f;
			}
		}
	}

	private void Start()
	{
		if (base.gameObject.tag == "charaC")
		{
			instanseC = this;
		}
		else if (base.gameObject.tag == "charaLL")
		{
			instanseLL = this;
		}
		else if (base.gameObject.tag == "charaRR")
		{
			instanseRR = this;
		}
		else if (base.gameObject.tag == "charaL")
		{
			instanseL = this;
		}
		else if (base.gameObject.tag == "charaR")
		{
			instanseR = this;
		}
		// Sized eye_num+1, so the default of 3 gives four textures.
		t2d = new Texture2D[eye_num + 1];
		e_sprite = new Sprite[eye_num];
		for (int i = 0; i < t2d.Length; i++)
		{
			t2d[i] = new Texture2D(0, 0);
		}
		for (int j = 0; j < e_sprite.Length; j++)
		{
			e_sprite[j] = new Sprite();
		}
		// Both renderers start hidden, and Update hides them again whenever on_load is false.
		sr_face.transform.gameObject.SetActive(false);
		sr_body.transform.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (on_load)
		{
			// Frame 0 waits INTERVAL and frames 1 and 2 last 0.1 s each; after frame 2, 7 draws in
			// 10 wait 1 to 2.5 s and the rest 0.1 s.
			if (Time.realtimeSinceStartup - oldTime >= INTERVAL)
			{
				if (eye == 0)
				{
					eye = 1;
					oldTime = Time.realtimeSinceStartup;
					INTERVAL = 0.1f;
				}
				else if (eye == 1)
				{
					eye = 2;
					oldTime = Time.realtimeSinceStartup;
					INTERVAL = 0.1f;
				}
				else if (eye == 2)
				{
					eye = 0;
					oldTime = Time.realtimeSinceStartup;
					if (Random.Range(0, 10) < 7)
					{
						INTERVAL = Random.Range(1f, 2.5f);
					}
					else
					{
						INTERVAL = 0.1f;
					}
				}
				// eye reaches 2, so e_sprite needs at least three entries.
				sr_face.sprite = e_sprite[eye];
			}
		}
		else
		{
			sr_face.transform.gameObject.SetActive(false);
			sr_body.transform.gameObject.SetActive(false);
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
					// The padding here mirrors the background script, so characters stay aligned
					// with the background after a fullscreen toggle.
					float temp1 = Screen.width * Screen.currentResolution.height;
					float reso = temp1 / Screen.currentResolution.width;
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
				Screen.SetResolution(1280, 720, false);
				winaspx = 0f;
				winaspy = 0f;
			}
		}
	}

	public void ShowFGImage(string fileName, string faceNum)
	{
		on_load = true;
		// Names are derived like this: for fileName X and faceNum 2, the body is X_a and the face
		// folder X_a_2, which holds 0.asd and frames 1, 2 and 3.
		string bodyName = fileName + "_a";
		string faceFolder = bodyName + "_" + faceNum;
		FileInfo fileInfo = new FileInfo(Application.dataPath + "/../GameMaterial/fgimage/" + faceFolder + "/0.asd");
		try
		{
			using (StreamReader streamReader = new StreamReader(fileInfo.OpenRead(), System.Text.Encoding.UTF8))
			{
				// 0.asd gives x on its first non-empty line and y on its second; blank lines are
				// dropped, and a missing file keeps the previous face_pos.
				string[] lines = streamReader.ReadToEnd().Split(new char[2] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
				face_pos = new Vector2(int.Parse(lines[0]), int.Parse(lines[1]));
			}
		}
		catch (System.IO.FileNotFoundException)
		{
			Debug.Log("asdファイルが見つかりません。");
		}
		t2d[0] = FileLoad.LoadTexture2D("fgimage", bodyName);
		t2d[1] = FileLoad.LoadTexture2D("fgimage", faceFolder + "/1");
		t2d[2] = FileLoad.LoadTexture2D("fgimage", faceFolder + "/2");
		t2d[3] = FileLoad.LoadTexture2D("fgimage", faceFolder + "/3");
		if (base.gameObject.tag == "charaC")
		{
			// pos.y is 0, so the body hangs from the top edge, with x centered on 640; for
			// example, a 500-wide body sits at x 390. LL/RR shift it by 400 px and L/R by 280 px.
			pos.x = 640 - t2d[0].width / 2;
			pos.y = 0f;
		}
		else if (base.gameObject.tag == "charaLL")
		{
			pos.x = 640 - t2d[0].width / 2 - 400;
			pos.y = 0f;
		}
		else if (base.gameObject.tag == "charaRR")
		{
			pos.x = 640 - t2d[0].width / 2 + 400;
			pos.y = 0f;
		}
		else if (base.gameObject.tag == "charaR")
		{
			pos.x = 640 - t2d[0].width / 2 + 280;
			pos.y = 0f;
		}
		else if (base.gameObject.tag == "charaL")
		{
			pos.x = 640 - t2d[0].width / 2 - 280;
			pos.y = 0f;
		}
		// The count resets on reaching 6, so unused assets are released on every sixth call.
		MemoryResetCount++;
		if (MemoryResetCount > 5)
		{
			MemoryResetCount = 0;
			Resources.UnloadUnusedAssets();
		}
	}

	public void HideFGImage()
	{
		on_load = false;
	}

	private void OnGUI()
	{
		// Depth 3 draws in front of the background at depth 4.
		GUI.depth = 3;
		// Stays hidden during a background change or while oneshot1 is set, even with on_load
		// true.
		if (on_load && !CreateMessageWindowGUIScript.instanse.oneshot1 && Sprite2DBGImageScript.chenge_bg_prosses == 0)
		{
			GUI.DrawTexture(new Rect(pos.x + winaspx, pos.y + winaspy, t2d[0].width, t2d[0].height), t2d[0]);
			// Only the index equal to eye draws, so just t2d[eye+1] appears, and eye stays between
			// 0 and 2.
			for (int i = 0; i < 5; i++)
			{
				if (i == eye)
				{
					GUI.DrawTexture(new Rect(pos.x + face_pos.x + winaspx, pos.y + face_pos.y + winaspy, t2d[eye + 1].width, t2d[eye + 1].height), t2d[eye + 1]);
				}
			}
		}
	}
}
