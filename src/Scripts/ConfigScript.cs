/*
 * Runs the game's settings screen on Unity's immediate-mode GUI: it loads saved options from a
 * text file, draws a 1280x720 layout of image buttons and volume sliders, and writes the options
 * back when leaving the scene or quitting. Update drives a small state machine in the static
 * typenum (fade-in wait, interactive, leaving, reset), and OnGUI draws either live widgets or
 * inert copies depending on that state. Buttons, textures, positions and hover tooltips share one
 * index scheme, so slot N of t2d, pos, nowflg and didflg and tooltip "N" all describe the same
 * control. A second counter, cfwcnt, sequences fullscreen and windowed switches behind a black
 * cover while recomputing layout offsets for the screen's aspect ratio.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class ConfigScript : MonoBehaviour {
	/// <summary>
	/// Set in Start so other scripts can reach the live settings screen; it stays null until this
	/// component's Start has run.
	/// </summary>
	public static ConfigScript instanse = null;

	/// <summary>
	/// One texture per control slot; each hover, click or option change replaces a slot with a
	/// newly loaded image, and ResetButton periodically unloads the ones no longer referenced.
	/// </summary>
	Texture2D[] t2d;
	/// <summary>
	/// Number of slots in t2d, and the loop bound for creating textures and offsetting positions;
	/// the pos, nowflg and didflg arrays are separately sized 30 and must stay in step with it.
	/// </summary>
	int size = 30;
	GUIStyle Buttonstyle = new GUIStyle();
	/// <summary>
	/// Top-left corner of each control in 1280x720 design coordinates, plus the letterbox offset
	/// that SetPos adds.
	/// </summary>
	Vector2[] pos = new Vector2[30];
	/// <summary>
	/// Hover state seen on this GUI pass (1 = the tooltip names this slot), compared with didflg to
	/// detect changes.
	/// </summary>
	int[] nowflg = new int[30];
	/// <summary>
	/// Hover state already reflected in t2d, so a texture is reloaded only when the hover state
	/// actually flips.
	/// </summary>
	int[] didflg = new int[30];
	/// <summary>
	/// Seconds elapsed in the timed start-up states 1 and 2; each state advances after one second.
	/// </summary>
	float countnum = 0;
	/// <summary>
	/// Scene that Update loads once acrosstimer runs out; while empty, no scene load happens.
	/// </summary>
	string lebelname = string.Empty;
	/// <summary>
	/// Screen state: 1 and 2 are one-second start-up waits, 3 is interactive, 10 is leaving the
	/// screen, 11 resets button images and returns to 3. Static, so other scripts read and set it
	/// directly.
	/// </summary>
	public static int typenum = 0;
	float timecount = 0;
	/// <summary>
	/// Countdown before the scene load in state 10; reset to 1 after each load request.
	/// </summary>
	float acrosstimer = 1;
	/// <summary>
	/// Full-screen black image drawn over everything while blsw is set, hiding the screen during
	/// mode switches and transitions.
	/// </summary>
	Texture2D bgblack;
	bool blsw = false;
	/// <summary>
	/// Chosen exit action for AcrossScene: 1 scene button, 2 start button, 3 return to the game, 5
	/// return to the title.
	/// </summary>
	public static int asn = 0;
	/// <summary>
	/// 0 means AcrossScene has yet to run for the current leave request; Update sets it to 1 after
	/// calling it once.
	/// </summary>
	int ass = 0;
	/// <summary>
	/// Group number of the option just clicked, 1 to 10; ResetButton uses it to pick which textures
	/// to revert, and a nonzero value stops HoverChack playing its hover sound for that pass.
	/// </summary>
	int ButtonChack = 0;
	//Checkbox
	public bool MessegeColor = true;
	/// <summary>
	/// Text speed option, 1 to 4, matching the four buttons in slots 8 to 11; AutoSpeed uses slots
	/// 12 to 15 the same way.
	/// </summary>
	public int WordSpeed = 2;
	public int AutoSpeed = 2;
	public bool VoiceBGMDown = true;
	public bool VoiceOffChangePage = true;
	/// <summary>
	/// True when the game runs in a window; kept opposite to fullscreen and selecting which of the
	/// display buttons 20 and 21 shows as chosen.
	/// </summary>
	public bool ScreenWindow = true;
	/// <summary>
	/// Volumes range from 0 to 1, the bounds of the sliders that edit them.
	/// </summary>
	public float BGMvol = 0.8f;
	public float SEvol = 1;
	public float CVvol = 1;

	/// <summary>
	/// Last fullscreen state the code acted on; a difference from Screen.fullScreen starts a
	/// mode-switch sequence in ChackFullScWin.
	/// </summary>
	bool oldFscreen = false;
	/// <summary>
	/// Counts ResetButton calls so that unused assets are unloaded only every sixth call.
	/// </summary>
	int MemoryResetCount = 0;
	/// <summary>
	/// Fade-out wait in seconds before a mode switch continues; counted down to exactly 0 and
	/// clamped there, since the code tests for equality with 0.
	/// </summary>
	float feedcnt = 0;
	/// <summary>
	/// Step of the mode-switch sequence in ChackFullScWin; 0 means idle and watching for changes.
	/// </summary>
	int cfwcnt = 0;
	/// <summary>
	/// Raw lines read from the settings file by LoadSystem, in the order SaveSystem writes them.
	/// </summary>
	public string[] texts;
	
	public bool NonReadSkip = false;
	public bool TypeScene = false;
	public static string GameFrom;
	/// <summary>
	/// Horizontal and vertical offsets in pixels that center the 1280x720 layout when fullscreen
	/// has a different aspect ratio; 0 in windowed mode.
	/// </summary>
	float winaspx = 0;
	float winaspy = 0;

	/// <summary>
	/// Captures the starting display mode and, in fullscreen, computes centering offsets before
	/// Start lays out the controls with SetPos.
	/// </summary>
	void Awake(){
		//OldfullScreen
		oldFscreen = Screen.fullScreen;
		ScreenWindow = !Screen.fullScreen;	
		//WindowsChack
		if(Screen.fullScreen){
			if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
				// Taller case, for example 1920x1200: 1200*16 = 19200 > 17280, so nh =
				// 1280*1200/1920 = 800 and winaspy = (800-720)/2 = 40, centering the layout
				// vertically.
				float ww = 1280*Screen.currentResolution.height;
				float nh = ww/Screen.currentResolution.width;
				winaspy = (nh-720)/2;
			}else{
				// Wider case, for example 2560x1080: nw = 720*2560/1080 ≈ 1706.7, so winaspx ≈
				// (1706.7-1280)/2 ≈ 213.3, centering the layout horizontally.
				float hw = 720*Screen.currentResolution.width;
				float nw = hw/Screen.currentResolution.height;
				winaspx = (nw-1280)/2;
			}
		}
	}

	/// <summary>
	/// Reads where the player came from, shows a fade-in, loads every button image, applies saved
	/// options, then leaves Update to count through the start-up states.
	/// </summary>
	void Start () {
		// A non-empty stored jump target enables the scene button in slot 1; without it that
		// button is neither drawn nor clickable.
		if(PlayerPrefs.GetString("jumptarget") != string.Empty) {
			TypeScene = true;
		}
		// The previous scene's name must be read before "from" is overwritten, so the next scene
		// sees this screen as its origin.
		GameFrom = PlayerPrefs.GetString("from");
		PlayerPrefs.SetString("from" , "GameConfig");

		//Fade
		FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.1f);
		instanse = this;
		VoiceOffChangePage = true;
		// Each slot starts as an empty texture so that no slot is null even before its image
		// loads.
		t2d = new Texture2D[size];
		for(var i = 0;i<size;i++){
			t2d[i] = new Texture2D (0, 0);
		}
		countnum = 1;
		typenum = 1;
		bgblack = new Texture2D (0, 0);
		// The black cover gets its size from its own image, and OnGUI draws it at the layout
		// offset.
		bgblack = LoadTexture2D("bgimage","black");
		t2d[0] = LoadTexture2D("configimage","wall_menu");
		t2d[1] = LoadTexture2D("configimage","btn_scene_00");
		t2d[2] = LoadTexture2D("configimage","btn_start_00");
		t2d[3] = LoadTexture2D("configimage","btn_return_00");
		t2d[4] = LoadTexture2D("configimage","btn_read_00");
		t2d[5] = LoadTexture2D("configimage","btn_read_10");
		t2d[6] = LoadTexture2D("configimage","btn_fc_00");
		t2d[7] = LoadTexture2D("configimage","btn_fc_10");
		t2d[8] = LoadTexture2D("configimage","btn_spd_00");
		t2d[9] = LoadTexture2D("configimage","btn_spd_10");
		t2d[10] = LoadTexture2D("configimage","btn_spd_20");
		t2d[11] = LoadTexture2D("configimage","btn_spd_30");
		// Slots 12 to 15 reuse the text-speed images, since AutoSpeed has the same four-button
		// layout at a different position.
		t2d[12] = LoadTexture2D("configimage","btn_spd_00");
		t2d[13] = LoadTexture2D("configimage","btn_spd_10");
		t2d[14] = LoadTexture2D("configimage","btn_spd_20");
		t2d[15] = LoadTexture2D("configimage","btn_spd_30");
		t2d[16] = LoadTexture2D("configimage","btn_vb_00");
		t2d[17] = LoadTexture2D("configimage","btn_vb_10");
		t2d[18] = LoadTexture2D("configimage","btn_cv_00");
		t2d[19] = LoadTexture2D("configimage","btn_cv_10");
		t2d[20] = LoadTexture2D("configimage","btn_disp_00");
		t2d[21] = LoadTexture2D("configimage","btn_disp_10");
		t2d[22] = LoadTexture2D("configimage","btn_mute_00");
		t2d[23] = LoadTexture2D("configimage","btn_slider_00");
		t2d[24] = LoadTexture2D("configimage","btn_mute_00");
		t2d[25] = LoadTexture2D("configimage","btn_test_00");
		t2d[26] = LoadTexture2D("configimage","btn_slider_00");
		t2d[27] = LoadTexture2D("configimage","btn_mute_00");
		t2d[28] = LoadTexture2D("configimage","btn_test_00");
		t2d[29] = LoadTexture2D("configimage","btn_slider_00");
		// Positions depend on winaspx and winaspy, which Awake has already computed.
		SetPos();
		//GameData
		LoadSystem();
		RoadConfigData();
		Debug.Log(GameFrom);
	}
	
	/// <summary>
	/// Places every control at its fixed design position and shifts all of them by the current
	/// letterbox offsets; it is called again after each mode switch changes those offsets.
	/// </summary>
	void SetPos(){
		pos[0] = new Vector2(0,0);
		pos[1] = new Vector2(752,20);
		pos[2] = new Vector2(897,20);
		pos[3] = new Vector2(1042,20);
		pos[4] = new Vector2(757,384);
		pos[5] = new Vector2(902,384);
		pos[6] = new Vector2(757,444);
		pos[7] = new Vector2(902,444);
		pos[8] = new Vector2(755,272);
		pos[9] = new Vector2(825,272);
		pos[10] = new Vector2(895,272);
		pos[11] = new Vector2(965,272);
		pos[12] = new Vector2(755,324);
		pos[13] = new Vector2(825,324);
		pos[14] = new Vector2(895,324);
		pos[15] = new Vector2(965,324);
		pos[16] = new Vector2(757,164);
		pos[17] = new Vector2(902,164);
		pos[18] = new Vector2(757,219);
		pos[19] = new Vector2(902,219);
		pos[20] = new Vector2(757,107);
		pos[21] = new Vector2(902,107);
		pos[22] = new Vector2(723,517);
		pos[23] = new Vector2(756,517);
		pos[24] = new Vector2(723,580);
		pos[25] = new Vector2(997,580);
		pos[26] = new Vector2(756,580);
		pos[27] = new Vector2(723,643);
		pos[28] = new Vector2(997,643);
		pos[29] = new Vector2(756,643);
		// Adding the offset after the assignments keeps repeated calls from accumulating, because
		// each call starts from the fixed design values.
		for(int i=0;i<size;i++){
			pos[i].x = pos[i].x + winaspx;
			pos[i].y = pos[i].y + winaspy;
		}
	}

	/// <summary>
	/// For each option group, replaces the image of the slot matching the current value with its
	/// selected variant, leaving the others as the default images loaded in Start.
	/// </summary>
	void RoadConfigData(){
		// The "true" choice of a two-button group lives in the lower slot and the "false" choice
		// in the next one; for example NonReadSkip true selects slot 4 and false selects slot 5.
		if(NonReadSkip){ t2d[4] = LoadTexture2D("configimage","btn_read_01"); }
		else{ t2d[5] = LoadTexture2D("configimage","btn_read_11"); }
		if(MessegeColor){ t2d[6] = LoadTexture2D("configimage","btn_fc_01"); }
		else{ t2d[7] = LoadTexture2D("configimage","btn_fc_11"); }
		// Values other than 1, 2 or 3 fall into the last branch, so any out-of-range loaded value
		// shows the fourth button as selected.
		if(WordSpeed == 1){ t2d[8] = LoadTexture2D("configimage","btn_spd_01"); }
		else if(WordSpeed == 2){ t2d[9] = LoadTexture2D("configimage","btn_spd_11"); }
		else if(WordSpeed == 3){ t2d[10] = LoadTexture2D("configimage","btn_spd_21"); }
		else{ t2d[11] = LoadTexture2D("configimage","btn_spd_31"); }
		if(AutoSpeed == 1){ t2d[12] = LoadTexture2D("configimage","btn_spd_01"); }
		else if(AutoSpeed == 2){ t2d[13] = LoadTexture2D("configimage","btn_spd_11"); }
		else if(AutoSpeed == 3){ t2d[14] = LoadTexture2D("configimage","btn_spd_21"); }
		else{ t2d[15] = LoadTexture2D("configimage","btn_spd_31"); }
		if(VoiceBGMDown){ t2d[16] = LoadTexture2D("configimage","btn_vb_01"); }
		else{ t2d[17] = LoadTexture2D("configimage","btn_vb_11"); }
		if(VoiceOffChangePage){ t2d[18] = LoadTexture2D("configimage","btn_cv_01"); }
		else{ t2d[19] = LoadTexture2D("configimage","btn_cv_11"); }
		if(ScreenWindow){ t2d[20] = LoadTexture2D("configimage","btn_disp_01"); }
		else{ t2d[21] = LoadTexture2D("configimage","btn_disp_11"); }
	}

	/// <summary>
	/// Per frame, advances the state machine in typenum, pushes volume changes to the audio
	/// scripts, handles Escape, runs the display-mode sequence and keeps the windowed size at
	/// 1280x720.
	/// </summary>
	void Update () {
		//Layer Level
		if(typenum == 1){
			// State 1 waits one second; then it sends the loaded volumes to the BGM, SE and voice
			// players and moves to state 2.
			if(countnum < 1){
				countnum = countnum+Time.deltaTime;
			}else{
				countnum = 0;
				typenum = 2;
				CreateSoundScript.instanse.ChackBGMVol(BGMvol);
				CreateSeScript.instanse.ChackSEVol(SEvol);
				CreateVoiceScript.instanse.ChackVoiceVol(CVvol);
			}
		}
		// State 2 waits another second before enabling the interactive controls in state 3; with
		// countnum starting at 1, state 1 ends on the first frame, so the controls unlock about
		// one second after the scene starts.
		if(typenum == 2){
			if(countnum < 1){
				countnum = countnum+Time.deltaTime;
			}else{
				countnum = 0;
				typenum = 3;
			}
		}
		//acrossScene
		if(typenum == 10){
			// AcrossScene runs once per leave request; later frames only count down toward the
			// scene load.
			if(ass == 0){
				AcrossScene();
				ass = 1;
			}else{
				// The load waits for acrosstimer to pass 0, one second after AcrossScene, giving
				// the fade-out time to play.
				acrosstimer -= Time.deltaTime;
				// When AcrossScene leaves lebelname empty (the scene button, or the start button
				// reached from the game), no load happens here and the exit is left to
				// InformationScript.
				if(acrosstimer < 0 && lebelname != string.Empty){
					Application.LoadLevel(lebelname);
					acrosstimer = 1;
				}
			}
			// While no dialog is open, any click or key press raises the black cover during the
			// exit.
			if(InformationScript.instanse.showDaialog == false) {
				if(Input.GetMouseButtonDown(0) || Input.anyKeyDown) { blsw = true; }
			}
		}
		// State 11 is a one-frame request: it reverts the group in ButtonChack and returns to the
		// interactive state.
		if(typenum == 11){
			ResetButton();
			typenum = 3;
		}
		//ConfigVoice
		if(Input.GetMouseButton(0)){
			// Sending the volumes on every frame the mouse button is held lets a slider drag be
			// heard immediately.
			CreateSoundScript.instanse.ChackBGMVol(BGMvol);
			CreateSeScript.instanse.ChackSEVol(SEvol);
			CreateVoiceScript.instanse.ChackVoiceVol(CVvol);
		}
		//PushEscape
		if(Input.GetKey(KeyCode.Escape)) {
			// GetKey is true on every frame Escape is held, so the fade and ass = 0 repeat, and
			// AcrossScene runs again, until the key is released.
			if(GameFrom == "GameMain"){
				FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0f);
				lebelname = "GameMain";
				typenum = 10;
				ass = 0;
			}else{
				FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0f);
				lebelname = "GameTitle";
				typenum = 10;
				ass = 0;
			}
		}
		// Runs every frame, even during exits, so that both a mode change made outside the GUI and
		// one started by the display buttons advance.
		ChackFullScWin();

		//Fix720p
		if(!Screen.fullScreen){
			// In windowed mode any other window size is forced back to 1280x720, the size the
			// layout is designed for.
			if(Screen.width != 1280 || Screen.height != 720){
				Screen.SetResolution(1280, 720, false);
			}
		}
	}
	/// <summary>
	/// Sequence for switching display modes, one step per frame: 0 detects a change and fades out,
	/// 1 waits for the fade and raises the cover, 2 drops to a 1280x720 window, 3 applies the
	/// target mode and new offsets, and 4 lowers the cover and fades back in.
	/// </summary>
	void ChackFullScWin() {
		// feedcnt is clamped to 0 so that step 1's equality test can succeed.
		if(feedcnt != 0){
			feedcnt = feedcnt-Time.deltaTime;
			if(feedcnt < 0){
				feedcnt = 0;
			}
		}
		// Step 5 only resynchronizes oldFscreen with the actual mode and returns to idle.
		if(cfwcnt == 5){
			oldFscreen = Screen.fullScreen;
			cfwcnt = 0;
		}else if(cfwcnt == 4){
			// Last step: the new mode is in place, so the cover is removed and the screen fades
			// in.
			cfwcnt = 0;
			blsw = false;
			FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.1f);
		}else if(cfwcnt == 3){
			// oldFscreen here holds the target mode; when true, fullscreen is applied with the
			// resolution that keeps 720 pixels of height or 1280 of width and centers the layout,
			// using the same arithmetic as Awake on the window's current size, which step 2 set to
			// 1280x720.
			if(oldFscreen) {
				ButtonChack = 7;
				ResetButton();
				t2d[21] = LoadTexture2D("configimage","btn_disp_11");
				ScreenWindow = false;
				// ButtonChack 7 tells ResetButton to revert both display buttons before the chosen
				// one gets its selected image.
				if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
					float ww = Screen.width*Screen.currentResolution.height;
					float nh = ww/Screen.currentResolution.width;
					Screen.SetResolution(1280, (int)nh, true);
					winaspy = (nh-720)/2;
				}else{
					float hw = Screen.height*Screen.currentResolution.width;
					float nw = hw/Screen.currentResolution.height;
					Screen.SetResolution((int)nw, 720, true);
					winaspx = (nw-1280)/2;
				}
				SetPos();
			}else{
				ButtonChack = 7;
				ResetButton();
				t2d[20] = LoadTexture2D("configimage","btn_disp_01");
				ScreenWindow = true;
				Screen.SetResolution(1280, 720, false);
				winaspx = 0;
				winaspy = 0;
				SetPos();
			}
			// The cover stays up for one more frame while the new resolution and positions take
			// effect.
			cfwcnt = 4;
		}else if(cfwcnt == 2){
			// Dropping to a 1280x720 window gives step 3 a known window size to scale from.
			Screen.SetResolution(1280, 720, false);
			cfwcnt = 3;
		}else if(cfwcnt == 1){
			// The black cover goes up only after the 0.8 seconds of fade-out have elapsed.
			if(feedcnt == 0){
				blsw = true;
				cfwcnt = 2;
			}
		}else if(oldFscreen != Screen.fullScreen && cfwcnt == 0){
			// A mode change made outside the GUI (Screen.fullScreen differs from what was last
			// acted on) starts the sequence at step 1; the display buttons instead flip oldFscreen
			// themselves and set cfwcnt to 1 directly.
			oldFscreen = Screen.fullScreen;
			cfwcnt = 1;
			FadeInOutScript.StartAlphaFade(Color.black, false, 1.5f, 0.1f);
			feedcnt = 0.8f;
			// oldFscreen now holds the new mode; becoming fullscreen returns the screen to a
			// window at once, and becoming windowed sets an aspect-matched fullscreen resolution;
			// step 3 then applies the mode held in oldFscreen.
			if(oldFscreen) {
				Screen.SetResolution(1280, 720, false);
			}else{
				if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
					float ww = Screen.width*Screen.currentResolution.height;
					float nh = ww/Screen.currentResolution.width;
					Screen.SetResolution(1280, (int)nh, true);
					winaspy = (nh-720)/2;
				}else{
					float hw = Screen.height*Screen.currentResolution.width;
					float nw = hw/Screen.currentResolution.height;
					Screen.SetResolution((int)nw, 720, true);
					winaspx = (nw-1280)/2;
				}
			}
		}
	}
	void ChackFullScreen() {
		if(feedcnt != 0){
			feedcnt = feedcnt-Time.deltaTime;
			if(feedcnt < 0){
				feedcnt = 0;
			}
		}
		if(cfwcnt == 4){
			cfwcnt = 0;
			blsw = false;
			FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.1f);
			      oldFscreen = Screen.fullScreen;
		}else if(cfwcnt == 3){
			if(oldFscreen) {
				if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
					float ww = Screen.width*Screen.currentResolution.height;
					float nh = ww/Screen.currentResolution.width;
					Screen.SetResolution(1280, (int)nh, true);
					winaspy = (nh-720)/2;
				}else{
					float hw = Screen.height*Screen.currentResolution.width;
					float nw = hw/Screen.currentResolution.height;
					Screen.SetResolution((int)nw, 720, true);
					winaspx = (nw-1280)/2;
				}
				SetPos();
			}else{
				Screen.SetResolution(1280, 720, false);
				winaspx = 0;
				winaspy = 0;
				SetPos();
			}
			cfwcnt = 4;
		}else if(cfwcnt == 2){
			cfwcnt = 3; 
		}else if(cfwcnt == 1){
			if(feedcnt == 0){
				blsw = true;
				cfwcnt = 2;
			}
		}else if(oldFscreen != Screen.fullScreen && feedcnt == 0){
			oldFscreen = Screen.fullScreen;
			if(Screen.fullScreen) {
				ButtonChack = 7;
				ResetButton();
				t2d[21] = LoadTexture2D("configimage","btn_disp_11");
				ScreenWindow = false;
				if(Screen.currentResolution.height*16 > Screen.currentResolution.width*9){
					float ww = Screen.width*Screen.currentResolution.height;
					float nh = ww/Screen.currentResolution.width;
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution(1280, (int)nh, true);
					winaspy = (nh-720)/2;
				}else{
					float hw = Screen.height*Screen.currentResolution.width;
					float nw = hw/Screen.currentResolution.height;
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution((int)nw, 720, true);
					winaspx = (nw-1280)/2;
				}
				SetPos();
			}else{
				ButtonChack = 7;
				ResetButton();
				t2d[20] = LoadTexture2D("configimage","btn_disp_01");
				ScreenWindow = true;
				Screen.SetResolution(1280, 720, false);
				winaspx = 0;
				winaspy = 0;
				SetPos();
			}
		}
	}
	/// <summary>
	/// Plays the click sound, periodically frees unreferenced textures, and reverts every image in
	/// the group named by ButtonChack to its default, so the caller can then give the clicked slot
	/// its selected image.
	/// </summary>
	void ResetButton(){
		CreateSeScript.instanse.LoadSE ("sys_yes");
		// Each image change allocates a new texture, so every sixth call
		// Resources.UnloadUnusedAssets releases those that t2d no longer references.
		MemoryResetCount++;
		if(MemoryResetCount>5){
			MemoryResetCount= 0;
			Resources.UnloadUnusedAssets();
		}
		// Groups: 1 skip, 2 message color, 3 text speed, 4 auto speed, 5 voice and BGM, 6 voice on
		// page change, 7 display, and 8 to 10 the BGM, SE and voice volume rows; any other value
		// reverts nothing.
		if(ButtonChack == 1){
			t2d[4] = LoadTexture2D("configimage","btn_read_00");
			t2d[5] = LoadTexture2D("configimage","btn_read_10");
			
		}else if(ButtonChack == 2){
			t2d[6] = LoadTexture2D("configimage","btn_fc_00");
			t2d[7] = LoadTexture2D("configimage","btn_fc_10");
			
		}else if(ButtonChack == 3){
			t2d[8] = LoadTexture2D("configimage","btn_spd_00");
			t2d[9] = LoadTexture2D("configimage","btn_spd_10");
			t2d[10] = LoadTexture2D("configimage","btn_spd_20");
			t2d[11] = LoadTexture2D("configimage","btn_spd_30");
			
		}else if(ButtonChack == 4){
			t2d[12] = LoadTexture2D("configimage","btn_spd_00");
			t2d[13] = LoadTexture2D("configimage","btn_spd_10");
			t2d[14] = LoadTexture2D("configimage","btn_spd_20");
			t2d[15] = LoadTexture2D("configimage","btn_spd_30");
			
		}else if(ButtonChack == 5){
			t2d[16] = LoadTexture2D("configimage","btn_vb_00");
			t2d[17] = LoadTexture2D("configimage","btn_vb_10");
			
		}else if(ButtonChack == 6){
			t2d[18] = LoadTexture2D("configimage","btn_cv_00");
			t2d[19] = LoadTexture2D("configimage","btn_cv_10");
			
		}else if(ButtonChack == 7){
			t2d[20] = LoadTexture2D("configimage","btn_disp_00");
			t2d[21] = LoadTexture2D("configimage","btn_disp_10");
			
		}else if(ButtonChack == 8){
			t2d[22] = LoadTexture2D("configimage","btn_mute_00");
			t2d[23] = LoadTexture2D("configimage","btn_slider_00");
			
		}else if(ButtonChack == 9){
			t2d[24] = LoadTexture2D("configimage","btn_mute_00");
			t2d[25] = LoadTexture2D("configimage","btn_test_00");
			t2d[26] = LoadTexture2D("configimage","btn_slider_00");
			
		}else if(ButtonChack == 10){
			t2d[27] = LoadTexture2D("configimage","btn_mute_00");
			t2d[28] = LoadTexture2D("configimage","btn_test_00");
			t2d[29] = LoadTexture2D("configimage","btn_slider_00");
		}
	}

	/// <summary>
	/// Saves the settings, then acts on asn: it either hands the exit to InformationScript or
	/// starts a fade and names the scene for Update to load.
	/// </summary>
	void AcrossScene(){
		SaveSystem();
		// The scene button and, when reached from the game, the start button call
		// InformationScript instead of loading directly; InfoReset is the public entry for
		// returning to the interactive state afterward.
		if(asn == 1){
			InformationScript.instanse.LogBackScene();
		}else if(asn == 2){
			if(GameFrom == "GameMain"){
				InformationScript.instanse.LogBaclTitle("config");
			}else{
				FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0f);
				lebelname = "GameTitle";
				Resources.UnloadUnusedAssets();
			}
		}else if(asn == 3){
			FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0f);
			lebelname = "GameMain";
			Resources.UnloadUnusedAssets();
		}else if(asn == 5){
			FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0f);
			lebelname = "GameTitle";
			Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Draws the background, then either clickable controls (state 3) or inert images of the same
	/// controls in the other states, then the black cover, then runs hover handling.
	/// </summary>
	void OnGUI () {
		// The background is drawn at the letterbox offset so that it lines up with the shifted
		// controls.
		GUI.Label(new Rect(winaspx,winaspy,t2d[0].width,t2d[0].height),t2d[0],Buttonstyle);
		// Only state 3 creates interactive controls, so clicks during start-up, exits and mode
		// switches have no effect.
		if(typenum == 3){
			if(TypeScene){
				// The inner test means an action fires only when GUI.Button reports a click and
				// the mouse button came up this frame; each GUIContent tooltip is the slot number
				// HoverChack uses to find the hovered control.
				if(GUI.Button(new Rect(pos[1].x,pos[1].y,t2d[1].width,t2d[1].height),new GUIContent(t2d[1],"1"),Buttonstyle))
				if(Input.GetMouseButtonUp(0)){
					asn = 1;
					typenum = 10;
					t2d[1] = LoadTexture2D("configimage","btn_scene_01");
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			// The start button is always shown; AcrossScene picks its destination from GameFrom.
			if(GUI.Button(new Rect(pos[2].x,pos[2].y,t2d[2].width,t2d[2].height),new GUIContent(t2d[2],"2"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				asn = 2;
				typenum = 10;
				t2d[2] = LoadTexture2D("configimage","btn_start_01");
				CreateSeScript.instanse.LoadSE ("sys_yes");
			}
			// The return-to-game button appears only when the screen was opened from the game
			// scene.
			if(GameFrom == "GameMain"){
				if(GUI.Button(new Rect(pos[3].x,pos[3].y,t2d[3].width,t2d[3].height),new GUIContent(t2d[3],"3"),Buttonstyle))
				if(Input.GetMouseButtonUp(0)){
					asn = 3;
					typenum = 10;
					t2d[3] = LoadTexture2D("configimage","btn_return_01");
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			// Each option button follows the same order: set ButtonChack to its group, revert the
			// group, give the clicked slot its selected image, then store the new value.
			if(GUI.Button(new Rect(pos[4].x,pos[4].y,t2d[4].width,t2d[4].height),new GUIContent(t2d[4],"4"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 1;
				ResetButton();
				t2d[4] = LoadTexture2D("configimage","btn_read_01");
				NonReadSkip = true;
			}
			if(GUI.Button(new Rect(pos[5].x,pos[5].y,t2d[5].width,t2d[5].height),new GUIContent(t2d[5],"5"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 1;
				ResetButton();
				t2d[5] = LoadTexture2D("configimage","btn_read_11");
				NonReadSkip = false;
			}
			if(GUI.Button(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),new GUIContent(t2d[6],"6"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 2;
				ResetButton();
				t2d[6] = LoadTexture2D("configimage","btn_fc_01");
				MessegeColor = true;
			}
			if(GUI.Button(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),new GUIContent(t2d[7],"7"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 2;
				ResetButton();
				t2d[7] = LoadTexture2D("configimage","btn_fc_11");
				MessegeColor = false;
			}
			if(GUI.Button(new Rect(pos[8].x,pos[8].y,t2d[8].width,t2d[8].height),new GUIContent(t2d[8],"8"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 3;
				ResetButton();
				t2d[8] = LoadTexture2D("configimage","btn_spd_01");
				WordSpeed = 1;
			}
			if(GUI.Button(new Rect(pos[9].x,pos[9].y,t2d[9].width,t2d[9].height),new GUIContent(t2d[9],"9"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 3;
				ResetButton();
				t2d[9] = LoadTexture2D("configimage","btn_spd_11");
				WordSpeed = 2;
			}
			if(GUI.Button(new Rect(pos[10].x,pos[10].y,t2d[10].width,t2d[10].height),new GUIContent(t2d[10],"10"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 3;
				ResetButton();
				t2d[10] = LoadTexture2D("configimage","btn_spd_21");
				WordSpeed = 3;
			}
			if(GUI.Button(new Rect(pos[11].x,pos[11].y,t2d[11].width,t2d[11].height),new GUIContent(t2d[11],"11"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 3;
				ResetButton();
				t2d[11] = LoadTexture2D("configimage","btn_spd_31");
				WordSpeed = 4;
			}
			if(GUI.Button(new Rect(pos[12].x,pos[12].y,t2d[12].width,t2d[12].height),new GUIContent(t2d[12],"12"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 4;
				ResetButton();
				t2d[12] = LoadTexture2D("configimage","btn_spd_01");
				AutoSpeed = 1;
			}
			if(GUI.Button(new Rect(pos[13].x,pos[13].y,t2d[13].width,t2d[13].height),new GUIContent(t2d[13],"13"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 4;
				ResetButton();
				t2d[13] = LoadTexture2D("configimage","btn_spd_11");
				AutoSpeed = 2;
			}
			if(GUI.Button(new Rect(pos[14].x,pos[14].y,t2d[14].width,t2d[14].height),new GUIContent(t2d[14],"14"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 4;
				ResetButton();
				t2d[14] = LoadTexture2D("configimage","btn_spd_21");
				AutoSpeed = 3;
			}
			if(GUI.Button(new Rect(pos[15].x,pos[15].y,t2d[15].width,t2d[15].height),new GUIContent(t2d[15],"15"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 4;
				ResetButton();
				t2d[15] = LoadTexture2D("configimage","btn_spd_31");
				AutoSpeed = 4;
			}
			if(GUI.Button(new Rect(pos[16].x,pos[16].y,t2d[16].width,t2d[16].height),new GUIContent(t2d[16],"16"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 5;
				ResetButton();
				t2d[16] = LoadTexture2D("configimage","btn_vb_01");
				VoiceBGMDown = true;
			}
			if(GUI.Button(new Rect(pos[17].x,pos[17].y,t2d[17].width,t2d[17].height),new GUIContent(t2d[17],"17"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 5;
				ResetButton();
				t2d[17] = LoadTexture2D("configimage","btn_vb_11");
				VoiceBGMDown = false;
			}
			if(GUI.Button(new Rect(pos[18].x,pos[18].y,t2d[18].width,t2d[18].height),new GUIContent(t2d[18],"18"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 6;
				ResetButton();
				t2d[18] = LoadTexture2D("configimage","btn_cv_01");
				VoiceOffChangePage = true;
			}
			if(GUI.Button(new Rect(pos[19].x,pos[19].y,t2d[19].width,t2d[19].height),new GUIContent(t2d[19],"19"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 6;
				ResetButton();
				t2d[19] = LoadTexture2D("configimage","btn_cv_11");
				VoiceOffChangePage = false;
			}
			if(GUI.Button(new Rect(pos[20].x,pos[20].y,t2d[20].width,t2d[20].height),new GUIContent(t2d[20],"20"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				// Clicking the display button that is already selected only plays the click sound;
				// otherwise flipping oldFscreen and setting cfwcnt to 1 starts ChackFullScWin at
				// its fade-out step.
				if(ScreenWindow == false){
					ButtonChack = 7;
					ResetButton();
					t2d[20] = LoadTexture2D("configimage","btn_disp_01");
					ScreenWindow = true;
					// Flipping oldFscreen makes step 3 of ChackFullScWin apply the opposite of the
					// current mode.
					oldFscreen = !oldFscreen;
					cfwcnt = 1;
					FadeInOutScript.StartAlphaFade(Color.black, false, 1.5f, 0.1f);
					feedcnt = 0.8f;
				}else{
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			if(GUI.Button(new Rect(pos[21].x,pos[21].y,t2d[21].width,t2d[21].height),new GUIContent(t2d[21],"21"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				if(ScreenWindow == true){
					ButtonChack = 7;
					ResetButton();
					t2d[21] = LoadTexture2D("configimage","btn_disp_11");
					ScreenWindow = false;
					oldFscreen = !oldFscreen;
					cfwcnt = 1;
					FadeInOutScript.StartAlphaFade(Color.black, false, 1.5f, 0.1f);
					feedcnt = 0.8f;
				}else{
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			// The mute button zeroes the volume and sends it at once, and the slider drawn just
			// after shows the new value.
			if(GUI.Button(new Rect(pos[22].x,pos[22].y,t2d[22].width,t2d[22].height),new GUIContent(t2d[22],"22"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 8;
				ResetButton();
				BGMvol = 0f;
				CreateSoundScript.instanse.ChackBGMVol(BGMvol);
			}
			// The slider itself uses an empty style and stays invisible; the knob image is a label
			// drawn at a position computed from the value.
			BGMvol = GUI.HorizontalSlider(new Rect(pos[23].x,pos[23].y,234,20),BGMvol,0.000f,1.0f,Buttonstyle,Buttonstyle);
			// The knob moves over 220 pixels: at BGMvol 0.5 with no offset its x is 756 - 5 + 110
			// = 861, and at 1.0 it is 971.
			GUI.Label(new Rect(pos[23].x-5+BGMvol*220,pos[23].y,t2d[23].width,t2d[23].height),new GUIContent(t2d[23],"23"),Buttonstyle);
			if(GUI.Button(new Rect(pos[24].x,pos[24].y,t2d[24].width,t2d[24].height),new GUIContent(t2d[24],"24"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 9;
				ResetButton();
				SEvol = 0f;
				CreateSeScript.instanse.ChackSEVol(SEvol);
			}
			// The test button plays the sound-effect sample so the player can hear the current SE
			// volume.
			if(GUI.Button(new Rect(pos[25].x,pos[25].y,t2d[25].width,t2d[25].height),new GUIContent(t2d[25],"25"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 9;
				ResetButton();
				CreateSeScript.instanse.LoadSE ("sys_yes");
			}
			SEvol = GUI.HorizontalSlider(new Rect(pos[26].x,pos[26].y,234,20),SEvol,0.000f,1.0f,Buttonstyle,Buttonstyle);
			GUI.Label(new Rect(pos[26].x-5+SEvol*220,pos[26].y,t2d[26].width,t2d[26].height),new GUIContent(t2d[26],"26"),Buttonstyle);
			if(GUI.Button(new Rect(pos[27].x,pos[27].y,t2d[27].width,t2d[27].height),new GUIContent(t2d[27],"27"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 10;
				ResetButton();
				CVvol = 0f;
				CreateVoiceScript.instanse.ChackVoiceVol(CVvol);
			}
			// Plays a sample voice and then applies CVvol so the sample plays at the slider's
			// level.
			if(GUI.Button(new Rect(pos[28].x,pos[28].y,t2d[28].width,t2d[28].height),new GUIContent(t2d[28],"28"),Buttonstyle))
			if(Input.GetMouseButtonUp(0)){
				ButtonChack = 10;
				ResetButton();
				CreateVoiceScript.instanse.LoadSound("testvoice000");
				//SetVolmeter
				CreateVoiceScript.instanse.ChackVoiceVol(CVvol);
			}
			CVvol = GUI.HorizontalSlider(new Rect(pos[29].x,pos[29].y,234,20),CVvol,0.000f,1.0f,Buttonstyle,Buttonstyle);
			GUI.Label(new Rect(pos[29].x-5+CVvol*220,pos[29].y,t2d[29].width,t2d[29].height),new GUIContent(t2d[29],"29"),Buttonstyle);
		}
		// Outside state 3 the same images are drawn without input handling, so the screen looks
		// unchanged while controls are locked; the knobs use the same value-based offset as the
		// live sliders.
		if(typenum == 1 || typenum == 2 || typenum == 4 || typenum == 10 ||typenum == 11){
			if(TypeScene){
				GUI.DrawTexture (new Rect (pos[1].x, pos[1].y, t2d[1].width, t2d[1].height),t2d[1]);
			}
			GUI.DrawTexture (new Rect (pos[2].x, pos[2].y, t2d[2].width, t2d[2].height),t2d[2]);
			if(GameFrom == "GameMain"){
				GUI.DrawTexture (new Rect (pos[3].x, pos[3].y, t2d[3].width, t2d[3].height),t2d[3]);
			}
			GUI.DrawTexture (new Rect (pos[4].x, pos[4].y, t2d[4].width, t2d[4].height),t2d[4]);
			GUI.DrawTexture (new Rect (pos[5].x, pos[5].y, t2d[5].width, t2d[5].height),t2d[5]);
			GUI.DrawTexture (new Rect (pos[6].x, pos[6].y, t2d[6].width, t2d[6].height),t2d[6]);
			GUI.DrawTexture (new Rect (pos[7].x, pos[7].y, t2d[7].width, t2d[7].height),t2d[7]);
			GUI.DrawTexture (new Rect (pos[8].x, pos[8].y, t2d[8].width, t2d[8].height),t2d[8]);
			GUI.DrawTexture (new Rect (pos[9].x, pos[9].y, t2d[9].width, t2d[9].height),t2d[9]);
			GUI.DrawTexture (new Rect (pos[10].x, pos[10].y, t2d[10].width, t2d[10].height),t2d[10]);
			GUI.DrawTexture (new Rect (pos[11].x, pos[11].y, t2d[11].width, t2d[11].height),t2d[11]);
			GUI.DrawTexture (new Rect (pos[12].x, pos[12].y, t2d[12].width, t2d[12].height),t2d[12]);
			GUI.DrawTexture (new Rect (pos[13].x, pos[13].y, t2d[13].width, t2d[13].height),t2d[13]);
			GUI.DrawTexture (new Rect (pos[14].x, pos[14].y, t2d[14].width, t2d[14].height),t2d[14]);
			GUI.DrawTexture (new Rect (pos[15].x, pos[15].y, t2d[15].width, t2d[15].height),t2d[15]);
			GUI.DrawTexture (new Rect (pos[16].x, pos[16].y, t2d[16].width, t2d[16].height),t2d[16]);
			GUI.DrawTexture (new Rect (pos[17].x, pos[17].y, t2d[17].width, t2d[17].height),t2d[17]);
			GUI.DrawTexture (new Rect (pos[18].x, pos[18].y, t2d[18].width, t2d[18].height),t2d[18]);
			GUI.DrawTexture (new Rect (pos[19].x, pos[19].y, t2d[19].width, t2d[19].height),t2d[19]);
			GUI.DrawTexture (new Rect (pos[20].x, pos[20].y, t2d[20].width, t2d[20].height),t2d[20]);
			GUI.DrawTexture (new Rect (pos[21].x, pos[21].y, t2d[21].width, t2d[21].height),t2d[21]);
			GUI.DrawTexture (new Rect (pos[22].x, pos[22].y, t2d[22].width, t2d[22].height),t2d[22]);
			GUI.DrawTexture (new Rect (pos[23].x-5+BGMvol*220, pos[23].y, t2d[23].width, t2d[23].height),t2d[23]);
			GUI.DrawTexture (new Rect (pos[24].x, pos[24].y, t2d[24].width, t2d[24].height),t2d[24]);
			GUI.DrawTexture (new Rect (pos[25].x, pos[25].y, t2d[25].width, t2d[25].height),t2d[25]);
			GUI.DrawTexture (new Rect (pos[26].x-5+SEvol*220, pos[26].y, t2d[26].width, t2d[26].height),t2d[26]);
			GUI.DrawTexture (new Rect (pos[27].x, pos[27].y, t2d[27].width, t2d[27].height),t2d[27]);
			GUI.DrawTexture (new Rect (pos[28].x, pos[28].y, t2d[28].width, t2d[28].height),t2d[28]);
			GUI.DrawTexture (new Rect (pos[29].x-5+CVvol*220, pos[29].y, t2d[29].width, t2d[29].height),t2d[29]);
		}
		// Drawn after every control so that the cover hides the whole layout during mode switches
		// and exits.
		if(blsw){
			GUI.DrawTexture (new Rect (winaspx, winaspy, bgblack.width, bgblack.height),bgblack);
		}
		// Runs after all controls because GUI.tooltip reflects the controls handled earlier in
		// this GUI pass.
		HoverChack();
	}
	/// <summary>
	/// Swaps each control's image between normal and highlighted as the pointer enters or leaves
	/// it, plays a hover sound on changes, and, once no control has been hovered for a while,
	/// restores any image left highlighted.
	/// </summary>
	void HoverChack() {
		// An empty tooltip means the pointer is over none of the numbered controls.
		string tooltip = GUI.tooltip;
		if(tooltip != string.Empty) {
			// Each hovered pass restarts the short grace period counted down in the else branch.
			timecount = 0.3f;
			if(typenum == 3){
				// Exactly one slot, the one whose number matches the tooltip, gets 1; all others
				// get 0.
				if(tooltip == "1"){ nowflg[1] = 1; }else{ nowflg[1] = 0; }
				if(tooltip == "2"){ nowflg[2] = 1; }else{ nowflg[2] = 0; }
				if(tooltip == "3"){ nowflg[3] = 1; }else{ nowflg[3] = 0; }
				if(tooltip == "4"){ nowflg[4] = 1; }else{ nowflg[4] = 0; }
				if(tooltip == "5"){ nowflg[5] = 1; }else{ nowflg[5] = 0; }
				if(tooltip == "6"){ nowflg[6] = 1; }else{ nowflg[6] = 0; }
				if(tooltip == "7"){ nowflg[7] = 1; }else{ nowflg[7] = 0; }
				if(tooltip == "8"){ nowflg[8] = 1; }else{ nowflg[8] = 0; }
				if(tooltip == "9"){ nowflg[9] = 1; }else{ nowflg[9] = 0; }
				if(tooltip == "10"){ nowflg[10] = 1; }else{ nowflg[10] = 0; }
				if(tooltip == "11"){ nowflg[11] = 1; }else{ nowflg[11] = 0; }
				if(tooltip == "12"){ nowflg[12] = 1; }else{ nowflg[12] = 0; }
				if(tooltip == "13"){ nowflg[13] = 1; }else{ nowflg[13] = 0; }
				if(tooltip == "14"){ nowflg[14] = 1; }else{ nowflg[14] = 0; }
				if(tooltip == "15"){ nowflg[15] = 1; }else{ nowflg[15] = 0; }
				if(tooltip == "16"){ nowflg[16] = 1; }else{ nowflg[16] = 0; }
				if(tooltip == "17"){ nowflg[17] = 1; }else{ nowflg[17] = 0; }
				if(tooltip == "18"){ nowflg[18] = 1; }else{ nowflg[18] = 0; }
				if(tooltip == "19"){ nowflg[19] = 1; }else{ nowflg[19] = 0; }
				if(tooltip == "20"){ nowflg[20] = 1; }else{ nowflg[20] = 0; }
				if(tooltip == "21"){ nowflg[21] = 1; }else{ nowflg[21] = 0; }
				if(tooltip == "22"){ nowflg[22] = 1; }else{ nowflg[22] = 0; }
				if(tooltip == "23"){ nowflg[23] = 1; }else{ nowflg[23] = 0; }
				if(tooltip == "24"){ nowflg[24] = 1; }else{ nowflg[24] = 0; }
				if(tooltip == "25"){ nowflg[25] = 1; }else{ nowflg[25] = 0; }
				if(tooltip == "26"){ nowflg[26] = 1; }else{ nowflg[26] = 0; }
				if(tooltip == "27"){ nowflg[27] = 1; }else{ nowflg[27] = 0; }
				if(tooltip == "28"){ nowflg[28] = 1; }else{ nowflg[28] = 0; }
				if(tooltip == "29"){ nowflg[29] = 1; }else{ nowflg[29] = 0; }
				// Set when any highlight changes, to decide on the hover sound.
				int ChackSend = 0;

				// Slots 1 to 3 play the hover sound only on entering the control; the option and
				// volume slots below also flag it on leaving.
				if(nowflg[1] != didflg[1]) {
					didflg[1] = nowflg[1];
					if(tooltip == "1"){ ChackSend = 1; t2d[1] = LoadTexture2D("configimage","btn_scene_01");
					}else{ t2d[1] = LoadTexture2D("configimage","btn_scene_00"); }
				}
				if(nowflg[2] != didflg[2]) {
					didflg[2] = nowflg[2];
					if(tooltip == "2"){ ChackSend = 1; t2d[2] = LoadTexture2D("configimage","btn_start_01");
					}else{ t2d[2] = LoadTexture2D("configimage","btn_start_00"); }
				}
				if(nowflg[3] != didflg[3]) {
					didflg[3] = nowflg[3];
					if(tooltip == "3"){ ChackSend = 1; t2d[3] = LoadTexture2D("configimage","btn_return_01");
					}else{ t2d[3] = LoadTexture2D("configimage","btn_return_00"); }
				}
				// Option slots react only while not selected, so the selected button keeps its
				// selected image; for example slot 4 highlights only while NonReadSkip is false.
				if(nowflg[4] != didflg[4] && NonReadSkip == false) {
					ChackSend = 1;
					didflg[4] = nowflg[4];
					if(tooltip == "4"){ t2d[4] = LoadTexture2D("configimage","btn_read_01");
					}else{ t2d[4] = LoadTexture2D("configimage","btn_read_00"); }
				}
				if(nowflg[5] != didflg[5] && NonReadSkip == true) {
					ChackSend = 1;
					didflg[5] = nowflg[5];
					if(tooltip == "5"){ t2d[5] = LoadTexture2D("configimage","btn_read_11");
					}else{ t2d[5] = LoadTexture2D("configimage","btn_read_10"); }
				}
				if(nowflg[6] != didflg[6] && MessegeColor == false) {
					ChackSend = 1;
					didflg[6] = nowflg[6];
					if(tooltip == "6"){ t2d[6] = LoadTexture2D("configimage","btn_fc_01");
					}else{ t2d[6] = LoadTexture2D("configimage","btn_fc_00"); }
				}
				if(nowflg[7] != didflg[7] && MessegeColor == true) {
					ChackSend = 1;
					didflg[7] = nowflg[7];
					if(tooltip == "7"){ t2d[7] = LoadTexture2D("configimage","btn_fc_11");
					}else{ t2d[7] = LoadTexture2D("configimage","btn_fc_10"); }
				}
				if(nowflg[8] != didflg[8] && WordSpeed != 1) {
					ChackSend = 1;
					didflg[8] = nowflg[8];
					if(tooltip == "8"){ t2d[8] = LoadTexture2D("configimage","btn_spd_01");
					}else{ t2d[8] = LoadTexture2D("configimage","btn_spd_00"); }
				}
				if(nowflg[9] != didflg[9] && WordSpeed != 2) {
					ChackSend = 1;
					didflg[9] = nowflg[9];
					if(tooltip == "9"){ t2d[9] = LoadTexture2D("configimage","btn_spd_11");
					}else{ t2d[9] = LoadTexture2D("configimage","btn_spd_10"); }
				}
				if(nowflg[10] != didflg[10] && WordSpeed != 3) {
					ChackSend = 1;
					didflg[10] = nowflg[10];
					if(tooltip == "10"){ t2d[10] = LoadTexture2D("configimage","btn_spd_21");
					}else{ t2d[10] = LoadTexture2D("configimage","btn_spd_20"); }
				}
				if(nowflg[11] != didflg[11] && WordSpeed != 4) {
					ChackSend = 1;
					didflg[11] = nowflg[11];
					if(tooltip == "11"){ t2d[11] = LoadTexture2D("configimage","btn_spd_31");
					}else{ t2d[11] = LoadTexture2D("configimage","btn_spd_30"); }
				}
				if(nowflg[12] != didflg[12] && AutoSpeed != 1) {
					ChackSend = 1;
					didflg[12] = nowflg[12];
					if(tooltip == "12"){ t2d[12] = LoadTexture2D("configimage","btn_spd_01");
					}else{ t2d[12] = LoadTexture2D("configimage","btn_spd_00"); }
				}
				if(nowflg[13] != didflg[13] && AutoSpeed != 2) {
					ChackSend = 1;
					didflg[13] = nowflg[13];
					if(tooltip == "13"){ t2d[13] = LoadTexture2D("configimage","btn_spd_11");
					}else{ t2d[13] = LoadTexture2D("configimage","btn_spd_10"); }
				}
				if(nowflg[14] != didflg[14] && AutoSpeed != 3) {
					ChackSend = 1;
					didflg[14] = nowflg[14];
					if(tooltip == "14"){ t2d[14] = LoadTexture2D("configimage","btn_spd_21");
					}else{ t2d[14] = LoadTexture2D("configimage","btn_spd_20"); }
				}
				if(nowflg[15] != didflg[15] && AutoSpeed != 4) {
					ChackSend = 1;
					didflg[15] = nowflg[15];
					if(tooltip == "15"){ t2d[15] = LoadTexture2D("configimage","btn_spd_31");
					}else{ t2d[15] = LoadTexture2D("configimage","btn_spd_30"); }
				}
				if(nowflg[16] != didflg[16] && VoiceBGMDown == false) {
					ChackSend = 1;
					didflg[16] = nowflg[16];
					if(tooltip == "16"){ t2d[16] = LoadTexture2D("configimage","btn_vb_01");
					}else{ t2d[16] = LoadTexture2D("configimage","btn_vb_00"); }
				}
				if(nowflg[17] != didflg[17] && VoiceBGMDown == true) {
					ChackSend = 1;
					didflg[17] = nowflg[17];
					if(tooltip == "17"){ t2d[17] = LoadTexture2D("configimage","btn_vb_11");
					}else{ t2d[17] = LoadTexture2D("configimage","btn_vb_10"); }
				}
				if(nowflg[18] != didflg[18] && VoiceOffChangePage == false) {
					ChackSend = 1;
					didflg[18] = nowflg[18];
					if(tooltip == "18"){ t2d[18] = LoadTexture2D("configimage","btn_cv_01");
					}else{ t2d[18] = LoadTexture2D("configimage","btn_cv_00"); }
				}
				if(nowflg[19] != didflg[19] && VoiceOffChangePage == true) {
					ChackSend = 1;
					didflg[19] = nowflg[19];
					if(tooltip == "19"){ t2d[19] = LoadTexture2D("configimage","btn_cv_11");
					}else{ t2d[19] = LoadTexture2D("configimage","btn_cv_10"); }
				}
				if(nowflg[20] != didflg[20] && ScreenWindow == false) {
					ChackSend = 1;
					didflg[20] = nowflg[20];
					if(tooltip == "20"){ t2d[20] = LoadTexture2D("configimage","btn_disp_01");
					}else{ t2d[20] = LoadTexture2D("configimage","btn_disp_00"); }
				}
				if(nowflg[21] != didflg[21] && ScreenWindow == true) {
					ChackSend = 1;
					didflg[21] = nowflg[21];
					if(tooltip == "21"){ t2d[21] = LoadTexture2D("configimage","btn_disp_11");
					}else{ t2d[21] = LoadTexture2D("configimage","btn_disp_10"); }
				}
				if(nowflg[22] != didflg[22]) {
					ChackSend = 1;
					didflg[22] = nowflg[22];
					if(tooltip == "22"){ t2d[22] = LoadTexture2D("configimage","btn_mute_01");
					}else{ t2d[22] = LoadTexture2D("configimage","btn_mute_00"); }
				}
				if(nowflg[23] != didflg[23]) {
					ChackSend = 1;
					didflg[23] = nowflg[23];
					if(tooltip == "23"){ t2d[23] = LoadTexture2D("configimage","btn_slider_01");
					}else{ t2d[23] = LoadTexture2D("configimage","btn_slider_00"); }
				}
				if(nowflg[24] != didflg[24]) {
					ChackSend = 1;
					didflg[24] = nowflg[24];
					if(tooltip == "24"){ t2d[24] = LoadTexture2D("configimage","btn_mute_01");
					}else{ t2d[24] = LoadTexture2D("configimage","btn_mute_00"); }
				}
				if(nowflg[25] != didflg[25]) {
					ChackSend = 1;
					didflg[25] = nowflg[25];
					if(tooltip == "25"){ t2d[25] = LoadTexture2D("configimage","btn_test_01");
					}else{ t2d[25] = LoadTexture2D("configimage","btn_test_00"); }
				}
				if(nowflg[26] != didflg[26]) {
					ChackSend = 1;
					didflg[26] = nowflg[26];
					if(tooltip == "26"){ t2d[26] = LoadTexture2D("configimage","btn_slider_01");
					}else{ t2d[26] = LoadTexture2D("configimage","btn_slider_00"); }
				}
				if(nowflg[27] != didflg[27]) {
					ChackSend = 1;
					didflg[27] = nowflg[27];
					if(tooltip == "27"){ t2d[27] = LoadTexture2D("configimage","btn_mute_01");
					}else{ t2d[27] = LoadTexture2D("configimage","btn_mute_00"); }
				}
				if(nowflg[28] != didflg[28]) {
					ChackSend = 1;
					didflg[28] = nowflg[28];
					if(tooltip == "28"){ t2d[28] = LoadTexture2D("configimage","btn_test_01");
					}else{ t2d[28] = LoadTexture2D("configimage","btn_test_00"); }
				}
				if(nowflg[29] != didflg[29]) {
					ChackSend = 1;
					didflg[29] = nowflg[29];
					if(tooltip == "29"){ t2d[29] = LoadTexture2D("configimage","btn_slider_01");
					}else{ t2d[29] = LoadTexture2D("configimage","btn_slider_00"); }
				}
				// A nonzero ButtonChack means a click was handled this pass and ResetButton
				// already played the click sound, so the hover sound is skipped.
				if(ChackSend == 1 && ButtonChack == 0){
					CreateSeScript.instanse.LoadSE ("sys_over");
				}
				// Cleared after each hover check so that only the pass that handled the click is
				// affected.
				ButtonChack = 0;
			}
		}else{
			// With nothing hovered, the timer runs down from the 0.3 seconds set on the last
			// hovered pass, then from 1 between later sweeps.
			timecount -= Time.deltaTime;
			// Each sweep restores highlighted slots to normal images, again leaving the selected
			// button of each group untouched.
			if(timecount < 0) {
				timecount = 1;
				if(didflg[1] == 1) { nowflg[1] = 0; didflg[1] = 0; t2d[1] = LoadTexture2D("configimage","btn_scene_00"); }
				if(didflg[2] == 1) { nowflg[2] = 0; didflg[2] = 0; t2d[2] = LoadTexture2D("configimage","btn_start_00"); }
				if(didflg[3] == 1) { nowflg[3] = 0; didflg[3] = 0; t2d[3] = LoadTexture2D("configimage","btn_return_00"); }
				if(didflg[4] == 1 && NonReadSkip == false) { nowflg[4] = 0; didflg[4] = 0; t2d[4] = LoadTexture2D("configimage","btn_read_00"); }
				if(didflg[5] == 1 && NonReadSkip == true) { nowflg[5] = 0; didflg[5] = 0; t2d[5] = LoadTexture2D("configimage","btn_read_10"); }
				if(didflg[6] == 1 && MessegeColor == false) { nowflg[6] = 0; didflg[6] = 0; t2d[6] = LoadTexture2D("configimage","btn_fc_00"); }
				if(didflg[7] == 1 && MessegeColor == true) { nowflg[7] = 0; didflg[7] = 0; t2d[7] = LoadTexture2D("configimage","btn_fc_10"); }
				if(didflg[8] == 1 && WordSpeed != 1) { nowflg[8] = 0; didflg[8] = 0; t2d[8] = LoadTexture2D("configimage","btn_spd_00"); }
				if(didflg[9] == 1 && WordSpeed != 2) { nowflg[9] = 0; didflg[9] = 0; t2d[9] = LoadTexture2D("configimage","btn_spd_10"); }
				if(didflg[10] == 1 && WordSpeed != 3) { nowflg[10] = 0; didflg[10] = 0; t2d[10] = LoadTexture2D("configimage","btn_spd_20"); }
				if(didflg[11] == 1 && WordSpeed != 4) { nowflg[11] = 0; didflg[11] = 0; t2d[11] = LoadTexture2D("configimage","btn_spd_30"); }
				if(didflg[12] == 1 && AutoSpeed != 1) { nowflg[12] = 0; didflg[12] = 0; t2d[12] = LoadTexture2D("configimage","btn_spd_00"); }
				if(didflg[13] == 1 && AutoSpeed != 2) { nowflg[13] = 0; didflg[13] = 0; t2d[13] = LoadTexture2D("configimage","btn_spd_10"); }
				if(didflg[14] == 1 && AutoSpeed != 3) { nowflg[14] = 0; didflg[14] = 0; t2d[14] = LoadTexture2D("configimage","btn_spd_20"); }
				if(didflg[15] == 1 && AutoSpeed != 4) { nowflg[15] = 0; didflg[15] = 0; t2d[15] = LoadTexture2D("configimage","btn_spd_30"); }
				if(didflg[16] == 1 && VoiceBGMDown == false) { nowflg[16] = 0; didflg[16] = 0; t2d[16] = LoadTexture2D("configimage","btn_vb_00"); }
				if(didflg[17] == 1 && VoiceBGMDown == true) { nowflg[17] = 0; didflg[17] = 0; t2d[17] = LoadTexture2D("configimage","btn_vb_10"); }
				if(didflg[18] == 1 && VoiceOffChangePage == false) { nowflg[18] = 0; didflg[18] = 0; t2d[18] = LoadTexture2D("configimage","btn_cv_00"); }
				if(didflg[19] == 1 && VoiceOffChangePage == true) { nowflg[19] = 0; didflg[19] = 0; t2d[19] = LoadTexture2D("configimage","btn_cv_10"); }
				if(didflg[20] == 1 && ScreenWindow == false) { nowflg[20] = 0; didflg[20] = 0; t2d[20] = LoadTexture2D("configimage","btn_disp_00"); }
				if(didflg[21] == 1 && ScreenWindow == true) { nowflg[21] = 0; didflg[21] = 0; t2d[21] = LoadTexture2D("configimage","btn_disp_10"); }
				if(didflg[22] == 1) { nowflg[22] = 0; didflg[22] = 0; t2d[22] = LoadTexture2D("configimage","btn_mute_00"); }
				if(didflg[23] == 1) { nowflg[23] = 0; didflg[23] = 0; t2d[23] = LoadTexture2D("configimage","btn_slider_00"); }
				if(didflg[24] == 1) { nowflg[24] = 0; didflg[24] = 0; t2d[24] = LoadTexture2D("configimage","btn_mute_00"); }
				if(didflg[25] == 1) { nowflg[25] = 0; didflg[25] = 0; t2d[25] = LoadTexture2D("configimage","btn_test_00"); }
				if(didflg[26] == 1) { nowflg[26] = 0; didflg[26] = 0; t2d[26] = LoadTexture2D("configimage","btn_slider_00"); }
				if(didflg[27] == 1) { nowflg[27] = 0; didflg[27] = 0; t2d[27] = LoadTexture2D("configimage","btn_mute_00"); }
				if(didflg[28] == 1) { nowflg[28] = 0; didflg[28] = 0; t2d[28] = LoadTexture2D("configimage","btn_test_00"); }
				if(didflg[29] == 1) { nowflg[29] = 0; didflg[29] = 0; t2d[29] = LoadTexture2D("configimage","btn_slider_00"); }
			}
		}
	}

	/// <summary>
	/// Public exit used by other scripts: returns to the game when opened from it, otherwise to the
	/// title; ass is left as is, so AcrossScene runs only when ass is already 0.
	/// </summary>
	public void PushEsc(){
		if(GameFrom == "GameMain"){
			typenum = 10; asn = 3;
		}else{
			typenum = 10; asn = 5;
		}
	}
	/// <summary>
	/// Returns to the interactive state with no pending exit, for example after InformationScript
	/// handles the scene or start button, and clears the highlighted or pressed images of those two
	/// buttons.
	/// </summary>
	public void InfoReset(){
		typenum = 3; ass = 0; asn = 0;
		t2d[1] = LoadTexture2D ("configimage", "btn_scene_00");
		t2d[2] = LoadTexture2D ("configimage", "btn_start_00");
	}
	/// <summary>
	/// Replaces the background with an image from the bgimage folder, drawn from the next GUI pass
	/// on.
	/// </summary>
	public void ChangeBG(string file_name) {
		t2d[0] = LoadTexture2D("bgimage",file_name);
	}
	/// <summary>
	/// Reads a whole file into memory; opening a missing file throws, and nothing here catches it.
	/// </summary>
	private byte[] LoadBytes( string path ){
		FileStream files = new FileStream( path, FileMode.Open, FileAccess.Read );
		BinaryReader bin = new BinaryReader( files );
		byte[] values = bin.ReadBytes( ( int )bin.BaseStream.Length );
		bin.Close();
		
		return values;
	}
	/// <summary>
	/// Builds a texture from a PNG in GameMaterial beside the application's data folder; LoadImage
	/// replaces the 0x0 placeholder's size with the image's own, which is what positions and
	/// rectangles rely on.
	/// </summary>
	public Texture2D LoadTexture2D( string folder_name ,string file_name) {
		Texture2D texture2d = new Texture2D( 0,0 );		
		// Every call creates a new texture object, so repeated calls allocate until ResetButton's
		// periodic unload releases unreferenced ones.
		texture2d.LoadImage( LoadBytes( Application.dataPath +"/../GameMaterial/"+folder_name+"/"+file_name+".png") );
		
		return texture2d;
	}
	/// <summary>
	/// Overwrites the settings file with ten lines in a fixed order that LoadSystem depends on:
	/// seven options, then the BGM, SE and voice volumes.
	/// </summary>
	void SaveSystem(){
		StreamWriter objSW = new StreamWriter(Application.dataPath+"/../GameMaterial/SaveData/SystemData",false,System.Text.Encoding.UTF8);
		// Booleans are written as "True" or "False", the exact strings LoadSystem compares
		// against.
		objSW.WriteLine (NonReadSkip);
		objSW.WriteLine (MessegeColor);
		objSW.WriteLine (WordSpeed);
		objSW.WriteLine (AutoSpeed);
		objSW.WriteLine (VoiceBGMDown);
		objSW.WriteLine (VoiceOffChangePage);
		objSW.WriteLine (ScreenWindow);
		objSW.WriteLine (BGMvol);
		objSW.WriteLine (SEvol);
		objSW.WriteLine (CVvol);
		objSW.Flush();
		objSW.Close();
	}

	/// <summary>
	/// Restores settings from the file written by SaveSystem; when the file is missing or has fewer
	/// than ten non-empty lines, the field defaults stay in effect.
	/// </summary>
	void LoadSystem(){
		FileInfo fi = new FileInfo (Application.dataPath+"/../GameMaterial/SaveData/SystemData");
		try {
			// Splitting on both CR and LF with empty entries removed handles either line ending
			// and ignores blank lines.
			using (StreamReader sr = new StreamReader (fi.OpenRead (), Encoding.UTF8)) {
				texts = sr.ReadToEnd().Split(new char[] {'\r', '\n'},System.StringSplitOptions.RemoveEmptyEntries);
			}
		} catch (FileNotFoundException) {
			Debug.Log ("シナリオファイルが見つかりません。");
		}
		// The count check comes before any indexing so that a short or missing file cannot cause
		// an out-of-range read.
		if(texts == null || texts.Length < 10){
			return;
		}

		// Any text other than "True" reads as false.
		if(texts[0] == "True"){ NonReadSkip = true;
		}else{ NonReadSkip = false; }
		if(texts[1] == "True"){ MessegeColor = true;
		}else{ MessegeColor = false; }
		WordSpeed = int.Parse(texts[2]);
		AutoSpeed = int.Parse(texts[3]);
		if(texts[4] == "True"){ VoiceBGMDown = true;
		}else{ VoiceBGMDown = false; }
		if(texts[5] == "True"){ VoiceOffChangePage = true;
		}else{ VoiceOffChangePage = false; }
		// Indices 7 to 9 are the three volumes, in the order SaveSystem writes them.
		BGMvol = float.Parse(texts[7]);
		SEvol = float.Parse(texts[8]);
		CVvol = float.Parse(texts[9]);
	}

	/// <summary>
	/// Saves on quit so that changes persist even when the player never leaves the screen through
	/// AcrossScene.
	/// </summary>
	void OnApplicationQuit() {
		SaveSystem ();
	}
}
