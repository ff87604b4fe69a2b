/*
 * Plays voice clips from GameMaterial/voice on a persistent AudioSource with an arm-then-play
 * pattern. LoadSound sets the clip and the flags, and Update starts playback once the clip is
 * ready.
 */
using UnityEngine;
using System.IO;
public class CreateVoiceScript : MonoBehaviour {
	public static  CreateVoiceScript instanse;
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
			vol = QSaveQLoadScript.instanse.CVMvol;
		}
		
		if (playsw==true) {
			// Playback is also held while Sprite2DBGImageScript.chenge_bg_prosses is nonzero, so a
			// voice loaded then starts once the value returns to 0.
			if (!audio.isPlaying && audio.clip.isReadyToPlay && OneShot==true && Sprite2DBGImageScript.chenge_bg_prosses==0) {
				OneShot = false;
				audio.Play();
			}
		}else{
			if(OneShot==false){audio.Stop();OneShot = true;}
		}
	}

	

	public void ChackVoiceVol(float num){
		vol = num;
		audio.volume = vol;
	}
	
	
	public void LoadSound(string file_name){
		url = Application.dataPath + "/../GameMaterial/voice/" + file_name + ".wav";
		if(File.Exists(url)){}else{url = Application.dataPath + "/../GameMaterial/voice/" + file_name + ".ogg";}
		url = "file://" + url;
		WWW www = new WWW(url);
		audio.clip = www.audioClip;
		audio.volume = vol;  
		audio.loop = false;  
		OneShot = true; 
		playsw = true;
	}
	public void StopVoice(){
		if (audio.isPlaying) {audio.Stop();}
	}
	public bool VoicePlayNow(){
		if (audio.isPlaying) {return true;}
		return false;
	}
}
