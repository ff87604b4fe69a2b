/*
 * Plays background music from GameMaterial/sound on a persistent AudioSource. While playsw is set,
 * Update restarts the clip whenever it stops and applies the volume every frame, using a quarter
 * of vol while low_switch is on (0.5 becomes 0.125).
 */
using UnityEngine;
using System.IO;
public class CreateSoundScript : MonoBehaviour {
	public static  CreateSoundScript instanse;
	public string url;
	private string oldaudio = string.Empty;
	public float vol= 0.5f;
	public bool low_switch;
	private bool playsw ;
	private bool first = true;
	
	void Awake(){
		DontDestroyOnLoad(transform.gameObject);
	}
	

	void Start () {
		instanse = this;
	}

	void Update () {
		if(first == true){
			first = false;
			vol = QSaveQLoadScript.instanse.BGMvol;
		}
		
		
		if(low_switch==true){
			audio.volume = vol/4;
		}else{
			audio.volume = vol;
		}
		
		if(playsw==true){
			if (!audio.isPlaying && audio.clip.isReadyToPlay) {
				audio.Play();
			}
		}else{
			if (audio.isPlaying) {
				audio.Stop();
			}
		}
	}

	public float CallVol(){
		return vol;
	}

	public void ChackBGMVol(float num){
		vol = num;
		audio.volume = vol;
	}
	


	public void LoadSoundIn(string file_name){
			oldaudio = string.Empty;
			LoadSound(file_name);
	}
	public void LoadSound(string file_name){
		// Equivalent to: base is not GameMain, or the file differs from the last one. In GameMain
		// this keeps a repeated request from restarting the same track, while LoadSoundIn and
		// StopSound clear oldaudio to force a reload.
		if(PlayerPrefs.GetString("base")!="GameMain"||( PlayerPrefs.GetString("base")=="GameMain" && oldaudio!=file_name)){

			oldaudio = file_name;
			url = Application.dataPath + "/../GameMaterial/sound/" + file_name + ".wav";
			if(File.Exists(url)){}else{url = Application.dataPath + "/../GameMaterial/sound/" + file_name + ".ogg";}
			url = "file://" + url;
			WWW www = new WWW(url);
			audio.clip = www.audioClip;
			audio.volume = vol;  
			playsw =true;
			audio.Play();
		}
	}
	public void StopSound(){
		oldaudio = string.Empty;
		playsw=false;
		if (audio.isPlaying) {audio.Stop();}
	}
}
