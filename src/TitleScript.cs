/*
 * Runs the title screen: a timed intro of title pages, then a main menu and a gallery submenu
 * drawn with immediate-mode GUI, then the move to another scene. Update advances titletype, a
 * state number that every method reads, while OnGUI draws and takes mouse clicks for the current
 * state and HoverChack swaps button images under the pointer. A choice sets asn and moves
 * titletype to 10 or 11; AcrossScene then picks the scene name, and Update loads it once
 * acrosstimer runs out. Images are read from PNG files beside the game data. ChackFullScWin
 * rebuilds the letterbox offsets over several frames when the fullscreen flag flips.
 */
using System.IO;
using UnityEngine;

public class TitleScript : MonoBehaviour{
	/// <summary>
	/// Assigned in Start, so it stays null until this object's first frame.
	/// </summary>
	public static TitleScript instanse;

	/// <summary>
	/// titlecount times each titletype step in seconds and goes back to 0 on each change; timecount
	/// is the delay before HoverChack clears hover images once the pointer leaves.
	/// </summary>
	float timecount, titlecount;
	/// <summary>
	/// Index 0 is the full page image; 1 to 5 are main-menu buttons and 7 to 10 gallery buttons,
	/// matching the pos indices and the tooltip strings HoverChack compares.
	/// </summary>
	Texture2D[] t2d;
	/// <summary>
	/// cc2d is drawn just behind the keyboard-selected button; bgblack covers the screen while blsw
	/// is true.
	/// </summary>
	Texture2D cc2d, bgblack;
	GUIStyle[] style = new GUIStyle[11];
	int CursorNum;
	/// <summary>
	/// 20 to 28 are the intro pages, 1 is the last pause before the music, 3 the main menu, 5 the
	/// gallery menu, 4 and 6 the slides between them, and 10 and 11 the exits from the main and
	/// gallery menus.
	/// </summary>
	int titletype;
	
	/// <summary>
	/// nowflg marks which button is hovered in this pass and didflg which hover image was last
	/// loaded, so a texture is reloaded only when the two differ.
	/// </summary>
	int[] nowflg = new int[20];
	int[] didflg = new int[20];

	int size = 13;
	string[] soundname;
	string bgmname;

	/// <summary>
	/// oldFscreen is the fullscreen flag last seen by ChackFullScWin, compared every frame to
	/// detect a toggle.
	/// </summary>
	bool oldFscreen, windowresetflg;
	float feedcnt;

	public SpriteRenderer[] sr;

	/// <summary>
	/// Step of the multi-frame fullscreen switch in ChackFullScWin; 0 means idle.
	/// </summary>
	int cfwcnt;
	string GameFrom;

	/// <summary>
	/// Pixel offsets that centre the 1280x720 layout on a fullscreen display of another aspect
	/// ratio; both stay 0 in a window.
	/// </summary>
	float winaspx, winaspy;

	/// <summary>
	/// Taller-than-16:9 screens get a vertical offset, wider ones a horizontal one. Example
	/// 1280x1024: 1024*16 &gt; 1280*9, asp = 1280*1024/1280 = 1024, winaspy = (1024-720)/2 = 152.
	/// Example 2560x1080: asp = 720*2560/1080 ≈ 1706.7, winaspx ≈ 213.3.
	/// </summary>
	void Awake () {
		oldFscreen = Screen.fullScreen;

		if(Screen.fullScreen){
			if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
				float gendata = 1280*Screen.currentResolution.height;
				float asp = gendata/Screen.currentResolution.width;
				winaspy = (asp - 720)/2 ;
			}else{
				float gendata = 720*Screen.currentResolution.width;
				float asp = gendata/Screen.currentResolution.height;
				winaspx = (asp - 1280)/2;
			}
		}
	}
	
	void Start () {
		FadeInOutScript.StartAlphaFade( Color.black, true, 2f, 0f ) ;
		// The previous scene's "from" value must be read before it is overwritten with GameTitle
		// on the next line.
		GameFrom = PlayerPrefs.GetString("from");
		PlayerPrefs.SetString("from","GameTitle");
		PlayerPrefs.SetString("jumptarget","");
		instanse = this;

		// Every slot starts as an empty texture, so slots not loaded below (4 and 6) are not null
		// when OnGUI reads their width.
		t2d = new Texture2D[size];
		for(int i = 0; i < size ; i++){
			t2d[i] = new Texture2D(0, 0);

		}

		for(int i = 0; i < 20; i++){
			nowflg[i] = 0;
			didflg[i] = 0;
		}

		titlecount = 0;
		// 20 starts the intro; the branches below replace it with 3 when returning from another
		// scene.
		titletype = 20;
		cc2d = new Texture2D(0, 0);
		cc2d = LoadTexture2D ("system", "red");
		bgblack = new Texture2D(0, 0);
		bgblack = LoadTexture2D ("bgimage", "black");
		t2d[0] = LoadTexture2D ("titleimage", "titlepage1");
		t2d[1] = LoadTexture2D ("titleimage", "title_start");
		t2d[2] = LoadTexture2D ("titleimage", "title_load");
		t2d[3] = LoadTexture2D ("titleimage", "title_config");
		t2d[5] = LoadTexture2D ("titleimage", "title_exit");
		t2d[7] = LoadTexture2D ("titleimage", "title_cg");
		t2d[8] = LoadTexture2D ("titleimage", "title_scene");
		t2d[9] = LoadTexture2D ("titleimage", "title_sound");
		t2d[10] = LoadTexture2D ("titleimage", "title_back");
		t2d[11] = LoadTexture2D ("titleimage", "titlepage1");
		t2d[12] = LoadTexture2D ("titleimage", "titlepage2");

		// Must run before the branches below, which pass bgmname to LoadSound.
		SoundNameRead();
		if(GameFrom == "GameMain" || GameFrom == "GameConfig" || GameFrom == "LoadScene" || GameFrom == "SaveScene"){
			titletype = 3;
			t2d[0] = LoadTexture2D ("titleimage", "titlepage5");
			
			// The music restarts only when the base pref names another screen; AcrossScene writes
			// GameTitle there when leaving this screen.
			if(PlayerPrefs.GetString("base") != "GameTitle"){
				PlayerPrefs.SetString("base","GameTitle");
				CreateSoundScript.instanse.LoadSound(bgmname);
			}
		}

		if(GameFrom == "CGMode" || GameFrom == "SceneMode" || GameFrom == "SoundMode"){
			titletype = 3;
			t2d[0] = LoadTexture2D ("titleimage", "titlepage5");
			CreateSoundScript.instanse.LoadSound(bgmname);
		}

		// A new GUIStyle has no background, so each GUI.Button shows only its texture.
		for(int i = 0; i < 11; i++){
			style[i] = new GUIStyle();
			style[i].fontSize = 22;
		}

		SetPos();
	}

	/// <summary>
	/// Layout positions in 1280x720 pixels, indexed like t2d; SetPos fills them.
	/// </summary>
	Vector2[] pos = new Vector2[11]; 

	void SetPos(){
		pos[0] = new Vector2(0,0);	// bg
		pos[1] = new Vector2(136,422);	// start
		pos[2] = new Vector2(13600,42200);	// load
		pos[3] = new Vector2(136,485);	// config
		pos[4] = new Vector2(13600,54800);	// gallery
		pos[5] = new Vector2(136,548);	// exit
		pos[6] = new Vector2(136,359);
		pos[7] = new Vector2(136,359);	// cg
		pos[8] = new Vector2(136,422);	// scene
		pos[9] = new Vector2(136,485);	// sound
		pos[10] = new Vector2(136,548);	// back
		
		// The offsets must be reapplied whenever winaspx or winaspy change, so ChackFullScWin
		// calls SetPos again. Example: winaspy 152 moves start from y 422 to 574.
		for(int i = 0; i < 11; i++){
			pos[i].x += winaspx;
			pos[i].y += winaspy;
		}
	}
	
	void Update () {

		// A click or Return during the intro sets titlecount past every step length, so the
		// current step ends this frame; each press skips only one step.
		if(titletype > 19){
			if(Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonUp(0)){
				titlecount = 10; 
			}
		}
		
		// Each intro state waits out titlecount, then resets it, moves to the next state and
		// starts a fade. Later blocks in this method run in the same frame, so the new state
		// starts counting at once.
		if(titletype == 20){
			if(titlecount < 3){				
				titlecount += Time.deltaTime ;
			}else{
				titlecount = 0;
				titletype = 21;
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
			}
		}

		if(titletype == 21){
			if(titlecount < 1){				
				titlecount += Time.deltaTime ;
			}else{
				titletype = 22;
				titlecount = 0;
			}
		}

		if(titletype == 22){
			// titlecount is exactly 0 only in the frame state 22 is entered, so page 2 loads and
			// its fade starts once.
			if(titlecount == 0){
				t2d[0] = LoadTexture2D("titleimage","titlepage2");
				FadeInOutScript.StartAlphaFade( Color.black, true, 2f, 1.0f ) ;
			}
			
			if(titlecount < 0.1){				
				titlecount += Time.deltaTime ;
			}else{
				titletype = 23;
				titlecount = 0;
			}
		}

		if(titletype == 23){
			if(titlecount < 5){				
				titlecount += Time.deltaTime ;
			}else{
				titletype = 24;
				titlecount = 0;
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
			}
		}

		if(titletype == 24){
			if(titlecount < 1){				
				titlecount += Time.deltaTime ;
			}else{
				titletype = 25;
				titlecount = 0;
				t2d[0] = LoadTexture2D("titleimage","titlepage3");
				FadeInOutScript.StartAlphaFade( Color.black, true, 2f, 1.0f ) ;
			}
		}

		if(titletype == 25){
			if(titlecount < 5){				
				titlecount += Time.deltaTime ;
			}else{
				titletype = 26;
				titlecount = 0;
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
			}
		}

		if(titletype == 26){
			if(titlecount < 1){				
				titlecount += Time.deltaTime ;
			}else{
				titletype = 27;
				titlecount = 0;
				t2d[0] = LoadTexture2D("titleimage","titlepage4");
				FadeInOutScript.StartAlphaFade( Color.black, true, 2f, 1.0f ) ;
			}
		}

		if(titletype == 27){
			if(titlecount < 5){				
				titlecount += Time.deltaTime ;
			}else{
				titletype = 28;
				titlecount = 0;
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
			}
		}

		if(titletype == 28){
			if(titlecount < 1){				
				titlecount += Time.deltaTime ;
			}else{
				// After the last page, state 1 shows the menu page for one second before the music
				// starts.
				titletype = 1;
				titlecount = 0;
				t2d[0] = LoadTexture2D("titleimage","titlepage5");
				FadeInOutScript.StartAlphaFade( Color.black, true, 2f, 1.0f ) ;
			}
		}

		if(titletype == 1){
			if(titlecount < 1){				
				titlecount += Time.deltaTime ;
			}else{
				CreateSoundScript.instanse.LoadSound(bgmname);
				titlecount = 0;
				titletype = 3;
			}
		}

		// Escape from either menu goes to state 10 and asks InformationScript to end the game.
		if(titletype == 5 || titletype == 3){
			if( Input.GetKey(KeyCode.Escape)){
				titletype = 10;
				InformationScript.instanse.LogEndGame();
			}
			
			CursorControll();
		}

		// State 4 lasts 0.6 s while tmcount slides the main buttons left, then the gallery menu
		// opens.
		if(titletype == 4){
			if(titlecount < 0.6){				
				titlecount += Time.deltaTime ;
			}else{
				titlecount = 0;
				titletype = 5 ;
				t2d[4] = LoadTexture2D ("titleimage", "title_gallery");
				Debug.Log(titlecount);
			}
		}

		if(titletype == 6){
			if(titlecount < 0.6){				
				titlecount += Time.deltaTime ;
			}else{
				titlecount = 0;
				titletype = 3 ;
				t2d[10] = LoadTexture2D ("titleimage", "title_back");
				Debug.Log(titlecount);
			}
		}

		
		// On the first frame of state 10 or 11, ass is 0, so AcrossScene runs once and the start
		// sound plays; ass = 1 blocks repeats until InfoReset clears it.
		if(titletype == 10 || titletype == 11){
			if(ass == 0){
				AcrossScene();
				ass = 1;
				CreateSeScript.instanse.LoadSE("sys_start");
			}else if(acrossnow){
				if(Input.GetMouseButtonDown(0) || Input.anyKeyDown){
					blsw = true;
				}

				acrosstimer -= Time.deltaTime;
				// Once acrosstimer (starting at 1 s) drops below 0, the chosen scene loads; with
				// asn 4 no scene name is set, so nothing loads here.
				if(acrosstimer < 0 && lebelname != string.Empty){
				  Application.LoadLevel(lebelname);
					acrosstimer = 1f;
				}
			}
			
			// While no dialog is shown, any key or click sets blsw and draws the black cover.
			if(!InformationScript.instanse.showDaialog){
				if(Input.GetMouseButtonDown(0) || Input.anyKeyDown){
					blsw = true;
				}
			}
		}
		

	

		// In states 4 and 6, tmcount falls by 2000 per second toward -600, taking about 0.3 s. In
		// states 3 and 5 it rises back and is clamped to 0, which ends the slide. Example at 60
		// fps: about 33 px per frame.
		if(changeswitch){
			if(titletype == 4 || titletype == 6){
				if(tmcount > -600){
					tmcount -= Time.deltaTime * 2000 ; 
				}
			}

			if(titletype == 5 || titletype == 3){
				if(tmcount < 0){
					tmcount += Time.deltaTime * 2000 ; 
					if(tmcount > 0){
						tmcount = 0;
					}
				}else{
					changeswitch = false;
				}
			}
		}
		
		// Runs before the size check below, which forces a 1280x720 window whenever fullscreen is
		// off.
		ChackFullScWin();
		
		if(!Screen.fullScreen){
			if(Screen.width != 1280 || Screen.height != 720){
				Screen.SetResolution(1280, 720, false);
			}
		}
	}

	/// <summary>
	/// When the fullscreen flag changes, step 1 waits until feedcnt (0.8 s) runs out and sets the
	/// black cover. Step 2 sets a 1280x720 window, step 3 sets the final mode and offsets, and step
	/// 4 removes the cover and starts a fade. Each step returns, so they fall on separate frames.
	/// </summary>
	void ChackFullScWin (){

		if(feedcnt != 0){
			feedcnt -= Time.deltaTime;
			if(feedcnt < 0){
				feedcnt = 0;
			}
		}

		if(cfwcnt == 5){
			oldFscreen = Screen.fullScreen;
			cfwcnt = 0;
		}else if(cfwcnt == 4){
			// Step 4: the resolution change is done, so the cover is dropped and a fade starts.
			cfwcnt = 0;
			blsw = false;
			FadeInOutScript.StartAlphaFade( Color.black, true, 1f, 0.1f ) ;
			return;
		}else if(cfwcnt == 3){
			// Step 3 uses the flag recorded at detection, so the windowed mode set in step 2 does
			// not change which mode is kept. Example: Screen.width 1280 on a 1280x1024 display
			// gives asp 1024, fullscreen 1280x1024 and winaspy 152.
			if(oldFscreen){
				if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
					float gendata = Screen.width*Screen.currentResolution.height;
					float asp = gendata/Screen.currentResolution.width;
					Screen.SetResolution(1280, (int)asp, true);
					winaspy = (asp - 720)/2 ;
				}else{
					float gendata = Screen.height*Screen.currentResolution.width;
					float asp = gendata/Screen.currentResolution.height;
					Screen.SetResolution((int)asp, 720, true);
					winaspx = (asp - 1280)/2;
				}
				
				SetPos();
				
			}else{
				Screen.SetResolution(1280, 720, false);

				winaspx = 0;
				winaspy = 0;
				SetPos();
			}
			
			cfwcnt = 4;
			return;
		}else if(cfwcnt == 2){
			Screen.SetResolution(1280, 720, false);
			cfwcnt = 3;
			return;
		}else if(cfwcnt == 1 && feedcnt == 0){
			blsw = true;
			cfwcnt = 2;
			return;
		}else if(oldFscreen != Screen.fullScreen && cfwcnt == 0){
			oldFscreen = Screen.fullScreen;
			
			cfwcnt = 1;
			
			FadeInOutScript.StartAlphaFade( Color.black, false, 1.5f, 0.1f ) ;
			
			feedcnt = 0.8f;
			
			if(oldFscreen){
				Screen.SetResolution(1280, 720, false);
			}else{
				if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
					float gendata = Screen.width*Screen.currentResolution.height;
					float asp = gendata/Screen.currentResolution.width;
					Screen.SetResolution(1280, (int)asp, true);
					winaspy = (asp - 720)/2 ;
				}else{
					float gendata = Screen.height*Screen.currentResolution.width;
					float asp = gendata/Screen.currentResolution.height;
					Screen.SetResolution((int)asp, 720, true);
					winaspx = (asp - 1280)/2;
				}
				
			}
		}
	}
	
	void ChackFullScreen (){

		if(feedcnt != 0){
			feedcnt -= Time.deltaTime;
			if(feedcnt < 0){
				feedcnt = 0;
			}
		}
		if(windowresetflg && feedcnt == 0){
			Screen.SetResolution(1280, 720, false);
			windowresetflg = false;
		}

		if(oldFscreen != Screen.fullScreen){
			
			oldFscreen = Screen.fullScreen;
			
			if(Screen.fullScreen){

				if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
					float gendata = Screen.width*Screen.currentResolution.height;
					float asp = gendata/Screen.currentResolution.width;
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution(1280, (int)asp, true);
					winaspy = (asp - 720)/2 ;
				}else{
					float gendata = Screen.height*Screen.currentResolution.width;
					float asp = gendata/Screen.currentResolution.height;
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution((int)asp, 720, true);
					winaspx = (asp - 1280)/2;
				}
				
				SetPos();
				
			}else{
				Screen.SetResolution(1280, 720, false);
				windowresetflg = true;
				feedcnt = 1;

				winaspx = 0;
				winaspy = 0;
				SetPos();
			}
		}
	}

	/// <summary>
	/// Arrow keys move CursorNum within 1 to 5 on the main menu and 2 to 5 in the gallery; 0 means
	/// no selection yet, and the first press jumps to the top item.
	/// </summary>
	void CursorControll (){
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			if(titletype == 3){
				if(CursorNum == 0){
					CursorNum = 1;
				}else if (CursorNum == 2){
					CursorNum = 1;
				}else if (CursorNum == 3){
					CursorNum = 2;
				}else if (CursorNum == 4){
					CursorNum = 3;
				}else if (CursorNum == 5){
					CursorNum = 4;
				}
	
			}else if(titletype == 5){
				if(CursorNum == 0){
					CursorNum = 2;
				}else if(CursorNum == 3){
					CursorNum = 2;
				}else if(CursorNum == 4){
					CursorNum = 3;
				}else if(CursorNum == 5){
					CursorNum = 4;
				}
			}
		}else if(Input.GetKeyDown(KeyCode.DownArrow)){
			if(titletype == 3){
				if(CursorNum == 0){
					CursorNum = 1;
				}else if(CursorNum == 1){
					CursorNum = 2;
				}else if(CursorNum == 2){
					CursorNum = 3;
				}else if(CursorNum == 3){
					CursorNum = 4;
				}else if(CursorNum == 4){
					CursorNum = 5;
				}
			}else if(titletype == 5){
				if(CursorNum == 0){
					CursorNum = 2;
				}else if (CursorNum == 2){
					CursorNum = 3;
				}else if (CursorNum == 3){
					CursorNum = 4;
				}else if (CursorNum == 4){
					CursorNum = 5;
				}
			}
		}else if(Input.GetKeyDown(KeyCode.RightArrow)){

		}else if(Input.GetKeyDown(KeyCode.LeftArrow)){
		}else if(Input.GetKeyDown(KeyCode.Return)){
			// Return acts like a click on the selected button: it sets asn for AcrossScene, shows
			// the pressed image and changes state.
			if(titletype == 3){
				if (CursorNum == 1){
					asn = 1;
					titletype = 10;
					t2d[1] = LoadTexture2D ("titleimage", "title_start_on");
				}else if(CursorNum == 2){
					asn = 2;
					titletype = 10;
					t2d[2] = LoadTexture2D ("titleimage", "title_load_on");
				}else if (CursorNum == 3){
					asn = 3;
					titletype = 10;
					t2d[3] = LoadTexture2D ("titleimage", "title_config_on");
				}else if (CursorNum == 4){
					t2d[4] = LoadTexture2D("titleimage", "title_gallery_on");
					titletype = 4;

					// The cursor is cleared because the gallery uses a different range of
					// CursorNum values.
					CursorNum = 0;
					changeswitch = true;
				}else if (CursorNum == 5){
					asn = 4;
					titletype = 10;
					t2d[5] = LoadTexture2D ("titleimage", "title_exit_on");
				}

				
			}else if(titletype == 5){
				if (CursorNum == 2){
					asn = 1;
					titletype = 11;
					t2d[7] = LoadTexture2D ("titleimage", "title_cg_on");
				}else if (CursorNum == 3){
					asn = 2;
					titletype = 11;
					t2d[8] = LoadTexture2D ("titleimage", "title_scene_on");
				}else if (CursorNum == 4){
					asn = 3;
					titletype = 11;
					t2d[9] = LoadTexture2D ("titleimage", "title_sound_on");
				}else if (CursorNum == 5){
					titletype = 6;
					changeswitch = true;

					CursorNum = 0;
					t2d[10] = LoadTexture2D("titleimage", "title_back_on");

				}
			}
		}
	}

	/// <summary>
	/// Called at the end of OnGUI, so GUI.tooltip holds the tooltip string of the button under the
	/// pointer in that pass, or is empty.
	/// </summary>
	void HoverChack (){

		string tooltipchack = GUI.tooltip;
		if(tooltipchack != string.Empty){

			// While any button is hovered, the clear delay is held at 0.3 s.
			timecount = 0.3f;

			int tm = 0;

			if(titletype == 3){
				if(tooltipchack == "1"){
					nowflg[1] = 1;
				}else{
					nowflg[1] = 0;
				}
	
				if(tooltipchack == "2"){
					nowflg[2] = 1;
				}else{
					nowflg[2] = 0;
				}
	
				if(tooltipchack == "3"){
					nowflg[3] = 1;
				}else{
					nowflg[3] = 0;
				}
	
				if(tooltipchack == "4"){
					nowflg[4] = 1;
				}else{
					nowflg[4] = 0;
				}
	
				if(tooltipchack == "5"){
					nowflg[5] = 1;
				}else{
					nowflg[5] = 0;
				}
	
				// An image is loaded only on a change of hover state; tm records a newly hovered
				// button for the sound below.
				if(nowflg[1] != didflg[1]){
					didflg[1] = nowflg[1] ;
					if(tooltipchack == "1"){
						tm = 1;
						t2d[1] = LoadTexture2D ("titleimage", "title_start_on");
					}else{
						t2d[1] = LoadTexture2D ("titleimage", "title_start");
					}
				}
	
				if(nowflg[2] != didflg[2]){
					didflg[2] = nowflg[2] ;
					if(tooltipchack == "2"){
						tm = 1;
						t2d[2] = LoadTexture2D ("titleimage", "title_load_on");
					}else{
						t2d[2] = LoadTexture2D ("titleimage", "title_load");
					}
				}
	
				if(nowflg[3] != didflg[3]){
					didflg[3] = nowflg[3] ;
					if(tooltipchack == "3"){
						tm = 1;
						t2d[3] = LoadTexture2D ("titleimage", "title_config_on");
					}else{
						t2d[3] = LoadTexture2D ("titleimage", "title_config");
					}
				}
	
				if(nowflg[4] != didflg[4]){
					didflg[4] = nowflg[4] ;
					if(tooltipchack == "4"){
						tm = 1;
						t2d[4] = LoadTexture2D ("titleimage", "title_gallery_on");
					}else{
						t2d[4] = LoadTexture2D ("titleimage", "title_gallery");
					}
				}
	
				if(nowflg[5] != didflg[5]){
					didflg[5] = nowflg[5] ;
					if(tooltipchack == "5"){
						tm = 1;
						t2d[5] = LoadTexture2D ("titleimage", "title_exit_on");
					}else{
						t2d[5] = LoadTexture2D ("titleimage", "title_exit");
					}
				}
	
			}
		
			if(titletype == 5){
				if(tooltipchack == "7"){
					nowflg[7] = 1;
				}else{
					nowflg[7] = 0;
				}
				
				if(tooltipchack == "8"){
					nowflg[8] = 1;
				}else{
					nowflg[8] = 0;
				}
				
				if(tooltipchack == "9"){
					nowflg[9] = 1;
				}else{
					nowflg[9] = 0;
				}
				
				if(tooltipchack == "10"){
					nowflg[10] = 1;
				}else{
					nowflg[10] = 0;
				}
				
				if(nowflg[7] != didflg[7]){
					didflg[7] = nowflg[7] ;
					if(tooltipchack == "7"){
						tm = 1;
						t2d[7] = LoadTexture2D ("titleimage", "title_cg_on");
					}else{
						t2d[7] = LoadTexture2D ("titleimage", "title_cg");
					}
				}
				
				if(nowflg[8] != didflg[8]){
					didflg[8] = nowflg[8] ;
					if(tooltipchack == "8"){
						tm = 1;
						t2d[8] = LoadTexture2D ("titleimage", "title_scene_on");
					}else{
						t2d[8] = LoadTexture2D ("titleimage", "title_scene");
					}
				}
				
				if(nowflg[9] != didflg[9]){
					didflg[9] = nowflg[9] ;
					if(tooltipchack == "9"){
						tm = 1;
						t2d[9] = LoadTexture2D ("titleimage", "title_sound_on");
					}else{
						t2d[9] = LoadTexture2D ("titleimage", "title_sound");
					}
				}
				
				if(nowflg[10] != didflg[10]){
					didflg[10] = nowflg[10] ;
					if(tooltipchack == "10"){
						tm = 1;
						t2d[10] = LoadTexture2D ("titleimage", "title_back_on");
					}else{
						t2d[10] = LoadTexture2D ("titleimage", "title_back");
					}
				}
				
			}
			// The hover sound plays once per button entered, not every pass.
			if( tm == 1 ){
				CreateSeScript.instanse.LoadSE("sys_over");
			}
		}else{
			// OnGUI runs more than once per frame, so this countdown moves faster than real time.
			// After the first clear, timecount is reset to 1 s, so later clears wait longer.
			timecount -= Time.deltaTime;
			if(timecount < 0){
				timecount = 1f;
				if(titletype == 3){
					if(didflg[1] == 1){
						nowflg[1] = 0 ;
						didflg[1] = 0 ;
						t2d[1] = LoadTexture2D ("titleimage", "title_start");
					}
		
					if(didflg[2] == 1){
						nowflg[2] = 0 ;
						didflg[2] = 0 ;
						t2d[2] = LoadTexture2D ("titleimage", "title_load");
					}
		
					if(didflg[3] == 1){
						nowflg[3] = 0 ;
						didflg[3] = 0 ;
						t2d[3] = LoadTexture2D ("titleimage", "title_config");
					}
		
					if(didflg[4] == 1){
						nowflg[4] = 0 ;
						didflg[4] = 0 ;
						t2d[4] = LoadTexture2D ("titleimage", "title_gallery");
					}
		
					if(didflg[5] == 1){
						nowflg[5] = 0 ;
						didflg[5] = 0 ;
						t2d[5] = LoadTexture2D ("titleimage", "title_exit");
					}
				}else if(titletype == 5){
					if(didflg[7] == 1){
						nowflg[7] = 0 ;
						didflg[7] = 0 ;
						t2d[7] = LoadTexture2D ("titleimage", "title_cg");
					}
					
					if(didflg[8] == 1){
						nowflg[8] = 0 ;
						didflg[8] = 0 ;
						t2d[8] = LoadTexture2D ("titleimage", "title_scene");
					}
					
					if(didflg[9] == 1){
						nowflg[9] = 0 ;
						didflg[9] = 0 ;
						t2d[9] = LoadTexture2D ("titleimage", "title_sound");
					}
					
					if(didflg[10] == 1){
						nowflg[10] = 0 ;
						didflg[10] = 0 ;
						t2d[10] = LoadTexture2D ("titleimage", "title_back");
					}
				}
			}
		}
	}

	/// <summary>
	/// acrosstimer is the wait before loading lebelname; it goes back to 1 s after each load call.
	/// lebelname stays empty until AcrossScene sets it.
	/// </summary>
	float acrosstimer = 1f;
	string lebelname = string.Empty;
	/// <summary>
	/// Reads titletype and asn from the selection and starts the fade-out; acrossnow lets Update
	/// count down and load lebelname.
	/// </summary>
	void AcrossScene(){

		PlayerPrefs.SetString("base","GameTitle");

		if(titletype == 10){
			if(asn == 1){	//ゲームスタート
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
				lebelname = "GameMain";
				acrossnow = true;
			}else if(asn == 2){	//ロード
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
				lebelname = "LoadScene";
				acrossnow = true;
			}else if(asn == 3){	//コンフィグ
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
				lebelname = "GameConfig";
				acrossnow = true;
			}else if(asn == 4){	//ゲーム終了
				InformationScript.instanse.LogEndGame();
			}
		}

		if(titletype == 11){
			if(asn == 1){	//CGモード
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
				lebelname = "CGMode";
				acrossnow = true;
			}else if(asn == 2){	//SCENEモード
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
				lebelname = "SceneMode";
				acrossnow = true;
			}else if(asn == 3){	//SOUNDモード
				FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f ) ;
				lebelname = "SoundMode";
				acrossnow = true;
			}
		}
	}
	
	float tmcount;
	bool changeswitch;
	/// <summary>
	/// blsw draws the black cover over everything; acrossnow marks that a scene load is pending.
	/// </summary>
	bool blsw , acrossnow;
	/// <summary>
	/// ass guards the one-time AcrossScene call; asn is the chosen item: 1 to 4 on the main menu (4
	/// is exit) and 1 to 3 in the gallery.
	/// </summary>
	int ass,asn;

	void OnGUI () {
		// The page is drawn at the letterbox offset in its native size.
		GUI.DrawTexture(new Rect(winaspx,winaspy,t2d[0].width ,t2d[0].height),t2d[0]);

		// In the gallery, CursorNum 2 to 5 maps to buttons 7 to 10. Example: CursorNum 3 gives cn
		// 8, the scene button.
		int cn = (titletype == 5 || titletype == 11) ? CursorNum + 5 : CursorNum;
		if(0 < CursorNum && CursorNum < 10){
			// Drawn before the buttons and 1 px larger on each side, so it shows as a frame around
			// the selected button.
			GUI.DrawTexture(new Rect(pos[cn].x-1,pos[cn].y-1,t2d[cn].width + 2,t2d[cn].height + 2),cc2d);
		}

		if(titletype == 3){
			
			// GUI.Button returns true on release inside the button; the extra check accepts the
			// click only in the frame the left mouse button goes up.
			if(GUI.Button(new Rect(pos[1].x + tmcount,pos[1].y,t2d[1].width,t2d[1].height),new GUIContent(t2d[1],"1"),style[1])){
				if(Input.GetMouseButtonUp(0)){
					asn = 1;
					titletype = 10;
					Debug.Log("scene");
					t2d[1] = LoadTexture2D ("titleimage", "title_start_on");
				}
			}

			if(GUI.Button(new Rect(pos[2].x + tmcount,pos[2].y,t2d[2].width,t2d[2].height),new GUIContent(t2d[2],"2"),style[2])){
				if(Input.GetMouseButtonUp(0)){
					asn = 2;
					titletype = 10;
					t2d[2] = LoadTexture2D ("titleimage", "title_load_on");
				}
			}

			if(GUI.Button(new Rect(pos[3].x + tmcount,pos[3].y,t2d[3].width,t2d[3].height),new GUIContent(t2d[3],"3"),style[3])){
				if(Input.GetMouseButtonUp(0)){
					asn = 3;
					titletype = 10;
					t2d[3] = LoadTexture2D ("titleimage", "title_config_on");
				}
			}

			if(GUI.Button(new Rect(pos[4].x + tmcount,pos[4].y,t2d[4].width,t2d[4].height),new GUIContent(t2d[4],"4"),style[4])){
				if(Input.GetMouseButtonUp(0)){
					t2d[4] = LoadTexture2D ("titleimage", "title_gallery_on");
					titletype = 4;
					changeswitch = true;
				}
			}

			if(GUI.Button(new Rect(pos[5].x + tmcount,pos[5].y,t2d[5].width,t2d[5].height),new GUIContent(t2d[5],"5"),style[5])){
				if(Input.GetMouseButtonUp(0)){
					asn = 4;
					t2d[5] = LoadTexture2D ("titleimage", "title_exit_on");
					titletype = 10;
				}
			}

		}else if(titletype == 1 || titletype == 2 || titletype == 4 || titletype == 10){
			GUI.DrawTexture(new Rect(pos[1].x + tmcount,pos[1].y,t2d[1].width,t2d[1].height),t2d[1]);
			GUI.DrawTexture(new Rect(pos[2].x + tmcount,pos[2].y,t2d[2].width,t2d[2].height),t2d[2]);
			GUI.DrawTexture(new Rect(pos[3].x + tmcount,pos[3].y,t2d[3].width,t2d[3].height),t2d[3]);
			GUI.DrawTexture(new Rect(pos[4].x + tmcount,pos[4].y,t2d[4].width,t2d[4].height),t2d[4]);
			GUI.DrawTexture(new Rect(pos[5].x + tmcount,pos[5].y,t2d[5].width,t2d[5].height),t2d[5]);

		}else if(titletype == 5){

			if(GUI.Button(new Rect(pos[7].x + tmcount,pos[7].y,t2d[7].width,t2d[7].height),new GUIContent(t2d[7],"7"),style[7])){
				if(Input.GetMouseButtonUp(0)){
					asn = 1;
					titletype = 11;
					Debug.Log("CGmode");
					t2d[7] = LoadTexture2D ("titleimage", "title_cg_on") ;
				}
			}

			if(GUI.Button(new Rect(pos[8].x + tmcount,pos[8].y,t2d[8].width,t2d[8].height),new GUIContent(t2d[8],"8"),style[8])){
				if(Input.GetMouseButtonUp(0)){
					asn = 2;
					titletype = 11;
					Debug.Log("scene");
					t2d[8] = LoadTexture2D ("titleimage", "title_scene_on") ;
				}
			}

			if(GUI.Button(new Rect(pos[9].x + tmcount,pos[9].y,t2d[9].width,t2d[9].height),new GUIContent(t2d[9],"9"),style[9])){
				if(Input.GetMouseButtonUp(0)){
					asn = 3;
					titletype = 11;
					Debug.Log("sound");
					t2d[9] = LoadTexture2D ("titleimage", "title_sound_on") ;
				}
			}

			if(GUI.Button(new Rect(pos[10].x + tmcount,pos[10].y,t2d[10].width,t2d[10].height),new GUIContent(t2d[10],"10"),style[10])){
				if(Input.GetMouseButtonUp(0)){
					Debug.Log("TitleBack");
					t2d[10] = LoadTexture2D ("titleimage", "title_back_on");
					titletype = 6;
					changeswitch = true;
				}
			}

		}else if(titletype == 6 || titletype == 11){
			GUI.DrawTexture(new Rect(pos[7].x + tmcount,pos[7].y,t2d[7].width,t2d[7].height),t2d[7]);
			GUI.DrawTexture(new Rect(pos[8].x + tmcount,pos[8].y,t2d[8].width,t2d[8].height),t2d[8]);
			GUI.DrawTexture(new Rect(pos[9].x + tmcount,pos[9].y,t2d[9].width,t2d[9].height),t2d[9]);
			GUI.DrawTexture(new Rect(pos[10].x + tmcount,pos[10].y,t2d[10].width,t2d[10].height),t2d[10]);
		}
		
		// Drawn after the buttons so it hides them.
		if(blsw){
			GUI.DrawTexture(new Rect(winaspx,winaspy,bgblack.width ,bgblack.height), bgblack);
		}
		// Must stay after the buttons, because GUI.tooltip reflects only controls already drawn in
		// this pass.
		HoverChack();
	}

	/// <summary>
	/// Puts the main menu back and clears ass, so a later choice runs AcrossScene again.
	/// </summary>
	public void InfoReset (){
		ass = 0;
		titletype = 3;
		t2d[5] = LoadTexture2D ("titleimage", "title_exit");
	}

	public void ChangeBG (string file_name){
		t2d[0] = LoadTexture2D ("bgimage", file_name);
	}
	
	/// <summary>
	/// Reads the whole file at once; FileMode.Open throws FileNotFoundException when the file is
	/// absent.
	/// </summary>
	byte[] LoadBytes (string path){
	
		FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryReader bin = new BinaryReader(fs);
		byte[] bytes = bin.ReadBytes((int)bin.BaseStream.Length);
		bin.Close();
	
		return bytes;
	}
	
	public Texture2D LoadTexture2D (string folder_name, string file_name) {
		Texture2D texture;
		texture = new Texture2D(0, 0);
		
		texture.LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png"));
	
		return texture;
	}
	
	/// <summary>
	/// Splits the bgm file into non-empty lines, then splits the first line on spaces and '=' and
	/// keeps its second token as bgmname.
	/// </summary>
	void SoundNameRead(){
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/system/bgm");
		try 
		{
			using (StreamReader sr = 
					new StreamReader(fi.OpenRead(), System.Text.Encoding.UTF8))
			{
				soundname = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			}
		}
		catch (FileNotFoundException)
		{
			Debug.Log("ファイルが見つかりません。");
		}
		
		string filestr = soundname[0];
		string[] filearry ;
		// Example: a first line "bgm = track" gives the tokens "bgm" and "track", so bgmname is
		// "track".
		filearry = filestr.Split(new char[] { ' ', '=' }, System.StringSplitOptions.RemoveEmptyEntries);
		bgmname = filearry[1];
	}
	
	public static string ComeFrom = "GameTitle";
}
