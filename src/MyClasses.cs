using UnityEngine;
using System.IO;
namespace MyClasses
{
	public class MyClass {
		public GameStates gameStates;
		Vector2 msg_win_pos;
		public Vector2 MessageWindowPos{
		  	set{ msg_win_pos = value; }
		  	get{ return msg_win_pos; }
		}
		Vector2 name_win_pos;
		public Vector2 NameWindowPos{
		  	set{ name_win_pos = value; }
		  	get{ return name_win_pos; }
		}
		private byte[] LoadBytes(string path) {
	        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
	        BinaryReader bin = new BinaryReader(fs);
	        byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);
	        bin.Close();
	        return result;
	    }
	    public Texture2D LoadTexture2D(string folder_name , string file_name){
	    	Texture2D load_tex = new Texture2D(0,0);
			load_tex.LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/"+folder_name+"/"+file_name+".png"));	
			return load_tex;
		}
		public Texture2D LoadWWWTexture2D(string folder_name , string file_name){
			using(WWW wwwObj = new WWW("file:///" + Application.dataPath + "/../GameMaterial/"+folder_name+"/"+file_name+".png")){
				// Busy-waits until the request finishes, which blocks the calling frame. The WWW
				// is disposed when the using block exits after the texture is read.
				while(!wwwObj.isDone){}
	    		return wwwObj.texture;
			}
	    }
	}
}
