/*
 * Runs the load screen, which lists save slots on five pages of four and shows each slot's
 * thumbnail and stored text. When a slot with a save is clicked, it asks InformationScript to
 * confirm, then hands the slot number to QSaveQLoadScript and switches to GameMain. Start loads
 * every PNG from the GameMaterial folder, scans the SaveData folder into savedata flags and fills
 * the current page. OnGUI draws the screen and turns clicks into flags (thouchbox, ButtonChack,
 * acmv) that the next Update acts on through the typenum/acmv state machine. The whole layout is
 * built for 1280x720 and shifted by winaspx/winaspy, so it stays centered when fullscreen on a
 * screen of another aspect ratio. ChackFullScWin spreads a fullscreen toggle over several frames
 * behind a fade and a black cover.
 */
using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// PushEsc, InfoReset, InfoDoLoad and ChangeBG are public and reachable through instanse. Apart
/// from InfoDoLoad and ChangeBG, they only change typenum, acmv or textures, which Update and OnGUI
/// then act on.
/// </summary>
public class LoadScript : MonoBehaviour {
	// セーブロードシーンシングルトン
	public static LoadScript instanse;

	/// <summary>
	/// Phase 4 means an action or a confirmation is pending. In phases 1, 2 and 4 the start, save,
	/// back and slot controls are drawn but cannot be clicked.
	/// </summary>
	static public int typenum = 0;// 1:読み込み 2:展開 3:タイトルメニュー
	private Texture2D bgblack;// 黒幕背景
	/// <summary>
	/// When true, OnGUI covers everything it drew earlier in the same call with the black texture.
	/// The fullscreen switch sets it, and so does a click or key press while a scene change is
	/// pending.
	/// </summary>
	private bool blsw = false;
	/// <summary>
	/// Set after textures are replaced, so that the next Update calls Resources.UnloadUnusedAssets
	/// once and clears it.
	/// </summary>
	private bool resetswitch = false;
	/// <summary>
	/// Fullscreen state last acted on; ChackFullScWin compares it with Screen.fullScreen to detect
	/// a toggle.
	/// </summary>
	private bool oldFscreen;
	private Texture2D[] t2d;// 読み込み用テクスチャ 0:セーブロード画面背景
	/// <summary>
	/// Sub-state while typenum is 4: 1 start, 2 save, 3 back to the game, 5 title, 10 waiting to
	/// change scene, 11 set after calling InformationScript.LogBaclTitle. It is static and Start
	/// does not reset it.
	/// </summary>
	public static int acmv = 0;// Now Active MoVe
	private float countnum = 0;// カウント
	/// <summary>
	/// Slot row clicked in OnGUI, 1 to 4 from the top, or 0 for none; Update consumes it and sets
	/// it back to 0.
	/// </summary>
	private int thouchbox = 0;// Touch Box
	/// <summary>
	/// Scene name for Application.LoadLevel; the countdown in Update does not load anything while
	/// it is empty.
	/// </summary>
	private string lebelname = string.Empty;
	/// <summary>
	/// Seconds left before the pending scene change: 1.0 by default, 0.5 for the save scene, and
	/// set back to 1.0 after each load call.
	/// </summary>
	private float acrosstimer = 1.0f;
	/// <summary>
	/// Set to 1 by a page button so that the next Update rebuilds the page through ResetPage.
	/// </summary>
	private int ButtonChack = 0;
	private Texture2D[] buttonnum = new Texture2D[10];
	/// <summary>
	/// Current page, 1 to 5, restored from PlayerPrefs "SLPageN" and written back on each page
	/// change; page p shows save slots 4p-3 to 4p.
	/// </summary>
	private int pagenum = 1;
	/// <summary>
	/// Step of the multi-frame fullscreen switch in ChackFullScWin; 0 means idle.
	/// </summary>
	private int cfwcnt = 0;
	/// <summary>
	/// Countdown in seconds, started at 0.8 when a toggle is detected; step 1 of the switch waits
	/// for it to reach 0.
	/// </summary>
	private float feedcnt = 0f;
	/// <summary>
	/// Global slot number, 1 to 20, chosen for loading; Update computes it and LoadActive passes it
	/// on.
	/// </summary>
	private int will_loadnum = 0;
	// GUI
	private int size = 21;
	private GUIStyle fstyle = new GUIStyle();
	/// <summary>
	/// An empty style, so the buttons drawn with it show only their texture, without a skin
	/// background.
	/// </summary>
	private GUIStyle gstyle = new GUIStyle();
	/// <summary>
	/// Entries 1 to 20 are 1 when a file for that slot exists in SaveData; entry 0 is not shown on
	/// any page.
	/// </summary>
	private int[] savedata = new int[21];
	/// <summary>
	/// Texts for the four slots of the current page, indexed 0 to 3 from the top; entries for empty
	/// slots are not cleared, but they are not drawn either.
	/// </summary>
	private string[] savetext = new string[21];
	/// <summary>
	/// Hover state per tooltip id 1 to 12: nowflg holds this frame's value and didflg the value
	/// last applied to textures. HoverChack swaps a button image only when the two differ.
	/// </summary>
	private int[] nowflg = new int[50];
	private int[] didflg = new int[50];
	/// <summary>
	/// Layout in 1280x720 units: 0 background, 1 start, 2 save, 3 back, 4 to 8 page buttons, 9 to
	/// 12 slot frames, 13 to 16 thumbnail offsets inside a slot frame, 17 highlight frame.
	/// </summary>
	private Vector2[] pos = new Vector2[21];
	/// <summary>
	/// Digit positions: 0 to 3 hold one digit per slot row, and 4 to 11 hold left/right pairs per
	/// row for two-digit numbers.
	/// </summary>
	private Vector2[] numpos = new Vector2[12];
	/// <summary>
	/// Hover grace timer: HoverChack keeps it at 0.3 s while a tooltip is present, and runs its
	/// no-hover reset once it drops below 0.
	/// </summary>
	private float timecount = 0.0f;
	/// <summary>
	/// Non-empty lines of the last save text file read by LoadSaveData; static and shared by all
	/// reads.
	/// </summary>
	private static string[] texts = new string[21];
	private static int text_num = 0;
	/// <summary>
	/// Scene that opened this one, read from PlayerPrefs "from". "GameMain" or "SaveScene" enable
	/// the save and back buttons and change where start and Esc lead.
	/// </summary>
	public static string GameFrom;
	/// <summary>
	/// Horizontal shift added to x positions: half the spare width when fullscreen on a screen
	/// wider than 16:9, otherwise 0.
	/// </summary>
	private float winaspx;								// 上下のあまり
	/// <summary>
	/// Vertical shift added to y positions: half the spare height when fullscreen on a screen
	/// taller than 16:9, otherwise 0.
	/// </summary>
	private float winaspy;								// 左右のあまり

	/// <summary>
	/// Computes the shift before Start, so that SetPos can apply it; in windowed mode both shifts
	/// stay 0.
	/// </summary>
	void Awake(){
		oldFscreen = Screen.fullScreen;

		// フルスクリーンの時だけ動作
		if (Screen.fullScreen) {
			// The test height*16 > width*9 checks whether the screen is taller than 16:9 without
			// dividing. For a 1280x1024 screen, 16384 > 11520, so the layout height becomes
			// 1280*1024/1280 = 1024 and winaspy = (1024-720)/2 = 152.
			if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
				float ar = 1280 * Screen.currentResolution.height;
				float asp = ar / Screen.currentResolution.width;
				winaspy = (asp - 720) / 2; // 720p笠にするために/2
			} else {
				// Wider than or exactly 16:9: 2560x1080 gives 720*2560/1080 ≈ 1706.7 and winaspx ≈
				// 213.3, while 1920x1080 gives exactly 1280 and a shift of 0.
				float ar = 720 * Screen.currentResolution.width;
				float asp = ar / Screen.currentResolution.height;
				winaspx = (asp - 1280) / 2; // 1280p笠にするために/2
			}
		}
	}
	// Use this for initialization
	void Start(){
		//FromでLoadSceneから出たのかGameMainから来たのか何もないのか
		pagenum = PlayerPrefs.GetInt("SLPageN");
		// GameFrom keeps the previous scene; the key is overwritten just below, so the next scene
		// reads "LoadScene".
		GameFrom = PlayerPrefs.GetString("from");

		// なぜかA-cross→FadeOutできないのでフェードイン開始に変更
		FadeInOutScript.StartAlphaFade (Color.black, true, 0.5f, 0.1f);

		PlayerPrefs.SetString("from", "LoadScene");

		// シーンインスタンスをシングルトンに登録
		instanse = this;

		// 画像読み込み開始
		t2d = new Texture2D[size];
		// Placeholders make every t2d entry non-null before loading; texts gets 21 strings, which
		// LoadSaveData falls back on if its first read fails.
		for (int t = 0; t < size; t++) {
			t2d [t] = new Texture2D (0, 0);
			savetext [t] = string.Empty;
			texts [t] = string.Empty;
		}

		// カウント
		countnum = 1.0f;
		// 読み込み開始
		typenum = 1;

		// 黒背景
		bgblack = new Texture2D(0, 0);
		// LoadTexture2D throws if the PNG is missing, because LoadBytes opens with FileMode.Open,
		// so the rest of Start would not run.
		bgblack = LoadTexture2D ("bgimage", "black");

		// 背景
		t2d[0] = LoadTexture2D ("saveloadimage", "wall_load");
		// スタートボタン
		t2d[1] = LoadTexture2D ("saveloadimage", "btn_start");
		// セーブボタン
		t2d[2] = LoadTexture2D ("saveloadimage", "btn_save");
		// 戻るボタン
		t2d[3] = LoadTexture2D ("saveloadimage", "btn_back");
		// ページ項目
		t2d[4] = LoadTexture2D ("saveloadimage", "pbtn_sel1");
		t2d[5] = LoadTexture2D ("saveloadimage", "pbtn_sel2");
		t2d[6] = LoadTexture2D ("saveloadimage", "pbtn_sel3");
		t2d[7] = LoadTexture2D ("saveloadimage", "pbtn_sel4");
		t2d[8] = LoadTexture2D ("saveloadimage", "pbtn_sel5");
		// 現在のページ番号による初期描画変更
		if (pagenum == 1) {
			// Only the current page's button gets its _on image; ResetPage reloads the other four
			// in their plain form, so this choice survives.
			t2d [4] = LoadTexture2D ("saveloadimage", "pbtn_sel1_on");
		}
		if (pagenum == 2) {
			t2d [5] = LoadTexture2D ("saveloadimage", "pbtn_sel2_on");
		}
		if (pagenum == 3) {
			t2d [6] = LoadTexture2D ("saveloadimage", "pbtn_sel3_on");
		}
		if (pagenum == 4) {
			t2d [7] = LoadTexture2D ("saveloadimage", "pbtn_sel4_on");
		}
		if (pagenum == 5) {
			t2d [8] = LoadTexture2D ("saveloadimage", "pbtn_sel5_on");
		}
		// SAVE/LOAD
		t2d[9] = LoadTexture2D ("saveloadimage", "sam_bg");
		// The four slot frames share one image, but each gets its own Texture2D, because
		// LoadTexture2D returns a new one per call.
		t2d[10] = LoadTexture2D ("saveloadimage", "sam_bg");
		t2d[11] = LoadTexture2D ("saveloadimage", "sam_bg");
		t2d[12] = LoadTexture2D ("saveloadimage", "sam_bg");
		// No Save
		t2d[13] = LoadTexture2D ("recallimage", "hide");
		// Thumbnails start hidden; ResetPage replaces the ones whose slots have saves.
		t2d[14] = LoadTexture2D ("recallimage", "hide");
		t2d[15] = LoadTexture2D ("recallimage", "hide");
		t2d[16] = LoadTexture2D ("recallimage", "hide");
		// Waku
		t2d[17] = LoadTexture2D ("saveloadimage", "waku");
		// 無画像
		t2d[18] = LoadTexture2D ("recallimage", "hide");
		// ナンバー
		buttonnum[0] = LoadTexture2D ("recallimage", "number_0");
		// Digits are indexed by their value, so buttonnum[d] draws the digit d.
		buttonnum[1] = LoadTexture2D ("recallimage", "number_1");
		buttonnum[2] = LoadTexture2D ("recallimage", "number_2");
		buttonnum[3] = LoadTexture2D ("recallimage", "number_3");
		buttonnum[4] = LoadTexture2D ("recallimage", "number_4");
		buttonnum[5] = LoadTexture2D ("recallimage", "number_5");
		buttonnum[6] = LoadTexture2D ("recallimage", "number_6");
		buttonnum[7] = LoadTexture2D ("recallimage", "number_7");
		buttonnum[8] = LoadTexture2D ("recallimage", "number_8");
		buttonnum[9] = LoadTexture2D ("recallimage", "number_9");

		// 描画場所
		SetPos ();

		// テキストスタイル
		fstyle.fontSize = 16;
		fstyle.richText = true;
		fstyle.wordWrap = true;
		fstyle.alignment = TextAnchor.UpperLeft;
		fstyle.normal.textColor = Color.white;
		// セーブロード可能設定
		ReadSaveData();
		// ページ初期化
		ResetPage ();
	}

	/// <summary>
	/// Rebuilds every position from its 1280x720 base and then adds the current shift, so calling
	/// it again after a resolution change does not stack offsets. Only indices 0 to 12 and all of
	/// numpos are shifted, because 13 to 16 are offsets relative to a slot frame. Index 17 goes to
	/// 2000,2000, outside the layout, until WakuMove or HoverChack places it.
	/// </summary>
	private void SetPos() {
		// 共通
		pos[0] = new Vector2 (0, 0);
		pos[2] = new Vector2 (752, 20);
		pos[1] = new Vector2 (897, 20);
		pos[3] = new Vector2 (1042, 20);
		pos[4] = new Vector2 (752, 672);
		pos[5] = new Vector2 (835, 672);
		pos[6] = new Vector2 (918, 672);
		pos[7] = new Vector2 (1001, 672);
		pos[8] = new Vector2 (1084, 672);
		// Slot frames are 120 units apart, starting at y 123; the highlight frame is placed 3
		// units left of and 2 units above them.
		pos[9] = new Vector2 (284, 123);
		pos[10] = new Vector2 (284, 243);
		pos[11] = new Vector2 (284, 363);
		pos[12] = new Vector2 (284, 483);
		// Thumbnails are drawn at the frame position plus (43, 7); for slot 1 that is 327,130
		// before shifting.
		pos[13] = new Vector2 (43, 7);
		pos[14] = new Vector2 (43, 7);
		pos[15] = new Vector2 (43, 7);
		pos[16] = new Vector2 (43, 7);
		// Waku
		pos[17] = new Vector2 (2000, 2000);
		// No SANum
		pos[18] = new Vector2 (19, 19);
		// Number
		numpos [0] = new Vector2 (284, 149);
		numpos [1] = new Vector2 (284, 269);
		numpos [2] = new Vector2 (284, 389);
		numpos [3] = new Vector2 (284, 509);
		// Two-digit pairs sit 10 units left and 10 units right of the single-digit x of 284, on
		// the same rows.
		numpos [4] = new Vector2 (274, 149);
		numpos [5] = new Vector2 (294, 149);
		numpos [6] = new Vector2 (274, 269);
		numpos [7] = new Vector2 (294, 269);
		numpos [8] = new Vector2 (274, 389);
		numpos [9] = new Vector2 (294, 389);
		numpos [10] = new Vector2 (274, 509);
		numpos [11] = new Vector2 (294, 509);

		// 調整後に固定
		for (int t = 0; t < 13; t++) {
			pos[t].x = pos[t].x+winaspx;
			pos[t].y = pos[t].y+winaspy;
		}
		for (int t = 0; t < 12; t++) {
			numpos[t].x = numpos[t].x+winaspx;
			numpos[t].y = numpos[t].y+winaspy;
		}
	}

	/// <summary>
	/// Matches by substring on each full path, including subfolders, so any file whose path
	/// contains the pattern sets the flag. For cnt = 7 either "savedata07d" or "savedata7d"
	/// matches; for cnt = 12 only "savedata12d" can. Directory.GetFiles throws if the SaveData
	/// folder does not exist.
	/// </summary>
	private void ReadSaveData(){
		// サブフォルダも含めて読み込む
		string[] files = System.IO.Directory.GetFiles(Application.dataPath + "/../GameMaterial/SaveData", "*" , SearchOption.AllDirectories);
		if (files != null) {
			for (int t = 0; t < files.Length; t++) {
				for (int cnt = 0; cnt < 21; cnt++) {
					if (files [t].IndexOf ("savedata0" + cnt + "d") >= 0 || files [t].IndexOf ("savedata" + cnt + "d") >= 0) {
						savedata [cnt] = 1;
					}
				}
			}
		}
	}

	// ゲームを通して毎回更新される関数
	// Update is called once per frame
	void Update () {
		// リセットスイッチ
		if (resetswitch) {
			// One unload covers every texture replacement requested since the last frame.
			resetswitch = false;
			Resources.UnloadUnusedAssets ();
		}

		// カウントによる挙動
		// 黒背景表示
		if (typenum == 1) {
			// Start sets countnum to 1, so phase 1 ends on the first Update; phase 2 then waits
			// until 0.4 s have built up before input is enabled.
			if (countnum < 1f) {
				countnum += Time.deltaTime;
			} else {
				countnum = 0;
				typenum = 2;
			}
		}
		if (typenum == 2) {
			if (countnum < 0.4) {
				countnum += Time.deltaTime;
			} else {
				countnum = 0;
				typenum = 3;
			}
		}
		// Dispatch on acmv: 1, 2, 3 and 5 each pick a scene and start a fade, then move to 10,
		// where the scene loads once acrosstimer drops below 0. Value 11 and any other value do
		// nothing here.
		if (typenum == 4) {
			// across active
			if (acmv == 1) {
				// When the scene was opened from the game, start hands over to
				// InformationScript.LogBaclTitle and parks acmv at 11; otherwise it goes straight
				// to the title.
				if (GameFrom.Equals("GameMain") || GameFrom.Equals("SaveScene")) {
					InformationScript.instanse.LogBaclTitle ("load");
					acmv = 11;
				} else {
					// タイトルへ戻る
					acmv = 10;
					// フェードアウト設定
					FadeInOutScript.StartAlphaFade (Color.black, false, 2f, 0f);
					// ゲームタイトルシーン呼び出し
					lebelname = "GameTitle";
					resetswitch = true;
				}
			} else if (acmv == 2) {
				// セーブ/ロード状態解除
				acmv = 10;
				// フェードアウト設定
				FadeInOutScript.StartAlphaFade (Color.black, false, 1f, 0f);
				// セーブロードシーン呼び出し
				lebelname = "SaveScene";
				// The save scene loads about 0.5 s after its fade starts, not 1 s.
				acrosstimer = 0.5f;
				resetswitch = true;
			} else if (acmv == 3) {
				// ゲームへ戻る
				acmv = 10;
				// フェードアウト設定
				FadeInOutScript.StartAlphaFade (Color.black, false, 2f, 0f);
				// ゲームメインシーン呼び出し
				lebelname = "GameMain";
				resetswitch = true;
			} else if(acmv == 5){
				// ゲームタイトルへ戻るをクリック
				acmv = 10;
				// フェードアウト設定
				FadeInOutScript.StartAlphaFade (Color.black, false, 2f, 0f);
				// ゲームタイトルシーン呼び出し
				lebelname = "GameTitle";
				resetswitch = true;
			} else if (acmv == 10) {
				// シーンチェンジ許可
				acrosstimer -= Time.deltaTime;
				// The load needs a target name as well as an expired timer.
				if (acrosstimer < 0 && lebelname != string.Empty) {
					// シーン変更
					Application.LoadLevel (lebelname);
					acrosstimer = 1.0f;
				}
			}
			// クリック再開可能
			if(acmv == 10 && InformationScript.instanse.showDaialog == false){
				if (Input.GetMouseButtonDown (0) || Input.anyKeyDown) {
					blsw = true;
				}
			}
		}
		// 孝行ボタン
		if (ButtonChack == 1) {
			// A page switch requested in OnGUI is applied here, on the next frame.
			ResetPage ();
			ButtonChack = 0;
		}

		// 枠
		if (thouchbox != 0) {
			// Only a slot holding a save starts loading; clicking an empty slot only moves the
			// frame, and thouchbox is cleared either way.
			bool permit = false;
			// わく移動
			WakuMove();
			// ページ1
			if (pagenum == 1) {
				// Page 1 maps rows 1 to 4 to savedata 1 to 4, and each later page adds 4.
				if ((savedata [1] == 1 && thouchbox == 1) || (savedata [2] == 1 && thouchbox == 2) || (savedata [3] == 1 && thouchbox == 3) || (savedata [4] == 1 && thouchbox == 4)) {
					permit = true;
				}
			}
			// ページ2
			if (pagenum == 2) {
				if ((savedata [5] == 1 && thouchbox == 1) || (savedata [6] == 1 && thouchbox == 2) || (savedata [7] == 1 && thouchbox == 3) || (savedata [8] == 1 && thouchbox == 4)) {
					permit = true;
				}
			}
			// ページ3
			if (pagenum == 3) {
				if ((savedata [9] == 1 && thouchbox == 1) || (savedata [10] == 1 && thouchbox == 2) || (savedata [11] == 1 && thouchbox == 3) || (savedata [12] == 1 && thouchbox == 4)) {
					permit = true;
				}
			}
			// ページ4
			if (pagenum == 4) {
				if ((savedata [13] == 1 && thouchbox == 1) || (savedata [14] == 1 && thouchbox == 2) || (savedata [15] == 1 && thouchbox == 3) || (savedata [16] == 1 && thouchbox == 4)) {
					permit = true;
				}
			}
			// ページ5
			if (pagenum == 5) {
				if ((savedata [17] == 1 && thouchbox == 1) || (savedata [18] == 1 && thouchbox == 2) || (savedata [19] == 1 && thouchbox == 3) || (savedata [20] == 1 && thouchbox == 4)) {
					permit = true;
				}
			}
			// セーブデータがあったとき
			if (permit) {
				typenum = 4;
				// Page 3, row 2 gives 3*4 + 2 - 4 = 10, the same savedata[10] checked above. With
				// typenum at 4, OnGUI stops taking clicks on the controls until InfoReset sets it
				// back to 3.
				will_loadnum = pagenum * 4 + thouchbox - 4;
				// ロード確認
				InformationScript.instanse.LogDoLoad ();
			}
			thouchbox = 0;
		}

		// Runs every frame, so a fullscreen toggle is noticed on the frame it happens.
		ChackFullScWin ();

		// In windowed mode the window is held at 1280x720; any other size is set back on each
		// frame.
		if (!Screen.fullScreen) {
			if (Screen.width != 1280 || Screen.height != 720) {
				Screen.SetResolution (1280, 720, false);
			}
		}
	}

	/// <summary>
	/// Each call advances at most one step, so a toggle takes several frames. Step 0 detects the
	/// change, fades out and makes a first resolution request. Step 1 waits for feedcnt and then
	/// turns the black cover on. Step 2 sets a 1280x720 window. Step 3 applies the final mode and
	/// offsets and calls SetPos. Step 4 removes the cover and fades back in.
	/// </summary>
	void ChackFullScWin(){
		// feedcnt is clamped at 0, so step 1 can test it for equality.
		if (feedcnt != 0) {
			feedcnt -= Time.deltaTime;
			if (feedcnt < 0) {
				feedcnt = 0;
			}
		}

		if (cfwcnt == 5) {
			oldFscreen = Screen.fullScreen;
			cfwcnt = 0;
		}else if (cfwcnt == 4) {
			cfwcnt = 0;
			blsw = false;
			FadeInOutScript.StartAlphaFade (Color.black, true, 1f, 0.1f);
		} else if (cfwcnt == 3) {
			if (oldFscreen) {
				// When Screen.width is the 1280 set in step 2, a 1280x1024 screen gives asp =
				// 1280*1024/1280 = 1024, a 1280x1024 fullscreen mode and winaspy = 152.
				if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
					// 16-9で入りきらない
					float up = Screen.width * Screen.currentResolution.height;
					float asp = up / Screen.currentResolution.width;
					Screen.SetResolution (1280, (int)asp, true);
					winaspy = (asp - 720) / 2;
				} else {
					// 16-9で入りきる
					float up = Screen.height * Screen.currentResolution.width;
					// With a height of 720, a 2560x1080 screen gives 720*2560/1080 ≈ 1706.7,
					// truncated to 1706 for the mode, and winaspx ≈ 213.3.
					float asp = up / Screen.currentResolution.height;
					Screen.SetResolution ((int)asp, 720, true);
					winaspx = (asp - 1280) / 2;
				}
				SetPos ();
			} else {
				// Windowed: both offsets go back to 0, so positions return to their 1280x720 base.
				Screen.SetResolution (1280, 720, false);
				winaspx = 0;
				winaspy = 0;
				SetPos ();
			}
			cfwcnt = 4;
		} else if (cfwcnt == 2) {
			Screen.SetResolution (1280, 720, false);
			cfwcnt = 3;
		} else if (cfwcnt == 1) {
			// Waits for the 0.8 s countdown before covering the screen with black.
			if (feedcnt == 0) {
				blsw = true;
				cfwcnt = 2;
			}
		} else if (oldFscreen != Screen.fullScreen && cfwcnt == 0) {
			// チェック
			oldFscreen = Screen.fullScreen;
			// oldFscreen is updated first, so this branch runs once per toggle.
			cfwcnt = 1;
			FadeInOutScript.StartAlphaFade (Color.black, false, 1.5f, 0.1f);
			feedcnt = 0.8f;
			// The request here depends on the new state: entering fullscreen sets a 1280x720
			// window, while leaving it requests the aspect-adjusted fullscreen mode. Step 3 later
			// sets the final mode from oldFscreen, and offsets written here reach positions only
			// when step 3 calls SetPos.
			if (oldFscreen) {
				Screen.SetResolution (1280, 720, false);
			} else {
				if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
					// 16-9で入りきらない
					float up = Screen.width * Screen.currentResolution.height;
					float asp = up / Screen.currentResolution.width;
					Screen.SetResolution (1280, (int)asp, true);
					winaspy = (asp - 720) / 2;
				} else {
					// 16-9で入りきる
					float up = Screen.height * Screen.currentResolution.width;
					float asp = up / Screen.currentResolution.height;
					Screen.SetResolution ((int)asp, 720, true);
					winaspx = (asp - 1280) / 2;
				}
			}
		}
	}

	/// <summary>
	/// Does the same switch in one frame: on a change it sets a 1280x720 window, then at once the
	/// aspect-adjusted fullscreen mode, or just the window when leaving fullscreen. It then
	/// recomputes positions, with no fade and no black cover.
	/// </summary>
	void ChackFullScreen(){
		if (oldFscreen != Screen.fullScreen) {
			// チェック
			oldFscreen = Screen.fullScreen;
			if (oldFscreen) {
				if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
					// 16-9で入りきらない
					float up = Screen.width * Screen.currentResolution.height;
					float asp = up / Screen.currentResolution.width;
					Screen.SetResolution (1280, 720, false);
					Screen.SetResolution (1280, (int)asp, true);
					winaspy = (asp - 720) / 2;
				} else {
					// 16-9で入りきる
					float up = Screen.height * Screen.currentResolution.width;
					float asp = up / Screen.currentResolution.height;
					Screen.SetResolution (1280, 720, false);
					Screen.SetResolution ((int)asp, 720, true);
					winaspx = (asp - 1280) / 2;
				}
				SetPos ();
			} else {
				// バック
				Screen.SetResolution (1280, 720, false);
				winaspx = 0;
				winaspy = 0;
				SetPos ();
			}
		}
	}

	// ロードページ初期化
	private void ResetPage(){
		// ボタンリセット
		if (pagenum != 1) {
			// Reloads the four non-current page buttons in their plain form; the current one keeps
			// the _on image set by Start or by the click. It then fills thumbnails 13 to 16 and
			// savetext 0 to 3 from the current page's slots and sets resetswitch for the next
			// Update. With pagenum 0 (no SLPageN stored), every button is plain and no slot is
			// filled.
			t2d [4] = LoadTexture2D ("saveloadimage", "pbtn_sel1");
		}
		if (pagenum != 2) {
			t2d [5] = LoadTexture2D ("saveloadimage", "pbtn_sel2");
		}
		if (pagenum != 3) {
			t2d [6] = LoadTexture2D ("saveloadimage", "pbtn_sel3");
		}
		if (pagenum != 4) {
			t2d [7] = LoadTexture2D ("saveloadimage", "pbtn_sel4");
		}
		if (pagenum != 5) {
			t2d [8] = LoadTexture2D ("saveloadimage", "pbtn_sel5");
		}

		// サムネイル関係
		if (pagenum == 1) {
			// Global slot n uses "savedataNNt" for the thumbnail PNG and "savedataNNd" for the
			// text, with n padded to two digits. LoadTexture2D appends .png, while LoadSaveData
			// takes the name as it is.
			if (savedata [1] == 1) {
				t2d [13] = LoadTexture2D ("SaveData", "savedata01t");
				savetext [0] = LoadSaveData ("savedata01d");
			} else {
				t2d [13] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [2] == 1) {
				t2d [14] = LoadTexture2D ("SaveData", "savedata02t");
				savetext [1] = LoadSaveData ("savedata02d");
			} else {
				t2d [14] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [3] == 1) {
				t2d [15] = LoadTexture2D ("SaveData", "savedata03t");
				savetext [2] = LoadSaveData ("savedata03d");
			} else {
				t2d [15] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [4] == 1) {
				t2d [16] = LoadTexture2D ("SaveData", "savedata04t");
				savetext [3] = LoadSaveData ("savedata04d");
			} else {
				t2d [16] = LoadTexture2D ("recallimage", "hide");
			}
		}
		// Page 2 repeats the pattern for slots 5 to 8, and pages 3 to 5 cover 9 to 12, 13 to 16
		// and 17 to 20.
		if (pagenum == 2) {
			if (savedata [5] == 1) {
				t2d [13] = LoadTexture2D ("SaveData", "savedata05t");
				savetext [0] = LoadSaveData ("savedata05d");
			} else {
				t2d [13] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [6] == 1) {
				t2d [14] = LoadTexture2D ("SaveData", "savedata06t");
				savetext [1] = LoadSaveData ("savedata06d");
			} else {
				t2d [14] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [7] == 1) {
				t2d [15] = LoadTexture2D ("SaveData", "savedata07t");
				savetext [2] = LoadSaveData ("savedata07d");
			} else {
				t2d [15] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [8] == 1) {
				t2d [16] = LoadTexture2D ("SaveData", "savedata08t");
				savetext [3] = LoadSaveData ("savedata08d");
			} else {
				t2d [16] = LoadTexture2D ("recallimage", "hide");
			}
		}
		if (pagenum == 3) {
			if (savedata [9] == 1) {
				t2d [13] = LoadTexture2D ("SaveData", "savedata09t");
				savetext [0] = LoadSaveData ("savedata09d");
			} else {
				t2d [13] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [10] == 1) {
				t2d [14] = LoadTexture2D ("SaveData", "savedata10t");
				savetext [1] = LoadSaveData ("savedata10d");
			} else {
				t2d [14] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [11] == 1) {
				t2d [15] = LoadTexture2D ("SaveData", "savedata11t");
				savetext [2] = LoadSaveData ("savedata11d");
			} else {
				t2d [15] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [12] == 1) {
				t2d [16] = LoadTexture2D ("SaveData", "savedata12t");
				savetext [3] = LoadSaveData ("savedata12d");
			} else {
				t2d [16] = LoadTexture2D ("recallimage", "hide");
			}
		}
		if (pagenum == 4) {
			if (savedata [13] == 1) {
				t2d [13] = LoadTexture2D ("SaveData", "savedata13t");
				savetext [0] = LoadSaveData ("savedata13d");
			} else {
				t2d [13] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [14] == 1) {
				t2d [14] = LoadTexture2D ("SaveData", "savedata14t");
				savetext [1] = LoadSaveData ("savedata14d");
			} else {
				t2d [14] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [15] == 1) {
				t2d [15] = LoadTexture2D ("SaveData", "savedata15t");
				savetext [2] = LoadSaveData ("savedata15d");
			} else {
				t2d [15] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [16] == 1) {
				t2d [16] = LoadTexture2D ("SaveData", "savedata16t");
				savetext [3] = LoadSaveData ("savedata16d");
			} else {
				t2d [16] = LoadTexture2D ("recallimage", "hide");
			}
		}
		if (pagenum == 5) {
			if (savedata [17] == 1) {
				t2d [13] = LoadTexture2D ("SaveData", "savedata17t");
				savetext [0] = LoadSaveData ("savedata17d");
			} else {
				t2d [13] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [18] == 1) {
				t2d [14] = LoadTexture2D ("SaveData", "savedata18t");
				savetext [1] = LoadSaveData ("savedata18d");
			} else {
				t2d [14] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [19] == 1) {
				t2d [15] = LoadTexture2D ("SaveData", "savedata19t");
				savetext [2] = LoadSaveData ("savedata19d");
			} else {
				t2d [15] = LoadTexture2D ("recallimage", "hide");
			}
			if (savedata [20] == 1) {
				t2d [16] = LoadTexture2D ("SaveData", "savedata20t");
				savetext [3] = LoadSaveData ("savedata20d");
			} else {
				t2d [16] = LoadTexture2D ("recallimage", "hide");
			}
		}
		resetswitch = true;
	}
	/// <summary>
	/// Places the highlight 3 units left of and 2 units above the clicked row's frame (281 against
	/// 284, 121 against 123), plus the current shift; thouchbox 0 leaves it where it is.
	/// </summary>
	private void WakuMove(){
		if (thouchbox == 1) {
			pos [17].x = 281 + winaspx;
			pos [17].y = 121 + winaspy;
		}
		if (thouchbox == 2) {
			pos [17].x = 281 + winaspx;
			pos [17].y = 241 + winaspy;
		}
		if (thouchbox == 3) {
			pos [17].x = 281 + winaspx;
			pos [17].y = 361 + winaspy;
		}
		if (thouchbox == 4) {
			pos [17].x = 281 + winaspx;
			pos [17].y = 481 + winaspy;
		}
	}

	/// <summary>
	/// Hands will_loadnum to QSaveQLoadScript.LoadPageLoad, marks PlayerPrefs "base" as "LoadGame"
	/// and arms the acmv 10 countdown toward GameMain. The scene loads in Update once acrosstimer
	/// drops below 0.
	/// </summary>
	private void LoadActive(){
		Debug.Log ("across number="+will_loadnum);
		// こちらセーブ番号が起動
		QSaveQLoadScript.instanse.LoadPageLoad (will_loadnum);
		Debug.Log ("across to main");
		thouchbox = 0;
		PlayerPrefs.SetString ("base", "LoadGame");

		// ゲームTOPへ
		lebelname = "GameMain";
		// フェードアウト設定
		FadeInOutScript.StartAlphaFade (Color.black, false, 2f, 0f);
		acmv = 10;
		typenum = 4;
	}

	// ゲーム全体的に呼び出し可能
	void OnGUI(){
		// With depth 1, this GUI is drawn over OnGUI scripts with a larger depth and under those
		// with a smaller one.
		GUI.depth = 1;
		// 背景
		GUI.DrawTexture (new Rect (winaspx,winaspy, t2d [0].width, t2d [0].height), t2d [0]);

		// ボタンなど
		if (typenum == 1 || typenum == 2 || typenum == 3 || typenum == 4) {
			// ページ番号
			if (pagenum == 1) {
				// The current page is drawn as a plain texture, so it cannot be clicked.
				GUI.DrawTexture (new Rect (pos [4].x, pos [4].y, t2d [4].width, t2d [4].height), t2d [4]);
			}
			if (pagenum == 2) {
				GUI.DrawTexture (new Rect (pos [5].x, pos [5].y, t2d [5].width, t2d [5].height), t2d [5]);
			}
			if (pagenum == 3) {
				GUI.DrawTexture (new Rect (pos [6].x, pos [6].y, t2d [6].width, t2d [6].height), t2d [6]);
			}
			if (pagenum == 4) {
				GUI.DrawTexture (new Rect (pos [7].x, pos [7].y, t2d [7].width, t2d [7].height), t2d [7]);
			}
			if (pagenum == 5) {
				GUI.DrawTexture (new Rect (pos [8].x, pos [8].y, t2d [8].width, t2d [8].height), t2d [8]);
			}

			// ページ変更
			if (pagenum != 1 && GUI.Button (new Rect (pos [4].x, pos [4].y, t2d [4].width, t2d [4].height), new GUIContent (t2d [4], "4"), gstyle)) {
				if (Input.GetMouseButtonUp(0)) {
					pagenum = 1;
					ButtonChack = 1;
					Debug.Log("Page:1");
					t2d [4] = LoadTexture2D ("saveloadimage", "pbtn_sel1_on");
					PlayerPrefs.SetInt ("SLPageN", pagenum);
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			if (pagenum != 2 && GUI.Button (new Rect (pos [5].x, pos [5].y, t2d [5].width, t2d [5].height), new GUIContent (t2d [5], "5"), gstyle)) {
				if (Input.GetMouseButtonUp(0)) {
					pagenum = 2;
					ButtonChack = 1;
					Debug.Log("Page:2");
					t2d [5] = LoadTexture2D ("saveloadimage", "pbtn_sel2_on");
					PlayerPrefs.SetInt ("SLPageN", pagenum);
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			if (pagenum != 3 && GUI.Button (new Rect (pos [6].x, pos [6].y, t2d [6].width, t2d [6].height), new GUIContent (t2d [6], "6"), gstyle)) {
				if (Input.GetMouseButtonUp(0)) {
					pagenum = 3;
					ButtonChack = 1;
					Debug.Log("Page:3");
					t2d [6] = LoadTexture2D ("saveloadimage", "pbtn_sel3_on");
					PlayerPrefs.SetInt ("SLPageN", pagenum);
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			if (pagenum != 4 && GUI.Button (new Rect (pos [7].x, pos [7].y, t2d [7].width, t2d [7].height), new GUIContent (t2d [7], "7"), gstyle)) {
				if (Input.GetMouseButtonUp(0)) {
					pagenum = 4;
					ButtonChack = 1;
					Debug.Log("Page:4");
					t2d [7] = LoadTexture2D ("saveloadimage", "pbtn_sel4_on");
					PlayerPrefs.SetInt ("SLPageN", pagenum);
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			if (pagenum != 5 && GUI.Button (new Rect (pos [8].x, pos [8].y, t2d [8].width, t2d [8].height), new GUIContent (t2d [8], "8"), gstyle)) {
				if (Input.GetMouseButtonUp(0)) {
					pagenum = 5;
					ButtonChack = 1;
					Debug.Log("Page:5");
					t2d [8] = LoadTexture2D ("saveloadimage", "pbtn_sel5_on");
					PlayerPrefs.SetInt ("SLPageN", pagenum);
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
		}

		// ロード設定表示
		if (typenum == 3 || typenum == 10 || typenum == 11) {
			// These controls take clicks only in phase 3 (or 10 and 11). Start sets acmv 1, save 2
			// and back 3, each together with typenum 4 for Update to handle.
			if (GUI.Button (new Rect (pos [1].x, pos [1].y, t2d [1].width, t2d [1].height), new GUIContent (t2d [1], "1"), gstyle)) {
				if (Input.GetMouseButtonUp(0)) {
					typenum = 4;
					// 巨痛処理開始
					t2d [1] = LoadTexture2D ("saveloadimage", "btn_start_on");
					acmv = 1;
					CreateSeScript.instanse.LoadSE ("sys_yes");
				}
			}
			// The save and back buttons exist only when the scene was opened from GameMain or
			// SaveScene.
			if (GameFrom.Equals("GameMain") || GameFrom.Equals("SaveScene")) {
				if (GUI.Button (new Rect (pos [2].x, pos [2].y, t2d [2].width, t2d [2].height), new GUIContent (t2d [2], "2"), gstyle)) {
					if (Input.GetMouseButtonUp (0)) {
						typenum = 4;
						acmv = 2;
						Debug.Log ("Load");
						t2d [2] = LoadTexture2D ("saveloadimage", "btn_save_on");
						CreateSeScript.instanse.LoadSE ("sys_yes");
					}
				}
			}
			if (GameFrom.Equals("GameMain") || GameFrom.Equals("SaveScene")) {
				if (GUI.Button (new Rect (pos [3].x, pos [3].y, t2d [3].width, t2d [3].height), new GUIContent (t2d [3], "3"), gstyle)) {
					if (Input.GetMouseButtonUp (0)) {
						typenum = 4;
						acmv = 3;
						Debug.Log ("config");
						t2d [3] = LoadTexture2D ("saveloadimage", "btn_back_on");
						CreateSeScript.instanse.LoadSE ("sys_yes");
					}
				}
			}

			// Slot buttons only record their row in thouchbox; Update decides whether a save is
			// there.
			if (GUI.Button (new Rect (pos [9].x, pos [9].y, t2d [9].width, t2d [9].height), new GUIContent (t2d [9], "9"), gstyle)) {
				if(Input.GetMouseButtonUp(0)){
					thouchbox = 1;
				}
			}
			if (GUI.Button (new Rect (pos [10].x, pos [10].y, t2d [10].width, t2d [10].height), new GUIContent (t2d [10], "10"), gstyle)) {
				if(Input.GetMouseButtonUp(0)){
					thouchbox = 2;
				}
			}
			if (GUI.Button (new Rect (pos [11].x, pos [11].y, t2d [11].width, t2d [11].height), new GUIContent (t2d [11], "11"), gstyle)) {
				if(Input.GetMouseButtonUp(0)){
					thouchbox = 3;
				}
			}
			if (GUI.Button (new Rect (pos [12].x, pos [12].y, t2d [12].width, t2d [12].height), new GUIContent (t2d [12], "12"), gstyle)) {
				if(Input.GetMouseButtonUp(0)){
					thouchbox = 4;
				}
			}

			// サムネイル
			GUI.DrawTexture (new Rect (pos [9].x+pos[13].x, pos [9].y+pos[13].y, t2d [18].width, t2d [18].height), t2d [13]);
			// Thumbnails are sized by t2d[18], so each one is scaled to that image's size whatever
			// its own size is.
			GUI.DrawTexture (new Rect (pos [10].x+pos[14].x, pos [10].y+pos[14].y, t2d [18].width, t2d [18].height), t2d [14]);
			GUI.DrawTexture (new Rect (pos [11].x+pos[15].x, pos [11].y+pos[15].y, t2d [18].width, t2d [18].height), t2d [15]);
			GUI.DrawTexture (new Rect (pos [12].x+pos[16].x, pos [12].y+pos[16].y, t2d [18].width, t2d [18].height), t2d [16]);

			// わく
			GUI.DrawTexture (new Rect (pos [17].x, pos [17].y, t2d [17].width, t2d [17].height), t2d [17]);

		}
		// Phases 1, 2 and 4 draw the same layout as plain textures, so nothing can be clicked
		// during the opening wait or while an action is pending.
		if (typenum == 1 || typenum == 2 || typenum == 4) {
			GUI.DrawTexture (new Rect (pos[1].x, pos[1].y, t2d [1].width, t2d [1].height), t2d [1]);
			if (GameFrom.Equals("GameMain") || GameFrom.Equals("SaveScene")) {
				GUI.DrawTexture (new Rect (pos[2].x, pos[2].y, t2d [2].width, t2d [2].height), t2d [2]);
			}
			if (GameFrom.Equals("GameMain") || GameFrom.Equals("SaveScene")) {
				GUI.DrawTexture (new Rect (pos[3].x, pos[3].y, t2d [3].width, t2d [3].height), t2d [3]);
			}
			GUI.DrawTexture (new Rect (pos[9].x, pos[9].y, t2d [9].width, t2d [9].height), t2d [9]);
			GUI.DrawTexture (new Rect (pos[10].x, pos[10].y, t2d [10].width, t2d [10].height), t2d [10]);
			GUI.DrawTexture (new Rect (pos[11].x, pos[11].y, t2d [11].width, t2d [11].height), t2d [11]);
			GUI.DrawTexture (new Rect (pos[12].x, pos[12].y, t2d [12].width, t2d [12].height), t2d [12]);
			GUI.DrawTexture (new Rect (pos[9].x+pos[13].x, pos[9].y+pos[13].y, t2d [18].width, t2d [18].height), t2d [13]);
			GUI.DrawTexture (new Rect (pos[10].x+pos[14].x, pos[10].y+pos[14].y, t2d [18].width, t2d [18].height), t2d [14]);
			GUI.DrawTexture (new Rect (pos[11].x+pos[15].x, pos[11].y+pos[15].y, t2d [18].width, t2d [18].height), t2d [15]);
			GUI.DrawTexture (new Rect (pos[12].x+pos[16].x, pos[12].y+pos[16].y, t2d [18].width, t2d [18].height), t2d [16]);
			GUI.DrawTexture (new Rect (pos [17].x, pos [17].y, t2d [17].width, t2d [17].height), t2d [17]);
		}

		// セーブファイルがあるときは名前を描画
		if (pagenum == 1) {
			if (savedata [1] == 1) {
				// The text area starts 220 units right of and 20 units below the frame, and is 230
				// units narrower and 30 units shorter than it; its width comes from t2d[10], which
				// uses the same image as t2d[9].
				GUI.Label (new Rect (pos [9].x + 220, pos [9].y + 20, t2d [10].width - 230, t2d [9].height - 30), savetext [0], fstyle);
			}
			if (savedata [2] == 1) {
				GUI.Label (new Rect (pos [10].x + 220, pos [10].y + 20, t2d [10].width - 230, t2d [10].height - 30), savetext [1], fstyle);
			}
			if (savedata [3] == 1) {
				GUI.Label (new Rect (pos [11].x + 220, pos [11].y + 20, t2d [11].width - 230, t2d [11].height - 30), savetext [2], fstyle);
			}
			if (savedata [4] == 1) {
				GUI.Label (new Rect (pos [12].x + 220, pos [12].y + 20, t2d [12].width - 230, t2d [12].height - 30), savetext [3], fstyle);
			}

			// Page 1 shows the single digits 1 to 4, one per row at numpos 0 to 3.
			GUI.DrawTexture (new Rect (numpos[0].x, numpos[0].y, buttonnum[0].width, buttonnum[0].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[1].x, numpos[1].y, buttonnum[1].width, buttonnum[1].height), buttonnum[2]);
			GUI.DrawTexture (new Rect (numpos[2].x, numpos[2].y, buttonnum[2].width, buttonnum[2].height), buttonnum[3]);
			GUI.DrawTexture (new Rect (numpos[3].x, numpos[3].y, buttonnum[3].width, buttonnum[3].height), buttonnum[4]);
		} else if (pagenum == 2) {
			if (savedata [5] == 1) {
				GUI.Label (new Rect (pos [9].x + 220, pos [9].y + 20, t2d [10].width - 230, t2d [9].height - 30), savetext [0], fstyle);
			}
			if (savedata [6] == 1) {
				GUI.Label (new Rect (pos [10].x + 220, pos [10].y + 20, t2d [10].width - 230, t2d [10].height - 30), savetext [1], fstyle);
			}
			if (savedata [7] == 1) {
				GUI.Label (new Rect (pos [11].x + 220, pos [11].y + 20, t2d [11].width - 230, t2d [11].height - 30), savetext [2], fstyle);
			}
			if (savedata [8] == 1) {
				GUI.Label (new Rect (pos [12].x + 220, pos [12].y + 20, t2d [12].width - 230, t2d [12].height - 30), savetext [3], fstyle);
			}

			GUI.DrawTexture (new Rect (numpos[0].x, numpos[0].y, buttonnum[0].width, buttonnum[0].height), buttonnum[5]);
			GUI.DrawTexture (new Rect (numpos[1].x, numpos[1].y, buttonnum[1].width, buttonnum[1].height), buttonnum[6]);
			GUI.DrawTexture (new Rect (numpos[2].x, numpos[2].y, buttonnum[2].width, buttonnum[2].height), buttonnum[7]);
			GUI.DrawTexture (new Rect (numpos[3].x, numpos[3].y, buttonnum[3].width, buttonnum[3].height), buttonnum[8]);
		} else if (pagenum == 3) {
			if (savedata [9] == 1) {
				GUI.Label (new Rect (pos [9].x + 220, pos [9].y + 20, t2d [10].width - 230, t2d [9].height - 30), savetext [0], fstyle);
			}
			if (savedata [10] == 1) {
				GUI.Label (new Rect (pos [10].x + 220, pos [10].y + 20, t2d [10].width - 230, t2d [10].height - 30), savetext [1], fstyle);
			}
			if (savedata [11] == 1) {
				GUI.Label (new Rect (pos [11].x + 220, pos [11].y + 20, t2d [11].width - 230, t2d [11].height - 30), savetext [2], fstyle);
			}
			if (savedata [12] == 1) {
				GUI.Label (new Rect (pos [12].x + 220, pos [12].y + 20, t2d [12].width - 230, t2d [12].height - 30), savetext [3], fstyle);
			}

			// On page 3, row 1 shows the single digit 9, and rows 2 to 4 use the two-digit pairs
			// for 10, 11 and 12.
			GUI.DrawTexture (new Rect (numpos[0].x, numpos[0].y, buttonnum[9].width, buttonnum[9].height), buttonnum[9]);
			GUI.DrawTexture (new Rect (numpos[6].x, numpos[6].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[7].x, numpos[7].y, buttonnum[0].width, buttonnum[0].height), buttonnum[0]);
			GUI.DrawTexture (new Rect (numpos[8].x, numpos[8].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[9].x, numpos[9].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[10].x, numpos[10].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[11].x, numpos[11].y, buttonnum[2].width, buttonnum[2].height), buttonnum[2]);

		} else if (pagenum == 4) {
			if (savedata [13] == 1) {
				GUI.Label (new Rect (pos [9].x + 220, pos [9].y + 20, t2d [10].width - 230, t2d [9].height - 30), savetext [0], fstyle);
			}
			if (savedata [14] == 1) {
				GUI.Label (new Rect (pos [10].x + 220, pos [10].y + 20, t2d [10].width - 230, t2d [10].height - 30), savetext [1], fstyle);
			}
			if (savedata [15] == 1) {
				GUI.Label (new Rect (pos [11].x + 220, pos [11].y + 20, t2d [11].width - 230, t2d [11].height - 30), savetext [2], fstyle);
			}
			if (savedata [16] == 1) {
				GUI.Label (new Rect (pos [12].x + 220, pos [12].y + 20, t2d [12].width - 230, t2d [12].height - 30), savetext [3], fstyle);
			}

			// Pages 4 and 5 use only pairs, for 13 to 16 and 17 to 20.
			GUI.DrawTexture (new Rect (numpos[4].x, numpos[4].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[5].x, numpos[5].y, buttonnum[3].width, buttonnum[3].height), buttonnum[3]);
			GUI.DrawTexture (new Rect (numpos[6].x, numpos[6].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[7].x, numpos[7].y, buttonnum[4].width, buttonnum[4].height), buttonnum[4]);
			GUI.DrawTexture (new Rect (numpos[8].x, numpos[8].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[9].x, numpos[9].y, buttonnum[5].width, buttonnum[5].height), buttonnum[5]);
			GUI.DrawTexture (new Rect (numpos[10].x, numpos[10].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[11].x, numpos[11].y, buttonnum[6].width, buttonnum[6].height), buttonnum[6]);
		} else if (pagenum == 5) {
			if (savedata [17] == 1) {
				GUI.Label (new Rect (pos [9].x + 220, pos [9].y + 20, t2d [10].width - 230, t2d [9].height - 30), savetext [0], fstyle);
			}
			if (savedata [18] == 1) {
				GUI.Label (new Rect (pos [10].x + 220, pos [10].y + 20, t2d [10].width - 230, t2d [10].height - 30), savetext [1], fstyle);
			}
			if (savedata [19] == 1) {
				GUI.Label (new Rect (pos [11].x + 220, pos [11].y + 20, t2d [11].width - 230, t2d [11].height - 30), savetext [2], fstyle);
			}
			if (savedata [20] == 1) {
				GUI.Label (new Rect (pos [12].x + 220, pos [12].y + 20, t2d [12].width - 230, t2d [12].height - 30), savetext [3], fstyle);
			}

			GUI.DrawTexture (new Rect (numpos[4].x, numpos[4].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[5].x, numpos[5].y, buttonnum[7].width, buttonnum[7].height), buttonnum[7]);
			GUI.DrawTexture (new Rect (numpos[6].x, numpos[6].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[7].x, numpos[7].y, buttonnum[8].width, buttonnum[8].height), buttonnum[8]);
			GUI.DrawTexture (new Rect (numpos[8].x, numpos[8].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
			GUI.DrawTexture (new Rect (numpos[9].x, numpos[9].y, buttonnum[9].width, buttonnum[9].height), buttonnum[9]);
			GUI.DrawTexture (new Rect (numpos[10].x, numpos[10].y, buttonnum[2].width, buttonnum[2].height), buttonnum[2]);
			GUI.DrawTexture (new Rect (numpos[11].x, numpos[11].y, buttonnum[0].width, buttonnum[0].height), buttonnum[0]);
		}

		// 背景
		if (blsw) {
			// Drawn after everything else this script draws, so the black cover sits on top of it
			// all.
			GUI.DrawTexture (new Rect (winaspx,winaspy, bgblack.width, bgblack.height), bgblack);
		}

		// マウスオン/オフ
		HoverChack();
	}

	// ホバー対策
	private void HoverChack(){
		// GUI.tooltip holds the tooltip of the control under the pointer, here one of the ids "1"
		// to "12". While one is present, timecount stays at 0.3; when none is, the else branch
		// counts down and reverts hovered images after it passes 0.
		string str = GUI.tooltip;
		if (str != string.Empty) {
			timecount = 0.3f;
			// Hover effects apply only in phase 3; in other phases a tooltip still refreshes
			// timecount.
			if (typenum == 3) {
				if (str == "1") {
					nowflg [1] = 1;
				} else {
					nowflg [1] = 0;
				}
				if (str == "2") {
					nowflg [2] = 1;
				} else {
					nowflg [2] = 0;
				}
				if (str == "3") {
					nowflg [3] = 1;
				} else {
					nowflg [3] = 0;
				}
				if (str == "4") {
					nowflg [4] = 1;
				} else {
					nowflg [4] = 0;
				}
				if (str == "5") {
					nowflg [5] = 1;
				} else {
					nowflg [5] = 0;
				}
				if (str == "6") {
					nowflg [6] = 1;
				} else {
					nowflg [6] = 0;
				}
				if (str == "7") {
					nowflg [7] = 1;
				} else {
					nowflg [7] = 0;
				}
				if (str == "8") {
					nowflg [8] = 1;
				} else {
					nowflg [8] = 0;
				}
				if (str == "9") {
					nowflg [9] = 1;
				} else {
					nowflg [9] = 0;
				}
				if (str == "10") {
					nowflg [10] = 1;
				} else {
					nowflg [10] = 0;
				}
				if (str == "11") {
					nowflg [11] = 1;
				} else {
					nowflg [11] = 0;
				}
				if (str == "12") {
					nowflg [12] = 1;
				} else {
					nowflg [12] = 0;
				}

				// ボタン
				int go = 0;
				// go records whether any button image changed, so "sys_over" plays once per change
				// rather than every frame.
				if (nowflg [1] != didflg [1]) {
					go = 1;
					didflg [1] = nowflg [1];
					if (str == "1") {
						t2d [1] = LoadTexture2D ("saveloadimage", "btn_start_on");
					} else {
						t2d [1] = LoadTexture2D ("saveloadimage", "btn_start");
					}
				}
				if (nowflg [2] != didflg [2]) {
					go = 1;
					didflg [2] = nowflg [2];
					if (str == "2") {
						t2d [2] = LoadTexture2D ("saveloadimage", "btn_save_on");
					} else {
						t2d [2] = LoadTexture2D ("saveloadimage", "btn_save");
					}
				}
				if (nowflg [3] != didflg [3]) {
					go = 1;
					didflg [3] = nowflg [3];
					if (str == "3") {
						t2d [3] = LoadTexture2D ("saveloadimage", "btn_back_on");
					} else {
						t2d [3] = LoadTexture2D ("saveloadimage", "btn_back");
					}
				}
				// ページ
				if (nowflg [4] != didflg [4] && pagenum != 1) {
					go = 1;
					didflg [4] = nowflg [4];
					if (str == "4") {
						t2d [4] = LoadTexture2D ("saveloadimage", "pbtn_sel1_on");
					} else {
						t2d [4] = LoadTexture2D ("saveloadimage", "pbtn_sel1");
					}
				}
				if (nowflg [5] != didflg [5] && pagenum != 2) {
					go = 1;
					didflg [5] = nowflg [5];
					if (str == "5") {
						t2d [5] = LoadTexture2D ("saveloadimage", "pbtn_sel2_on");
					} else {
						t2d [5] = LoadTexture2D ("saveloadimage", "pbtn_sel2");
					}
				}
				if (nowflg [6] != didflg [6] && pagenum != 3) {
					go = 1;
					didflg [6] = nowflg [6];
					if (str == "6") {
						t2d [6] = LoadTexture2D ("saveloadimage", "pbtn_sel3_on");
					} else {
						t2d [6] = LoadTexture2D ("saveloadimage", "pbtn_sel3");
					}
				}
				if (nowflg [7] != didflg [7] && pagenum != 4) {
					go = 1;
					didflg [7] = nowflg [7];
					if (str == "7") {
						t2d [7] = LoadTexture2D ("saveloadimage", "pbtn_sel4_on");
					} else {
						t2d [7] = LoadTexture2D ("saveloadimage", "pbtn_sel4");
					}
				}
				if (nowflg [8] != didflg [8] && pagenum != 5) {
					go = 1;
					didflg [8] = nowflg [8];
					if (str == "8") {
						t2d [8] = LoadTexture2D ("saveloadimage", "pbtn_sel5_on");
					} else {
						t2d [8] = LoadTexture2D ("saveloadimage", "pbtn_sel5");
					}
				}

				// わく
				if (nowflg [9] != didflg [9]) {
					pos [17].x = 281 + winaspx;
					pos [17].y = 121 + winaspy;
				}
				if (nowflg [10] != didflg [10]) {
					pos [17].x = 281 + winaspx;
					pos [17].y = 241 + winaspy;
				}
				if (nowflg [11] != didflg [11]) {
					pos [17].x = 281 + winaspx;
					pos [17].y = 361 + winaspy;
				}
				if (nowflg [12] != didflg [12]) {
					pos [17].x = 281 + winaspx;
					pos [17].y = 481 + winaspy;
				}

				// SE処理
				if (go == 1) {
					CreateSeScript.instanse.LoadSE ("sys_over");
				}
			}
		} else {
			// The countdown starts from the 0.3 set while hovering, so reverting happens 0.3 s
			// after the pointer leaves; after that, timecount restarts at 1.0, so later checks run
			// once a second.
			timecount -= Time.deltaTime;
			if (timecount < 0) {
				timecount = 1.0f;
				// 処理
				if (didflg [1] == 1) {
					nowflg [1] = 0;
					didflg [1] = 0;
					t2d [1] = LoadTexture2D ("saveloadimage", "btn_start");
				}
				if (didflg [2] == 1) {
					nowflg [2] = 0;
					didflg [2] = 0;
					t2d [2] = LoadTexture2D ("saveloadimage", "btn_save");
				}
				if (didflg [3] == 1) {
					nowflg [3] = 0;
					didflg [3] = 0;
					t2d [3] = LoadTexture2D ("saveloadimage", "btn_back");
				}
				// ページ
				if (didflg [4] == 1 && pagenum != 1) {
					nowflg [4] = 0;
					didflg [4] = 0;
					t2d [4] = LoadTexture2D ("saveloadimage", "pbtn_sel1");
				}
				if (didflg [5] == 1 && pagenum != 2) {
					nowflg [5] = 0;
					didflg [5] = 0;
					t2d [5] = LoadTexture2D ("saveloadimage", "pbtn_sel2");
				}
				if (didflg [6] == 1 && pagenum != 3) {
					nowflg [6] = 0;
					didflg [6] = 0;
					t2d [6] = LoadTexture2D ("saveloadimage", "pbtn_sel3");
				}
				if (didflg [7] == 1 && pagenum != 4) {
					nowflg [7] = 0;
					didflg [7] = 0;
					t2d [7] = LoadTexture2D ("saveloadimage", "pbtn_sel4");
				}
				if (didflg [8] == 1 && pagenum != 5) {
					nowflg [8] = 0;
					didflg [8] = 0;
					t2d [8] = LoadTexture2D ("saveloadimage", "pbtn_sel5");
				}
				// わく
				if (didflg [9] == 1) {
					nowflg [9] = 0;
					didflg [9] = 0;
				}
				if (didflg [10] == 1) {
					nowflg [10] = 0;
					didflg [10] = 0;
				}
				if (didflg [11] == 1) {
					nowflg [11] = 0;
					didflg [11] = 0;
				}
				if (didflg [12] == 1) {
					nowflg [12] = 0;
					didflg [12] = 0;
				}

				// When no slot is flagged, the frame returns to 2000,2000 outside the layout,
				// which also removes a frame placed by a click.
				if (didflg [9] == 0 && didflg [10] == 0 && didflg [11] == 0 && didflg [12] == 0) {
					pos [17].x = 2000;
					pos [17].y = 2000;
				}
			}
		}
	}

	// ESC押下時の戻り先設定
	public void PushEsc(){
		// 戻る
		if (GameFrom == "GameMain" || GameFrom == "SaveScene") {
			// From the game or the save scene, Esc goes back to GameMain (acmv 3); otherwise it
			// goes to the title (acmv 5). Either way typenum 4 lets Update carry it out on the
			// next frame, even during the phase 1 or 2 wait.
			typenum = 4;
			// 巨痛処理開始
			acmv = 3;
		}else{
			typenum = 4;
			// ゲームタイトルへ
			acmv = 5;
		}
	}

	// Information確認ウィンドウで使う
	public void InfoReset(){
		// Returns to phase 3 so the controls take clicks again, and replaces the start button's
		// _on image from a start click with the plain one.
		typenum = 3;
		thouchbox = 0;
		t2d [1] = LoadTexture2D ("saveloadimage", "btn_start");
	}
	public void InfoDoLoad(){
		// Starts loading the slot chosen in Update.
		LoadActive ();
	}

	// 背景変更
	public void ChangeBG(string file_name){
		// The new image is drawn at winaspx, winaspy at its own width and height.
		t2d [0] = LoadTexture2D ("bgimage", file_name);
	}

	/// <summary>
	/// Reads the whole file in one call, with the length cast to int; FileMode.Open throws
	/// FileNotFoundException for a missing file. Closing the reader also closes the stream.
	/// </summary>
	byte[] LoadBytes(string path) {
		FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryReader bin = new BinaryReader(fs);
		byte[] bytes = bin.ReadBytes((int)bin.BaseStream.Length);
		bin.Close();

		return bytes;
	}

	// ファイル所定場所から画像取得
	public Texture2D LoadTexture2D(string folder_name,string file_name)
	{
		// LoadImage resizes the 0x0 texture to the PNG's size, which the draw calls rely on when
		// they read width and height. Each call creates a new texture, even for the same file.
		var texture2d = new Texture2D(0, 0);
		// UnityにGameMaterial以下のファイルを展開させないためにResources.Load()は使わない
		texture2d.LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png"));
		return texture2d;
	}

	/// <summary>
	/// The path is built the same way as in LoadTexture2D, but no extension is added.
	/// </summary>
	private static string LoadSaveData(string pas) {
		FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/" + pas);
		try {
			// Splitting on CR and LF with empty entries removed leaves blank lines uncounted, so
			// index 12 is the thirteenth non-empty line; the file needs at least 13 such lines.
			using (StreamReader sr = new StreamReader (fi.OpenRead (), Encoding.UTF8)) {
				// 行毎の読み込み
				texts = sr.ReadToEnd ().Split (new char[]{ '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

			}
		} catch (FileNotFoundException) {
			// A missing file is only logged; texts keeps its previous lines, so the returned text
			// comes from the last successful read or from the strings set in Start.
			Debug.Log ("シナリオファイルが見つかりません。");
		}
		string returns = texts [12];
		// Removes every "nowtext " occurrence, not only one at the start.
		returns = returns.Replace ("nowtext ", string.Empty);
		return returns;
	}
}
