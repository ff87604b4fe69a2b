/*
 * Loads a background picture from the GameMaterial folder beside the data path and draws it each
 * GUI pass at its own pixel size from the top-left corner. Start publishes the static instance and
 * shows "black". ChangeBG destroys the current texture and swaps in one from LoadTexture2D, which
 * reads a .png when it exists and otherwise a .psm file with its first byte shifted back.
 */
using UnityEngine;
using System.IO;

public class CreateBackImageScript : MonoBehaviour {
	public static CreateBackImageScript instanse;
	private Texture2D[] t2d;
	private string url;
	private int size = 1;
	
	void Start () {
		instanse = this;
		t2d = new Texture2D[size];                    // テクスチャを代入するための、Texture2D型の配列
		for (int i = 0; i < size; i++) {
			t2d[i] = new Texture2D(0, 0);   // テクスチャを生成
		}
		// The placeholder texture made in the loop is what this first ChangeBG call destroys.
		ChangeBG("black");
	}
	
	void Update () {
	
	}
	
	void OnGUI() {
	       GUI.DrawTexture(new Rect(0, 0, t2d[0].width, t2d[0].height), t2d[0]);// テクスチャを描画したいX座標,Y座標,幅,高さ、描画したいテクスチャ
	}
	
	public void ChangeBG(string file_name){
		Destroy(t2d[0]);
		t2d[0] = LoadTexture2D("bgimage",file_name);
	}
	
	/// <summary>
	/// Reads the whole file and lowers only its first byte by 100, wrapping through the byte cast:
	/// 237 becomes 137, 30 becomes 186. The file must hold at least one byte.
	/// </summary>
	private static byte[] LoadBytesDec(string path){
	    FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
	    BinaryReader bin = new BinaryReader(fs);
	    byte[] bytes = bin.ReadBytes((int)bin.BaseStream.Length);
	    bin.Close();
		
		//暗号化解除
		bytes[0] = (byte)(bytes[0]-100);
	    return bytes; 
	}
	
	private byte[] LoadBytes(string path){
	    FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
	    BinaryReader bin = new BinaryReader(fs);
	    byte[] bytes = bin.ReadBytes((int)bin.BaseStream.Length);
	    bin.Close();
	    return bytes; 
	}
	
	/// <summary>
	/// The .psm path is tried without an existence check.
	/// </summary>
	public Texture2D LoadTexture2D(string folder_name, string file_name){
		Texture2D tex2D = new Texture2D(0, 0);
		url = Application.dataPath + "/../GameMaterial/"+ folder_name+"/"+ file_name +".png";
			if(File.Exists(url)){
			tex2D.LoadImage(LoadBytes(url));	            // pngのバイナリデータからTexture2D形式のデータを生成します。
			}else{
			url = Application.dataPath + "/../GameMaterial/"+ folder_name+"/"+ file_name +".psm";
			tex2D.LoadImage(LoadBytesDec(url));
			}
		return tex2D;
	}
		
}
