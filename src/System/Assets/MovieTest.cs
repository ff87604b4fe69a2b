/*
 * Loads a menu background and three button images from PNG files under GameMaterial and draws them
 * with a fixed line of text on each OnGUI pass. Start must fill the texture slots first; only
 * slots 0 to 3 hold loaded images, and the rest stay empty placeholders.
 */
using UnityEngine;
using System.IO;

public class MovieTest : MonoBehaviour {
	Texture2D[] t2d;

	int size = 30;
	GUIStyle style = new GUIStyle();
	// Use this for initialization
	void Start () {
		t2d = new Texture2D[size];
		for(int i = 0; i < size;i++){
			t2d[i] = new Texture2D(0,0);
		}
		t2d [0] = LoadTexture2D ("configimage", "wall_menu");
		t2d [1] = LoadTexture2D ("configimage", "btn_scene_00");
		t2d [2] = LoadTexture2D ("configimage", "btn_start_00");
		t2d [3] = LoadTexture2D ("configimage", "btn_return_00");
		style.fontSize = 16;
		style.richText = true;
		style.wordWrap = true;
		style.alignment = TextAnchor.UpperLeft;
		style.normal.textColor = Color.white;
	}
	
	// Update is called once per frame
	void Update () {

	
	}
	void OnGUI () {
		GUI.DrawTexture (new Rect (0, 0, t2d [0].width, t2d [0].height), t2d [0]);
		// The text label shares the top-left origin with this button and is drawn after it, so the
		// text lies over the image.
		GUI.Label (new Rect (0, 0, t2d [1].width, t2d [1].height), t2d [1], style);
		GUI.Label (new Rect (100, 0, t2d [2].width, t2d [2].height), t2d [2], style);
		GUI.Label (new Rect (0, 0, 1000, 100), "sessyaoyakatatomousuhaotatiainokatamogozonnzigosamesurebarannkannbasitorayatouemonntadaimateihatuitasimasiteennsaitonanorimasuru", style);
		GUI.Label (new Rect (200, 0, t2d [3].width, t2d [3].height), t2d [3],style);
	}

	private byte[] LoadBytes(string path){
		var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
		var binary = new BinaryReader(fileStream);
		var bytes = binary.ReadBytes((int)binary.BaseStream.Length);
		binary.Close();
		return bytes;
	}
	
	public Texture2D LoadTexture2D(string folder_name, string file_name){
		Texture2D t2d = new Texture2D(0, 0);
		// LoadImage resizes the empty texture to the decoded PNG, so each image draws at its own
		// pixel size.
		t2d.LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png"));
		return t2d;
	}
}
