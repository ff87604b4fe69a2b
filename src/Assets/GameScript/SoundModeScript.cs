/*
 * Runs a sound-test menu screen drawn with Unity's immediate-mode GUI. Five track buttons play
 * names read from a text file, and three mode buttons fade out and load another scene. The static
 * state number typenum steers both Update and OnGUI: states 1 and 2 wait before entering state 3,
 * where buttons react, and state 10 carries out the scene change. Every image is a PNG read from a
 * GameMaterial folder beside the data path. Positions are shifted by letterbox offsets so the
 * 1280x720 layout stays centered in fullscreen, and ChackFullScWin re-applies those offsets over
 * several frames when the fullscreen flag changes.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;

public class SoundModeScript: MonoBehaviour{
	/// <summary>
	/// Black image drawn over the whole layout while blsw is true, hiding the screen during
	/// resolution switches and scene changes.
	/// </summary>
	private Texture2D bgblack;
	private bool blsw = false;
	private static string[] recalldata;
	private float timecount = 0.0f;
	private int CursorNum = 0;
	/// <summary>
	/// Texture slots that share indices with pos and with the button tooltips: 0 is the background,
	/// 1 to 4 are the top mode buttons, and 6 to 10 are the five track buttons.
	/// </summary>
	private Texture2D[] t2d;
	private string[] soundname;
	/// <summary>
	/// Seconds counted in states 1 and 2. Start sets it to 1.0, so state 1 passes to state 3 on the
	/// very first Update.
	/// </summary>
	private float countnum;
	private bool oldFscreen;
	/// <summary>
	/// Screen state shared by Update and OnGUI: 1 and 2 wait, 3 accepts input, and 10 leaves the
	/// scene.
	/// </summary>
	public static int typenum;
	/// <summary>
	/// Track number 1 to 5 now playing, or 0 for none. OnGUI draws that track as a plain image so
	/// it cannot be pressed again, and HoverChack leaves its highlighted image alone.
	/// </summary>
	private int playspund = 0;
	/// <summary>
	/// Hover flags indexed by tooltip number. nowflg holds this frame's hover, and didflg holds
	/// which image state was last loaded, so a texture reloads only when the two differ.
	/// </summary>
	private int[] nowflg = new int[20];
	private int[] didflg = new int[20];
	/// <summary>
	/// Step of the fullscreen switch sequence in ChackFullScWin; 0 means idle.
	/// </summary>
	private int cfwcnt = 0;
	/// <summary>
	/// Countdown in seconds, set to 0.8 when a switch starts. Step 1 waits until it reaches exactly
	/// zero.
	/// </summary>
	private float feedcnt = 0.0f;
	/// <summary>
	/// Destination of the scene change: 1 CG mode, 2 scene mode, 3 this screen, 4 title.
	/// </summary>
	public static int asn = 0;
	private int ass = 0;
	private int size = 13;
    private string lebelname = string.Empty; 
    /// <summary>
    /// Delay before the next scene loads in state 10, which gives the two-second fade time to
    /// darken the screen first.
    /// </summary>
    private float acrosstimer = 1.0f;
	private GUIStyle Buttonstyle = new GUIStyle();
	/// <summary>
	/// Counts ResetSound calls so that every sixth call adds one more unload of unused assets.
	/// </summary>
	private int MemoryResetCount =0;
	public static SoundModeScript instanse = null;
	private Vector2[] pos = new Vector2[25];

	/// <summary>
	/// Half of the extra width (x) or height (y) beyond 1280x720 once the screen is scaled to the
	/// monitor aspect. These offsets are added to every drawn rectangle.
	/// </summary>
	private float winaspx = 0.0f;
	private float winaspy = 0.0f;

	void Awake () {
		oldFscreen = Screen.fullScreen ;
		if(Screen.fullScreen){
			// Picks the letterbox axis from the monitor aspect. On 1280x1024, 1024*16 > 1280*9, so
			// the height is 1280*1024/1280 = 1024 and winaspy = (1024-720)/2 = 152. On 2560x1080
			// the width is 720*2560/1080 ≈ 1706.7 and winaspx ≈ 213.3.
			if(Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9 ){
				float temp1 = 1280 * Screen.currentResolution.height;
				float temp2 = temp1 / Screen.currentResolution.width;
				winaspy = (temp2 - 720.0f) / 2.0f;
			}else{
				float temp1 = 720 * Screen.currentResolution.width;
				float temp2 = temp1 / Screen.currentResolution.height;
				winaspx = (temp2 - 1280.0f) / 2.0f;
			}
		}
	}
	// Use this for initialization
	void Start () {
		FadeInOutScript.StartAlphaFade( Color.black, true, 1.0f, 0.1f );
		// Stores "SoundMode" under the "from" key in PlayerPrefs.
		PlayerPrefs.SetString("from","SoundMode");
		instanse = this;
		t2d = new Texture2D[size];
		// Fills every slot with an empty texture so slots that are not loaded below are not null.
		for(int i = 0; i < size; ++i){
			t2d[i] = new Texture2D(0,0);
		}
		countnum = 1.00f;
		typenum = 1;
		bgblack = new Texture2D(0,0);
		bgblack = LoadTexture2D("bgimage","black");
		t2d[0] = LoadTexture2D("recallimage","Soundpage");
		t2d[1] = LoadTexture2D("recallimage","Mode_CG");
		t2d[2] = LoadTexture2D("recallimage","Mode_Scene");
		t2d[3] = LoadTexture2D("recallimage","Mode_Sound_on");
		t2d[4] = LoadTexture2D("recallimage","Mode_Back");
		t2d[5] = LoadTexture2D("recallimage","hide");
		t2d[6] = LoadTexture2D("recallimage","Sound_01");
		t2d[7] = LoadTexture2D("recallimage","Sound_02");
		t2d[8] = LoadTexture2D("recallimage","Sound_03");
		t2d[9] = LoadTexture2D("recallimage","Sound_04");
		t2d[10] = LoadTexture2D("recallimage","Sound_05");

		// Runs after Awake has computed the offsets, so the first layout is already centered.
		SetPos ();
		// Must run before any track button can call ResetSound, which indexes soundname.
		SoundNameRead();
		CreateSoundScript.instanse.StopSound();

	}
	/// <summary>
	/// Rewrites the base layout coordinates before adding the offsets, so repeated calls after a
	/// resolution change do not pile offsets on top of each other. Only slots 0 to 10 are shifted.
	/// </summary>
	private void SetPos(){
		pos[0]=new Vector2(0.0f,0.0f);
		pos[1]=new Vector2(693.0f,0.0f);
		pos[2]=new Vector2(838.0f,0.0f);
		pos[3]=new Vector2(983.0f,0.0f);
		pos[4]=new Vector2(1128.0f,0.0f);
		pos[5]=new Vector2(0.0f,0.0f);
		pos[6]=new Vector2(463.0f,217.0f);
		pos[7]=new Vector2(463.0f,285.0f);
		pos[8]=new Vector2(463.0f,353.0f);
		pos[9]=new Vector2(463.0f,421.0f);
		pos[10]=new Vector2(463.0f,489.0f);
		for (int i = 0; i < 11; i++) {
			pos[i].x = pos[i].x + winaspx;
			pos[i].y = pos[i].y + winaspy;
		}
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.UpArrow)){
		}
		if(typenum == 1){
			if(countnum < 1.0f){
				countnum += Time.deltaTime;
			}else{
				countnum = 0.0f;
				typenum = 3;
			}
		}
		// State 2 waits one second like state 1, then reloads the default background into slot 0,
		// replacing any image set by ChangeBG.
		if(typenum == 2){
			if(countnum < 1.0f){
				countnum += Time.deltaTime;
			}else{
				countnum = 0.0f;
				typenum = 3;
				t2d[0] = LoadTexture2D("recallimage","Soundpage");
				Debug.Log(countnum);
			}
		}
		if(typenum == 3){
			CursorControll();
		}
		// On the first frame of state 10, AcrossScene starts the fade and picks the scene name. On
		// later frames acrosstimer counts down from 1.0, so the level loads about one second after
		// the press. If asn matches no case, lebelname stays empty and no level loads.
		if(typenum == 10){
			if(ass == 0){
				AcrossScene();
				ass = 1;
			}else{
				if(Input.GetMouseButtonDown(0) || Input.anyKeyDown){
					blsw=true;
				}
				acrosstimer -= Time.deltaTime;
				if (acrosstimer < 0 && lebelname != string.Empty) {
					Application.LoadLevel(lebelname);
					// Restarting the timer keeps LoadLevel from being called again on each of the
					// following frames.
					acrosstimer = 1.0f;
				}
			}
			// Any click or key during state 10 turns on the black cover at once instead of waiting
			// for the fade.
			if(Input.GetMouseButtonDown(0) || Input.anyKeyDown){
				blsw=true;
			}
		}
		ChackFullScWin();
		// In windowed mode the window is forced back to 1280x720 whenever its size differs, for
		// example after the user resizes it.
		if (!Screen.fullScreen) {
			if (Screen.width != 1280 || Screen.height != 720) {
				Screen.SetResolution (1280,720, false);
			}
		}
	}
	/// <summary>
	/// Spreads a fullscreen change over several frames. At idle it spots the change, fades to black
	/// and starts an 0.8 s wait (step 1). When the wait ends it shows the black cover (step 2),
	/// sets a 1280x720 window (step 3), applies the final mode and offsets (step 4), then removes
	/// the cover and fades back in. Branches are tested in an else-if chain, so only one step runs
	/// per frame.
	/// </summary>
	private void ChackFullScWin(){
		// The countdown is clamped to exactly 0.0 because step 1 tests it with equality.
		if (feedcnt != 0.0f) {
			feedcnt -= Time.deltaTime;
			if(feedcnt < 0.0f){
				feedcnt = 0.0f;
			}
		}
		if (cfwcnt == 5) {
			oldFscreen = Screen.fullScreen ; 
			cfwcnt = 0;
		}else if (cfwcnt == 4) {
			cfwcnt = 0;
			blsw=false;
			FadeInOutScript.StartAlphaFade( Color.black, true, 1.0f, 0.1f );
			
		}else if (cfwcnt == 3) {
			// oldFscreen holds the mode recorded when the change was detected, and it decides the
			// final resolution here. Screen.width is the 1280 from step 2 once that size has taken
			// effect, so the height becomes 1280 scaled to the monitor aspect.
			if(oldFscreen){
				if(Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9 ){
					float temp1 = Screen.width * Screen.currentResolution.height;
					float temp2 = temp1 / Screen.currentResolution.width;
					Screen.SetResolution (1280,(int)temp2, true);
					winaspy = (temp2 - 720.0f) / 2.0f;
				}else{
					float temp1 = Screen.height * Screen.currentResolution.width;
					float temp2 = temp1 / Screen.currentResolution.height;
					Screen.SetResolution ((int)temp2,720, true);
					winaspx = (temp2 - 1280.0f) / 2.0f;
				}
				// Rebuilds positions with the new offsets. In the fullscreen branch only one axis
				// is recomputed.
				SetPos();
			}else{
				Screen.SetResolution (1280,720, false);
				winaspx = 0.0f;
				winaspy = 0.0f;
				SetPos();
			}
			cfwcnt = 4;
		}else if (cfwcnt == 2) {	
			Screen.SetResolution (1280,720, false);
			cfwcnt = 3;
			
		}else if (cfwcnt == 1 && feedcnt == 0.0f) {
			blsw=true;	
			cfwcnt = 2;
		}else if (oldFscreen != Screen.fullScreen && cfwcnt == 0) {
			oldFscreen = Screen.fullScreen ;
			cfwcnt = 1;
			FadeInOutScript.StartAlphaFade( Color.black, false, 1.5f, 0.1f );
			feedcnt = 0.8f;
			// When the new mode is fullscreen, the window is first put back to 1280x720 windowed.
			// When it is windowed, a fullscreen resolution with the monitor aspect is set. Step 3
			// later applies the final mode from oldFscreen either way.
			if(oldFscreen){
				Screen.SetResolution (1280,720, false);	
			}else{
				if(Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9 ){
					float temp1 = Screen.width * Screen.currentResolution.height;
					float temp2 = temp1 / Screen.currentResolution.width;
					Screen.SetResolution (1280,(int)temp2, true);
					winaspy = (temp2 - 720.0f) / 2.0f;
				}else{
					float temp1 = Screen.height * Screen.currentResolution.width;
					float temp2 = temp1 / Screen.currentResolution.height;
					Screen.SetResolution ((int)temp2,720, true);
					winaspx = (temp2 - 1280.0f) / 2.0f;
				}
			}
		}
	}
	/// <summary>
	/// Applies the same resolution and offset rules as ChackFullScWin in a single call, with no
	/// fade or black cover.
	/// </summary>
	private void ChackFullScreen(){
		if (oldFscreen != Screen.fullScreen) {
			oldFscreen = Screen.fullScreen ; 
			if(Screen.fullScreen){
				if(Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9 ){
					float temp1 = Screen.width * Screen.currentResolution.height;
					float temp2 = temp1 / Screen.currentResolution.width;
					Screen.SetResolution (1280,720, false);
					Screen.SetResolution (1280,(int)temp2, true);
					winaspy = (temp2 - 720.0f) / 2.0f;
				}else{
					float temp1 = Screen.height * Screen.currentResolution.width;
					float temp2 = temp1 / Screen.currentResolution.height;
					Screen.SetResolution (1280,720, false);	
					Screen.SetResolution ((int)temp2,720, true);
					winaspx = (temp2 - 1280.0f) / 2.0f;
				}
				SetPos();
			}else{
				Screen.SetResolution (1280,720, false);
				winaspx = 0.0f;
				winaspy = 0.0f;
				SetPos();
			}
		}
	}
	/// <summary>
	/// Moves CursorNum with the arrow keys. From 0, any arrow goes to 1. Down from 2 jumps to 4,
	/// skipping 3. Left from 1, 2 or 4 goes to 6, and Right from 6 through 9 returns to 1.
	/// </summary>
	private void CursorControll(){
		if ( Input.GetKeyDown (KeyCode.UpArrow)) {
			if(CursorNum == 0){
				CursorNum = 1;
			}else if (CursorNum == 2) {
				CursorNum = 1;
			}else if (CursorNum == 3) {
				CursorNum = 2;
			}else if (CursorNum == 4) {
				CursorNum = 3;
			}else if (CursorNum == 5) {
				CursorNum = 4;
			}else if (CursorNum == 6) {
				CursorNum = 5;
			}
		}else if (Input.GetKeyDown (KeyCode.DownArrow)) {
			if(CursorNum == 0){
				CursorNum = 1;
			}else if (CursorNum == 1) {
				CursorNum = 2;
			}else if (CursorNum == 2) {
				CursorNum = 4;
			}else if (CursorNum == 6) {
				CursorNum = 7;
			}else if (CursorNum == 7) {
				CursorNum = 8;
			}else if (CursorNum == 8) {
				CursorNum = 9;
			}
		}else if (Input.GetKeyDown (KeyCode.RightArrow)) {
			if(CursorNum == 0){
				CursorNum = 1;
			}else if (CursorNum == 6 || CursorNum == 7 || CursorNum == 8 || CursorNum == 9 ) {
				CursorNum = 1;
			}
		}else if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			if(CursorNum == 0){
				CursorNum = 1;
			}else if (CursorNum == 1 || CursorNum == 2 || CursorNum == 4) {
				CursorNum = 6;
			}
		}else if (Input.GetKeyDown (KeyCode.Return)) {
			if(CursorNum == 1){

			}else if(CursorNum == 2){

			}else if(CursorNum == 3){
			}
		}
	}
	/// <summary>
	/// Starts a two-second fade to black and records the scene for Update to load once acrosstimer
	/// runs out. When asn matches none of these cases, lebelname keeps its earlier value.
	/// </summary>
	private void AcrossScene(){
		if(asn == 1){//起こす処理
			FadeInOutScript.StartAlphaFade( Color.black, false, 2, 0);
			lebelname = "CGMode";
		}else if(asn == 2){//起こす処理
			FadeInOutScript.StartAlphaFade( Color.black, false, 2, 0);
			lebelname = "SceneMode";
		}else if(asn == 3){//起こす処理
			FadeInOutScript.StartAlphaFade( Color.black, false, 2, 0);
			lebelname = "SoundMode";
		}else if(asn == 4){//起こす処理
			FadeInOutScript.StartAlphaFade( Color.black, false, 2, 0);
			lebelname = "GameTitle";
		}
	}
	/// <summary>
	/// Puts all five track images back to their off state, then lights the chosen track and plays
	/// soundname[track-1], so track 3 loads the third line of the sound file. The list must hold at
	/// least track entries. The counter goes 1 to 5 and is reset on the sixth call, which adds one
	/// more asset unload.
	/// </summary>
	private void ResetSound(int track){
		Resources.UnloadUnusedAssets();
		// Set before OnGUI's next pass, which then draws this track as a static image instead of a
		// button.
		playspund = track;
		t2d[6] = LoadTexture2D("recallimage","Sound_01");
		t2d[7] = LoadTexture2D("recallimage","Sound_02");
		t2d[8] = LoadTexture2D("recallimage","Sound_03");
		t2d[9] = LoadTexture2D("recallimage","Sound_04");
		t2d[10] = LoadTexture2D("recallimage","Sound_05");
		if(playspund == 1){
			t2d[6] = LoadTexture2D("recallimage","Sound_01_on");
			CreateSoundScript.instanse.LoadSound(soundname[0]);
		}
		if(playspund == 2){
			t2d[7] = LoadTexture2D("recallimage","Sound_02_on");
			CreateSoundScript.instanse.LoadSound(soundname[1]);
		}
		if(playspund == 3){
			t2d[8] = LoadTexture2D("recallimage","Sound_03_on");
			CreateSoundScript.instanse.LoadSound(soundname[2]);
		}
		if(playspund == 4){
			t2d[9] = LoadTexture2D("recallimage","Sound_04_on");
			CreateSoundScript.instanse.LoadSound(soundname[3]);
		}
		if(playspund == 5){
			t2d[10] = LoadTexture2D("recallimage","Sound_05_on");
			CreateSoundScript.instanse.LoadSound(soundname[4]);
		}
		MemoryResetCount++;
		if(MemoryResetCount>5){
			MemoryResetCount=0;
			Resources.UnloadUnusedAssets();
		}
	}
	void OnGUI(){
		// The background is drawn first so the buttons appear on top of it. Its rectangle uses the
		// image's own size, placed at the letterbox offset.
		GUI.DrawTexture(new Rect(winaspx,winaspy,t2d[0].width,t2d[0].height),t2d[0]);
		if(CursorNum != 0){
		}
		// Each button carries its slot number as tooltip text, which HoverChack reads to find the
		// control under the mouse.
		if(typenum == 3 || typenum ==4 ){
			if(playspund == 0){
				if(GUI.Button(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),new GUIContent(t2d[6], "6"),Buttonstyle)){
					// The press counts only when Input reports the left mouse button released this
					// frame.
					if(Input.GetMouseButtonUp(0)){
						ResetSound(1);
					}
				}
				if(GUI.Button(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),new GUIContent(t2d[7], "7"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(2);
					}
				}
				if(GUI.Button(new Rect(pos[8].x,pos[8].y,t2d[8].width,t2d[8].height),new GUIContent(t2d[8], "8"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(3);
					}
				}
				if(GUI.Button(new Rect(pos[9].x,pos[9].y,t2d[9].width,t2d[9].height),new GUIContent(t2d[9], "9"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(4);
					}
				}
				if(GUI.Button(new Rect(pos[10].x,pos[10].y,t2d[10].width,t2d[10].height),new GUIContent(t2d[10], "10"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(5);
					}
				}
			}else if(playspund == 1){
				// The playing track has no button and no tooltip, so it cannot be pressed again
				// and does not take hover.
				GUI.DrawTexture(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),t2d[6]);
				if(GUI.Button(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),new GUIContent(t2d[7], "7"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(2);
					}
				}
				if(GUI.Button(new Rect(pos[8].x,pos[8].y,t2d[8].width,t2d[8].height),new GUIContent(t2d[8], "8"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(3);
					}
				}
				if(GUI.Button(new Rect(pos[9].x,pos[9].y,t2d[9].width,t2d[9].height),new GUIContent(t2d[9], "9"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(4);
					}
				}
				if(GUI.Button(new Rect(pos[10].x,pos[10].y,t2d[10].width,t2d[10].height),new GUIContent(t2d[10], "10"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(5);
					}
				}
			}else if(playspund == 2){
				if(GUI.Button(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),new GUIContent(t2d[6], "6"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(1);
					}
				}
				GUI.DrawTexture(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),t2d[7]);
				if(GUI.Button(new Rect(pos[8].x,pos[8].y,t2d[8].width,t2d[8].height),new GUIContent(t2d[8], "8"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(3);
					}
				}
				if(GUI.Button(new Rect(pos[9].x,pos[9].y,t2d[9].width,t2d[9].height),new GUIContent(t2d[9], "9"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(4);
					}
				}
				if(GUI.Button(new Rect(pos[10].x,pos[10].y,t2d[10].width,t2d[10].height),new GUIContent(t2d[10], "10"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(5);
					}
				}
			}else if(playspund == 3){
				if(GUI.Button(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),new GUIContent(t2d[6], "6"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(1);
					}
				}
				if(GUI.Button(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),new GUIContent(t2d[7], "7"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(2);
					}
				}
				GUI.DrawTexture(new Rect(pos[8].x,pos[8].y,t2d[8].width,t2d[8].height),t2d[8]);
				if(GUI.Button(new Rect(pos[9].x,pos[9].y,t2d[9].width,t2d[9].height),new GUIContent(t2d[9], "9"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(4);
					}
				}
				if(GUI.Button(new Rect(pos[10].x,pos[10].y,t2d[10].width,t2d[10].height),new GUIContent(t2d[10], "10"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(5);
					}
				}
			}else if(playspund == 4){
				if(GUI.Button(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),new GUIContent(t2d[6], "6"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(1);
					}
				}
				if(GUI.Button(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),new GUIContent(t2d[7], "7"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(2);
					}
				}
				if(GUI.Button(new Rect(pos[8].x,pos[8].y,t2d[8].width,t2d[8].height),new GUIContent(t2d[8], "8"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(3);
					}
				}
				GUI.DrawTexture(new Rect(pos[9].x,pos[9].y,t2d[9].width,t2d[9].height),t2d[9]);
				if(GUI.Button(new Rect(pos[10].x,pos[10].y,t2d[10].width,t2d[10].height),new GUIContent(t2d[10], "10"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(5);
					}
				}
			}else if(playspund == 5){
				if(GUI.Button(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),new GUIContent(t2d[6], "6"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(1);
					}
				}
				if(GUI.Button(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),new GUIContent(t2d[7], "7"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(2);
					}
				}
				if(GUI.Button(new Rect(pos[8].x,pos[8].y,t2d[8].width,t2d[8].height),new GUIContent(t2d[8], "8"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(3);
					}
				}
				if(GUI.Button(new Rect(pos[9].x,pos[9].y,t2d[9].width,t2d[9].height),new GUIContent(t2d[9], "9"),Buttonstyle)){
					if(Input.GetMouseButtonUp(0)){
						ResetSound(4);
					}
				}
				GUI.DrawTexture(new Rect(pos[10].x,pos[10].y,t2d[10].width,t2d[10].height),t2d[10]);
			}
		}
		
		// In state 3 the mode buttons are live. Slot 3, this screen, is a plain image. A press
		// stores the destination in asn, switches to state 10, lights the button and plays a
		// confirm sound.
		if(typenum == 3){
			if(GUI.Button(new Rect(pos[1].x,pos[1].y,t2d[1].width,t2d[1].height),new GUIContent(t2d[1], "1"),Buttonstyle)){
				if(Input.GetMouseButtonUp(0)){
					asn = 1;
					typenum = 10;
					Debug.Log("CGmode");
					t2d[1] = LoadTexture2D("recallimage","Mode_CG_on");
					CreateSeScript.instanse.LoadSE("sys_yes");
				}
			}
			if(GUI.Button(new Rect(pos[2].x,pos[2].y,t2d[2].width,t2d[2].height),new GUIContent(t2d[2], "2"),Buttonstyle)){
				if(Input.GetMouseButtonUp(0)){
					asn = 2;
					typenum = 10;
					Debug.Log("Load");
					t2d[2] = LoadTexture2D("recallimage","Mode_Scene_on");
					CreateSeScript.instanse.LoadSE("sys_yes");
				}
			}
			GUI.DrawTexture(new Rect(pos[3].x,pos[3].y,t2d[3].width,t2d[3].height),t2d[3]);
			if(GUI.Button(new Rect(pos[4].x,pos[4].y,t2d[4].width,t2d[4].height),new GUIContent(t2d[4], "4"),Buttonstyle)){
				if(Input.GetMouseButtonUp(0)){
					asn = 4;
					typenum = 10;
					Debug.Log("gyaraly");
					t2d[4] = LoadTexture2D("recallimage","Mode_Back_on");
					CreateSeScript.instanse.LoadSE("sys_yes");
				}
			}
		}
		// While waiting or changing scene, every control is drawn as a plain image, so nothing can
		// be clicked.
		if(typenum ==1 || typenum == 2 || typenum == 10 ){
			GUI.DrawTexture(new Rect(pos[1].x,pos[1].y,t2d[1].width,t2d[1].height),t2d[1]);
			GUI.DrawTexture(new Rect(pos[2].x,pos[2].y,t2d[2].width,t2d[2].height),t2d[2]);
			GUI.DrawTexture(new Rect(pos[3].x,pos[3].y,t2d[3].width,t2d[3].height),t2d[3]);
			GUI.DrawTexture(new Rect(pos[4].x,pos[4].y,t2d[4].width,t2d[4].height),t2d[4]);
			GUI.DrawTexture(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),t2d[6]);
			GUI.DrawTexture(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),t2d[7]);
			GUI.DrawTexture(new Rect(pos[8].x,pos[8].y,t2d[8].width,t2d[8].height),t2d[8]);
			GUI.DrawTexture(new Rect(pos[9].x,pos[9].y,t2d[9].width,t2d[9].height),t2d[9]);
			GUI.DrawTexture(new Rect(pos[10].x,pos[10].y,t2d[10].width,t2d[10].height),t2d[10]);
		}
		// Drawn after everything else so the black cover hides the whole layout.
		if(blsw){
			GUI.DrawTexture(new Rect(winaspx,winaspy,bgblack.width,bgblack.height),bgblack);
		}
		// Runs after all buttons so GUI.tooltip holds the tooltip of the control under the mouse
		// for this GUI pass.
		HoverChack ();
	}
	/// <summary>
	/// Swaps button images on hover. Hovering "7" in state 3 sets nowflg[7]=1, which differs from
	/// didflg[7]=0, so Sound_02_on loads and sys_over plays once; later frames match and nothing
	/// reloads. Moving straight to "8" clears nowflg[7], which restores 7 and lights 8 in the same
	/// pass. soundflg limits this to one hover sound per pass even when several slots change.
	/// </summary>
	private void HoverChack(){
		string nowhover = GUI.tooltip ;
		int soundflg = 0;
		if(nowhover != string.Empty){
			// Any hover restarts the 0.3 s grace period used once the mouse leaves all buttons.
			timecount = 0.3f;
			if(typenum == 3){
				if(nowhover == "1"){
					nowflg[1] = 1;
				}else{
					nowflg[1] = 0;
				}
				if(nowhover == "2"){
					nowflg[2] = 1;
				}else{
					nowflg[2] = 0;
				}
				if(nowhover == "4"){
					nowflg[4] = 1;
				}else{
					nowflg[4] = 0;
				}
				if(nowhover == "6"){
					nowflg[6] = 1;
				}else{
					nowflg[6] = 0;
				}
				if(nowhover == "7"){
					nowflg[7] = 1;
				}else{
					nowflg[7] = 0;
				}
				if(nowhover == "8"){
					nowflg[8] = 1;
				}else{
					nowflg[8] = 0;
				}
				if(nowhover == "9"){
					nowflg[9] = 1;
				}else{
					nowflg[9] = 0;
				}
				if(nowhover == "10"){
					nowflg[10] = 1;
				}else{
					nowflg[10] = 0;
				}
				if(nowflg[1]!=didflg[1]){
					didflg[1]=nowflg[1];
					if(nowhover == "1"){
						soundflg=1;
						t2d[1] = LoadTexture2D("recallimage","Mode_CG_on");				
					}else{
						t2d[1] = LoadTexture2D("recallimage","Mode_CG");
					}
				}
				if(nowflg[2]!=didflg[2]){
					didflg[2]=nowflg[2];
					if(nowhover == "2"){
						soundflg=1;
						t2d[2] = LoadTexture2D("recallimage","Mode_Scene_on");				
					}else{
						t2d[2] = LoadTexture2D("recallimage","Mode_Scene");
					}
				}
				if(nowflg[4]!=didflg[4]){
					didflg[4]=nowflg[4];
					if(nowhover == "4"){
						soundflg=1;
						t2d[4] = LoadTexture2D("recallimage","Mode_Back_on");				
					}else{
						t2d[4] = LoadTexture2D("recallimage","Mode_Back");
					}
				}
				if(nowflg[6]!=didflg[6]){
					// For the playing track, didflg is not updated, so its highlighted image stays
					// until ResetSound picks another track.
					if(playspund != 1){
						didflg[6]=nowflg[6];
						if(nowhover == "6"){
							soundflg=1;
							t2d[6] = LoadTexture2D("recallimage","Sound_01_on");				
						}else{
							t2d[6] = LoadTexture2D("recallimage","Sound_01");
						}
					}
				}
				if(nowflg[7]!=didflg[7]){
					if(playspund != 2){
						didflg[7]=nowflg[7];
						if(nowhover == "7"){
							soundflg=1;
							t2d[7] = LoadTexture2D("recallimage","Sound_02_on");				
						}else{
							t2d[7] = LoadTexture2D("recallimage","Sound_02");
						}
					}
				}
				if(nowflg[8]!=didflg[8]){
					if(playspund != 3){
						didflg[8]=nowflg[8];
						if(nowhover == "8"){
							soundflg=1;
							t2d[8] = LoadTexture2D("recallimage","Sound_03_on");				
						}else{
							t2d[8] = LoadTexture2D("recallimage","Sound_03");
						}
					}
				}
				if(nowflg[9]!=didflg[9]){
					if(playspund != 4){
						didflg[9]=nowflg[9];
						if(nowhover == "9"){
							soundflg=1;
							t2d[9] = LoadTexture2D("recallimage","Sound_04_on");				
						}else{
							t2d[9] = LoadTexture2D("recallimage","Sound_04");
						}
					}
				}
				if(nowflg[10]!=didflg[10]){
					if(playspund != 5){
						didflg[10]=nowflg[10];
						if(nowhover == "10"){
							soundflg=1;
							t2d[10] = LoadTexture2D("recallimage","Sound_05_on");				
						}else{
							t2d[10] = LoadTexture2D("recallimage","Sound_05");
						}
					}
				}
				if(soundflg == 1){
					CreateSeScript.instanse.LoadSE("sys_over");
				}
			}
		}else{
			// With no tooltip, lit images are restored after 0.3 s. The timer then restarts at
			// 1.0, so this check repeats once per second while nothing is hovered.
			timecount -= Time.deltaTime;
			if(timecount < 0){
				timecount = 1.0f;
				if(didflg[1] == 1){
					nowflg[1]=0;
					didflg[1]=0;
					t2d[1] = LoadTexture2D("recallimage","Mode_CG");				
				}
				if(didflg[2] == 1){
					nowflg[2]=0;
					didflg[2]=0;
					t2d[2] = LoadTexture2D("recallimage","Mode_Scene");				
				}
				if(didflg[4] == 1){
					nowflg[4]=0;
					didflg[4]=0;
					t2d[4] = LoadTexture2D("recallimage","Mode_Back");				
				}
				if(didflg[6] == 1 ){
					if(playspund != 1){
						nowflg[6]=0;
						didflg[6]=0;
						t2d[6] = LoadTexture2D("recallimage","Sound_01");
					}
				}
				if(didflg[7] == 1){
					if(playspund != 2){
						nowflg[7]=0;
						didflg[7]=0;
						t2d[7] = LoadTexture2D("recallimage","Sound_02");
					}
				}
				if(didflg[8] == 1 ){
					if(playspund != 3){
						nowflg[8]=0;
						didflg[8]=0;
						t2d[8] = LoadTexture2D("recallimage","Sound_03");
					}
				}
				if(didflg[9] == 1){
					if(playspund != 4){
						nowflg[9]=0;
						didflg[9]=0;
						t2d[9] = LoadTexture2D("recallimage","Sound_04");
					}
				}
				if(didflg[10] == 1 ){
					if(playspund != 5){
						nowflg[10]=0;
						didflg[10]=0;
						t2d[10] = LoadTexture2D("recallimage","Sound_05");
					}
				}
			}
		}
	}
	/// <summary>
	/// Sends the screen to the title: the next Update in state 10 runs AcrossScene with asn 4.
	/// </summary>
	public void PushEsc(){
		typenum = 10;
		asn = 4;
	}
	/// <summary>
	/// Replaces the background with an image from the bgimage folder. State 2 restores the default.
	/// </summary>
	public void ChangeBG(string file_name){
		t2d[0] = LoadTexture2D("bgimage",file_name);
	}
	/// <summary>
	/// Reads the whole file into memory. FileStream throws if the file does not exist, and closing
	/// the BinaryReader also closes the stream.
	/// </summary>
	private byte[] LoadBytes(string path)
	{
		System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
		System.IO.BinaryReader bin = new System.IO.BinaryReader(fs);
		
		byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);
		
		bin.Close();
		
		return result;
	}
	/// <summary>
	/// Builds the path relative to the data folder; ("recallimage","Sound_01") reads
	/// GameMaterial/recallimage/Sound_01.png. LoadImage resizes the 0x0 texture to the image's
	/// size, so the width and height used by OnGUI come from the file.
	/// </summary>
	public Texture2D LoadTexture2D(string folder_name,string file_name){
		Texture2D texture2d = new Texture2D(0,0);
		texture2d.LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/"+folder_name+"/" +file_name+".png"));
		return texture2d;
	}
	/// <summary>
	/// Reads one sound name per line, where line n belongs to track n. Splitting on both CR and LF
	/// with RemoveEmptyEntries means CRLF endings and blank lines add no entries. If the file is
	/// missing, a message is logged and soundname stays null.
	/// </summary>
	private void SoundNameRead(){
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/system/sound");
		try { 
			using (StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8))
			{		
				soundname = sr.ReadToEnd().Split(new char[]{'\r', '\n'} , StringSplitOptions.RemoveEmptyEntries);
			}
		} 
		catch (FileNotFoundException)
		{
			Debug.Log ("ファイルが見つかりません。"); 		
		} 		
	}
}
