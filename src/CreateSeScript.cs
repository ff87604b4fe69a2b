/*
 * Plays one-shot sound effects from GameMaterial/SE on this object's AudioSource, which is kept
 * across scene loads and reached through the static instanse set in Start. LoadSE tries .wav and
 * then .ogg, swaps in the clip and arms it, and Update starts it once the clip is ready. Only the
 * last LoadSE call in a frame is heard.
 */
using UnityEngine;
using System.IO;
public class CreateSeScript : MonoBehaviour {
	public static  CreateSeScript instanse;
	public string url;
	public float vol = 1f;
	bool OneShot ;  
	bool playsw ;
	bool first = true;
	
	void Awake(){
		DontDestroyOnLoad(transform.gameObject);
	}
	

	void Start () {
		instanse = this;
	}

	void Update () {
		if(first == true){
			first = false;
			vol = QSaveQLoadScript.instanse.SEvol;
		}
		
		// OneShot is cleared after Play, so a finished clip is not restarted until LoadSE arms it
		// again.
		if (playsw==true) {
			if (!audio.isPlaying && audio.clip.isReadyToPlay && OneShot==true) {
				OneShot = false;
				audio.Play();
			}
		}else{
			if(OneShot==false){audio.Stop();OneShot = true;}
		}
	}



	

	public void ChackSEVol(float num){
		vol = num;
		audio.volume = vol;
	}
	public void LoadSE(string file_name){		

		url = Application.dataPath + "/../GameMaterial/SE/" + file_name + ".wav";
		if(File.Exists(url)){}else{url = Application.dataPath + "/../GameMaterial/SE/" + file_name + ".ogg";
			if(File.Exists(url)){}else{Debug.Log("not find se");}}
		url = "file://" + url;
		WWW www = new WWW(url);
		audio.clip = www.audioClip;
		audio.volume = vol;
		audio.loop = false;  
		OneShot = true; 
		playsw = true;
	}
	public void StopSE(){
		if (audio.isPlaying) {audio.Stop();}
	}
	public bool SEPlayNow(){
		if (audio.isPlaying) {return true;}
		return false;
	}
}
