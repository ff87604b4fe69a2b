/*
 * Tracks the visible scene state as scenario macros arrive through AutoSave, writes it to numbered
 * save files under GameMaterial/SaveData, and restores it by driving the sprite, sound, voice and
 * message-window scripts. A save file is a fixed sequence of lines (header, text_num, BG, FGC,
 * FGLL, FGRR, FGL, FGR, bgm, se, voice, name, nowtext, then twenty flag lines) that loaddata reads
 * by position. Readers share the static texts buffer, so each parse must follow the read that
 * filled it. System settings, read history, backlog, seen CGs and scenes, and ending flags live in
 * separate files.
 */
using UnityEngine;

using System.IO;
using System.Text;


public class QSaveQLoadScript : MonoBehaviour {
	
	public static QSaveQLoadScript instanse;
	/// <summary>
	/// Cache of the character name list filled by LoadCharaName; it stays null until a read
	/// succeeds.
	/// </summary>
	private static string[] WinName;
	public bool MessegeColor = true;
	public int WordSpeed = 2;
	public int AutoSpeed = 2;
	public bool VoiceBGMDown = true;
	public bool VoiceOffChangePage = true;
	public bool ScreenWindow = true;
	public float BGMvol = 0.8f;
	public float SEvol = 1.0f;
	public float CVMvol = 1.0f;
	/// <summary>
	/// Set by a BG or Event macro and cleared by the next cpg or cpg1 macro.
	/// </summary>
	private static bool ChangeBgFlag = true;
	/// <summary>
	/// Previous background, saved as the third field of the BG line and restored from it.
	/// </summary>
	private static string bgpastname = string.Empty;
	private static string backgroundname = string.Empty;
	private static string standCname = string.Empty;
	private static string standCface = string.Empty;
	private static string standLname = string.Empty;
	private static string standLface = string.Empty;
	private static string standRname = string.Empty;
	private static string standRface = string.Empty;
	private static string standLLname = string.Empty;
	private static string standLLface = string.Empty;
	private static string standRRname = string.Empty;
	private static string standRRface = string.Empty;
	private static string charaname = string.Empty;
	private static string bgmname = string.Empty;
	private static string sename = string.Empty;
	private static string voicename = string.Empty;
	private static string nowtext = string.Empty;
	private static string[] clflgname;
	private static string did_read = string.Empty;
	private static string[] readed;
	private static string[] backlogtext;
	/// <summary>
	/// Twenty scenario variables, matching the twenty flag lines in every save file; ChackGameFlg
	/// and loaddata replace these arrays with the ones exchanged with LoadScenarioScript.
	/// </summary>
	private static int[] VariableNum = new int[20];
	private static string[] VariableName = new string[20];
	private static int text_num;
	/// <summary>
	/// Shared line buffer filled by ReadloadFile, SavePageSave, LoadPageLoad and LoadSystem; a
	/// failed read leaves the previous contents in place.
	/// </summary>
	private static string[] texts;
	private static string[] cgtext;
	private static string[] scenetext;
	private static int[] scenenum;
	public bool didbgano = false;
	/// <summary>
	/// Backlog buffers of 100 entries each; SaveBackLog replaces them with the arrays held by
	/// LoadScenarioScript, and LoadBackLog hands them back.
	/// </summary>
	private static int[] bli2 = new int[100];
	private static string[] blst = new string[100];
	private static string[] blsv = new string[100];
	private static int bli1;
	
	public bool NonReadSkip;
	
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		instanse = this;
		// LoadSystem runs first and fills texts from SystemData; the variable reset below does not
		// depend on it.
		LoadSystem();
		
		for(int i=0; i < 20; i++){
			VariableNum[i] = 0;
			VariableName[i] = "empty";
		}
	}
	
	/// <summary>
	/// ////////////////////////////セーブ処理///////////////////////////
	/// </summary>
	
	public void SendLastText(string now){
		// Stored so the nowtext line of the next save holds the text currently shown.
		nowtext = now;
	}
	
	
	
	/// <summary>
	/// Index 0 is the macro name. FG takes the character name at index 2, the face at 4 and the
	/// slot at 6. FO, plbgm, ps and pv take their argument at index 2. Unknown macros change
	/// nothing.
	/// </summary>
	public void AutoSave(string[] macro_arrey){
		// A background change empties all five standing slots, so a save made right after it shows
		// no characters.
		if(macro_arrey[0].Equals("BG")||macro_arrey[0].Equals("Event")){
			bgpastname = backgroundname;
			backgroundname = macro_arrey[2];
			standCname = string.Empty;
			standCface = string.Empty;
			standLLname = string.Empty;
			standLLface = string.Empty;
			standRRname = string.Empty;
			standRRface = string.Empty;
			standLname = string.Empty;
			standLface = string.Empty;
			standRname = string.Empty;
			standRface = string.Empty;
			
			ChangeBgFlag = true;
		}else if(macro_arrey[0].Equals("FG")){
			
			// string.Compare with ignoreCase matches whole strings only, so "ll" fills the LL slot
			// and does not also match L.
			if(string.Compare("C",macro_arrey[6],true) == 0){
				standCname = macro_arrey[2];
				standCface = macro_arrey[4];
			}
			
			if(string.Compare("LL",macro_arrey[6],true) == 0){
				standLLname = macro_arrey[2];
				standLLface = macro_arrey[4];
			}
			if(string.Compare("RR",macro_arrey[6],true) == 0){
				standRRname = macro_arrey[2];
				standRRface = macro_arrey[4];
			}
			
			if(string.Compare("L",macro_arrey[6],true) == 0){
				standLname = macro_arrey[2];
				standLface = macro_arrey[4];
			}
			if(string.Compare("R",macro_arrey[6],true) == 0){
				standRname = macro_arrey[2];
				standRface = macro_arrey[4];
			}
		}else if(macro_arrey[0].Equals("FO")){
			if(string.Compare("C",macro_arrey[2],true) == 0){
				standCname = string.Empty;
				standCface = string.Empty;
			}
			if(string.Compare("LL",macro_arrey[2],true) == 0){
				standLLname = string.Empty;
				standLLface = string.Empty;
			}
			if(string.Compare("RR",macro_arrey[2],true) == 0){
				standRRname = string.Empty;
				standRRface = string.Empty;
			}
			if(string.Compare("L",macro_arrey[2],true) == 0){
				standLname = string.Empty;
				standLface = string.Empty;
			}
			if(string.Compare("R",macro_arrey[2],true) == 0){
				standRname = string.Empty;
				standRface = string.Empty;
			}
		}else if(macro_arrey[0].Equals("plbgm")){
			bgmname = macro_arrey[2];
		}else if(macro_arrey[0].Equals("stbgm")){
			bgmname = string.Empty;
		}else if(macro_arrey[0].Equals("ps")){
			sename = macro_arrey[2];
		}else if(macro_arrey[0].Equals("stse")){
			sename = string.Empty;
		}else if(macro_arrey[0].Equals("pv")){
			voicename = macro_arrey[2];
		}else if(macro_arrey[0].Equals("cpg")){
			voicename = string.Empty;
			charaname = string.Empty;
			// Both cpg and cpg1 copy the current background into bgpastname and clear
			// ChangeBgFlag.
			bgpastname = backgroundname;
			if(ChangeBgFlag == true){
				ChangeBgFlag = false;
				bgpastname = backgroundname;
			}
		}else if(macro_arrey[0].Equals("cpg1")){
			voicename = string.Empty;
			charaname = string.Empty;
			bgpastname = backgroundname;
			if(ChangeBgFlag == true){
				ChangeBgFlag = false;
				bgpastname = backgroundname;
			}
		}else if(macro_arrey[0].Equals("OnName")){
			charaname = macro_arrey[2];
		}
	}
	
	public void Qsavewrite(){
		// ChackSaveInit must run before writing so no field is empty; ChackGameFlg pulls the
		// latest variables from LoadScenarioScript.
		ChackSaveInit();
		ChackGameFlg();
		StreamWriter sw;
		// The same file SaveGameData(0) writes and ReadloadFile(0) reads; only the header line
		// differs.
		sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/savedata00d" ,false, Encoding.UTF8);
		// The current scenario position, restored through LoadScenarioScript.SendTextNum on load.
		text_num = LoadScenarioScript.ReturnTextNum();
		sw.WriteLine("savedata00");
		sw.WriteLine("text_num "+text_num);
		sw.WriteLine("BG "+backgroundname+" "+bgpastname);
		sw.WriteLine("FGC "+standCname+" "+standCface);
		sw.WriteLine("FGLL "+standLLname+" "+standLLface);
		sw.WriteLine("FGRR "+standRRname+" "+standRRface);
		sw.WriteLine("FGL "+standLname+" "+standLface);
		sw.WriteLine("FGR "+standRname+" "+standRface);
		sw.WriteLine("bgm "+bgmname);
		sw.WriteLine("se "+sename);
		sw.WriteLine("voice "+voicename);
		sw.WriteLine("name "+charaname);
		sw.WriteLine("nowtext "+nowtext);
		for(int i=0; i < 20; i++){
			// The "00" format yields flag00 through flag19.
			sw.WriteLine("flag"+i.ToString("00")+" "+VariableName[i]+" "+VariableNum[i]);
		}
		sw.Flush ();
		sw.Close ();
	}
	
	/// <summary>
	/// loaddata splits lines on spaces with RemoveEmptyEntries, so an empty field would shift the
	/// tokens after it. The placeholders keep every field present; for the same reason, names and
	/// faces must not contain spaces or '='. This also changes the live fields, which afterwards
	/// hold "empty" or "black" instead of string.Empty.
	/// </summary>
	private void ChackSaveInit(){
		if(bgpastname == null || bgpastname == string.Empty){
			bgpastname = "black";
		}
		if(backgroundname== null || backgroundname== string.Empty){
			backgroundname = "black";
		}
		if(standCname== null || standCname== string.Empty){
			standCname = "empty";
		}
		if(standCface== null || standCface== string.Empty){
			standCface = "empty";
		}
		if(standLLname== null || standLLname== string.Empty){
			standLLname = "empty";
		}
		if(standLLface== null || standLLface== string.Empty){
			standLLface= "empty";
		}
		if(standRRname== null || standRRname== string.Empty){
			standRRname = "empty";
		}
		if(standRRface== null || standRRface== string.Empty){
			standRRface = "empty";
		}
		if(standLname== null || standLname== string.Empty){
			standLname = "empty";
		}
		if(standLface== null || standLface== string.Empty){
			standLface = "empty";
		}
		if(standRname== null || standRname== string.Empty){
			standRname = "empty";
		}
		if(standRface== null || standRface== string.Empty){
			standRface = "empty";
		}
		if(charaname== null || charaname== string.Empty){
			charaname = "empty";
		}
		if(bgmname== null || bgmname== string.Empty){
			bgmname = "empty";
		}
		if(sename== null || sename== string.Empty){
			sename = "empty";
		}
		if(voicename== null || voicename== string.Empty){
			voicename = "empty";
		}
		if(nowtext== null || nowtext== string.Empty){
			nowtext = "empty";
		}
		for(int i=0; i < 20; i++){
			if(VariableName[i]== null || VariableName[i]== string.Empty){
				VariableName[i] = "empty";
			}
		}
	}
	
	private void ChackGameFlg(){
		// The arrays are replaced wholesale by whatever LoadScenarioScript returns.
		VariableNum = LoadScenarioScript.SendVNum();
		VariableName = LoadScenarioScript.SendVName();
	}
	
	public void QloadData(){
		// Reads slot 00 and restores everything (type 0).
		ReadloadFile(0);
		loaddata(0);
	}
	
	
	//------------------------------
	
	public void SaveGameData( int num ){
		string savename = string.Empty;
		// num 3 gives "/savedata03d" and num 12 gives "/savedata12d", the same naming ReadloadFile
		// uses.
		if(num < 10){
			savename = "/savedata0"+num+"d";
		}else{
			savename = "/savedata"+num+"d";
		}
		ChackSaveInit();
		ChackGameFlg();
		StreamWriter sw;
		sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData"+savename ,false, Encoding.UTF8);
		text_num = LoadScenarioScript.ReturnTextNum();
		// The header line is never parsed by loaddata, so its form only needs to keep the line
		// count.
		sw.WriteLine("savedata "+num);
		sw.WriteLine("text_num "+text_num);
		sw.WriteLine("BG "+backgroundname+" "+bgpastname);
		sw.WriteLine("FGC "+standCname+" "+standCface);
		sw.WriteLine("FGLL "+standLLname+" "+standLLface);
		sw.WriteLine("FGRR "+standRRname+" "+standRRface);
		sw.WriteLine("FGL "+standLname+" "+standLface);
		sw.WriteLine("FGR "+standRname+" "+standRface);
		sw.WriteLine("bgm "+bgmname);
		sw.WriteLine("se "+sename);
		sw.WriteLine("voice "+voicename);
		sw.WriteLine("name "+charaname);
		sw.WriteLine("nowtext "+nowtext);
		for(int i=0; i < 20; i++){
			// Manual zero padding, equal to the "00" format used in Qsavewrite.
			if(i < 10){
			    sw.WriteLine("flag0"+i+" "+VariableName[i]+" "+VariableNum[i]);
			}else{
				sw.WriteLine("flag"+i+" "+VariableName[i]+" "+VariableNum[i]);
			}
		}
		sw.Flush ();
        sw.Close ();
	}
	
	public void LoadGameData( int num ){
		ReadloadFile(num);
		loaddata(0);
	}
	
	/// <summary>
	/// Type 1 restores the text number, background, BGM and variables from slot 99, skipping the
	/// sprites, voice, name and text. It then loads se000, stops the voice and stops the scenario
	/// in the message window.
	/// </summary>
	public void AgainGameData1(){
		ReadloadFile(99);
		loaddata(1);
		CreateSeScript.instanse.LoadSE("se000");
		CreateVoiceScript.instanse.StopVoice();
		CreateMessageWindowGUIScript.instanse.stopscenario();
		Debug.Log("call 1");
	}
	
	/// <summary>
	/// Type 2 restores the text number, sprites, SE name, voice, speaker name, text and variables
	/// from slot 99, leaving the background and BGM as they are.
	/// </summary>
	public void AgainGameData2(){
		CreateSeScript.instanse.StopSE();
		Debug.Log("call 2");
		ReadloadFile(99);
		loaddata(2);
	}
	
	/// <summary>
	/// Only FileNotFoundException is caught. On a missing file, texts keeps its earlier lines and
	/// loaddata parses those.
	/// </summary>
	private void ReadloadFile(int data){
		string ss = string.Empty;
		if(data < 10){
			ss ="/savedata0"+data+"d"; 
		}else{
			ss ="/savedata"+data+"d"; 
		}
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData" + ss);
        try {
            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
                // Blank lines are dropped, so loaddata's indexes count only non-empty lines.
                texts = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);/////textsに読み込んできたデータを代入して終了
            }
        } catch (FileNotFoundException e) {
            Debug.Log("ファイルが見つかりません。");
        }
	}

	
	/// <summary>
	/// typenum 0 restores everything, 1 skips the standing pictures through the text, and 2 skips
	/// the background and BGM. The text number and variables are restored in every case.
	/// </summary>
	private void loaddata(int typenum){
		string[] splittexts;
		// Splitting on space and '=' puts the value at index 1. For example "text_num 57" gives
		// 57.
		splittexts = texts[1].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		text_num = int.Parse(splittexts[1]);
		LoadScenarioScript.SendTextNum(text_num);
		
		if(typenum!=2){
		splittexts = texts[2].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		
		// The BG line reads "BG current previous", so index 1 is the shown background and index 2
		// is bgpastname.
		bgpastname = splittexts[2];
		backgroundname = splittexts[1];
		// Reset before the background change starts.
		didbgano = false;
		Sprite2DBGImageScript.instanse.ChangeBG(splittexts[1]);
		Sprite2DBGImageScript.instanse.QChengeBGStart();
		
		splittexts = texts[8].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		bgmname = splittexts[1];
		// "bgm empty" is the placeholder ChackSaveInit writes, so no sound is loaded for it.
		if(texts[8].Equals("bgm empty")){
		}else{
			CreateSoundScript.instanse.LoadSound(splittexts[1]);
		}
		}
		//立ち絵ロード-----
		if(typenum!=1){
		splittexts = texts[3].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		standCname = splittexts[1];
		standCface = splittexts[2];
		// The slot is hidden only when both name and face are the "empty" placeholder.
		if(texts[3].Equals("FGC empty empty")){
			Sprite2DTestScript.instanseC.HideFGImage();
		}else{
				Sprite2DTestScript.instanseC.ShowFGImage(splittexts[1],splittexts[2]);
		}
		
		splittexts = texts[4].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		standLLname = splittexts[1];
		standLLface = splittexts[2];
		if(texts[4].Equals("FGLL empty empty")){
			Sprite2DTestScript.instanseLL.HideFGImage();
		}else{
				Sprite2DTestScript.instanseLL.ShowFGImage(splittexts[1],splittexts[2]);
		}
		
		splittexts = texts[5].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		standRRname = splittexts[1];
		standRRface = splittexts[2];
		if(texts[5].Equals("FGRR empty empty")){
			Sprite2DTestScript.instanseRR.HideFGImage();
		}else{
			Debug.Log(texts[5]);
				Sprite2DTestScript.instanseRR.ShowFGImage(splittexts[1],splittexts[2]);
		}
		
		splittexts = texts[6].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		standLname = splittexts[1];
		standLface = splittexts[2];
		if(texts[6].Equals("FGL empty empty")){
			Sprite2DTestScript.instanseL.HideFGImage();
		}else{
				Sprite2DTestScript.instanseL.ShowFGImage(splittexts[1],splittexts[2]);
		}
		
		splittexts = texts[7].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		standRname = splittexts[1];
		standRface = splittexts[2];
		if(texts[7].Equals("FGR empty empty")){
			Sprite2DTestScript.instanseR.HideFGImage();
		}else{
				Sprite2DTestScript.instanseR.ShowFGImage(splittexts[1],splittexts[2]);
		}
		
		// The SE name is restored but not played.
		splittexts = texts[9].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		sename = splittexts[1];
		
		splittexts = texts[10].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		voicename = splittexts[1];
		if(texts[10].Equals("voice empty")){
		}else{
			CreateVoiceScript.instanse.LoadSound(splittexts[1]);
		}
		
		splittexts = texts[11].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
		charaname = splittexts[1];
		if(texts[11].Equals("name empty")){
		}else{
			CreateMessageWindowGUIScript.instanse.ShowName(splittexts[1]);
		}
		
		// Stripping the prefix instead of splitting keeps spaces inside the text.
		nowtext = texts[12].Replace("nowtext ", string.Empty);
		if(texts[12].Equals("nowtext empty")){
		}else{
			CreateMessageWindowGUIScript.instanse.LoadScenario(nowtext);
		}
		}
		//最後変数をロードします
		for(int i=0;i<20;i++){
			// Flag lines start at index 13. "flag05 name 7" sets VariableName[5] to "name" and
			// VariableNum[5] to 7.
			splittexts = texts[13+i].Split(new char[] {' ', '='}, System.StringSplitOptions.RemoveEmptyEntries);
			VariableName[i] = splittexts[1];
			VariableNum[i] = int.Parse(splittexts[2]);
		}
		// Pushes the restored variables back to LoadScenarioScript.
		LoadScenarioScript.CatchVNum(VariableNum);
		LoadScenarioScript.CatchVName(VariableName);
	}
	
	/// <summary>
	/// Seeds backlog entry 0 from the restored state and resets log_num to 1. The speaker name is
	/// joined to the text with no separator, and the voice mark is set only when a voice exists.
	/// </summary>
	public void CallFirstlog(){
		LoadScenarioScript.log_voice[0] = voicename;
		if(voicename != "empty"){
			LoadScenarioScript.logs_vs[0] = 1;
		}
		if(charaname == "empty"){
		LoadScenarioScript.logs[0] = nowtext;
		}else{
			LoadScenarioScript.logs[0] = charaname+nowtext;
		}
		LoadScenarioScript.log_num = 1;
	}
	
	/// <summary>
	/// Rewrites DidCG as its existing lines plus cgname, unless cgname is already present. With
	/// lines cg01 and cg02, saving cg02 writes the same two lines, and saving cg03 adds a third. A
	/// missing or empty file produces a single line.
	/// </summary>
	public void SaveDidCG(string cgname){
		int texlong = 0;
		bool sameflg = false;
		bool nonflg = false;
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/DidCG");
        try {
            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
                cgtext = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
            }
        } catch (FileNotFoundException e) {
            Debug.Log("ファイルが見つかりません。");
			nonflg = true;
        }
		if(nonflg == false){
		texlong = cgtext.Length;
				if( texlong != 0){
					for(int i = 0; i< cgtext.Length; i++){
						if(cgtext[i] == cgname){
						 sameflg = true;
						 // Jumping i to the end ends the loop at the first match.
						 i = cgtext.Length;
						}
					}	
				}
		}
		StreamWriter sw;
		sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/DidCG" ,false, Encoding.UTF8);
		if(nonflg == false){
			if(texlong == 0){
				sw.WriteLine(cgname);
			}else{
				for(int i = 0; i< cgtext.Length; i++){
					sw.WriteLine(cgtext[i]);
				}
				if(sameflg == false){
					sw.WriteLine(cgname);
				}
			}
		}else{
			sw.WriteLine(cgname);
		}
		sw.Flush ();
        sw.Close ();
	}
	
	/// <summary>
	/// Keeps one "0"/"1" line per scene. Characters 3 and 4 of scenename give the scene number, so
	/// scenename must be at least five characters and those two must be digits. Number 5 marks line
	/// index 4 with "1". A missing file produces twenty lines; an existing file is rewritten with
	/// only its own line count, so a number beyond that count adds no line.
	/// </summary>
	public void SaveDidScene(string scenename){
		bool nonflg = false;
		string[] strNum = new string[20];
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/DidScene");
        try {
            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
                scenetext = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
            }
        } catch (FileNotFoundException e) {
            Debug.Log("ファイルが見つかりません。");
			nonflg = true;
			for(int i = 0; i < 20; i++){
				strNum[i] = string.Empty;
			}
        }
		string scenenum = scenename.Substring(3,2);
		StreamWriter sw;
		sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/DidScene" ,false, Encoding.UTF8);
		if(nonflg == true ){
			for(int i = 0; i < strNum.Length; i++){
				if(i + 1 == int.Parse(scenenum)){
					sw.WriteLine("1");
				}else if(strNum[i] == string.Empty){
					sw.WriteLine("0");
				}else{
					sw.WriteLine(strNum[i]);
				}
			}
		}else{
			for(int i = 0; i < scenetext.Length; i++){
				if(i + 1 == int.Parse(scenenum)){
					sw.WriteLine("1");
				}else if(scenetext[i] == string.Empty){
					sw.WriteLine("0");
				}else{
					sw.WriteLine(scenetext[i]);
				}
			}
		}
		sw.Flush ();
        sw.Close ();
	}
	
	
	/// <summary>
	/// Copies savedata99d line for line into slot num (7 gives savedata07d). ChackSaveInit and
	/// ChackGameFlg still change the live fields, though the written lines come only from the file.
	/// </summary>
	public void SavePageSave(int num){
		string savedatapath = string.Empty;
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/savedata99d");
        try {
            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
                texts = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);/////textsに読み込んできたデータを代入して終了
            }
        } catch (FileNotFoundException e) {
            Debug.Log("ファイルが見つかりません。");
        }
		if(num < 10){
			savedatapath = "/savedata0"+num+"d";
		}else{
			savedatapath = "/savedata"+num+"d";
		}
		ChackSaveInit();
		ChackGameFlg();
		StreamWriter sw;
		sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData"+savedatapath ,false, Encoding.UTF8);
		for(int i = 0; i< texts.Length; i++){
				sw.WriteLine(texts[i]);
		}
		sw.Flush ();
        sw.Close ();
	}
	
	/// <summary>
	/// The reverse of SavePageSave: copies slot num into savedata99d, which AgainGameData1 and
	/// AgainGameData2 then read.
	/// </summary>
	public void LoadPageLoad(int num){
		string ss = string.Empty;
		if(num < 10){
			ss ="/savedata0"+num+"d"; 
		}else{
			ss ="/savedata"+num+"d";
		}
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData" + ss);
        try {
            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
                texts = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);/////textsに読み込んできたデータを代入して終了
            }
        } catch (FileNotFoundException e) {
            Debug.Log("ファイルが見つかりません。");
        }
		StreamWriter sw;
		sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/savedata99d" ,false, Encoding.UTF8);
		for(int i = 0; i< texts.Length; i++){
				sw.WriteLine(texts[i]);
		}
		sw.Flush ();
        sw.Close ();
	}
	
	public void SaveDidRead(){
		StreamWriter sw;
		sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/Didread" ,false, Encoding.UTF8);
		// A single line obtained from LoadScenarioScript.
		did_read = LoadScenarioScript.SenddidreadNum();
		sw.WriteLine(did_read);
		sw.Flush ();
        sw.Close ();
	}
	
	/// <summary>
	/// Only the first line of Didread is used, and it is passed back to LoadScenarioScript.
	/// </summary>
	public void LoadDidRead(){
		string savedata_name = Application.dataPath + "/../GameMaterial/SaveData/Didread";
		if(!File.Exists(savedata_name)){
			//非既読は改めて表記するためにここでは何もしない
		}else{
			FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/Didread");
	        try {
	            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
	                readed  = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
	            }
	        } catch (FileNotFoundException e) {
	            Debug.Log("ファイルが見つかりません。");
	        }
			did_read = readed[0];
			LoadScenarioScript.SendDidLoadData(readed[0]);
		}
	}
	
	
	public void SaveBackLog(){
		StreamWriter sw;
		sw = new StreamWriter(Application.dataPath + "/../GameMaterial/SaveData/BackLog" ,false, Encoding.UTF8);
		string logging = string.Empty;
		bli1 = LoadScenarioScript.log_num;
		bli2 = LoadScenarioScript.logs_vs;
		blst = LoadScenarioScript.logs;
		blsv = LoadScenarioScript.log_voice;
		for(int i = 0;i < 100;i++){
			logging = bli2[i]+" "+blst[i]+" "+blsv[i];
			sw.WriteLine(logging);
		}
		sw.WriteLine(bli1);
		sw.Flush ();
        sw.Close ();
	}
	
	public void LoadBackLog(){
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/BackLog");
        try {
            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
                backlogtext = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
            }
        } catch (FileNotFoundException e) {
            Debug.Log("ファイルが見つかりません。");
        }
		// The 101st non-empty line is the log count that SaveBackLog wrote last.
		bli1 = int.Parse(backlogtext[100]);
		string[] splittexts;
		for(int i =0;i<100;i++){
		bli2[i] = 0;
		blst[i] = "empty";
		blsv[i] = "empty";
		}
		for(int i = 0;i < 100;i++){
				if(i == bli1){
					bli2[i] = 0;
					blst[i] = "empty";
					blsv[i] = "empty";
				}
				// Splitting once at the first space takes the flag, and the last space separates
				// the voice, so the text may contain spaces. For example "1 Hello there v012"
				// gives flag 1, text "Hello there" and voice "v012".
				splittexts = backlogtext[i].Split(new char[] {' '}, 2);
				bli2[i] = int.Parse(splittexts[0]);
				blst[i] = splittexts[1].Substring(0, splittexts[1].LastIndexOf(' '));
				blsv[i] = splittexts[1].Substring(splittexts[1].LastIndexOf(' ') + 1);
		}
		// The rebuilt arrays replace the ones held by LoadScenarioScript.
		LoadScenarioScript.log_num = bli1;
		LoadScenarioScript.logs_vs = bli2;
		LoadScenarioScript.logs = blst;
		LoadScenarioScript.log_voice = blsv;
	}
	
	/// <summary>
	/// Appends name to CLF by rewriting every existing line plus name, with no duplicate check, so
	/// the same flag saved twice appears twice.
	/// </summary>
	public void EndingFlgSave( string name ){//フラグは全部1つのセーブデータに入る仕様にする
		string savedata_name;
		bool flgre = false;
		savedata_name = Application.dataPath + "/../GameMaterial/SaveData/CLF";
		if(File.Exists(savedata_name)){
			FileInfo fi = new FileInfo(savedata_name);
			flgre = true;
	        try {
	            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
	                clflgname = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
	                Debug.Log(clflgname[0]);
	            }
	        } catch (FileNotFoundException e) {
	            Debug.Log("ファイルが見つかりません。");
	        }
		}
		//これで読み込みに成功しているので書き込み
		StreamWriter sw;
		sw = new StreamWriter(savedata_name ,false, Encoding.UTF8);
		if(flgre == true){
			for(int i = 0;i < clflgname.Length;i++){
				sw.WriteLine(clflgname[i]);
			}
		}
		sw.WriteLine(name);
		sw.Flush ();
        sw.Close ();
	}
	/// <summary>
	/// True when any line of CLF equals name exactly and case-sensitively; a missing file gives
	/// false.
	/// </summary>
	public bool ChackEndingFlg( string name ){//フラグは全部1つのセーブデータに入る仕様にする
		string savedata_name;
		bool flgchack = false;
		savedata_name = Application.dataPath + "/../GameMaterial/SaveData/CLF";
		if(File.Exists(savedata_name)){
			FileInfo fi = new FileInfo(savedata_name);
	        try {
	            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
	                clflgname = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
	            }
	        } catch (FileNotFoundException e) {
	            Debug.Log("ファイルが見つかりません。");
	        }
			for(int i = 0;i < clflgname.Length;i++){
				if(name == clflgname[i]){
					flgchack = true;
				}
			}
			
		}
		return flgchack;
	}
	
	
	//------------system------//
	void LoadSystem(){
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/SystemData");
        try {
            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
                texts = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);/////textsに読み込んできたデータを代入して終了
            }
        } catch (FileNotFoundException e) {
            Debug.Log("ファイルが見つかりません。");
        }
		if(texts[0] == "True"){
		NonReadSkip = true;
		}else{
		NonReadSkip = false;
		}
		if(texts[1] == "True"){
		MessegeColor = true;
		}else{
		MessegeColor = false;
		}
		WordSpeed = int.Parse(texts[2]);
		AutoSpeed = int.Parse(texts[3]);
		if(texts[4] == "True"){
			VoiceBGMDown = true;
		}else{
			VoiceBGMDown = false;
		}
		if(texts[5] == "True"){
			VoiceOffChangePage = true;
		}else{
			VoiceOffChangePage = false;
		}
		if(texts[6] == "True"){
			ScreenWindow = true;
		}else{
			ScreenWindow = false;
		}
		
		// float.Parse uses the current culture's decimal separator.
		BGMvol = float.Parse(texts[7]);
		SEvol = float.Parse(texts[8]);
		CVMvol = float.Parse(texts[9]);
	}
	
	/// <summary>
	/// Returns the lines of system/name. If the file is missing, it returns the earlier cached
	/// list, or null if none was read.
	/// </summary>
	public string[] LoadCharaName(){//名前リストを渡します。
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/system/name");
        try {
            using(StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
                WinName = sr.ReadToEnd().Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
            }
        } catch (FileNotFoundException e) {
            Debug.Log("ファイルが見つかりません。");
        }
		return WinName;
	}

}
