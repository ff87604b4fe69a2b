/*
 * Runs once at game start: it ensures the save-data files under GameMaterial/SaveData exist,
 * rewrites the back log, and shows a background image through OnGUI. Start runs the file checks
 * and seeds PlayerPrefs. ChackSystemDatas sets cfwcnt, and Update walks it down to 0 before
 * loading the GameTitle scene. A windowed start loads the title on the first frame. A fullscreen
 * start first spends two frames adjusting the resolution.
 */
using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// ゲームタイトルシーンへの移行処理とゲーム起動設定処理.
/// </summary>
public class FirstScript : MonoBehaviour
{
    /// <summary>
    /// Scratch path, overwritten by each Chack method before its existence check.
    /// </summary>
    private string url;
    private static Texture2D t2d;

    /// <summary>
    /// Step counter read by Update: 0 loads the title, 1 switches to 1280x720 windowed, and 2 picks
    /// a fullscreen size.
    /// </summary>
    private int cfwcnt = 0;

	//SaveData
	private string[] texts;

    /// <summary>
    /// First process of starting class realize.
    /// </summary>
    void Start()
    {
        // OnGUI draws t2d on every GUI event, so it is loaded before anything else.
        t2d = LoadTexture2D("bgimage", "black");

	    //SaveData
		ChackSaveData();
		// Besides reading SystemData, this decides whether Update must run the resolution steps
		// first.
		ChackSystemDatas();
        ChackCg();
        ChackScene();
        // Runs on every start after ChackSaveData, so BackLog is always overwritten with a fresh
        // default log.
        CreateBackLog();

        PlayerPrefs.SetString ("from", "First");
        PlayerPrefs.SetString("base", "First");
        PlayerPrefs.SetInt("SLPageN", 1);
    }
    
    void Update()
    {
        if (cfwcnt == 0)
        {
            Application.LoadLevel("GameTitle");
        }
        else if(cfwcnt == 11) 
        {
            cfwcnt = 0;
        }
        else if (cfwcnt == 1)
        {
            // Dropping to windowed 1280x720 happens one frame before the fullscreen size is chosen
            // in step 2.
            Screen.SetResolution(1280, 720, false);
            cfwcnt = 2;
        }
        else if (cfwcnt == 2)
        {
            cfwcnt = 0;

            // Cross-multiplying tests whether the monitor is taller than 16:9. For 1920x1200,
            // 19200 > 17280, so the width stays 1280 and the height becomes 1280*1200/1920 = 800.
            if (Screen.currentResolution.height*16 > Screen.currentResolution.width * 9)
            {
                float temp1 = 1280 * Screen.currentResolution.height;
                float reso = temp1 / Screen.currentResolution.width;
                Screen.SetResolution(1280, (int)reso, true);
            }
            else
            {
                // For 2560x1080, 17280 is not greater than 23040, so the height stays 720 and the
                // width is 720*2560/1080 = 1706.67, truncated to 1706.
                float temp1 = 720 * Screen.currentResolution.width;
                float reso = temp1 / Screen.currentResolution.height;
                Screen.SetResolution((int)reso, 720, true);
            }
        }
    }

    void OnGUI()
    {
        // Drawn at the image's own pixel size from the top-left corner, not stretched to the
        // screen.
        GUI.DrawTexture(new Rect(0, 0, t2d.width, t2d.height), t2d);
    }
    /// <summary>
    /// Loads the byte.
    /// </summary>
    /// <returns>The byte.</returns>
    /// <param name="path">Path.</param>
    private static byte[] LoadBytes(string path)
    {
        // Reads the whole file into memory. FileMode.Open throws if the file is missing.
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(fs);
        byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);

        bin.Close();
        return result;
    }

    /// <summary>
    /// Loads the texture2 d.
    /// </summary>
    /// <returns>The texture2 d.</returns>
    private static Texture2D LoadTexture2D(string folder_name, string file_name)
    {
        // The 0x0 size is a placeholder; LoadImage resizes the texture to the decoded PNG.
        Texture2D tex2d = new Texture2D(0, 0);
        tex2d.LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png"));

        return tex2d;
    }
    /// <summary>
    /// Chack the save data folder.
    /// Creates the folder and an empty BackLog file.
    /// </summary>
    private void ChackSaveData()
    {
        url = Application.dataPath + "/../GameMaterial/SaveData";
        if (!File.Exists(url))
        {
            DirectoryInfo di = new DirectoryInfo(url);
            di.Create();
			StreamWriter sw;
			// Creates BackLog holding one empty line.
			sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/BackLog", false, System.Text.Encoding.UTF8);
			sw.WriteLine(string.Empty);
				
			sw.Flush();
			sw.Close();
		}
	}
	private void ChackSystemDatas()
	{
        // A windowed start is forced to 1280x720 at once, while a fullscreen start defers to
        // Update through cfwcnt = 1.
        if (!Screen.fullScreen)
        {
            Screen.SetResolution(1280, 720, false);
        }
        if (Screen.fullScreen)
        {
            cfwcnt = 1;
        }

		FileInfo fileinfo = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/SystemData");
		
		try {
			using (StreamReader sr = new StreamReader(fileinfo.OpenRead(), Encoding.UTF8)) {
				
				char[] separator = { '\r', '\n' };
				// Splitting on both CR and LF with RemoveEmptyEntries drops blank lines, so CRLF
				// endings add no empty entries.
				texts = (sr.ReadToEnd()).Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
				
			}
		} catch (FileNotFoundException) {
			Debug.Log("シナリオファイルが見つかりません。");
			
			StreamWriter sw;
			// When SystemData is missing, ten default lines are written and texts stays unassigned
			// for this run.
			sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/SystemData", false, System.Text.Encoding.UTF8);
			sw.WriteLine("True");
			sw.WriteLine("True");
			sw.WriteLine("2");
			sw.WriteLine("2");
			sw.WriteLine("True");
			sw.WriteLine("False");
			sw.WriteLine("True");
			sw.WriteLine("0.7");
			sw.WriteLine("1");
			sw.WriteLine("1");
			
			sw.Flush();
			sw.Close();
		}
	}
    /// <summary>
    /// Chack the save data of Didread.
    /// if not exists, make save data.
    /// </summary>
    private void ChackRead()
    {
        url = Application.dataPath + "/../GameMaterial/SaveData/Didread";
        if (!File.Exists(url))
        {
			StreamWriter sw;
	
			// Created only when missing, with a single empty line.
			sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/Didread", false, System.Text.Encoding.UTF8);
			sw.WriteLine(string.Empty);
			
			sw.Flush();
			sw.Close();
		}
	}
	private void ChackCg()
	{
		url = Application.dataPath + "/../GameMaterial/SaveData/DidCG";
		if (!File.Exists(url))
		{
			StreamWriter sw;
			
			sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/DidCG", false, System.Text.Encoding.UTF8);
			sw.WriteLine(string.Empty);
			
			sw.Flush();
			sw.Close();
		}
	}
	private void ChackScene()
	{
		url = Application.dataPath + "/../GameMaterial/SaveData/DidScene";
		if (!File.Exists(url))
		{
			StreamWriter sw;
			
			sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/DidScene", false, System.Text.Encoding.UTF8);
            // A new DidScene holds twenty lines of "0".
            for (int i = 0; i < 20; i++)
            {
                sw.WriteLine("0");
            }
			
			sw.Flush();
			sw.Close();
		}
	}
    /// <summary>
    /// バックログファイル生成
    /// </summary>
    private void CreateBackLog()
    {
        StreamWriter sw;
        sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/BackLog", false, System.Text.Encoding.UTF8);

        // The back log is 100 lines of "0 empty empty", followed by a final line "1".
        for (int i = 0; i < 100; i++)
        {
            sw.WriteLine("0 empty empty");
        }

        sw.WriteLine("1");

        sw.Flush();
        sw.Close();
    }
}
