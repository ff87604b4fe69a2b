/*
 * Reads a PNG from GameMaterial, a folder one level above Application.dataPath, into a new
 * texture; ReadAllBytes throws if the file is missing.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// GameMaterial のファイル読み込み.
/// </summary>
public class FileLoad {
	/// <summary>
	/// GameMaterial/folder_name/file_name.png のテクスチャ.
	/// </summary>
	public static Texture2D LoadTexture2D(string folder_name, string file_name) {
		Texture2D texture = new Texture2D(0, 0);
		texture.LoadImage(File.ReadAllBytes(Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png"));
		return texture;
	}
}
