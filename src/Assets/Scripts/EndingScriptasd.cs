/*
 * Runs the ending screen with music. Start loads the ending pictures and starts the BGM named in
 * the system bgm file. Update moves a stage machine on typenum and titlenum through waits, Enter
 * or click input and FadeInOutScript fades, and OnGUI draws the picture for the stage with an
 * optional black cover. In the closing stage the BGM volume drops in tenth-of-vol steps before the
 * GameTitle scene loads. Each frame ChackFullScWin also carries out a fullscreen/windowed switch
 * over several frames, while winaspx and winaspy center the 1280x720 picture on displays of other
 * shapes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
public class EndingScriptasd : MonoBehaviour {
	private Texture2D bgblack;
	/// <summary>
	/// While true, OnGUI covers the screen with bgblack; the stage 4 skip, the closing fade
	/// callback and the fullscreen switch steps set it.
	/// </summary>
	private bool blsw;
	/// <summary>
	/// Set by input during the closing stage and never cleared; it triples how fast countnum rises.
	/// </summary>
	private bool endskip;
	private string bgmname;
	private string[] soundname;

	/// <summary>
	/// Stage number: 1 waits one second, 3 waits for input, 4 is a one-second black transition, 5
	/// shows the second picture and waits for input, and 6 is the closing stage; OnGUI picks t2d[0]
	/// below 5 and t2d[1] from 5 on.
	/// </summary>
	private int typenum=1;
	/// <summary>
	/// 14 requests the closing fade; 15 means it is running toward the scene change.
	/// </summary>
	private int titlenum;
	/// <summary>
	/// Timer in seconds for the current stage; it also drives the volume steps in the closing
	/// stage.
	/// </summary>
	private float countnum;

	/// <summary>
	/// Music volume read in Start; the closing fade scales from it and sets it back before leaving.
	/// </summary>
	private float vol;

	private Texture2D[] t2d;
	private int size=21;

	/// <summary>
	/// Step of the multi-frame fullscreen switch in ChackFullScWin; 0 is idle.
	/// </summary>
	private int cfwcnt;
	/// <summary>
	/// Delay before step 1 may cover the screen; it counts down to exactly 0.
	/// </summary>
	private float feedcnt;
	
	private bool oldFscreen = false;
	private GUIStyle gstyle=new GUIStyle();
	private string lebelname=string.Empty;
	/// <summary>
	/// Offsets that center the 1280x720 picture on a fullscreen display; 0 in a window.
	/// </summary>
	private float winaspx = 0.0f;
	private float winaspy = 0.0f;
	private float acrosstimer = 1.0f;
	
	void Awake () {
		if(Screen.fullScreen){
			oldFscreen = Screen.fullScreen;
			// Narrower than 16:9: centered vertically. Example: 1280x1024 gives bh = 1024 and
			// winaspy = (1024-720)/2 = 152.
			if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9 ) {
				float bw = 1280 * Screen.currentResolution.height;
				float bh = bw/Screen.currentResolution.width;
				winaspy = (bh - 720)/2;
			}
			else
			{
				// 16:9 or wider: centered horizontally. Example: 2560x1080 gives bh ≈ 1706.7 and
				// winaspx ≈ 213.3.
				float bw = 720 * Screen.currentResolution.width;
				float bh = bw/Screen.currentResolution.height;
				winaspx = (bh - 1280)/2;
			}
		}
	}
	
	void Start () {
		FadeInOutScript.StartAlphaFade( Color.black, true, 1.0f,0.1f);
		
		// Read before any volume change, so the full level can be restored at the end.
		vol = CreateSoundScript.instanse.CallVol();
		
		t2d=new Texture2D[size];
		
		for(int i = 0;i<size;i++)
		{
			t2d[i]=new Texture2D(0,0);
		}
		
		bgblack=new Texture2D(0,0);
		bgblack=LoadTexture2D("bgimage","black");
		
		t2d[0]=LoadTexture2D("endingdata","ED00");
		t2d[1]=LoadTexture2D("endingdata","ED00_a");
		t2d[2]=LoadTexture2D("endingdata","ED01");
		t2d[3]=LoadTexture2D("endingdata","ED01_a");
		t2d[4]=LoadTexture2D("endingdata","ED02");
		t2d[5]=LoadTexture2D("endingdata","ED02_a");
		t2d[6]=LoadTexture2D("endingdata","ED03");
		t2d[7]=LoadTexture2D("endingdata","ED03_a");
		t2d[8]=LoadTexture2D("endingdata","ED04");
		t2d[9]=LoadTexture2D("endingdata","ED04_a");
		t2d[10]=LoadTexture2D("endingdata","ED05");
		t2d[11]=LoadTexture2D("endingdata","ED05_a");
		t2d[12]=LoadTexture2D("endingdata","ED06");
		t2d[13]=LoadTexture2D("endingdata","ED06_a");
		t2d[14]=LoadTexture2D("endingdata","ED06_a");
		
		SoundNameRead();
		// Uses bgmname, so SoundNameRead must run first.
		CreateSoundScript.instanse.LoadSound(bgmname);
		
		PlayerPrefs.SetString("from","First");
		PlayerPrefs.SetString("base","First");
	}
	
	void Update () {
		if(typenum==1)
		{
			if(countnum<1.0f)
			{
				countnum+=Time.deltaTime;
			}else
			{
				countnum=0.0f;
				// The typenum 3 check below is a separate if, so input counts on this frame too.
				typenum=3;
			}
		}
		if( typenum == 3 )
		{
			if(Input.GetKeyDown(KeyCode.Return)||Input.GetMouseButtonUp(0))
			{
				typenum = 4;
				countnum = 0;
				
				FadeInOutScript.StartAlphaFade( Color.black, false, 2.0f, 0.1f );
			}
		}
		else if( typenum == 4 )
		{
			if( countnum < 1.0f )
			{
				countnum+=Time.deltaTime;
				// A key press ends the stage on the next frame (countnum 10) and covers the
				// picture change with black.
				if(Input.GetKeyDown(KeyCode.Return) || Input.anyKeyDown )
				{
					countnum = 10;
					blsw=true;
				}
			}
			else
			{
				// Fade back in; typenum 5 switches OnGUI to t2d[1].
				FadeInOutScript.StartAlphaFade( Color.black, true, 1.0f, 0.1f );
				countnum=0;
				typenum = 5;
				blsw=false;
			}
		}
		else if( typenum == 5 )
		{
			if(Input.GetKeyDown(KeyCode.Return)||Input.GetMouseButtonUp(0))
			{
				titlenum=14;
				countnum = 0;
			}
		}
		//シーン切り替えタイトルロゴ
		if( titlenum == 14 ){
			titlenum = 15;
			countnum = 0;
			typenum = 6;
			// A 5-second fade to black whose callback sets blsw, keeping the screen black after
			// FadeInOutScript calls it.
			FadeInOutScript.StartAlphaFade( Color.black, false, 5.0f, 0.1f,()=>{
				blsw=true;});
		}
		if( titlenum == 15 ){
			if(Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonUp(0)){
				endskip=true;
			}
			// 9 counted seconds lead to the scene change; with endskip each frame adds 3x
			// deltaTime, so the wait shrinks to about 3 seconds.
			if( countnum < 9 ){
				countnum+=Time.deltaTime;
				if(endskip){
					countnum+=Time.deltaTime*2;
				}
				// Each 0.4 counted seconds removes another tenth of vol, and above 4 the music is
				// silent; up to 0.4 nothing changes. Example: countnum 2.5 fails every test above
				// >2.4 and sets vol*0.4.
				if( countnum > 4 ){
					CreateSoundScript.instanse.ChackBGMVol( 0.0f);
				}else if(countnum>3.6)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.1f);
				}else if(countnum>3.2)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.2f);
				}else if(countnum>2.8)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.3f);
				}else if(countnum>2.4)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.4f);
				}else if(countnum>2.0)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.5f);
				}else if(countnum>1.6)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.6f);
				}				
				else if(countnum>1.2)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.7f);
				}else if(countnum>0.8)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.8f);
				}else if(countnum>0.4)
				{
					CreateSoundScript.instanse.ChackBGMVol( vol*0.9f);
				}
			}else{
				countnum=0;
				CreateSoundScript.instanse.StopSound();
				// Called after StopSound because the fade left the volume at 0; this puts back the
				// level read in Start.
				CreateSoundScript.instanse.ChackBGMVol(vol);
				Application.LoadLevel("GameTitle");
			}
		}
		// Runs every frame, whatever the stage.
		ChackFullScWin();
		
		// Pulls a resized window back to 1280x720 on every frame.
		if(!Screen.fullScreen){
			if(Screen.width != 1280 || Screen.height != 720){
				Screen.SetResolution(1280,720,false);
			}
		}
	}
	/*
	 * フルスクリーン解除とウィンドウ化解除を検知する関数
	 */
	private void ChackFullScWin()
	{
		// Clamped to exactly 0 because step 1 compares it with 0 for equality.
		if(feedcnt != 0.0f){
			feedcnt -=Time.deltaTime;
			if(feedcnt < 0.0f){
				feedcnt = 0.0f;
			}
		}
		if(cfwcnt == 5)
		{
			oldFscreen = Screen.fullScreen;
			cfwcnt = 0;
		}
		else if(cfwcnt == 4)
		{
			// Final step: remove the black cover, fade in and go idle.
			cfwcnt=0;
			blsw = false;
			FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.1f);
		}
		else if(cfwcnt == 3)
		{
			// Step 3 applies the recorded mode: fullscreen at a size matching the display's shape
			// with offsets, or a 1280x720 window with zero offsets.
			if(oldFscreen){
			
				if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9 ) {
					float bw = Screen.width* Screen.currentResolution.height;
					float bh = bw/Screen.currentResolution.width;
					Screen.SetResolution(1280, (int)bh,true);
					winaspy = (bh - 720)/2;
				}
				else
				{
					float bw = Screen.height * Screen.currentResolution.width;
					float bh = bw/Screen.currentResolution.height;
	                Screen.SetResolution((int)bh, 720, true);
					winaspx = (bh - 1280)/2;
				}
			}else{
				Screen.SetResolution(1280,720,false);
				winaspx = 0.0f;
				winaspy = 0.0f;
			}
			cfwcnt = 4;
		}
		
		else if(cfwcnt == 2)
		{
			// Step 2: a 1280x720 window in between, before the final mode on the next frame.
			Screen.SetResolution(1280,720,false);
			cfwcnt = 3;
		}
		else if(cfwcnt == 1)
		{
			// Step 1 holds until the 0.8 seconds of feedcnt are used up, then blacks out the
			// screen.
			if(feedcnt == 0.0f)
			{
				blsw = true;
				cfwcnt = 2;
			}
		}
		
		else if(oldFscreen != Screen.fullScreen && cfwcnt == 0){
		
			// The mode changed while idle: record it, fade out over 1.5 seconds, resize right away
			// and begin the step sequence.
			oldFscreen = Screen.fullScreen;
			cfwcnt = 1;
			FadeInOutScript.StartAlphaFade( Color.black, false, 1.5f, 0.1f );
			feedcnt = 0.8f;
		
			if(oldFscreen)
			{
				
				Screen.SetResolution(1280, 720,false);
			}else{
				if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9 ) {
					float bw = Screen.width* Screen.currentResolution.height;
					float bh = bw/Screen.currentResolution.width;
					Screen.SetResolution(1280, (int)bh,true);
					winaspy = (bh - 720)/2;
				}
				else
				{
					float bw = Screen.height * Screen.currentResolution.width;
					float bh = bw/Screen.currentResolution.height;
	                Screen.SetResolution((int)bh, 720, true);
					winaspx = (bh - 1280)/2;
				}
			}
		}
		
		
	}
	/*
	 * フルスクリーン解除とウィンドウ化解除を検知する関数旧
	 */
	private void ChackFullScreen()
	{
		// Does the whole switch in one call, with no fade or cover, going through a 1280x720
		// window before fullscreen.
		if(oldFscreen != Screen.fullScreen){
			oldFscreen = Screen.fullScreen;
		
			if(Screen.fullScreen)
			{
				if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9 ) {
					float bw = Screen.width* Screen.currentResolution.height;
					float bh = bw/Screen.currentResolution.width;
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution(1280, (int)bh,true);
					winaspy = (bh - 720)/2;
				}
				else
				{
					float bw = Screen.height * Screen.currentResolution.width;
					float bh = bw/Screen.currentResolution.height;
					Screen.SetResolution(1280, 720, false);
	                Screen.SetResolution((int)bh, 720, true);
					winaspx = (bh - 1280)/2;
				}
			}else{
				Screen.SetResolution(1280,720,false);
				
				winaspx = 0.0f;
				winaspy = 0.0f;
			}
		}
	}
	
	
	void OnGUI () {
		
		
		if( typenum < 5 )
		{
			GUI.Label(  new Rect(winaspx,winaspy,t2d[0].width, t2d[0].height), t2d[0] ,gstyle);
		}
		else
		{
			GUI.Label(  new Rect(winaspx,winaspy,t2d[1].width, t2d[1].height), t2d[1],gstyle );
		}
		// Drawn last so the black cover sits over the picture.
		if(blsw)
		{
			GUI.DrawTexture(  new Rect(winaspx,winaspy,bgblack.width, bgblack.height), bgblack );
		}
		
		
	}
	
	
	/*
	 * C#のファイルロード用メソッド
	 */
	private byte[] LoadBytes(string path){      
		// Reads the file whole; FileMode.Open throws when it is missing, and closing the reader
		// closes the stream too.
		FileStream fs = new FileStream(path,FileMode.Open, FileAccess.Read);
		BinaryReader br = new BinaryReader(fs);
		byte[] bytes = br.ReadBytes((int)br.BaseStream.Length);
		br.Close();
		return bytes;
	}
	
	//実行ファイルに依存しないパスから、テクスチャを読み込む
	//assets line画像の読み込み
	public Texture2D LoadTexture2D(string folder_name, string file_name){
	
		Texture2D t2d = new Texture2D(0,0);
		// The path is taken from the folder above the data folder; LoadImage resizes the empty
		// texture to the PNG.
		t2d.LoadImage(LoadBytes(Application.dataPath+"/../GameMaterial/"+folder_name+"/"+file_name+".png"));//本体使う時はこっち
		return t2d;
	}
	
	private void SoundNameRead(){
		FileInfo fi=null;
	
		fi=new FileInfo(Application.dataPath+"/../GameMaterial/system/bgm");
		try {
			using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8))
			{
				// Blank lines are dropped, so indexes count only non-empty lines.
				soundname=sr.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);//分割して配列に代入
			}               
		}
		catch(FileNotFoundException)
		{
			Debug.Log("ファイルが見つかりません。");
		}
		string[] element;
		// Third non-empty line, split on spaces and '=': key = value leaves value in element[1].
		element=soundname[2].Split(new[] { ' ', '=' }, StringSplitOptions.RemoveEmptyEntries);//分割して配列に代入
		bgmname=element[1];
	}
}
