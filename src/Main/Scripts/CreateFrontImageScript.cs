/*
 * Draws a character through immediate-mode GUI as two layered textures: a body, and a face strip
 * whose frame is picked by a blink timer. Start registers the instance in one of three static
 * slots by tag, allocates both textures and calls ShowFGImage. ShowFGImage reads PNG files from
 * GameMaterial/fgimage and sets the draw position and eye offset. While on_load is set, Update
 * advances eye and OnGUI draws both layers on repaint from the shared pos, eye and eye_pos fields.
 */
using System.IO;
using UnityEngine;

public class CreateFrontImageScript : MonoBehaviour
{
	private int size = 2;

	private float INTERVAL = 0.5f;

	public Vector2 eye_pos = new Vector2(256f, 139f);

	public static CreateFrontImageScript instanse0;

	public static CreateFrontImageScript instanse1;

	public static CreateFrontImageScript instanse2;

	private Vector2 pos;

	/// <summary>
	/// Index 0 holds the body and index 1 the face strip, which is split into three equal-width
	/// frames.
	/// </summary>
	private Texture2D[] t2d;

	private int eye;

	private float oldTime;

	private bool on_load;

	/// <summary>
	/// Reads the whole file into memory; with FileMode.Open a missing file throws.
	/// </summary>
	private byte[] LoadBytes(string path)
	{
		FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryReader binaryReader = new BinaryReader(input);
		byte[] result = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
		binaryReader.Close();
		return result;
	}

	private void Start()
	{
		if (base.gameObject.tag == "chara0")
		{
			instanse0 = this;
		}
		else if (base.gameObject.tag == "chara1")
		{
			instanse1 = this;
		}
		else
		{
			instanse2 = this;
		}
		eye = 0;
		oldTime = 0f;
		t2d = new Texture2D[size];
		for (int i = 0; i < size; i++)
		{
			t2d[i] = new Texture2D(0, 0);
		}
		ShowFGImage("響/夏制服", "普通");
	}

	private void Update()
	{
		if (on_load)
		{
			// Frame 0 waits INTERVAL, frames 1 and 2 last 0.1 s each, then frame 0 gets a new
			// wait: 7 draws in 10 give 1 to 2.5 s, and the rest give 0.1 s, which makes a quick
			// second blink.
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
			}
		}
	}

	private void OnGUI()
	{
		if (on_load && Event.current.type == EventType.Repaint)
		{
			Graphics.DrawTexture(new Rect(pos.x, pos.y, t2d[0].width, t2d[0].height), t2d[0]);
			// The source rect picks one third of the strip by eye; for example, eye 2 samples u
			// from about 0.667 to 1, drawn at a third of the strip's pixel width.
			Graphics.DrawTexture(new Rect(pos.x + eye_pos.x, pos.y + eye_pos.y, t2d[1].width / 3, t2d[1].height), t2d[1], new Rect(0.3333f * eye, 0f, 0.333f, 1f), 0, 0, 0, 0, null);
		}
	}

	public void ShowFGImage(string file_pass, string face_name)
	{
		on_load = true;
		string charaName = string.Empty;
		// If no name matches, charaName stays empty and the body file becomes just "体.png".
		if (file_pass.IndexOf("千佳") != -1)
		{
			charaName = "千佳";
		}
		else if (file_pass.IndexOf("姫子") != -1)
		{
			charaName = "姫子";
		}
		else if (file_pass.IndexOf("響") != -1)
		{
			charaName = "響";
		}
		t2d[0].LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/fgimage/" + file_pass + "/" + charaName + "体.png"));
		t2d[1].LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/fgimage/" + file_pass + "/" + face_name + ".png"));
		if (base.gameObject.tag == "chara0")
		{
			// Centers the body on x 640 and puts its bottom at y 720; for example, a 400×600 body
			// lands at (440, 120).
			pos.x = 640 - t2d[0].width / 2;
			pos.y = 720 - t2d[0].height;
		}
		else if (base.gameObject.tag == "chara1")
		{
			// Same placement shifted 280 px left; chara2 below shifts it 280 px right.
			pos.x = 640 - t2d[0].width / 2 - 280;
			pos.y = 720 - t2d[0].height;
		}
		else if (base.gameObject.tag == "chara2")
		{
			pos.x = 640 - t2d[0].width / 2 + 280;
			pos.y = 720 - t2d[0].height;
		}
		// The eye offset is relative to the body's top-left; if no name matches, the previous
		// eye_pos is kept.
		if (file_pass.IndexOf("千佳") != -1)
		{
			eye_pos = new Vector2(73f, 72f);
		}
		else if (file_pass.IndexOf("姫子") != -1)
		{
			eye_pos = new Vector2(157f, 75f);
		}
		else if (file_pass.IndexOf("響") != -1)
		{
			eye_pos = new Vector2(256f, 139f);
		}
	}

	public void HideFGImage()
	{
		on_load = false;
	}
}
