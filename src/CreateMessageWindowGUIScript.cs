/*
 * Runs the scenario message window. It loads the window and button textures and lays them out on a
 * 1280x720 layout, shifted to stay centred when the display is not 16:9. It types each scenario
 * line out one character at a time and handles clicks, keyboard shortcuts, auto mode, skip mode,
 * timed waits and choice menus. Update moves through the script with the static
 * LoadScenarioScript, where ShowTextNumPlus must come before GetShowText and GetShowTextLength,
 * and it runs every timer. OnGUI draws the windows, buttons and choices, then HoverChack swaps
 * button textures based on GUI.tooltip. Other scenes are reached through PlayerPrefs keys "from"
 * and "base" and a delayed Application.LoadLevel.
 */
using System;
using System.IO;
using UnityEngine;

public class CreateMessageWindowGUIScript : MonoBehaviour {
    /// <summary>
    /// Static handle set to this component in Start, so other code can reach the window without
    /// holding a reference; the last instance to run Start wins.
    /// </summary>
    public static CreateMessageWindowGUIScript instanse;
    /// <summary>
    /// Top-left GUI coordinates (origin top-left, y down) of the message window [0], name window
    /// [1] and choice window [2], filled by SetPos and including the letterbox offsets.
    /// </summary>
    private Vector2[] pos = new Vector2[3];
    private string[] WinName;
    /// <summary>
    /// Window textures indexed like pos; `size` slots are allocated, but only slots 0 to 2 are
    /// loaded and drawn.
    /// </summary>
    private Texture2D[] t2d;
    /// <summary>
    /// Parallel to NameColor: entry i of each comes from line i of the character name list read in
    /// CharaNameSet.
    /// </summary>
    private string[] CharaName;
    private Color[] NameColor;
    private Texture2D[] t3d;
    /// <summary>
    /// Full-screen black cover, drawn in OnGUI while blsw is true.
    /// </summary>
    private Texture2D bgblack;
    /// <summary>
    /// Hover state per tooltip id (1–7 for the system buttons, 11–14 for choices): nowflg is this
    /// pass, didflg is what was last applied. HoverChack acts only when they differ, so textures
    /// load and the hover sound plays once per change, not every GUI pass.
    /// </summary>
    private int[] nowflg = new int[20];
    private int[] didflg = new int[20];
    private bool FirstSystem;
    /// <summary>
    /// Set in Start when entering from a scene whose "base" was not GameMain; the oneshot restore
    /// in Update consumes it once to call CallFirstlog.
    /// </summary>
    private bool LogFirstResetSwitch;
    /// <summary>
    /// When true, OnGUI draws bgblack over the whole layout; set on scene transitions and
    /// fullscreen switches, cleared by BKout and the fullscreen state machine.
    /// </summary>
    private bool blsw = false;
    /// <summary>
    /// acrossnow marks a pending scene change to lebelname; Update counts acrosstimer down from 1
    /// second before loading it.
    /// </summary>
    private bool acrossnow = false;
    private float acrosstimer = 1.0f;
    private int size = 4;
    /// <summary>
    /// Last fullscreen state seen; ChackFullScWin compares it with Screen.fullScreen each frame to
    /// detect a toggle.
    /// </summary>
    private bool oldFscreen;
    private String lebelname = String.Empty;
    /// <summary>
    /// While true, Update ignores scenario input and Escape; Escape sets it and DiaReset clears it.
    /// </summary>
    public bool DialogSwitch = false;
    /// <summary>
    /// Blocks the input section of Update; set by stopscenario and cleared by choosing an option or
    /// by LoadScenario.
    /// </summary>
    public bool stop_scenario = false;
    /// <summary>
    /// True when PlayerPrefs "jumptarget" is non-empty; buttons 3–6 are then loaded as their "N"
    /// textures and drawn as plain images that cannot be clicked.
    /// </summary>
    public bool TypeScene;
    /// <summary>
    /// Vertical spacing in pixels between the seven system buttons stacked beside the message
    /// window.
    /// </summary>
    private int buttonMargin = 25;
    private int buttonsize = 7;
    private Vector2[] bpos = new Vector2[7];
    private Texture2D[] btn;
    /// <summary>
    /// Step of the multi-frame fullscreen transition in ChackFullScWin; 0 is idle and steps 1–4
    /// each run on a separate frame.
    /// </summary>
    private int cfwcnt = 0;
    private float timecount;
    /// <summary>
    /// Seconds left of the fade-out before step 1 of the fullscreen transition may proceed.
    /// </summary>
    private float feedcnt;
    /// <summary>
    /// [0] is message text (26 pt, wrapped, rich text), [1] is name text (22 pt, centred), [2] only
    /// has a font size.
    /// </summary>
    private GUIStyle[] style = new GUIStyle[3];
    /// <summary>
    /// One style per choice row; HoverChack and the cursor logic tint the highlighted one cyan and
    /// the rest white.
    /// </summary>
    private GUIStyle[] selectstyle = new GUIStyle[10];
    private GUIStyle Buttonstyle = new GUIStyle();
    /// <summary>
    /// Message label inset: left and top offsets, then the amounts subtracted from the window
    /// texture's width and height.
    /// </summary>
    private int[] msw_margin = {20, 15, 40, 40};
    private int[] naw_margin = new int[4];
    /// <summary>
    /// Text currently drawn in the message window; this initial value shows until the first line or
    /// wait replaces it.
    /// </summary>
    string show_message = "多汗少女～あなたへの気持ちで溢れちゃう～";
    public string show_name = String.Empty;
    /// <summary>
    /// Choice data handed over by Callselectdialog: [0] is an entry-count tag ("5" gives two
    /// options, "7" three, "9" four, i.e. 1 + 2 per option), the even indices 2,4,6,8 are labels
    /// and the odd indices 1,3,5,7,9 are jump targets. It is static, so it outlives scene loads
    /// until Start clears it.
    /// </summary>
    private static string[] jumpstg = new string[20];
    /// <summary>
    /// Number of characters of `text` currently revealed by the typing loop.
    /// </summary>
    private int m_textPos = 0;
    /// <summary>
    /// True while a choice menu is open; it blocks advancing and skipping and makes Update call
    /// CursorControll.
    /// </summary>
    public bool wait_select = false;
    /// <summary>
    /// Marks that the current mouse release was already used by a GUI button or choice, so Update
    /// does not also treat it as "advance". It is cleared on the next mouse-up check in Update.
    /// </summary>
    public bool clickbutton = false;
    public bool show_msg_window = false;
    public bool show_name_window = false;
    /// <summary>
    /// False while a line is being typed out; true once it is fully shown and the next click or
    /// auto tick may advance.
    /// </summary>
    public bool show_next_text = false;
    /// <summary>
    /// Skip mode: while true, Update advances one line per frame.
    /// </summary>
    public bool show_skip = false;
    /// <summary>
    /// Copied from QSaveQLoadScript.NonReadSkip in Start; together with didc it can cancel skip
    /// mode once (see Update).
    /// </summary>
    public bool System_show_skip;
    /// <summary>
    /// realtimeSinceStartup in milliseconds at the last typed character.
    /// </summary>
    private int m_curTim;
    /// <summary>
    /// Milliseconds per typed character, reselected from WordaSpeed each frame; it starts at 100
    /// and keeps its last value for any WordaSpeed outside 1–4.
    /// </summary>
    private static int speed = 100;
    /// <summary>
    /// While 0 and System_show_skip is on, the first frame skip mode turns on cancels it and sets
    /// this to 1.
    /// </summary>
    public int didc = 0;
    public bool AutoModeSwitch = false;
    private int WordaSpeed;
    private int AutoSpeed;
    /// <summary>
    /// Remaining seconds of a scripted pause set by WaitTime; while non-zero the message is blanked
    /// and typing is suspended.
    /// </summary>
    public float waittime = 0.0f;
    /// <summary>
    /// Seconds the current line has been fully shown in auto mode, compared against 4 / AutoSpeed.
    /// </summary>
    public float autotime;
    /// <summary>
    /// Input cooldown in seconds: while non-zero, system buttons are drawn as plain textures,
    /// keyboard shortcuts and Escape are ignored, and some skip cleanup is held back.
    /// </summary>
    public float clickbuttontimer = 0.0f;
    /// <summary>
    /// Starts the reset sequence driven by oneshotpoint in Update; while set, voice is stopped
    /// every frame and BKon, BKout and stopscenario skip part of their work.
    /// </summary>
    public bool oneshot1 = false;
    private float oneshottime = 0.0f;
    private int oneshotpoint = 0;
    /// <summary>
    /// Keyboard-selected choice, 1-based; 0 means none is selected and Enter does nothing.
    /// </summary>
    private int CursorNum = 0;
    /// <summary>
    /// Message colour saved just before it is reset to white on each advance; Callselectdialog
    /// restores it so the prompt keeps its speaker colour under the choice menu.
    /// </summary>
    private Color didcolor = Color.white;
    private string text;
    private int text_num;
    /// <summary>
    /// Name of the previous scene, read from PlayerPrefs "from" before Start overwrites that key.
    /// </summary>
    private String GameFrom;
    /// <summary>
    /// Sprite renderers positioned to match the three windows; Start hides their renderers and
    /// ChengeActive toggles their objects.
    /// </summary>
    public SpriteRenderer[] sr;
    /// <summary>
    /// Quick load is allowed only when the slot file checked in Start exists or after a quick save
    /// in this scene.
    /// </summary>
    private bool Qloadsw = true;
    /// <summary>
    /// Horizontal and vertical letterbox offsets: half the extra width or height when the display
    /// aspect differs from 16:9, added to every GUI position.
    /// </summary>
    private float winaspx = 0.0f;
    private float winaspy = 0.0f;

    /// <summary>
    /// Sets the initial letterbox offset when the game starts in fullscreen; windowed starts keep
    /// both offsets at zero.
    /// </summary>
    private void Awake() {
        oldFscreen = Screen.fullScreen;
        if (Screen.fullScreen) {
            // Integer test for "taller than 16:9". For 1280x1024: 1024*16=16384 > 1280*9=11520, so
            // the height is padded: nh = 1280*1024/1280 = 1024 and winaspy = (1024-720)/2 = 152.
            // For 2560x1080 the else branch gives nw = 720*2560/1080 ≈ 1706.7 and winaspx ≈ 213.3.
            if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
                float ww = 1280 * Screen.currentResolution.height;
                float nh = ww / Screen.currentResolution.width;
                winaspy = (nh - 720) / 2;
            } else {
                float hw = 720 * Screen.currentResolution.width;
                float nw = hw / Screen.currentResolution.height;
                winaspx = (nw - 1280) / 2;
            }
        }
    }

    /// <summary>
    /// Initialises textures, styles and layout, then decides from the previous scene how to resume:
    /// a fresh start advances to the first line, while a return from save, load or config reloads
    /// the stored game state under a black cover.
    /// </summary>
    private void Start() {
        // The previous value is read before being replaced with "GameMain", so the next scene sees
        // this one as its origin.
        GameFrom = PlayerPrefs.GetString("from");
        PlayerPrefs.SetString("from", "GameMain");
        if (PlayerPrefs.GetString("jumptarget") != String.Empty) {
            TypeScene = true;
        }
        instanse = this;
        FirstSystem = true;

        // QSaveQLoadScript.instanse must already exist; this and later calls use it directly
        // without a check.
        System_show_skip = QSaveQLoadScript.instanse.NonReadSkip;

        t2d = new Texture2D[size];
        t3d = new Texture2D[size];
        for (int cnt = 0; cnt < size; cnt++) {
            t3d[cnt] = new Texture2D(0, 0);
            t2d[cnt] = new Texture2D(0, 0);
        }

        for (int cnt = 0; cnt < 20; cnt++) {
            nowflg[cnt] = 0;
            didflg[cnt] = 0;
        }

        // jumpstg is static, so old choice data would otherwise carry over from an earlier visit
        // to this scene.
        for (int cnt = 0; cnt < jumpstg.Length; cnt++) {
            jumpstg[cnt] = String.Empty;
        }

        bgblack = new Texture2D(0, 0);
        bgblack = FileLoad.LoadTexture2D("bgimage", "black");

        t2d[0] = FileLoad.LoadTexture2D("sysimage", "mes_window"); // 0 winodw
        t2d[1] = FileLoad.LoadTexture2D("sysimage", "name_window"); // 1 winodw
        t2d[2] = FileLoad.LoadTexture2D("sysimage", "choice_window"); // 2 winodw

        // SetPos reads the loaded window textures' sizes, so it must run after the loads above and
        // before the sprites are positioned from pos.
        SetPos();

        // The sprite pivot is top-left at 1 pixel per unit, and the position turns GUI coordinates
        // into centre-origin, y-up coordinates: pos (100, 500) becomes (-540, -140).
        sr[0].sprite = Sprite.Create(t2d[0], new Rect(0, 0, t2d[0].width, t2d[0].height), new Vector2(0f, 1f), 1f);
        sr[0].transform.localPosition = new Vector3(-640 + pos[0].x, 360 - pos[0].y, 0);
        sr[1].sprite = Sprite.Create(t2d[1], new Rect(0, 0, t2d[1].width, t2d[1].height), new Vector2(0f, 1f), 1f);
        sr[1].transform.localPosition = new Vector3(-640 + pos[1].x, 360 - pos[1].y, 0);
        sr[2].sprite = Sprite.Create(t2d[2], new Rect(0, 0, t2d[2].width, t2d[2].height), new Vector2(0f, 1f), 1f);
        sr[2].transform.localPosition = new Vector3(-640 + pos[2].x, 360 - pos[2].y, 0);

        style[0] = new GUIStyle();
        style[0].fontSize = 26;
        style[0].richText = true;
        style[0].wordWrap = true;
        style[0].alignment = TextAnchor.UpperLeft;
        style[0].normal.textColor = Color.white;

        style[1] = new GUIStyle();
        style[1].fontSize = 22;
        style[1].richText = true;
        style[1].wordWrap = false;
        style[1].alignment = TextAnchor.MiddleCenter;
        style[1].normal.textColor = Color.white;

        style[2] = new GUIStyle();
        style[2].fontSize = 22;
        // Only the renderers are disabled, so the sprites keep their positions while OnGUI does
        // the visible drawing.
        sr[0].renderer.enabled = false;
        sr[1].renderer.enabled = false;
        sr[2].renderer.enabled = false;

        btn = new Texture2D[buttonsize];
        for (int cnt = 0; cnt < buttonsize; cnt++) {
            btn[cnt] = new Texture2D(0, 0);
        }
        btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto");
        btn[1] = FileLoad.LoadTexture2D("sysimage", "Sys_skip");
        btn[2] = FileLoad.LoadTexture2D("sysimage", "Sys_config");
        btn[3] = FileLoad.LoadTexture2D("sysimage", "Sys_qsave");
        btn[4] = FileLoad.LoadTexture2D("sysimage", "Sys_qload");
        btn[5] = FileLoad.LoadTexture2D("sysimage", "Sys_save");
        btn[6] = FileLoad.LoadTexture2D("sysimage", "Sys_load");
        // In this mode the quick save, quick load, save and load buttons are replaced by their "N"
        // textures; OnGUI draws them without click handling.
        if (TypeScene) {
            btn[3] = FileLoad.LoadTexture2D("sysimage", "Sys_qsaveN");
            btn[4] = FileLoad.LoadTexture2D("sysimage", "Sys_qloadN");
            btn[5] = FileLoad.LoadTexture2D("sysimage", "Sys_saveN");
            btn[6] = FileLoad.LoadTexture2D("sysimage", "Sys_loadN");
        }

        String Dir = String.Empty;
        // Quick load is disabled when this quick save slot file is absent; a quick save (F1 or
        // button 4) re-enables it.
        Dir = Application.dataPath + "/../GameMaterial/SaveData/savedata00d";
        if (!File.Exists(Dir)) {
            Qloadsw = false;
        }

        for (int cnt = 0; cnt < 10; cnt++) {
            selectstyle[cnt] = new GUIStyle();
            selectstyle[cnt].fontSize = 18;
            selectstyle[cnt].richText = true;
            selectstyle[cnt].wordWrap = true;
            selectstyle[cnt].alignment = TextAnchor.UpperLeft;
            selectstyle[cnt].normal.textColor = Color.white;
        }

        // Must run after QSaveQLoadScript is available; ShowName later relies on the arrays it
        // fills.
        CharaNameSet();

        // Entry from the title or scene mode: stop sound, step the scenario index forward and
        // fetch that line for typing, then fade in from black.
        if (GameFrom == "GameTitle" || GameFrom == "SceneMode") {
            show_next_text = false;
            m_textPos = 0;
            CreateSoundScript.instanse.StopSound();
            LoadScenarioScript.ShowTextNumPlus();
            text = LoadScenarioScript.GetShowText();
            text_num = LoadScenarioScript.GetShowTextLength();
            FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 1.1f);
        }


        // Return from save, load or config: put up the black cover, then restore the backlog and
        // game data that were stored before leaving, and stop any voice.
        if (GameFrom == "SaveScene" || GameFrom == "LoadScene" || GameFrom == "GameConfig") {
            blsw = true;
            QSaveQLoadScript.instanse.LoadBackLog();
            QSaveQLoadScript.instanse.AgainGameData1();
            QSaveQLoadScript.instanse.AgainGameData2();
            CreateVoiceScript.instanse.StopVoice();
        }
        // Any "base" other than GameMain (quick load sets "LoadGame") counts as a fresh entry: the
        // log is reset now and CallFirstlog is deferred to the oneshot restore in Update.
        if (PlayerPrefs.GetString("base") != "GameMain") {
            LoadScenarioScript.resetlog();
            LogFirstResetSwitch = true;
        }

        PlayerPrefs.SetString("base", "GameMain");

        // Speeds are read once per scene load; the config scene returns by reloading this scene,
        // which runs Start again.
        WordaSpeed = QSaveQLoadScript.instanse.WordSpeed;
        AutoSpeed = QSaveQLoadScript.instanse.AutoSpeed;

        QSaveQLoadScript.instanse.LoadDidRead();
    }

    /// <summary>
    /// Positions are integer-divided texture sizes plus letterbox offsets, so every caller must
    /// re-run this after winaspx or winaspy change.
    /// </summary>
    private void SetPos() { // x,y size t2d (640/720)/2
        // The message window sits bottom-centred: a 1000x200 texture gives (140, 520). The name
        // window sits on top of its left edge, so a 50 px name texture gives (140, 470). The
        // choice window is centred horizontally with its bottom on the vertical middle (y = 360 -
        // height).
        pos[0] = new Vector2(640 - t2d[0].width / 2, 720 - t2d[0].height);
        pos[1] = new Vector2(pos[0].x, pos[0].y - t2d[1].height);
        pos[2] = new Vector2(640 - t2d[2].width / 2, 360 - t2d[2].height);
        for (int cnt = 0; cnt < 3; cnt++) {
            pos[cnt].x = pos[cnt].x + winaspx;
            pos[cnt].y = pos[cnt].y + winaspy;
        }
        // Buttons form a column at the message window's right edge minus 10, starting 5 px above
        // its top and 25 px apart, so button 6 sits at pos[0].y + 145.
        bpos[0] = new Vector2(pos[0].x + t2d[0].width - 10, -5 + pos[0].y);
        bpos[1] = new Vector2(pos[0].x + t2d[0].width - 10, -5 + pos[0].y + buttonMargin * 1);
        bpos[2] = new Vector2(pos[0].x + t2d[0].width - 10, -5 + pos[0].y + buttonMargin * 2);
        bpos[3] = new Vector2(pos[0].x + t2d[0].width - 10, -5 + pos[0].y + buttonMargin * 3);
        bpos[4] = new Vector2(pos[0].x + t2d[0].width - 10, -5 + pos[0].y + buttonMargin * 4);
        bpos[5] = new Vector2(pos[0].x + t2d[0].width - 10, -5 + pos[0].y + buttonMargin * 5);
        bpos[6] = new Vector2(pos[0].x + t2d[0].width - 10, -5 + pos[0].y + buttonMargin * 6);
    }

    /// <summary>
    /// Each line is split on spaces and '=' with empty parts dropped, so "A = 255 128 0" yields
    /// name "A" and Color(1, 0.502, 0, 1). A line with fewer than four parts throws
    /// IndexOutOfRangeException, and a non-numeric channel throws FormatException from float.Parse.
    /// </summary>
    private void CharaNameSet() {
        string[] lines;
        string[] parts;
        float rcolor = 0;
        float gcolor = 0;
        float bcolor = 0;
        char[] charSplit = {' ', '='};
        lines = QSaveQLoadScript.instanse.LoadCharaName();
        CharaName = new String[lines.Length];
        NameColor = new Color[lines.Length];
        for (int cnt = 0; cnt < lines.Length; cnt++) {
            parts = lines[cnt].Split(charSplit, StringSplitOptions.RemoveEmptyEntries);
            CharaName[cnt] = parts[0];
            rcolor = float.Parse(parts[1]);
            gcolor = float.Parse(parts[2]);
            bcolor = float.Parse(parts[3]);
            NameColor[cnt] = new Color((rcolor / 255), (gcolor / 255), (bcolor / 255), 1.0f);
        }
    }

    /// <summary>
    /// Per-frame driver. Scenario input, typing, auto, skip and shortcuts run only while no
    /// background change is in progress (chenge_bg_prosses 0) and no dialog is open. During a
    /// background change, input only raises the black cover. Choice cursor, volume setup, scene
    /// transitions, Escape and the fullscreen handling run every frame.
    /// </summary>
    private void Update() {
        if (Sprite2DBGImageScript.chenge_bg_prosses == 0 && !DialogSwitch) {
            // Oneshot stage 4: the window stays hidden. While oneshottime is zero the restore
            // branch runs at once; a positive value first counts down and then raises the black
            // cover. The restore reloads game data, drops the last two backlog entries (log_num 5
            // clears logs_vs[3] and becomes 3; below 2 it resets to 0), returns oneshotpoint to 0
            // and fades the window back in.
            if (QSaveQLoadScript.instanse.didbgano && oneshotpoint == 4 && oneshot1) {
                show_msg_window = false;
                if (oneshottime == 1.0f) {
                    FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.1f);
                }
                if (oneshottime != 0.0f) {
                    oneshottime -= Time.deltaTime;
                    if (oneshottime < 0.0f) {
                        oneshottime = 0.0f;
                        blsw = true;
                    }
                } else {
                    QSaveQLoadScript.instanse.AgainGameData2();
                    if (LoadScenarioScript.log_num < 2) {
                        LoadScenarioScript.log_num = 0;
                        LoadScenarioScript.logs_vs[0] = 0;
                    } else {
                        LoadScenarioScript.logs_vs[LoadScenarioScript.log_num - 2] = 0;
                        LoadScenarioScript.log_num -= 2;
                    }

                    oneshotpoint = 0;
                    oneshot1 = false;

                    show_msg_window = true;
                    FadeInOutScript.StartAlphaFade(Color.black, true, 2.0f, 0.1f);
                }
            }

            // All click and key handling pauses while the scroll view flag is set or the scenario
            // is stopped.
            if (!CreateScrollViewGUIScript.show_flag && !stop_scenario) {
                // Space only hides or shows the window; typing and timers keep running behind it.
                if (Input.GetKeyDown(KeyCode.Space)) {
                    show_msg_window = !show_msg_window;
                    ChengeActive(show_msg_window);
                } else if ((Input.GetKeyDown(KeyCode.Return)
                            || (Input.GetMouseButtonUp(0) && !clickbutton))
                           && show_msg_window && show_next_text && !wait_select && !show_skip) {
                    // Advance on Enter or a mouse release not used by a button, only once the line
                    // is fully shown. The saved colour goes to didcolor, and ShowTextNumPlus runs
                    // before GetShowText so the next line is fetched.
                    if (!QSaveQLoadScript.instanse.VoiceOffChangePage) {
                        CreateVoiceScript.instanse.StopVoice();
                    }
                    didcolor = style[0].normal.textColor;
                    style[0].normal.textColor = Color.white;
                    show_next_text = false;
                    m_textPos = 0;
                    LoadScenarioScript.ShowTextNumPlus();
                    text = LoadScenarioScript.GetShowText();
                    text_num = LoadScenarioScript.GetShowTextLength();
                } else if ((Input.GetKeyDown(KeyCode.Return) || (Input.GetMouseButtonUp(0) && !clickbutton))
                    && show_msg_window && !show_next_text && !wait_select && !show_skip) {
                    // A click while the line is still typing shows it whole; the next typing tick
                    // then passes m_textPos beyond text_num and marks the line finished, so a
                    // further click is needed to advance.
                    m_textPos = text.Length;
                    show_message = text;
                }
                // Oneshot stages: 5 moves to 4 and hides the window (stage 4 is handled above);
                // stage 0 restores game data and backlog, resets every input flag, calls the
                // deferred CallFirstlog if pending and fades in.
                if (oneshot1) {
                    if (oneshotpoint == 5) {
                        oneshotpoint = 4;
                        show_msg_window = false;
                    }
                    if (oneshotpoint == 0) {
                        QSaveQLoadScript.instanse.AgainGameData2();
                        QSaveQLoadScript.instanse.LoadBackLog();
                        oneshot1 = false;
                        blsw = false;
                        clickbutton = false;
                        show_msg_window = true;
                        show_next_text = true;
                        wait_select = false;
                        show_skip = false;
                        if (LogFirstResetSwitch) {
                            QSaveQLoadScript.instanse.CallFirstlog();
                            LogFirstResetSwitch = false;
                        }
                        FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.1f);
                    }
                }

                // Typing only runs while no scripted wait is pending.
                if (waittime == 0.0f) {
                    if (show_msg_window && !show_next_text) {
                        int nowtim = (int)(Time.realtimeSinceStartup * 1000);

                        // WordaSpeed 1, 2, 3 and 4 map to 120, 70, 30 and 1 ms per character.
                        if (WordaSpeed == 1) {
                            speed = 120;
                        }
                        if (WordaSpeed == 2) {
                            speed = 70;
                        }
                        if (WordaSpeed == 3) {
                            speed = 30;
                        }
                        if (WordaSpeed == 4) {
                            speed = 1;
                        }
                        // At most one character is revealed per frame, measured in real time so
                        // timeScale has no effect. m_textPos goes from 0 to text_num inclusive
                        // before a further tick sets show_next_text, so a 20-character line at 70
                        // ms takes 22 ticks, about 1.5 s; at speed 1 the frame rate sets the pace.
                        if (nowtim - m_curTim >= speed) {
                            m_curTim = nowtim;
                            if (m_textPos <= text_num) {
                                if (text != null) {
                                    show_message = text.Substring(0, m_textPos);
                                }
                                m_textPos++;
                            } else {
                                show_next_text = true;
                            }
                        }
                    }
                } else {
                    // A click during a wait sets waittime to 0, and the decrement below then takes
                    // it negative in the same frame, so the wait ends at once and the next line is
                    // fetched.
                    if (Input.GetKeyDown(KeyCode.Return) || (Input.GetMouseButtonUp(0) && !clickbutton)) {
                        waittime = 0.0f;
                    }
                    show_message = String.Empty;
                    waittime -= Time.deltaTime;
                    if (waittime < 0.0f) {
                        waittime = 0.0f;
                        didcolor = style[0].normal.textColor;
                        style[0].normal.textColor = Color.white;
                        show_next_text = false;
                        m_textPos = 0;
                        LoadScenarioScript.ShowTextNumPlus();
                        text = LoadScenarioScript.GetShowText();
                        text_num = LoadScenarioScript.GetShowTextLength();
                    }
                }
                // Enter, any mouse release or A turns auto mode off unless the release was used by
                // a button. The 0.1 s cooldown stops KeyBoardControll, which needs a zero
                // cooldown, from re-enabling auto on the same A press.
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonUp(0) || Input.GetKeyDown(KeyCode.A)) {
                    if (AutoModeSwitch && !clickbutton) {
                        clickbuttontimer = 0.1f;
                        AutoModeSwitch = false;
                        btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto");
                    }
                }
                // Auto mode counts time once the line is fully shown and advances exactly as a
                // click does.
                if (AutoModeSwitch && show_next_text && !wait_select) {
                    autotime += Time.deltaTime;
                    // 4 / AutoSpeed is integer division, so AutoSpeed 1, 2 and 3 wait over 4, 2
                    // and 1 seconds, values above 4 give 0 and advance on the next frame, and
                    // AutoSpeed 0 throws DivideByZeroException.
                    if (autotime > 4 / AutoSpeed) {
                        autotime = 0.0f;
                        didcolor = style[0].normal.textColor;
                        style[0].normal.textColor = Color.white;
                        show_next_text = false;
                        m_textPos = 0;
                        LoadScenarioScript.ShowTextNumPlus();
                        text = LoadScenarioScript.GetShowText();
                        text_num = LoadScenarioScript.GetShowTextLength();
                    }
                }
                if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.K) || Input.GetKeyDown(KeyCode.A) ||
                    Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.L) || Input.GetKeyDown(KeyCode.C) ||
                    Input.GetKeyDown(KeyCode.F1) || Input.GetKeyDown(KeyCode.F2)) {
                    // Held Ctrl is itself a skip trigger, so these keys and clicks leave skip mode
                    // only while Ctrl is not held.
                    if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl)) {
                        // Leaving skip: advance one more line and show it whole at once, since
                        // skip had hidden the name window and left typing unfinished.
                        if (show_skip && !wait_select) {
                            didcolor = style[0].normal.textColor;
                            style[0].normal.textColor = Color.white;
                            show_next_text = false;
                            m_textPos = 0;
                            clickbuttontimer = 0.1f;
                            show_name_window = false;
                            LoadScenarioScript.ShowTextNumPlus();
                            text = LoadScenarioScript.GetShowText();
                            text_num = LoadScenarioScript.GetShowTextLength();
                            if (!wait_select) {
                                show_skip = false;
                                m_textPos = text.Length;
                                show_message = text;
                            }
                        }
                        btn[1] = FileLoad.LoadTexture2D("sysimage", "Sys_skip");
                        // Without a cooldown the same input also closes any choice state and
                        // clears skip and clickbutton; a button press in this frame has set a
                        // cooldown, which keeps its effect.
                        if (clickbuttontimer == 0.0f) {
                            wait_select = false;
                            show_skip = false;
                            clickbutton = false;
                        }
                    }
                }
                // Runs after the advance checks above, so a mouse release used by a GUI button is
                // ignored for that one frame only.
                if (Input.GetMouseButtonUp(0)) {
                    clickbutton = false;
                }
                // Starting Ctrl-skip reads the current line and only then advances the index, so
                // `text` holds the line being skipped over while the index points at the next one.
                if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) {
                    if (!wait_select) {
                        show_skip = true;
                        clickbuttontimer = 0.1f;
                        show_next_text = false;
                        waittime = 0.0f;
                        m_textPos = 0;
                        show_name_window = false;
                        text = LoadScenarioScript.GetShowText();
                        text_num = LoadScenarioScript.GetShowTextLength();
                        m_textPos = LoadScenarioScript.GetShowTextLength();
                        LoadScenarioScript.ShowTextNumPlus();
                    }
                }

                // Releasing either Ctrl key ends skip mode even if it was started with K or the
                // button.
                if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl)) {
                    show_skip = false;
                }
                // Every frame in skip mode jumps one line without typing. A pending background
                // change is forced to finish (fade toggled, cover lifted via BKout) and the quick
                // background change is started.
                if (show_skip && !wait_select) {
                    // Text colour is reset to white only once the cooldown is below 0.5 s, so the
                    // first half of the 1 s button cooldown keeps the current colour.
                    if (clickbuttontimer < 0.5) {
                        style[0].normal.textColor = Color.white;
                    }
                    show_next_text = false;
                    waittime = 0.0f;
                    m_textPos = 0;
                    show_name_window = false;
                    text = LoadScenarioScript.GetShowText();
                    text_num = LoadScenarioScript.GetShowTextLength();
                    m_textPos = LoadScenarioScript.GetShowTextLength();
                    LoadScenarioScript.ShowTextNumPlus();
                    if (Sprite2DBGImageScript.chenge_bg_prosses == 1) {
                        FadeSwitch.IsFadeIn = !FadeSwitch.IsFadeIn;
                        BKout();
                    }
                    Sprite2DBGImageScript.chenge_bg_prosses = 0;
                    Sprite2DBGImageScript.instanse.QChengeBGStart();
                }
                // When System_show_skip is on and didc is still 0, skip mode is cancelled the
                // first time it is turned on. Without a cooldown the index is stepped back once to
                // undo that frame's advance. didc then becomes 1, so this runs again only if didc
                // is set back to 0.
                if (didc == 0 && System_show_skip && show_skip) {
                    show_skip = false;
                    if (clickbuttontimer == 0.0f) {
                        LoadScenarioScript.ShowTextNumMinas();
                    }
                    btn[1] = FileLoad.LoadTexture2D("sysimage", "Sys_skip");
                    didc = 1;
                }
                // Unless VoiceBGMDown is set, low_switch follows whether a voice is currently
                // playing.
                if (!QSaveQLoadScript.instanse.VoiceBGMDown) {
                    if (CreateVoiceScript.instanse.VoicePlayNow()) {
                        CreateSoundScript.instanse.low_switch = true;
                    } else {
                        CreateSoundScript.instanse.low_switch = false;
                    }
                }

                // Shortcuts need the window visible, no choice, no skip, no used click and no
                // cooldown, so each shortcut's 0.4 s cooldown stops it repeating.
                if (show_msg_window && !wait_select && !show_skip && !clickbutton && clickbuttontimer == 0.0f) {
                    KeyBoardControll();
                }
            }
            // Clamped at exactly 0 because every check above compares the cooldown with 0.0f by
            // equality.
            if (clickbuttontimer != 0.0f) {
                clickbuttontimer -= Time.deltaTime;
                if (clickbuttontimer < 0.0f) {
                    clickbuttontimer = 0.0f;
                }
            }
        } else if (Sprite2DBGImageScript.chenge_bg_prosses == 1 && !DialogSwitch) {
            // During a background change any input raises the black cover.
            if (Input.GetMouseButtonDown(0) || Input.anyKeyDown) {
                blsw = true;
            }
        }

        // Runs outside the input gating so arrow keys and Enter work on the choice menu even while
        // the scenario is stopped.
        if (wait_select) {
            CursorControll();
        }

        if (oneshot1) {
            CreateVoiceScript.instanse.StopVoice();
        }
        // Volumes are applied on the first Update so the sound, SE and voice scripts have run
        // their own Start first.
        if (FirstSystem) {
            CreateSoundScript.instanse.ChackBGMVol(QSaveQLoadScript.instanse.BGMvol);
            CreateSeScript.instanse.ChackSEVol(QSaveQLoadScript.instanse.SEvol);
            CreateVoiceScript.instanse.ChackVoiceVol(QSaveQLoadScript.instanse.CVMvol);
            FirstSystem = false;
        }
        // Pending scene change: input raises the black cover, and once acrosstimer passes zero the
        // target level loads; the timer resets to 1 s in case the load does not replace this scene
        // at once.
        if (acrossnow) {
            if (Input.GetMouseButtonDown(0) || Input.anyKeyDown) {
                blsw = true;
            }

            acrosstimer -= Time.deltaTime;
            if (acrosstimer < 0.0f && lebelname != String.Empty) {
                Application.LoadLevel(lebelname);
                acrosstimer = 1.0f;
            }
        }
        // Escape opens the end dialog only outside background changes and cooldowns; DiaReset
        // closes it.
        if (Input.GetKeyDown(KeyCode.Escape) && !DialogSwitch && Sprite2DBGImageScript.chenge_bg_prosses == 0
            && clickbuttontimer == 0.0f) {
            DialogSwitch = true;
            InformationScript.instanse.LogEndGameMain();
        }
        // ChackFullScWin runs first so a toggle in progress can set its own resolution; after that
        // a windowed game is forced back to 1280x720 every frame.
        ChackFullScWin();
        if (!Screen.fullScreen) {
            if (Screen.width != 1280 || Screen.height != 720) {
                Screen.SetResolution(1280, 720, false);
            }
        }
    }

    /// <summary>
    /// Handles a fullscreen toggle over several frames. Step 0 sees the change, records the new
    /// state, starts a fade-out, waits 0.8 s and sets an interim resolution. Step 1 raises the
    /// black cover once the wait is over. Step 2 goes to 1280x720 windowed. Step 3 applies the
    /// final resolution for the recorded state and recomputes the offsets and layout. Step 4 lifts
    /// the cover and fades in.
    /// </summary>
    private void ChackFullScWin() {
        // Counts down the fade wait started in step 0; step 1 waits for exactly 0.
        if (feedcnt != 0.0f) {
            feedcnt -= Time.deltaTime;
            if (feedcnt < 0.0f) {
                feedcnt = 0.0f;
            }
        }
        if (cfwcnt == 5) {
            oldFscreen = Screen.fullScreen;
            cfwcnt = 0;
        } else if (cfwcnt == 4) {
            cfwcnt = 0;
            blsw = false;
            FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.1f);
        } else if (cfwcnt == 3) {
            // Final fullscreen size keeps one side at 1280 or 720 and scales the other to the
            // display aspect. After step 2, Screen.width is 1280, so a 1280x1024 display gives
            // SetResolution(1280, 1024, true) and winaspy 152.
            if (oldFscreen) {
                if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
                    float ww = Screen.width * Screen.currentResolution.height;
                    float nh = ww / Screen.currentResolution.width;
                    Screen.SetResolution(1280, (int) nh, true);
                    winaspy = (nh - 720) / 2;
                } else {
                    float hw = Screen.height * Screen.currentResolution.width;
                    float nw = hw / Screen.currentResolution.height;
                    Screen.SetResolution((int) nw, 720, true);
                    winaspx = (nw - 1280) / 2;
                }
                SetPos();
            } else {
                Screen.SetResolution(1280, 720, false);
                winaspx = 0.0f;
                winaspy = 0.0f;
                SetPos();
            }

            cfwcnt = 4;
        } else if (cfwcnt == 2) {
            Screen.SetResolution(1280, 720, false);
            cfwcnt = 3;
        } else if (cfwcnt == 1 && feedcnt == 0.0f) {
            blsw = true;
            cfwcnt = 2;
        } else if (oldFscreen != Screen.fullScreen && cfwcnt == 0) {
            // oldFscreen now holds the new state; the chain then advances one step per frame from
            // step 1.
            oldFscreen = Screen.fullScreen;
            cfwcnt = 1;
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.1f);
            feedcnt = 0.8f;

            // When the new state is fullscreen, the interim is 1280x720 windowed; when it is
            // windowed, the interim is a fullscreen size matched to the display aspect. Step 3
            // then sets the final size.
            if (oldFscreen) {
                Screen.SetResolution(1280, 720, false);
            } else if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
                float ww = Screen.width * Screen.currentResolution.height;
                float nh = ww / Screen.currentResolution.width;
                Screen.SetResolution(1280, (int) nh, true);
                winaspy = (nh - 720) / 2;
            } else {
                float hw = Screen.height * Screen.currentResolution.width;
                float nw = hw / Screen.currentResolution.height;
                Screen.SetResolution((int) nw, 720, true);
                winaspx = (nw - 1280) / 2;
            }
        }
    }

    /// <summary>
    /// Same resolution and offset choice as ChackFullScWin's step 3, done in one call without fades
    /// or the black cover; it resets both offsets only when switching to windowed.
    /// </summary>
    private void ChackFullScreen() {
        if (oldFscreen != Screen.fullScreen) {
            oldFscreen = Screen.fullScreen;
            if (Screen.fullScreen) {
                if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
                    float ww = Screen.width * Screen.currentResolution.height;
                    float nh = ww / Screen.currentResolution.width;
                    Screen.SetResolution(1280, 720, false);
                    Screen.SetResolution(1280, (int) nh, true);
                    winaspy = (nh - 720) / 2;
                } else {
                    float hw = Screen.height * Screen.currentResolution.width;
                    float nw = hw / Screen.currentResolution.height;
                    Screen.SetResolution(1280, 720, false);
                    Screen.SetResolution((int) nw, 720, true);
                    winaspx = (nw - 1280) / 2;
                }
                SetPos();
            } else {
                Screen.SetResolution(1280, 720, false);
                winaspx = 0.0f;
                winaspy = 0.0f;
                SetPos();
            }
        }
    }

    /// <summary>
    /// Keyboard shortcuts, each with a sound and a 0.4 s cooldown: F1 quick save, F2 quick load, A
    /// auto, K skip, C config, S save, L load. C, S and L first store game data in slot 99, the
    /// backlog and a thumbnail, then stop the scenario, fade out and set lebelname; Update loads
    /// that scene after its timer.
    /// </summary>
    private void KeyBoardControll() {
        // Quick save goes to slot 0 and enables quick load for the rest of this scene.
        if (Input.GetKeyDown(KeyCode.F1)) {
            CreateSeScript.instanse.LoadSE("sys_yes");
            clickbuttontimer = 0.4f;
            QSaveQLoadScript.instanse.SaveGameData(0);
            Qloadsw = true;
        }
        // Quick load reloads GameMain itself with "from" set to LoadScene, so Start restores the
        // stored data; with "base" set to LoadGame, Start also resets the log.
        if (Qloadsw && Input.GetKeyDown(KeyCode.F2)) {
            CreateSeScript.instanse.LoadSE("sys_yes");
            clickbuttontimer = 0.4f;
            wait_select = false;
            AutoModeSwitch = false;
            QSaveQLoadScript.instanse.LoadPageLoad(0);
            PlayerPrefs.SetString("from", "LoadScene");
            PlayerPrefs.SetString("base", "LoadGame");
            acrossnow = true;
            stopscenario();
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
            lebelname = "GameMain";
        }
        // Here A only turns auto on; when auto is already on, Update has turned it off and set a
        // cooldown in the same frame, so this branch does not run then.
        if (Input.GetKeyDown(KeyCode.A)) {
            if (!AutoModeSwitch) {
                CreateSeScript.instanse.LoadSE("sys_yes");
                Debug.Log("Auto");
                AutoModeSwitch = true;
                clickbuttontimer = 0.4f;
                btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto_on");
            } else {
                AutoModeSwitch = false;
            }
        }
        // K enters skip the same way as pressing Ctrl (current line read, index advanced) and
        // resets the auto button texture.
        if (Input.GetKeyDown(KeyCode.K)) {
            if (!show_skip) {
                show_next_text = false;
                waittime = 0.0f;
                m_textPos = 0;
                show_name_window = false;
                text = LoadScenarioScript.GetShowText();
                text_num = LoadScenarioScript.GetShowTextLength();
                m_textPos = LoadScenarioScript.GetShowTextLength();
                LoadScenarioScript.ShowTextNumPlus();
                CreateSeScript.instanse.LoadSE("sys_yes");
                Debug.Log("Skip");
                show_skip = true;
                clickbuttontimer = 0.4f;
                btn[1] = FileLoad.LoadTexture2D("sysimage", "Sys_skip_on");
                btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto");
            } else {
                show_skip = false;
            }
        }
        if (Input.GetKeyDown(KeyCode.C)) {
            CreateSeScript.instanse.LoadSE("sys_yes");
            clickbuttontimer = 0.4f;
            btn[2] = FileLoad.LoadTexture2D("sysimage", "Sys_config_on");
            QSaveQLoadScript.instanse.SaveBackLog();
            QSaveQLoadScript.instanse.SaveGameData(99);
            Screenshotcap();
            acrossnow = true;
            stopscenario();
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
            lebelname = "GameConfig";
        }
        if (Input.GetKeyDown(KeyCode.S)) {
            CreateSeScript.instanse.LoadSE("sys_yes");
            clickbuttontimer = 0.4f;
            QSaveQLoadScript.instanse.SaveGameData(99);
            QSaveQLoadScript.instanse.SaveBackLog();
            Screenshotcap();
            acrossnow = true;
            stopscenario();
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
            lebelname = "SaveScene";
            Resources.UnloadUnusedAssets();
        }
        if (Input.GetKeyDown(KeyCode.L)) {
            CreateSeScript.instanse.LoadSE("sys_yes");
            clickbuttontimer = 0.4f;
            QSaveQLoadScript.instanse.SaveGameData(99);
            QSaveQLoadScript.instanse.SaveBackLog();
            Screenshotcap();
            acrossnow = true;
            stopscenario();
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
            lebelname = "LoadScene";
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Keyboard navigation of the choice menu. Up moves toward option 1 (from 0 it goes to 1). Down
    /// moves toward the last option the count tag allows: "5" stops at 2, "7" at 3, "9" at 4. Enter
    /// jumps to jumpstg[2*CursorNum-1], e.g. option 3 uses jumpstg[5], and then reloads text via
    /// CallClick.
    /// </summary>
    private void CursorControll() {
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            if (CursorNum == 0) {
                CursorNum = 1;
            } else if (CursorNum == 2) {
                CursorNum = 1;
            } else if (CursorNum == 3) {
                CursorNum = 2;
            } else if (CursorNum == 4) {
                CursorNum = 3;
            } else if (CursorNum == 5) {
                CursorNum = 4;
            }
        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            if (CursorNum == 0) {
                CursorNum = 1;
            } else if (CursorNum == 1) {
                CursorNum = 2;
            } else if (CursorNum == 2 && (jumpstg[0] == "7" || jumpstg[0] == "9")) {
                CursorNum = 3;
            } else if (CursorNum == 3 && jumpstg[0] == "9") {
                CursorNum = 4;
            } else if (CursorNum == 4 && jumpstg[0] == "11") {
                CursorNum = 5;
            }
        } else if (Input.GetKeyDown(KeyCode.Return)) {
            String get = String.Empty;
            if (CursorNum == 1) {
                clickbutton = true;
                wait_select = false;
                stop_scenario = false;
                get = jumpstg[1];
                LoadScenarioScript.SenarioJump(get);
                CallClick();
            } else if (CursorNum == 2) {
                clickbutton = true;
                wait_select = false;
                stop_scenario = false;
                get = jumpstg[3];
                LoadScenarioScript.SenarioJump(get);
                CallClick();
            } else if (CursorNum == 3) {
                clickbutton = true;
                wait_select = false;
                stop_scenario = false;
                get = jumpstg[5];
                LoadScenarioScript.SenarioJump(get);
                CallClick();
            } else if (CursorNum == 4) {
                clickbutton = true;
                wait_select = false;
                stop_scenario = false;
                get = jumpstg[7];
                LoadScenarioScript.SenarioJump(get);
                CallClick();
            } else if (CursorNum == 5) {
                clickbutton = true;
                wait_select = false;
                stop_scenario = false;
                get = jumpstg[9];
                LoadScenarioScript.SenarioJump(get);
                CallClick();
            }
        }
    }

    /// <summary>
    /// The 0.1 s cooldown stops the click or key that closed the dialog from also reaching the
    /// scenario.
    /// </summary>
    public void DiaReset() {
        DialogSwitch = false;
        clickbuttontimer = 0.1f;
    }

    /// <summary>
    /// The thumbnail is named for slot 99, the slot C, S and L write just before calling this.
    /// </summary>
    private void Screenshotcap() {
        Application.CaptureScreenshot(Application.dataPath + "/../GameMaterial/SaveData/thumbnail99.png");
    }

    /// <summary>
    /// Runs at the end of each OnGUI pass. GUI.tooltip holds the id of the hovered control ("1"–"7"
    /// system buttons, "11"–"14" choices). On change, hovered buttons swap to their "_on" texture
    /// with a hover sound, and hovered choices clear the keyboard cursor and turn cyan. Auto and
    /// skip textures stay as they are while those modes are active. With no hover, states reset
    /// after a timer and the keyboard cursor's highlight applies.
    /// </summary>
    private void HoverChack() {
        String name = GUI.tooltip;
        if (name != String.Empty) {
            // Re-armed on every hover, so resetting starts about 0.3 s after the pointer leaves
            // all controls; later resets come every 1 s.
            timecount = 0.3f;
            if (show_msg_window && Sprite2DBGImageScript.chenge_bg_prosses == 0) {
                if (name == "1") {
                    nowflg[1] = 1;
                } else {
                    nowflg[1] = 0;
                }
                if (name == "2") {
                    nowflg[2] = 1;
                } else {
                    nowflg[2] = 0;
                }
                if (name == "3") {
                    nowflg[3] = 1;
                } else {
                    nowflg[3] = 0;
                }
                if (name == "4") {
                    nowflg[4] = 1;
                } else {
                    nowflg[4] = 0;
                }
                if (name == "5") {
                    nowflg[5] = 1;
                } else {
                    nowflg[5] = 0;
                }
                if (name == "6") {
                    nowflg[6] = 1;
                } else {
                    nowflg[6] = 0;
                }
                if (name == "7") {
                    nowflg[7] = 1;
                } else {
                    nowflg[7] = 0;
                }
                if (name == "11") {
                    nowflg[11] = 1;
                } else {
                    nowflg[11] = 0;
                }
                if (name == "12") {
                    nowflg[12] = 1;
                } else {
                    nowflg[12] = 0;
                }
                if (name == "13") {
                    nowflg[13] = 1;
                } else {
                    nowflg[13] = 0;
                }
                if (name == "14") {
                    nowflg[14] = 1;
                } else {
                    nowflg[14] = 0;
                }

                // Comparing with didflg means the texture loads and sound play only on the pass
                // where the hover state changes.
                if (nowflg[1] != didflg[1] && !AutoModeSwitch) {
                    didflg[1] = nowflg[1];
                    if (name == "1") {
                        btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto_on");
                        CreateSeScript.instanse.LoadSE("sys_over");
                    } else {
                        btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto");
                    }
                }
                if (nowflg[2] != didflg[2] && !show_skip) {
                    didflg[2] = nowflg[2];
                    if (name == "2") {
                        btn[1] = FileLoad.LoadTexture2D("sysimage", "Sys_skip_on");
                        CreateSeScript.instanse.LoadSE("sys_over");
                    } else {
                        btn[1] = FileLoad.LoadTexture2D("sysimage", "Sys_skip");
                    }
                }
                if (nowflg[3] != didflg[3]) {
                    didflg[3] = nowflg[3];
                    if (name == "3") {
                        btn[2] = FileLoad.LoadTexture2D("sysimage", "Sys_config_on");
                        CreateSeScript.instanse.LoadSE("sys_over");
                    } else {
                        btn[2] = FileLoad.LoadTexture2D("sysimage", "Sys_config");
                    }
                }
                if (nowflg[4] != didflg[4]) {
                    didflg[4] = nowflg[4];
                    if (name == "4") {
                        btn[3] = FileLoad.LoadTexture2D("sysimage", "Sys_qsave_on");
                        CreateSeScript.instanse.LoadSE("sys_over");
                    } else {
                        btn[3] = FileLoad.LoadTexture2D("sysimage", "Sys_qsave");
                    }
                }

                if (nowflg[5] != didflg[5]) {
                    didflg[5] = nowflg[5];
                    if (name == "5") {
                        btn[4] = FileLoad.LoadTexture2D("sysimage", "Sys_qload_on");
                        CreateSeScript.instanse.LoadSE("sys_over");
                    } else {
                        btn[4] = FileLoad.LoadTexture2D("sysimage", "Sys_qload");
                    }
                }

                if (nowflg[6] != didflg[6]) {
                    didflg[6] = nowflg[6];
                    if (name == "6") {
                        btn[5] = FileLoad.LoadTexture2D("sysimage", "Sys_save_on");
                        CreateSeScript.instanse.LoadSE("sys_over");
                    } else {
                        btn[5] = FileLoad.LoadTexture2D("sysimage", "Sys_save");
                    }
                }

                if (nowflg[7] != didflg[7]) {
                    didflg[7] = nowflg[7];
                    if (name == "7") {
                        btn[6] = FileLoad.LoadTexture2D("sysimage", "Sys_load_on");
                        CreateSeScript.instanse.LoadSE("sys_over");
                    } else {
                        btn[6] = FileLoad.LoadTexture2D("sysimage", "Sys_load");
                    }
                }

                // OCR clears the keyboard cursor first so a mouse hover and a keyboard selection
                // never highlight two choices at once.
                if (nowflg[11] != didflg[11]) {
                    didflg[11] = nowflg[11];
                    if (name == "11") {
                        OCR();
                        selectstyle[0].normal.textColor = Color.cyan;
                    } else {
                        selectstyle[0].normal.textColor = Color.white;
                    }
                }

                if (nowflg[12] != didflg[12]) {
                    didflg[12] = nowflg[12];
                    if (name == "12") {
                        OCR();
                        selectstyle[1].normal.textColor = Color.cyan;
                    } else {
                        selectstyle[1].normal.textColor = Color.white;
                    }
                }

                if (nowflg[13] != didflg[13]) {
                    didflg[13] = nowflg[13];
                    if (name == "13") {
                        OCR();
                        selectstyle[2].normal.textColor = Color.cyan;
                    } else {
                        selectstyle[2].normal.textColor = Color.white;
                    }
                }

                if (nowflg[14] != didflg[14]) {
                    didflg[14] = nowflg[14];
                    if (name == "14") {
                        OCR();
                        selectstyle[3].normal.textColor = Color.cyan;
                    } else {
                        selectstyle[3].normal.textColor = Color.white;
                    }
                }
            }
        } else {
            timecount -= Time.deltaTime;
            // Only entries still marked as hovered are reset, so idle passes do not reload
            // textures.
            if (timecount < 0.0f) {
                timecount = 1.0f;
                if (didflg[1] == 1 && !AutoModeSwitch) {
                    nowflg[1] = 0;
                    didflg[1] = 0;
                    btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto");
                }
                if (didflg[2] == 1 && !show_skip) {
                    nowflg[2] = 0;
                    didflg[2] = 0;
                    btn[1] = FileLoad.LoadTexture2D("sysimage", "Sys_skip");
                }
                if (didflg[3] == 1) {
                    nowflg[3] = 0;
                    didflg[3] = 0;
                    btn[2] = FileLoad.LoadTexture2D("sysimage", "Sys_config");
                }
                if (didflg[4] == 1) {
                    nowflg[4] = 0;
                    didflg[4] = 0;
                    btn[3] = FileLoad.LoadTexture2D("sysimage", "Sys_qsave");
                }
                if (didflg[5] == 1) {
                    nowflg[5] = 0;
                    didflg[5] = 0;
                    btn[4] = FileLoad.LoadTexture2D("sysimage", "Sys_qload");
                }
                if (didflg[6] == 1) {
                    nowflg[6] = 0;
                    didflg[6] = 0;
                    btn[5] = FileLoad.LoadTexture2D("sysimage", "Sys_save");
                }
                if (didflg[7] == 1) {
                    nowflg[7] = 0;
                    didflg[7] = 0;
                    btn[6] = FileLoad.LoadTexture2D("sysimage", "Sys_load");
                }
                if (didflg[11] == 1) {
                    nowflg[11] = 0;
                    didflg[11] = 0;
                    selectstyle[0].normal.textColor = Color.white;
                }
                if (didflg[12] == 1) {
                    nowflg[12] = 0;
                    didflg[12] = 0;
                    selectstyle[1].normal.textColor = Color.white;
                }
                if (didflg[13] == 1) {
                    nowflg[13] = 0;
                    didflg[13] = 0;
                    selectstyle[2].normal.textColor = Color.white;
                }
                if (didflg[14] == 1) {
                    nowflg[14] = 0;
                    didflg[14] = 0;
                    selectstyle[3].normal.textColor = Color.white;
                }
            }
            // With a keyboard selection active, its row is cyan and rows 0–4 are white, overriding
            // any hover colouring.
            if (CursorNum != 0) {
                if (CursorNum == 1) {
                    selectstyle[0].normal.textColor = Color.cyan;
                } else {
                    selectstyle[0].normal.textColor = Color.white;
                }
                if (CursorNum == 2) {
                    selectstyle[1].normal.textColor = Color.cyan;
                } else {
                    selectstyle[1].normal.textColor = Color.white;
                }
                if (CursorNum == 3) {
                    selectstyle[2].normal.textColor = Color.cyan;
                } else {
                    selectstyle[2].normal.textColor = Color.white;
                }
                if (CursorNum == 4) {
                    selectstyle[3].normal.textColor = Color.cyan;
                } else {
                    selectstyle[3].normal.textColor = Color.white;
                }
                if (CursorNum == 5) {
                    selectstyle[4].normal.textColor = Color.cyan;
                } else {
                    selectstyle[4].normal.textColor = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Clears the keyboard choice cursor and returns the five choice styles used by the cursor to
    /// white.
    /// </summary>
    private void OCR() {
        CursorNum = 0;
        selectstyle[0].normal.textColor = Color.white;
        selectstyle[1].normal.textColor = Color.white;
        selectstyle[2].normal.textColor = Color.white;
        selectstyle[3].normal.textColor = Color.white;
        selectstyle[4].normal.textColor = Color.white;
    }

    /// <summary>
    /// Draws the message and name windows, then the system buttons (clickable only with no cooldown
    /// and no dialog), then the choice menu, then the black cover, then updates hover states.
    /// GUI.Button reports a click on mouse release, and the extra GetMouseButtonUp check ties it to
    /// the release frame. Each click sets clickbutton and a 1 s cooldown so Update neither advances
    /// on the same release nor lets another button fire.
    /// </summary>
    private void OnGUI() {
        // Depth 2 sets this GUI's draw order against other OnGUI scripts.
        GUI.depth = 2;
        // Nothing is drawn while hidden or during a background change, apart from the black cover.
        if (show_msg_window && Sprite2DBGImageScript.chenge_bg_prosses == 0) {
            GUI.DrawTexture(new Rect(pos[0].x, pos[0].y, t2d[0].width, t2d[0].height), t2d[0]); //0
            // Label area is the window inset by msw_margin: 20 px left, 15 px top, 40 px narrower
            // and 40 px shorter than the texture.
            GUI.Label(
                new Rect(pos[0].x + msw_margin[0], pos[0].y + msw_margin[1], t2d[0].width - msw_margin[2],
                    t2d[0].height - msw_margin[3]), show_message, style[0]);

            if (show_name_window) {
                GUI.DrawTexture(new Rect(pos[1].x, pos[1].y, t2d[1].width, t2d[1].height), t2d[1]); //1
                GUI.Label(
                    new Rect(pos[1].x + naw_margin[0], pos[1].y + naw_margin[1], t2d[1].width - naw_margin[2],
                        t2d[1].height - naw_margin[2]), show_name, style[1]);
            }

            // During a cooldown or dialog the else branch draws the same textures without click
            // handling, so the buttons stay visible but inert.
            if (clickbuttontimer == 0.0f && !DialogSwitch) {
                // The tooltip string given to each button is the id HoverChack reads back from
                // GUI.tooltip.
                if (GUI.Button(new Rect(bpos[0].x, bpos[0].y, btn[0].width, btn[0].height), new GUIContent(btn[0], "1"), Buttonstyle)
                    && Input.GetMouseButtonUp(0) && !AutoModeSwitch) {
                    CreateSeScript.instanse.LoadSE("sys_yes");
                    Debug.Log("Auto");
                    AutoModeSwitch = true;
                    clickbutton = true;
                    clickbuttontimer = 1.0f;
                    btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto_on");
                }

                if (GUI.Button(new Rect(bpos[1].x, bpos[1].y, btn[1].width, btn[1].height), new GUIContent(btn[1], "2"), Buttonstyle)
                    && Input.GetMouseButtonUp(0)) {
                    CreateSeScript.instanse.LoadSE("sys_yes");
                    Debug.Log("Skip");
                    show_skip = true;
                    clickbutton = true;
                    clickbuttontimer = 1.0f;
                    btn[1] = FileLoad.LoadTexture2D("sysimage", "Sys_skip_on");
                    btn[0] = FileLoad.LoadTexture2D("sysimage", "Sys_auto");
                }

                if (GUI.Button(new Rect(bpos[2].x, bpos[2].y, btn[2].width, btn[2].height), new GUIContent(btn[2], "3"), Buttonstyle)
                    && Input.GetMouseButtonUp(0)) {
                    CreateSeScript.instanse.LoadSE("sys_yes");
                    clickbutton = true;
                    clickbuttontimer = 1.0f;
                    btn[2] = FileLoad.LoadTexture2D("sysimage", "Sys_config_on");
                    QSaveQLoadScript.instanse.SaveBackLog();
                    QSaveQLoadScript.instanse.SaveGameData(99);
                    Screenshotcap();
                    acrossnow = true;
                    stopscenario();
                    FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
                    lebelname = "GameConfig";
                }

                // These four are images only in this mode, and carry no tooltip, so hover does
                // nothing for them.
                if (TypeScene) {
                    GUI.DrawTexture(new Rect(bpos[3].x, bpos[3].y, btn[3].width, btn[3].height), btn[3]);
                    GUI.DrawTexture(new Rect(bpos[4].x, bpos[4].y, btn[4].width, btn[4].height), btn[4]);
                    GUI.DrawTexture(new Rect(bpos[5].x, bpos[5].y, btn[5].width, btn[5].height), btn[5]);
                    GUI.DrawTexture(new Rect(bpos[6].x, bpos[6].y, btn[6].width, btn[6].height), btn[6]);
                } else {
                    // Quick save button: slot 0, then quick load becomes available.
                    if (GUI.Button(new Rect(bpos[3].x, bpos[3].y, btn[3].width, btn[3].height), new GUIContent(btn[3], "4"), Buttonstyle)
                        && Input.GetMouseButtonUp(0)) {
                        CreateSeScript.instanse.LoadSE("sys_yes");
                        clickbutton = true;
                        clickbuttontimer = 1.0f;
                        QSaveQLoadScript.instanse.SaveGameData(0);
                        Qloadsw = true;
                    }

                    // Quick load button: does nothing until a quick save slot exists; it follows
                    // the same PlayerPrefs and reload path as F2.
                    if (GUI.Button(new Rect(bpos[4].x, bpos[4].y, btn[4].width, btn[4].height), new GUIContent(btn[4], "5"), Buttonstyle)
                        && Qloadsw && Input.GetMouseButtonUp(0)) {
                        CreateSeScript.instanse.LoadSE("sys_yes");
                        clickbutton = true;
                        clickbuttontimer = 1.0f;
                        wait_select = false;
                        AutoModeSwitch = false;
                        QSaveQLoadScript.instanse.LoadPageLoad(0);
                        PlayerPrefs.SetString("from", "LoadScene");
                        PlayerPrefs.SetString("base", "LoadGame");
                        acrossnow = true;
                        stopscenario();
                        FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
                        lebelname = "GameMain";
                    }

                    if (GUI.Button(new Rect(bpos[5].x, bpos[5].y, btn[5].width, btn[5].height), new GUIContent(btn[5], "6"), Buttonstyle)
                        && Input.GetMouseButtonUp(0)) {
                        CreateSeScript.instanse.LoadSE("sys_yes");
                        clickbutton = true;
                        clickbuttontimer = 1.0f;
                        QSaveQLoadScript.instanse.SaveGameData(99);
                        QSaveQLoadScript.instanse.SaveBackLog();
                        Screenshotcap();
                        acrossnow = true;
                        stopscenario();
                        FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
                        lebelname = "SaveScene";
                        Resources.UnloadUnusedAssets();
                    }

                    if (GUI.Button(new Rect(bpos[6].x, bpos[6].y, btn[6].width, btn[6].height), new GUIContent(btn[6], "7"), Buttonstyle)
                        && Input.GetMouseButtonUp(0)) {
                        CreateSeScript.instanse.LoadSE("sys_yes");
                        clickbutton = true;
                        clickbuttontimer = 1.0f;
                        QSaveQLoadScript.instanse.SaveGameData(99);
                        QSaveQLoadScript.instanse.SaveBackLog();
                        Screenshotcap();
                        acrossnow = true;
                        stopscenario();
                        FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
                        lebelname = "LoadScene";
                        Resources.UnloadUnusedAssets();
                    }
                }
            } else {
                // Inert copies drawn during a cooldown or dialog, all seven including 3–6
                // regardless of TypeScene.
                GUI.DrawTexture(new Rect(bpos[0].x, bpos[0].y, btn[0].width, btn[0].height), btn[0]);
                GUI.DrawTexture(new Rect(bpos[1].x, bpos[1].y, btn[1].width, btn[1].height), btn[1]);
                GUI.DrawTexture(new Rect(bpos[2].x, bpos[2].y, btn[2].width, btn[2].height), btn[2]);
                GUI.DrawTexture(new Rect(bpos[3].x, bpos[3].y, btn[3].width, btn[3].height), btn[3]);
                GUI.DrawTexture(new Rect(bpos[4].x, bpos[4].y, btn[4].width, btn[4].height), btn[4]);
                GUI.DrawTexture(new Rect(bpos[5].x, bpos[5].y, btn[5].width, btn[5].height), btn[5]);
                GUI.DrawTexture(new Rect(bpos[6].x, bpos[6].y, btn[6].width, btn[6].height), btn[6]);
            }

            // Choice menu: the count tag in jumpstg[0] picks the layout. Rows start 20 px in, span
            // the window width and are 30 px tall. Two options sit at +50/+100, three at
            // +50/+80/+110, four at +40/+70/+100/+130. Each row jumps to the target just before
            // its label and calls CallClick.
            if (wait_select) {
                String get = String.Empty;
                GUI.DrawTexture(new Rect(pos[2].x, pos[2].y, t2d[2].width, t2d[2].height), t2d[2]);
                // Option tooltips "11"–"14" pair with selectstyle[0]–[3], the styles HoverChack
                // tints.
                if (jumpstg[0] == "5") {
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 50, t2d[2].width, 30), new GUIContent(jumpstg[2], "11"), selectstyle[0])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[1];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 100, t2d[2].width, 30), new GUIContent(jumpstg[4], "12"), selectstyle[1])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[3];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                }

                if (jumpstg[0] == "7") {
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 50, t2d[2].width, 30), new GUIContent(jumpstg[2], "11"), selectstyle[0])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[1];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 80, t2d[2].width, 30), new GUIContent(jumpstg[4], "12"), selectstyle[1])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[3];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 110, t2d[2].width, 30), new GUIContent(jumpstg[6], "13"), selectstyle[2])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[5];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                }
                if (jumpstg[0] == "9") {
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 40, t2d[2].width, 30), new GUIContent(jumpstg[2], "11"), selectstyle[0])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[1];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 70, t2d[2].width, 30), new GUIContent(jumpstg[4], "12"), selectstyle[1])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[3];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 100, t2d[2].width, 30), new GUIContent(jumpstg[6], "13"), selectstyle[2])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[5];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                    if (GUI.Button(new Rect(pos[2].x + 20, pos[2].y + 130, t2d[2].width, 30), new GUIContent(jumpstg[8], "14"), selectstyle[3])
                        && Input.GetMouseButtonUp(0)) {
                        clickbutton = true;
                        Debug.Log("Clicked the button with text");
                        wait_select = false;
                        stop_scenario = false;
                        get = jumpstg[7];
                        LoadScenarioScript.SenarioJump(get);
                        CallClick();
                    }
                }
            }
        }
        // Drawn after the windows and placed at the letterbox offset, so it covers the layout at
        // the texture's own size.
        if (blsw) {
            GUI.DrawTexture(new Rect(winaspx, winaspy, bgblack.width, bgblack.height), bgblack);
        }

        // Must follow every button so GUI.tooltip reflects this pass's hover.
        HoverChack();
    }

    /// <summary>
    /// Fades to black except during the oneshot sequence. The third argument is 3.0 while Enter is
    /// held, 2.0 otherwise and 0.1 in skip mode, so skipping is not slowed by fades.
    /// </summary>
    public void BKon() {
        if (!oneshot1) {
            if (!show_skip) {
                if (Input.GetKey(KeyCode.Return)) {
                    FadeInOutScript.StartAlphaFade(Color.black, false, 3.0f, 0.1f);
                } else {
                    FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.1f);
                }
            } else {
                FadeInOutScript.StartAlphaFade(Color.black, false, 0.1f, 0.1f);
            }
        }
    }

    /// <summary>
    /// Fades back in and lifts the black cover; during the oneshot sequence the cover and fade are
    /// left to Update.
    /// </summary>
    public void BKout() {
        if (!oneshot1) {
            FadeInOutScript.StartAlphaFade(Color.black, true, 2.0f, 0.1f);
            blsw = false;
        }
    }

    /// <summary>
    /// Restyles the first choice style to the message size of 26 pt, wrapped, white.
    /// </summary>
    public void SelectWindow(int num, String select1, String jump1, String select2, String jump2) {
        selectstyle[0].fontSize = 26;
        selectstyle[0].richText = true;
        selectstyle[0].wordWrap = true;
        selectstyle[0].alignment = TextAnchor.UpperLeft;
        selectstyle[0].normal.textColor = Color.white;
    }

    /// <summary>
    /// Shows the name window. With MessegeColor on, the name resets to white, then both name and
    /// message take the colour of the matching CharaName entry. Every entry is checked, so with
    /// duplicates the last match wins. With no match, the fixed fallback entry "その他" is used if
    /// present, otherwise only the name colour changes.
    /// </summary>
    public void ShowName(String name) {
        show_name_window = true;
        show_name = name;
        bool comeName = false;
        if (QSaveQLoadScript.instanse.MessegeColor) {
            style[1].normal.textColor = Color.white;
            for (int cnt = 0; cnt < CharaName.Length; cnt++) {
                if (name == CharaName[cnt]) {
                    style[0].normal.textColor = NameColor[cnt];
                    style[1].normal.textColor = NameColor[cnt];
                    comeName = true;
                }
            }
            if (!comeName) {
                for (int cnt = 0; cnt < CharaName.Length; cnt++) {
                    if ("その他" == CharaName[cnt]) {
                        style[0].normal.textColor = NameColor[cnt];
                        style[1].normal.textColor = NameColor[cnt];
                        comeName = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles the three sprite objects to match the window visibility flag.
    /// </summary>
    public void ChengeActive(bool sw) {
        sr[0].gameObject.SetActive(sw);
        sr[1].gameObject.SetActive(sw);
        sr[2].gameObject.SetActive(sw);
    }

    /// <summary>
    /// Shows a whole line at once, with manual breaks. A line over 30 characters is broken after 29
    /// characters only when the character at index 30 is a fullwidth comma, full stop, closing
    /// parenthesis or closing quote bracket, or the one at index 29 is an opening parenthesis or
    /// quote bracket. The remainder gets the same test, for up to five rows; if the first test
    /// fails, no breaks are added.
    /// </summary>
    public void LoadScenario(String wind) {
        if (wind.Length > 30) {
            String getM1 = wind.Substring(30, 1);
            String getM2 = wind.Substring(29, 1);
            String ws = String.Empty;
            String ws2 = String.Empty;
            String ws3 = String.Empty;
            String ws4 = String.Empty;
            String ws5 = String.Empty;
            if (getM1.Equals("、") || getM1.Equals("。") || getM1.Equals("）") || getM1.Equals("」") ||
                getM2.Equals("（") || getM2.Equals("「")) {
                // E.g. a 40-character line with a full stop at index 30 becomes the first 29
                // characters, "\n", the other 11, and three more "\n" from the empty ws3–ws5.
                ws = wind.Substring(0, 29);
                ws2 = wind.Substring(29);
                if (ws2.Length > 30) {
                    getM1 = ws2.Substring(30, 1);
                    getM2 = ws2.Substring(29, 1);
                    if (getM1.Equals("、") || getM1.Equals("。") || getM1.Equals("）") || getM1.Equals("」") ||
                        getM2.Equals("（") || getM2.Equals("「")) {
                        ws3 = ws2.Substring(29);
                        ws2 = ws2.Substring(0, 29);
                        if (ws3.Length > 30) {
                            getM1 = ws3.Substring(30, 1);
                            getM2 = ws3.Substring(29, 1);
                            if (getM1.Equals("、") || getM1.Equals("。") || getM1.Equals("）") || getM1.Equals("」") ||
                                getM2.Equals("（") || getM2.Equals("「")) {
                                ws4 = ws3.Substring(29);
                                ws3 = ws3.Substring(0, 29);
                                if (ws4.Length > 30) {
                                    getM1 = ws4.Substring(30, 1);
                                    getM2 = ws4.Substring(29, 1);
                                    if (getM1.Equals("、") || getM1.Equals("。") || getM1.Equals("）") ||
                                        getM1.Equals("」") || getM2.Equals("（") || getM2.Equals("「")) {
                                        ws5 = ws4.Substring(29);
                                        ws4 = ws4.Substring(0, 29);
                                    }
                                }
                            }
                        }
                    }
                }

                wind = ws + "\n" + ws2 + "\n" + ws3 + "\n" + ws4 + "\n" + ws5;
            }
        }
        // The line counts as fully shown, so the next click advances; waits, choice, stop and skip
        // are all cleared.
        show_message = wind;
        waittime = 0.0f;
        show_msg_window = true;
        show_next_text = true;
        wait_select = false;
        stop_scenario = false;
        show_skip = false;
    }

    /// <summary>
    /// Marks the line finished and the click used; outside the oneshot sequence it also stops
    /// Update's input handling until a choice or LoadScenario clears it.
    /// </summary>
    public void stopscenario() {
        show_next_text = true;
        clickbutton = true;
        if (!oneshot1) {
            stop_scenario = true;
        }
    }

    public void callbk() {
        blsw = true;
    }

    /// <summary>
    /// Opens the choice menu. jumpstg now refers to the caller's array, not a copy, so later
    /// changes to it show in the menu. The colour saved on the last advance is restored so the
    /// prompt keeps its speaker colour.
    /// </summary>
    public void Callselectdialog(String[] arrey) {
        show_next_text = true;
        clickbutton = true;
        wait_select = true;
        OCR();
        style[0].normal.textColor = didcolor;
        jumpstg = arrey;
    }

    /// <summary>
    /// Re-reads the line at the current index without calling ShowTextNumPlus, so after SenarioJump
    /// the jumped-to line starts typing from the beginning.
    /// </summary>
    public void CallClick() {
        show_next_text = false;
        m_textPos = 0;
        text = LoadScenarioScript.GetShowText();
        text_num = LoadScenarioScript.GetShowTextLength();
    }

    public void WaitTime(String t) {
        // The argument is in milliseconds: "1500" becomes a 1.5 s wait. Non-numeric text throws
        // FormatException, and clickbutton is set so the current mouse release does not end the
        // wait.
        waittime = float.Parse(t) / 1000.0f;
        clickbutton = true;
    }
}
