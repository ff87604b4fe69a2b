/*
 * Exposes a whole-file byte reader through the static instanse, which is set in Awake and so is
 * available to other scripts' Start.
 */
using UnityEngine;
using System.IO;
public class GeneralScript : MonoBehaviour {
	public static  GeneralScript instanse;
	
	void Awake(){
		instanse = this;
	}
	void Start () {

	}
	void Update () {

	}			
	public byte[] LoadBytes(string path) {
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(fs);
        byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);
        bin.Close();
        return result;
    }
}
