/*
 * Shows the modal yes/no dialog for quitting, returning to the title, saving, loading and leaving
 * a scene. A Log* method picks the background image and DaialogType, and OnGUI draws the dialog
 * and records the choice in typenum. Update waits about one second, runs selectDo to call back
 * into the requesting screen, then closes the dialog. Escape either forwards to the current
 * screen, chosen by the "from" PlayerPrefs value, or closes an EndGameMain dialog.
 */
using UnityEngine;

public class InformationScript : MonoBehaviour {
	public static InformationScript instanse;
	/// <summary>
	/// 0 means no choice yet. A nonzero value starts the delay in Update and turns the buttons into
	/// plain images in OnGUI.
	/// </summary>
	int typenum;//1=yes,2=no
	float countnum;
	public string DaialogType = string.Empty;
	Vector2[] pos;
	Texture2D[] t2d;
	int size = 4;
	GUIStyle Buttonstyle = new GUIStyle();
	public bool showDaialog;
	/// <summary>
	/// The screen that opened a BaclTitle dialog ("config", "save" or "load"); selectDo uses it to
	/// reset that screen on No.
	/// </summary>
	private string from = string.Empty;
	private string lebelname = string.Empty;
	private int[] nowflg = new int[5]; 
	private int[] didflg = new int[5]; 
	private bool old_flg;
	private float timecount;
	private string GameFrom;
	/// <summary>
	/// Countdown before lebelname is loaded once acrossnow is set, which gives the fade started in
	/// selectDo one second.
	/// </summary>
	private float acrosstimer = 1;
	private bool acrossnow;
	private float winaspx;
	private float winaspy;

	void Awake(){
		if (Screen.fullScreen == true) { 
			if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
				float tmp = 1280 * Screen.currentResolution.height;
				float tmp2 = tmp / Screen.currentResolution.width;
				winaspy = (tmp2-720f)/2f;
			} else { 
				float tmp = 720 * Screen.currentResolution.width;
				float tmp2 = tmp / Screen.currentResolution.height;
				winaspx = (tmp2-1280f)/2f;
			}
		}
	}
	
	void Start () {
		instanse = this;
		t2d = new Texture2D[size];
		pos = new Vector2[size];
		for (int i = 0; i < size; i++) { 
			t2d[i] = new Texture2D(0,0);
		}
		t2d[0] = FileLoad.LoadTexture2D("sysimage", "dialog0");
		t2d[1] = FileLoad.LoadTexture2D("sysimage", "dia_yes");
		t2d[2] = FileLoad.LoadTexture2D("sysimage", "dia_no");
		
		// Centers the dialog in the 1280x720 layout and places Yes 45 px and No 188 px right of
		// its left edge, at its vertical middle. For a 400x200 image: dialog (440,260), Yes
		// (485,360), No (628,360). Only these three slots get the letterbox offset.
		pos[0] = new Vector2(640-t2d[0].width/2, 360-t2d[0].height/2);
		pos[1] = new Vector2(pos[0].x+45, pos[0].y+t2d[0].height/2);
		pos[2] = new Vector2(pos[0].x+188, pos[0].y+t2d[0].height/2);
		for (int i = 0; i < 3; i++) {
			pos[i].x = pos[i].x + winaspx;
			pos[i].y = pos[i].y + winaspy;
		}
	}

	void OnApplicationQuit(){
	}
	public void LogEndGameMain(){
		t2d[0] = FileLoad.LoadTexture2D("sysimage", "dialog0");
		showDaialog = true;
		DaialogType = "EndGameMain";
	}
	
	public void LogEndGame(){
		t2d[0] = FileLoad.LoadTexture2D("sysimage", "dialog0");
		showDaialog = true;
		DaialogType = "EndGame";
	}
	
	public void LogBaclTitle(string afrom){
		from = afrom;
		Debug.Log("callback");
		t2d[0] = FileLoad.LoadTexture2D("sysimage", "dialog1");
		showDaialog = true;
		DaialogType = "BaclTitle";
	}
	
	public void LogDoSave(){
		t2d[0] = FileLoad.LoadTexture2D("sysimage", "dialog2");
		showDaialog = true;
		DaialogType = "DoSave";
	}
	
	public void LogDoLoad(){
		t2d[0] = FileLoad.LoadTexture2D("sysimage", "dialog3");
		showDaialog = true;
		DaialogType = "DoLoad";
	}
	
	public void LogBackScene(){
		t2d[0] = FileLoad.LoadTexture2D("sysimage", "dialog4");
		showDaialog = true;
		DaialogType = "BackScene";
	}
	
	public bool callalog(){
		return showDaialog;
	}
	

	
	
	void Update () {
		
		
		
		// Edge check: sys_dialog plays once when the dialog opens, not on every frame it stays
		// open.
		if(old_flg!=showDaialog){
			old_flg = showDaialog;
			if(showDaialog==true){
				CreateSeScript.instanse.LoadSE("sys_dialog");
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			Debug.Log("plesskey "+showDaialog+ " dai ="+DaialogType);
			GameFrom = PlayerPrefs.GetString("from");
			// With no dialog open, Escape goes to the current screen's own handler; GameTitle has
			// none.
			if(showDaialog==false){
				if(GameFrom=="GameTitle"){}
				if(GameFrom=="SaveScene"){SaveScript.instanse.PushEsc();}
				if(GameFrom=="LoadScene"){LoadScript.instanse.PushEsc();}
				if(GameFrom=="CGMode"){CGModeScript.instanse.PushEsc();}
				if(GameFrom=="SceneMode"){SceneModeScript.instanse.PushEsc();}
				if(GameFrom=="SoundMode"){SoundModeScript.instanse.PushEsc();}
			}else{
				if(DaialogType == "EndGameMain"){
					showDaialog=false;
					CreateMessageWindowGUIScript.instanse.DiaReset();
				}
			}
		}
		// countnum adds frame time until it reaches 1. Then selectDo runs and the dialog closes in
		// the same frame, and both values reset for the next dialog.
		if(typenum!=0){
			if(countnum<1){
				countnum = countnum+Time.deltaTime;
			}else{
				countnum =0;
				selectDo();
				showDaialog = false;
				typenum=0;
			}
		}
		
		
		if(acrossnow){
			acrosstimer -= Time.deltaTime;
			if(acrosstimer<0){
				// Only scene-changing choices set lebelname; the level loads once the timer passes
				// zero.
				if(lebelname != string.Empty){
					Application.LoadLevel(lebelname);
					acrosstimer=1;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Performs the chosen action. Yes quits, fades toward GameTitle or SceneMode, or confirms a
	/// save or load; No asks the requesting screen to reset, and a BackScene No resets
	/// ConfigScript. Afterwards both buttons return to their normal images.
	/// </summary>
	void selectDo(){
		if(typenum==1){
			if(DaialogType == "EndGame"||DaialogType == "EndGameMain"){//title終了の場合はいYes
				Application.Quit();
			}else if(DaialogType == "BaclTitle"){//title戻るの場合はいYes
				FadeInOutScript.StartAlphaFade( Color.black, false, 2.0f, 0.0f );
				lebelname ="GameTitle";
				acrossnow = true;
			}else if(DaialogType == "DoSave"){//セーブする場合はいYes
				SaveScript.instanse.InfoDoSave();
			}else if(DaialogType == "DoLoad"){//ロードする場合はいYes
				LoadScript.instanse.InfoDoLoad();
			}else if(DaialogType == "BackScene"){//場面戻るの場合はいYes
				FadeInOutScript.StartAlphaFade( Color.black, false, 2.0f, 0.0f );
				lebelname ="SceneMode";
				acrossnow = true;
			}
		}else if(typenum==2){
			if(DaialogType == "EndGame"){//title終了の場合いいえNO
				TitleScript.instanse.InfoReset();
			}else if(DaialogType == "EndGameMain"){
				CreateMessageWindowGUIScript.instanse.DiaReset();
			}else if(DaialogType == "BaclTitle"){//title戻るの場合いいえNO
				if(from=="config"){
					ConfigScript.instanse.InfoReset();
				}else if(from=="save"){
					SaveScript.instanse.InfoReset();
				}else if(from=="load"){
					LoadScript.instanse.InfoReset();
				}
			}else if(DaialogType == "DoSave"){//セーブする場合いいえNO
				SaveScript.instanse.InfoReset();
			}else if(DaialogType == "DoLoad"){//ロードする場合いいえNO
				LoadScript.instanse.InfoReset();
			}else if(DaialogType == "BackScene"){//場面戻るの場合いいえNO
				ConfigScript.instanse.InfoReset();
			}
		}
		t2d[1] = FileLoad.LoadTexture2D("sysimage", "dia_yes");
		t2d[2] = FileLoad.LoadTexture2D("sysimage", "dia_no");
	}
	
	void OnGUI () {
		GUI.depth = 0;
		if(showDaialog){
			GUI.DrawTexture(new Rect(pos[0].x, pos[0].y, t2d[0].width, t2d[0].height), t2d[0]);
			if(typenum==0){
	            // A press counts only with a left-button release in the same frame. The tooltips
	            // "1" and "2" feed HoverChack.
	            if (GUI.Button(new Rect(pos[1].x,pos[1].y, t2d[1].width, t2d[1].height), new GUIContent(t2d[1], "1"), Buttonstyle) && (Input.GetMouseButtonUp(0))) {
	               	typenum = 1;
	               	// sys_yes is requested first, but for DoSave and DoLoad the second LoadSE
	               	// replaces the clip before Update starts it, so sys_start is what sounds.
	               	CreateSeScript.instanse.LoadSE("sys_yes");
	               	if(DaialogType == "EndGame"||DaialogType == "EndGameMain"){//title終了の場合はいYes
						CreateSeScript.instanse.LoadSE("sys_yes");
					}else if(DaialogType == "BaclTitle"){//title戻るの場合はいYes
						CreateSeScript.instanse.LoadSE("sys_yes");
					}else if(DaialogType == "DoSave"){//セーブする場合はいYes
						CreateSeScript.instanse.LoadSE("sys_start");
					}else if(DaialogType == "DoLoad"){//ロードする場合はいYes
						CreateSeScript.instanse.LoadSE("sys_start");
					}else if(DaialogType == "BackScene"){//場面戻るの場合はいYes
						CreateSeScript.instanse.LoadSE("sys_yes");
					}
	            }
	            if (GUI.Button(new Rect(pos[2].x,pos[2].y, t2d[2].width, t2d[2].height), new GUIContent(t2d[2], "2"), Buttonstyle) && (Input.GetMouseButtonUp(0))) {
	               	typenum = 2 ;
	               	CreateSeScript.instanse.LoadSE("sys_no");
	               	// No switches to its highlighted image at once and keeps it until selectDo
	               	// reloads the normal one.
	               	t2d[2] = FileLoad.LoadTexture2D("sysimage", "dia_no_on");
	            }
            }else{
            	// After a choice the buttons are plain textures, so clicks do nothing while the
            	// delay runs.
            	GUI.DrawTexture(new Rect(pos[1].x, pos[1].y, t2d[1].width, t2d[1].height), t2d[1]);
            	GUI.DrawTexture(new Rect(pos[2].x, pos[2].y, t2d[2].width, t2d[2].height), t2d[2]);
            }
            
		}
		HoverChack();
	}
	
	
	/// <summary>
	/// Highlights Yes or No while hovered. It reloads the image only when a flag changes and plays
	/// sys_over once for any change. With no tooltip, after a 0.3 s grace and then every 1 s, stale
	/// highlights clear, except on the button matching typenum, so the chosen one stays lit.
	/// </summary>
	void HoverChack() {
         string name = GUI.tooltip ;
            if (name != string.Empty) {
                timecount = 0.3f;
                if(name == "1"){
					nowflg[1] = 1;
				} else { 
					nowflg[1] = 0;
				}
				if(name == "2"){
					nowflg[2] = 1;
				} else { 
					nowflg[2] = 0;
				}
				int ck = 0;
				if (nowflg[1] != didflg[1]){
					ck = 1;
                    didflg[1] = nowflg[1];
                    if (name == "1"){
						t2d[1] = FileLoad.LoadTexture2D("sysimage", "dia_yes_on");
					}else{
						t2d[1] = FileLoad.LoadTexture2D("sysimage", "dia_yes");
					}
                      
                }
                if (nowflg[2] != didflg[2]){
					ck = 1;
                    didflg[2] = nowflg[2];
                    if (name == "2"){
						t2d[2] = FileLoad.LoadTexture2D("sysimage", "dia_no_on");
					}else{
						t2d[2] = FileLoad.LoadTexture2D("sysimage", "dia_no");
					}
                      
                }
                if(ck==1){CreateSeScript.instanse.LoadSE("sys_over");}
            } else {
                timecount -= Time.deltaTime;
                if (timecount < 0) {
                    timecount = 1.0f;
                    if (didflg[1] == 1) {
						if(typenum != 1){
	                        nowflg[1] = 0;
	                        didflg[1] = 0;
	                        t2d[1] = FileLoad.LoadTexture2D("sysimage", "dia_yes");
                    	}
                    }
                     if (didflg[2] == 1) {
						if(typenum != 2){
	                        nowflg[2] = 0;
	                        didflg[2] = 0;
	                        t2d[2] = FileLoad.LoadTexture2D("sysimage", "dia_no");
                    	}
                    }
				}
			}
	}
}
