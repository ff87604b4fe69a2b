/*
 * Shows a map image offset for fullscreen letterboxing, samples a second map image at the mouse
 * each frame, and at start builds a table of distinct colors from a third map image. Awake sets
 * the offsets that OnGUI uses. Textures load from PNG files under GameMaterial beside the data
 * folder.
 */
using UnityEngine;
using System.Text;
using System.IO;

public class ClickableMapScript : MonoBehaviour {

	Texture2D[] t2d;

	int size = 13;
	string[] texts;
	Color oldcolor;
	Color nowcolor;
	Vector2 nowpos;

	int colornum = 1;
	Color[] colorval = new Color[30];
	bool oldFscreen;
	float winaspx;
	float winaspy;

	void Awake() {
		oldFscreen = Screen.fullScreen;
		
		if(Screen.fullScreen){
			// Offsets a 1280x720 layout: for a 1280x1024 display, winy is 1024 and winaspy is 152;
			// for 2560x1080, winy is about 1706.7 and winaspx about 213.3. Windowed mode leaves
			// both at 0.
			if(Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9){
				float winx = 1280 * Screen.currentResolution.height;
				float winy = winx / Screen.currentResolution.width;
				winaspy =(winy- 720)/2;
			}else{
				float winx = 720 * Screen.currentResolution.width ;
				float winy = winx / Screen.currentResolution.height;
				winaspx =(winy- 1280)/2;
			}
		}
	}


	// Use this for initialization
	void Start () {
		t2d = new Texture2D[size];
		for(int i = 0; i < size;i++){
			t2d[i] = new Texture2D(0,0);
		}
		t2d [0] = LoadTexture2D ("bgimage","black");
		t2d [1] = LoadTexture2D ("map","bg_ans");
		t2d [2] = LoadTexture2D ("map","bg_p");
		t2d [3] = LoadTexture2D ("map","bg_c");

		SetColorMap ();
	}

	void SetColorMap(){
		int w = 0;
		for (int i=0; i< t2d[3].width; i++){		//1回目のチェック
			for (int j=0; j< t2d[3].height; j++) {
				nowcolor =t2d[3].GetPixel(i,j);
				
				for (int h=0; h< colornum; h++){			//証明されている色との比較
					if(nowcolor != colorval[h]){		//証明されている色と違う色の時iの場合、追加
						w++;
					}
				}
				// Stores a pixel only if it differs from every entry checked. Entry colornum-1 is
				// still the default clear color, so clear pixels never get stored. At most 29
				// colors fit, and colornum ends one above the stored count.
				if (colornum==w && colornum < colorval.Length){
					colorval[colornum-1]=nowcolor;
					colornum++;
				}
				w=0;
			}
		}
		Debug.Log("colornum=" + colornum);
	}
		
	// Update is called once per frame
	void Update () {
		nowpos = Input.mousePosition;
		ChackPixel ();
	}

	void ChackPixel(){
		// Mouse position and GetPixel both count from the bottom-left corner.
		nowcolor = t2d [2].GetPixel ((int)nowpos.x, (int)nowpos.y);
		Debug.Log ("nowcolor= " +nowcolor);
	}

	void OnGUI () {
		GUI.DrawTexture (new Rect (winaspx,winaspy, t2d [1].width, t2d [1].height), t2d [1]);
	}
	void SaveSystem(){
		StreamWriter sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/SystemData",false, Encoding.UTF8);
		sw.Flush();
		sw.Close ();

	}

	void LoadSystem(){
		FileInfo fi  = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/SystemData");	
		try{
			
			using(StreamReader reader = new StreamReader(fi.OpenRead(), Encoding.UTF8)){
				char[] delimiterChars = {'\r','\n'};
				// Blank lines are dropped; a missing file only logs and leaves texts unchanged.
				texts = reader.ReadToEnd().Split(delimiterChars,System.StringSplitOptions.RemoveEmptyEntries);
			}
		}catch(FileNotFoundException){
			Debug.Log ("シナリオファイルが見つかりません。");
		}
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
		t2d.LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png"));
		return t2d;
	}
}
