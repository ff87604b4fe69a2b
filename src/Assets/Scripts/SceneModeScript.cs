/*
 * Runs the scene-recall menu: it loads its images as PNG files from the GameMaterial folder next
 * to the data folder, reads which scenes are unlocked from a save file, and draws a back button
 * and three scene buttons with OnGUI. The static typenum drives both Update and OnGUI: 1 and 2 are
 * short waits after the fade-in, 3 takes input, 10 leaves for another mode chosen by asn, and 11
 * replays a scene by writing its label to the PlayerPrefs key "jumptarget" and loading GameMain.
 * Every UI position is shifted by winaspx/winaspy so the 1280x720 layout stays centred in
 * fullscreen. ChackFullScWin rebuilds these offsets when fullscreen is toggled.
 */
using UnityEngine;
using System.IO;

public class SceneModeScript : MonoBehaviour {
	/* --------------------------------------------- 　状態保存用 */
	private static int[] Scenesamnesw=new int[30];
	
	
	public static SceneModeScript instanse;
	private static int text_num;
	private static string[] texts;
	private static int fignum_num;
	private static string[] figtexts;
	private static int MaxSceneNum=0;
	private static int AllDidNum=0;
	/// <summary>
	/// Grace time after the last hovered control before lit images revert; HoverChack sets it to
	/// 0.3 while anything is hovered.
	/// </summary>
	private float timecount;
	private Texture2D bgblack;
	/// <summary>
	/// Fullscreen state at the last check; ChackFullScWin compares it with Screen.fullScreen to
	/// detect a toggle.
	/// </summary>
	private bool oldFscreen;
	/// <summary>
	/// When true, OnGUI draws the black image over everything; set on input during a transition and
	/// during a fullscreen switch.
	/// </summary>
	private bool blsw;
	private int CursorNum;
	private static Texture2D[] t2d;
	/// <summary>
	/// Step of the fullscreen-switch sequence in ChackFullScWin; 0 means idle.
	/// </summary>
	private int cfwcnt;
	/// <summary>
	/// Countdown that holds step 1 of the switch sequence until the fade-out has had time to run.
	/// </summary>
	private float feedcnt;
	private static int parnum=0;
	private static float countnum=0;
	private static int count=0;
	
	public static int typenum=0;

	private static GUIStyle style;
	private string GameFrom;

	/* -------------------------------------------- 番号等取得用 */
	private static int callScene=0;

	/* ------------------------------------------------ 画像切り替え用フラグ管理 */
	private int[] nowflg= new int[30];
	/// <summary>
	/// nowflg marks the control hovered now and didflg the image state last loaded, so each image
	/// is reloaded only when the two differ, not every frame.
	/// </summary>
	private int[] didflg= new int[30];
	
	/* -------------------------------------------- 画像切り替え用 */
	private int size = 26;
		
	/* -------------------------------------------------- ボタン用 */
	private static GUIStyle Buttonstyle = new GUIStyle();
	
	/* ------------------------------------------------ 座標初期化用 */
	private Vector2[] pos=new Vector2[26];
	
	/* -------------------------------------------------- 窓孔Win用 */
	private float winaspx=0f; // left-right
	/// <summary>
	/// Half the extra width or height of the fullscreen canvas, added to every position so the
	/// 1280x720 layout is centred.
	/// </summary>
	private float winaspy=0f; // up-down

	/* --------------------------------------------- 次シーンへ転送 */
	public static int asn=0;
	/// <summary>
	/// Two-step latch for typenum 10 and 11: 0 starts the fade and picks the target scene once,
	/// then 1 waits for acrosstimer to run out.
	/// </summary>
	private static int ass=0;
	/// <summary>
	/// Scene to load once acrosstimer runs out; while empty, nothing is loaded.
	/// </summary>
	private string lebelname=string.Empty;
	private float acrosstimer=1f;
	
	void Awake(){
		if(Screen.fullScreen){ // フルスクリーンの表示枠計算
			this.oldFscreen=Screen.fullScreen;
			// Screen taller than 16:9 gets a band above and below, otherwise one left and right.
			// Example: 1920x1200 gives 19200 > 17280, so nh = 1280*1200/1920 = 800 and winaspy =
			// 40. 2560x1080 gives nw = 720*2560/1080 = 1706.7 and winaspx = 213.3.
			if(Screen.currentResolution.height*16>Screen.currentResolution.width*9){ 
				// フル解像度計算(WW)
				float ww=1280*Screen.currentResolution.height;
				float nh=ww/Screen.currentResolution.width;
				this.winaspy=(nh-720)/2;
			}else{
				// フル解像度計算(WH)
				float hw=720*Screen.currentResolution.width;
				float nw=hw/Screen.currentResolution.height;
				this.winaspx=(nw-1280)/2;
			}
		}
	}
	// Use this for initialization
	void Start () {
	
		FadeInOutScript.StartAlphaFade ( Color.black, true, 1.0f, 0.1f);
		// Clears any earlier replay target so GameMain starts normally unless a scene is chosen
		// here.
		PlayerPrefs.SetString("jumptarget",string.Empty);
		// Keeps the previous scene's name for Update, then records this scene as the origin for
		// the next one.
		GameFrom=PlayerPrefs.GetString("from");
		PlayerPrefs.SetString("from","SceneMode");
		instanse = this;
		
		// Every slot gets an empty texture so OnGUI can read width and height of any index; only
		// slots 0, 4 to 7 and 25 are replaced by images.
		t2d=new Texture2D[size];
		for(int i=0;i < this.size;i++){
			t2d[i]=new Texture2D(0,0);
		}
		
		callScene=0;

		// Starting at 1.0 makes the typenum 1 wait finish on the first Update.
		countnum=1.0f;
		typenum=1;
		count=0;
		ass=0;
		
		bgblack=new Texture2D(0,0);
		bgblack=LoadTexture2D("bgimage","black");
		
		t2d[0]=LoadTexture2D("recallimage","Scenepage");
		t2d[4]=LoadTexture2D("recallimage","Mode_Back");
		t2d[5]=LoadTexture2D("recallimage","scene_t_01");
		t2d[6]=LoadTexture2D("recallimage","scene_t_02");
		t2d[7]=LoadTexture2D("recallimage","scene_t_03");

		t2d[25]=LoadTexture2D("bgimage","black");
		
		SetPos();
		LoadSceneData();
		
		style=new GUIStyle();
		style.fontSize=32;
		style.richText=true;
		style.wordWrap=false;
		style.alignment=TextAnchor.MiddleCenter;
		style.normal.textColor=Color.white;
		
	}

	// 座標初期化
	private void SetPos(){
		pos[0].x=0f;pos[0].y=0f; // page
		pos[4].x=1128f;pos[4].y=0f; // back
		pos[5].x=146f;pos[5].y=156f; // tr01
		pos[6].x=146f;pos[6].y=302f; // tr02
		pos[7].x=146f;pos[7].y=449f; // tr03
		pos[25].x=0f;pos[25].y=0f; // black
		
		// Adds the centring offset to all slots. The fixed slots are reset just above, so calling
		// this again does not stack offsets on them.
		for(int i=0;i < this.size;i++){
			pos[i].x=pos[i].x+this.winaspx;
			pos[i].y=pos[i].y+this.winaspy;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(typenum==1){
			if (countnum < 1.0f) {
				countnum += UnityEngine.Time.deltaTime;
			} else {
				
				// Background music is started only when arriving from these scenes.
				if(GameFrom=="GameTitle" || GameFrom=="SoundMode" || GameFrom=="GameMain"){
					CreateSoundScript.instanse.LoadSound("bg_slo");
				}
				
				countnum=0.0f;
				typenum=2;
			}
		}

		// One-second pause before input is enabled at typenum 3.
		if(typenum==2){
			if(countnum < 1.0f) {
				countnum += UnityEngine.Time.deltaTime;
			} else {
				countnum=0f;
				typenum=3;
			}
		}

		if(typenum==10){ // 10 = 送る
			if(ass==0){ // 遷移セット
				this.AcrossScene();
				ass=1;
			}else if(ass==1){ // 待機
				// とりあえずフレームを裂開
				if(Input.GetMouseButtonDown(0)||Input.anyKeyDown){
					this.blsw=true;
				}
				this.acrosstimer-=Time.deltaTime;
				// acrosstimer starts at 1, so the load happens about one second after the 2-second
				// fade-out began.
				if(acrosstimer<0 && lebelname!=string.Empty){
					Application.LoadLevel(this.lebelname);
					this.acrosstimer=1f;
					
				}
			}
			if(Input.GetMouseButtonDown(0)||Input.anyKeyDown){
				this.blsw=true;
			}
			
			
		}

		if(typenum==11){ // 11 = call
			if(ass==0){ // 遷移セット
				string lab = string.Empty;
				// Builds a two-digit label, e.g. callScene 2 gives "*Scene02" and 12 gives
				// "*Scene12".
				if(callScene < 10){
					lab="*Scene0"+callScene;
				}else{
					lab="*Scene"+callScene;
				}
				Debug.Log(lab);
				PlayerPrefs.SetString("jumptarget",lab);
				
				Debug.Log(callScene +" =call "); 
				
				FadeInOutScript.StartAlphaFade ( Color.black, false, 2.0f, 0f);
	
				this.lebelname="GameMain";
			    
				ass=1;
			}else if(ass==1){ // 待機
				// とりあえずフレームを裂開
				if(Input.GetMouseButtonDown(0)||Input.anyKeyDown){
					this.blsw=true;
				}
				this.acrosstimer-=Time.deltaTime;
				if(acrosstimer<0 && lebelname!=string.Empty){
					Application.LoadLevel(this.lebelname);
					this.acrosstimer=1f;
				}
			}
			if(Input.GetMouseButtonDown(0)||Input.anyKeyDown){
				this.blsw=true;
			}
		}

		if(typenum==11){
			if(Input.GetMouseButtonDown(0)||Input.anyKeyDown){
				this.blsw=true;
			}
		}
		
		this.ChackFullScWin();
		if(!Screen.fullScreen){
			// In windowed mode the window is forced back to 1280x720 whenever its size differs.
			if(Screen.width!=1280 || Screen.height!=720){
				Screen.SetResolution(1280,720,false);
			}
		}
	}
	
	private void ChackFullScWin(){
		
		// Counts down to exactly 0 and stops there, because step 1 below waits for feedcnt == 0.
		if(this.feedcnt!=0){
			this.feedcnt=this.feedcnt-Time.deltaTime;
			if(this.feedcnt < 0){
				this.feedcnt=0;
			}
		}
		
		// Steps run one per frame in order 0, 1, 2, 3, 4 and back to 0: fade out and switch, cover
		// with black, drop to 1280x720 windowed, apply the final mode and offsets, then uncover
		// and fade in.
		if(cfwcnt==5){ // 処理終了処理
			this.oldFscreen=Screen.fullScreen;
			cfwcnt=0;
		}else if(cfwcnt==4){
			cfwcnt=0;
			this.blsw=false; // 黒幕飛ばし
			FadeInOutScript.StartAlphaFade ( Color.black, true, 1.0f, 0.1f);
		}else if(cfwcnt==3){ // 再描画
			if(this.oldFscreen){ // フルスクリーンにする
				
				if(Screen.currentResolution.height*16>Screen.currentResolution.width*9){ 
					// フル解像度計算(WW)
					float ww=Screen.width*Screen.currentResolution.height;
					float nh=ww/Screen.currentResolution.width;
					Screen.SetResolution(1280,(int)nh,true);
					this.winaspy=(nh-720)/2;
				}else{
					// フル解像度計算(WH)
					float hw=Screen.height*Screen.currentResolution.width;
					float nw=hw/Screen.currentResolution.height;
					Screen.SetResolution((int)nw,720,true);
					this.winaspx=(nw-1280)/2;
				}
				SetPos();
			}else{ // ウィンドウにする
				Screen.SetResolution(1280,720,false);
				this.winaspx=0f;
				this.winaspy=0f;
				SetPos();
			}
			cfwcnt=4;
		}else if(cfwcnt==2){
			Screen.SetResolution(1280,720,false); // 一度1280x720に戻す
			cfwcnt=3;
		}else if(cfwcnt==1 && feedcnt==0){ // 戻してから保存領域に一度遷移
			this.blsw=true;
			cfwcnt=2;
		}else if(oldFscreen!=Screen.fullScreen && cfwcnt==0){ // フルスクリーンと表示が異なる場合
			// ティッファウトアウト
			this.oldFscreen=Screen.fullScreen;
			cfwcnt=1;
			FadeInOutScript.StartAlphaFade ( Color.black, false, 1.5f, 0.1f);

			this.feedcnt=0.8f; // フェードを遅らせるための補正処理
			
			if(oldFscreen){ // フルスクリーンからウィンドウに転移する場合
				Screen.SetResolution(1280,720,false);
			}else{ // ウィンドウからフルスクリーンに転移する場合
				if(Screen.currentResolution.height*16>Screen.currentResolution.width*9){
					// フル解像度計算(WW)
					float ww=Screen.width*Screen.currentResolution.height;
					float nh=ww/Screen.currentResolution.width;
					Screen.SetResolution(1280,(int)nh,true);
					this.winaspy=(nh-720)/2;
				}else{
					// フル解像度計算(WH)
					float hw=Screen.height*Screen.currentResolution.width;
					float nw=hw/Screen.currentResolution.height;
					Screen.SetResolution((int)nw,720,true);
					this.winaspx=(nw-1280)/2;
				}
 			}
		}
		
		
	}

	/// <summary>
	/// Immediate variant of the switch, with no fade: passes through 1280x720 windowed before going
	/// fullscreen, then recomputes the offsets.
	/// </summary>
	private void ChackFullScreen(){
		// フルスクリーン・ウィンドウ切り替え時の処理
		if(this.oldFscreen!=Screen.fullScreen){
			this.oldFscreen=Screen.fullScreen;	
			if(Screen.fullScreen){ // フルスクリーンにする
				
				if(Screen.currentResolution.height*16>Screen.currentResolution.width*9){ 
					// フル解像度計算(WW)
					float ww=Screen.width*Screen.currentResolution.height;
					float nh=ww/Screen.currentResolution.width;
					Screen.SetResolution(1280,720,false);
					Screen.SetResolution(1280,(int)nh,true);
					this.winaspy=(nh-720)/2;
				}else{
					// フル解像度計算(WH)
					float hw=Screen.height*Screen.currentResolution.width;
					float nw=hw/Screen.currentResolution.height;
					Screen.SetResolution(1280,720,false);
					Screen.SetResolution((int)nw,720,true);
					this.winaspx=(nw-1280)/2;
				}
				
				SetPos();
			}else{ // ウィンドウにする
				Screen.SetResolution(1280,720,false);
				this.winaspx=0f;
				this.winaspy=0f;
				SetPos();
			}
		}
	
	}
	
	// シーン遷移
	private void AcrossScene(){
		// Picks the target scene for asn 1 to 4 and starts a 2-second fade to black; any other asn
		// leaves lebelname unchanged.
		if(asn==1){
			FadeInOutScript.StartAlphaFade ( Color.black, false, 2.0f, 0f);
			lebelname="CGMode";
		}else if(asn==2){
			FadeInOutScript.StartAlphaFade ( Color.black, false, 2.0f, 0f);
			lebelname="SceneMode";
		}else if(asn==3){
			FadeInOutScript.StartAlphaFade ( Color.black, false, 2.0f, 0f);
			lebelname="SoundMode";
		}else if(asn==4){
			FadeInOutScript.StartAlphaFade ( Color.black, false, 2.0f, 0f);
			lebelname="GameTitle";
		}
	}
	
	// Draw
	private void OnGUI () {

		// Page background, drawn first so everything later lies on top of it.
		GUI.DrawTexture(new Rect(winaspx,winaspy,t2d[0].width,t2d[0].height),t2d[0]);
		
		if(typenum==3){ // タイトル表示から開始
			// Tooltip "4" lets HoverChack tell which button the pointer is over; the extra
			// mouse-up check limits the action to a left-button release.
			if(GUI.Button(new Rect(pos[4].x,pos[4].y,t2d[4].width,t2d[4].height),new GUIContent(t2d[4],"4"),Buttonstyle)){ // can ret btn
				if(UnityEngine.Input.GetMouseButtonUp( 0 ))
				{
					// asn 4 with typenum 10 returns to GameTitle through AcrossScene.
					asn=4;
					typenum=10;
					Debug.Log("gyaraly");
					t2d[4]=LoadTexture2D("recallimage","Mode_Back_on");
					CreateSeScript.instanse.LoadSE("sys_yes");
				}
			}
			
			for(int i=5; i < 8; i++ ){
				if(GUI.Button(new Rect(pos[i].x,pos[i].y,t2d[i].width,t2d[i].height),new GUIContent(t2d[i],string.Empty+i),Buttonstyle)){
					// Button i maps to unlock entry i-5 and scene i-4, e.g. button 6 needs
					// Scenesamnesw[1] == 1 and replays scene 2.
					if(UnityEngine.Input.GetMouseButtonUp( 0 ) && Scenesamnesw[i-5]==1){
						typenum=11; // call mode
						callScene=i-4;
					if(Scenesamnesw[callScene-1]==1){
						CreateSeScript.instanse.LoadSE("sys_yes");
						}
					}
				}
			}
			
		}
		
		// In the non-interactive states the buttons are drawn as plain images so they stay visible
		// without taking clicks.
		if(typenum==1 || typenum==2 || typenum==10 || typenum==11){

			GUI.DrawTexture(new Rect(pos[4].x,pos[4].y,t2d[4].width,t2d[4].height),t2d[4]);
			GUI.DrawTexture(new Rect(pos[5].x,pos[5].y,t2d[5].width,t2d[5].height),t2d[5]);
			GUI.DrawTexture(new Rect(pos[6].x,pos[6].y,t2d[6].width,t2d[6].height),t2d[6]);
			GUI.DrawTexture(new Rect(pos[7].x,pos[7].y,t2d[7].width,t2d[7].height),t2d[7]);
			

		}
		
		if(blsw){ // 内部転送後であるなら
			GUI.DrawTexture(new Rect(winaspx,winaspy,this.bgblack.width,this.bgblack.height),this.bgblack);
		}
		
		this.HoverChack();
	}

	private void HoverChack(){
		// GUI.tooltip holds the tooltip of the control under the pointer, so it is "4" to "7" or
		// empty.
		string text=GUI.tooltip;
		Debug.Log(string.Empty+text);
		if(text!=string.Empty){
			timecount=0.3f;
			if(typenum==3){
				
				if(text=="4"){
					nowflg[4]=1;}else{nowflg[4]=0;}
				if(text=="5"){
					nowflg[5]=1;}else{nowflg[5]=0;}
				if(text=="6"){
					nowflg[6]=1;}else{nowflg[6]=0;}
				if(text=="7"){
					nowflg[7]=1;}else{nowflg[7]=0;}

				
				// Set when a button lights up or the back button changes, so the hover sound plays
				// at most once per call.
				int sw=0;

				if(nowflg[5]!=didflg[5]){
					didflg[5]=nowflg[5];
					if(text=="5"){
						sw=1;
						t2d[5]=LoadTexture2D("recallimage","scene_t_01_on");
					}else{
						t2d[5]=LoadTexture2D("recallimage","scene_t_01");
					}
				}
				if(nowflg[6]!=didflg[6]){
					didflg[6]=nowflg[6];
					if(text=="6"){
						sw=1;
						t2d[6]=LoadTexture2D("recallimage","scene_t_02_on");
					}else{
						t2d[6]=LoadTexture2D("recallimage","scene_t_02");
					}
				}
				if(nowflg[7]!=didflg[7]){
					didflg[7]=nowflg[7];
					if(text=="7"){
						sw=1;
						t2d[7]=LoadTexture2D("recallimage","scene_t_03_on");
					}else{
						t2d[7]=LoadTexture2D("recallimage","scene_t_03");
					}
				}
				
				if(nowflg[4]!=didflg[4]){
					sw=1;
					didflg[4]=nowflg[4];
					if(text=="4"){
						t2d[4]=LoadTexture2D("recallimage","Mode_Back_on");
					}else{
						t2d[4]=LoadTexture2D("recallimage","Mode_Back");
					}
				}
				if(sw==1){
					CreateSeScript.instanse.LoadSE("sys_over");
				}
			

			}
			
		}else{
			// Nothing is hovered: once the grace time runs out, every lit image goes back to its
			// normal image and the flags are cleared.
			timecount-=Time.deltaTime;
			if(timecount< 0){
				timecount=1;

				if(didflg[4]==1){
					nowflg[4]=0;didflg[4]=0;
					t2d[4]=LoadTexture2D("recallimage","Mode_Back");
				}
				if(didflg[5]==1){
					nowflg[5]=0;didflg[5]=0;
					t2d[5]=LoadTexture2D("recallimage","scene_t_01");
				}
				if(didflg[6]==1){
					nowflg[6]=0;didflg[6]=0;
					t2d[6]=LoadTexture2D("recallimage","scene_t_02");
				}
				if(didflg[7]==1){
					nowflg[7]=0;didflg[7]=0;
					t2d[7]=LoadTexture2D("recallimage","scene_t_03");
				}
			}
		}
	}
	

	/// <summary>
	/// External way to leave for GameTitle, with the same effect as the back button.
	/// </summary>
	public void PushEsc(){
		typenum=10;
		asn=4;
	}
	
	public void InfoReset(){
	}
	
	private static void LoadSceneData(){
		// Save file read one line per scene, each line an integer flag; blank lines are dropped by
		// the split.
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/DidScene");
		try {
			using (StreamReader sr = new StreamReader(fi.OpenRead(), System.Text.Encoding.UTF8)){
				char[] splitChar = {'\r','\n' };
				figtexts = sr.ReadToEnd().Split(splitChar, System.StringSplitOptions.RemoveEmptyEntries);
			}
		}catch(FileNotFoundException){
			Debug.Log("ファイルが見つかりません。");
		}
		AllDidNum = figtexts.Length;
		for(int i=0;i < AllDidNum;i++){
			// Line i sets the flag for scene i+1; a line that is not an integer makes int.Parse
			// throw.
			Scenesamnesw[i]=int.Parse(figtexts[i]);
		}
	}
	
	// バイト配列に画像を格納
	private static byte[] LoadBytes(string path){
		// Reads the whole file into memory at once.
		FileStream fs = new FileStream ( path, FileMode.Open, FileAccess.Read );
		BinaryReader bs = new BinaryReader ( fs );
		byte[] bytes = bs.ReadBytes ( (int)bs.BaseStream.Length );
		bs.Close ();
		return bytes;
	}
	/*
		画像格納先フォルダ、ファイル名を入れて使用してください
		GameMaterial の配下，名前は拡張子なし
	*/
	private static Texture2D LoadTexture2D( string folder_name, string file_name )
	{
		Texture2D texture = new Texture2D ( 0, 0 );
		// LoadImage resizes the 0x0 texture to the PNG's size, so callers can use width and height
		// for layout.
		texture.LoadImage(LoadBytes (Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png"));
		
		return texture;
	}
}
