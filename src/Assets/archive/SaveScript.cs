/*
 * Runs the save-slot screen: it draws a background, three navigation buttons, five page buttons
 * and four slot boxes per page, and loads each slot's thumbnail and text from files in
 * GameMaterial/SaveData, a folder one level above the data path. A click on an empty slot saves at
 * once through QSaveQLoadScript and writes a thumbnail PNG. A click on a filled slot opens
 * InformationScript's confirmation, which later calls back into InfoDoSave or InfoReset. The phase
 * in typenum and the static command in acmv drive the fades and scene changes. Start must load the
 * textures, then run SetPos, ReadSaveData and ResetPage in that order.
 */
using UnityEngine;
using System.IO;
using System;

public class SaveScript : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Start so other scripts can call PushEsc, InfoReset, InfoDoSave and
    /// ChangeBG; null until Start runs.
    /// </summary>
    public static SaveScript instanse = null;
    /// <summary>
    /// Black image drawn over the whole screen, last in OnGUI, while blsw is true.
    /// </summary>
    private Texture2D bgblack = null;
    /// <summary>
    /// Texture table: 0 wall, 1–3 navigation buttons, 4–8 page buttons, 9–12 slot backgrounds,
    /// 13–16 slot thumbnails, 17 selection frame, 18 size reference for thumbnails, 19 the image
    /// that SaveActive encodes as a slot thumbnail. Index 20 keeps the 0×0 texture made in Start.
    /// </summary>
    private Texture2D[] t2d = null;
    /// <summary>
    /// Seconds spent in the current intro phase; Update moves typenum from 1 to 2 after 0.5 s and
    /// from 2 to 3 after a further 0.4 s.
    /// </summary>
    private float countnum;
    /// <summary>
    /// Screen phase: 1 and 2 draw the layout without buttons while timed, 3 is interactive, 4 draws
    /// without buttons while an action runs. OnGUI also treats 10 and 11 as interactive. It is
    /// static, so another instance of this script shares it.
    /// </summary>
    static public int typenum = 0;
    /// <summary>
    /// Static navigation command: 1 opens InformationScript's back-to-title dialog and then parks
    /// at 11; 2 and 3 start a fade and park at 10, where Update counts acrosstimer down and loads
    /// lebelname.
    /// </summary>
    public static int acmv = 0;
    /// <summary>
    /// Digit images 0–9, used to draw slot numbers such as 1 or 17 beside each slot box.
    /// </summary>
    private Texture2D[] buttonnum = new Texture2D[10];
    /// <summary>
    /// Slot box clicked on this page, 1–4 from top to bottom; 0 means none. Update keeps handling
    /// the click on every frame until thouchbox is cleared.
    /// </summary>
    private int thouchbox;
    /// <summary>
    /// Length of t2d; Start also uses it to clear savetext and texts.
    /// </summary>
    private int size = 21;
    /// <summary>
    /// Set to 1 by a page button inside OnGUI. Update then calls ResetPage and clears it, so the
    /// files for the new page are loaded outside the GUI pass.
    /// </summary>
    private int ButtonChack;
    /// <summary>
    /// While true, OnGUI covers the screen with bgblack. It is used during the fullscreen switch
    /// and after a click once a scene change is under way.
    /// </summary>
    private bool blsw = false;
    /// <summary>
    /// Scene that Update loads when acrosstimer runs out; the empty string means no load is
    /// pending.
    /// </summary>
    private string lebelname = string.Empty;
    /// <summary>
    /// Delay in seconds before Application.LoadLevel. The load path sets it to 0.5, while the
    /// GameMain path keeps the current value, which is 1 by default.
    /// </summary>
    private float acrosstimer = 1.0f;
    /// <summary>
    /// Current page, 1–5, read from and written to PlayerPrefs under "SLPageN". Page p shows slots
    /// (p−1)·4+1 to p·4.
    /// </summary>
    private int pagenum = 1;
    /// <summary>
    /// One-shot flag set together with thouchbox, so that WakuMove and the hover reset run only on
    /// the first frame a slot click is handled.
    /// </summary>
    private bool onecatch = false;
    /// <summary>
    /// Text style for slot captions: 16 px, white, wrapped and rich text, set up in Start.
    /// </summary>
    GUIStyle fstyle = new GUIStyle();
    /// <summary>
    /// Default GUIStyle used for every button, so each button draws only its texture with no frame.
    /// </summary>
    GUIStyle gstyle = new GUIStyle();
    /// <summary>
    /// Per-slot flags, set to 1 by ReadSaveData when a text file for the slot exists; ResetPage and
    /// OnGUI read indices 1–20.
    /// </summary>
    private int[] savedata = new int[21];
    /// <summary>
    /// Step counter for the fullscreen switch in ChackFullScWin: 0 idle, then 1→2→3→4→0, one step
    /// per frame once step 1's wait ends.
    /// </summary>
    private int cfwcnt;
    /// <summary>
    /// True once a load or back action has started; it lets a click or key press show the black
    /// cover while the fade runs.
    /// </summary>
    private bool blpass = false;
    /// <summary>
    /// Request for Update to call Resources.UnloadUnusedAssets on the next frame. It is raised
    /// after textures are reloaded, because every LoadTexture2D call creates a new Texture2D.
    /// </summary>
    private bool resetswitch = false;
    /// <summary>
    /// Countdown from 0.8 s started when a fullscreen change is detected; step 1 of the switch
    /// waits until it reaches exactly 0.
    /// </summary>
    private float feedcnt;
    /// <summary>
    /// Caption text for the four boxes on the current page, indices 0–3; ResetPage overwrites an
    /// entry only when the slot has data.
    /// </summary>
    private string[] savetext = new string[21];
    /// <summary>
    /// Hover state seen on this frame, indexed by the tooltip id (1–12) of each control.
    /// </summary>
    private int[] nowflg = new int[50];
    /// <summary>
    /// Hover state last applied. A difference from nowflg triggers a texture swap, a sound or a
    /// frame move in HoverChack.
    /// </summary>
    private int[] didflg = new int[50];
    /// <summary>
    /// Screen positions in the 1280×720 layout. 13–16 are offsets inside a slot box rather than
    /// screen positions, and 17 is the selection frame, parked at 2000,2000 to keep it off screen.
    /// </summary>
    private Vector2[] pos = new Vector2[21];
    /// <summary>
    /// Digit positions: 0–3 hold one centred digit per slot box, and 4–11 hold left/right pairs for
    /// two-digit numbers, two per box.
    /// </summary>
    private Vector2[] numpos = new Vector2[12];
    /// <summary>
    /// Hover grace timer: set to 0.3 s while any control is hovered, and counted down otherwise
    /// before hover visuals are reset.
    /// </summary>
    private float timecount;
    /// <summary>
    /// Slot number 1–20 chosen by the latest click, computed in Update from pagenum and thouchbox.
    /// </summary>
    private int will_Savenum;
    /// <summary>
    /// Lines of the most recently read slot text file, shared by all calls to the static
    /// LoadSaveData.
    /// </summary>
    static string[] texts = new string[21];
    /// <summary>
    /// Horizontal letterbox offset added to all layout positions when the display is wider than
    /// 16:9 in fullscreen; vertical offset is in winaspy.
    /// </summary>
    private float winaspx = 0f;
    private float winaspy = 0f;
    /// <summary>
    /// Fullscreen state last handled; a mismatch with Screen.fullScreen starts the switch sequence.
    /// </summary>
    private bool oldFscreen = false;
    private static int text_num = 0;

    /// <summary>
    /// Computes letterbox offsets before Start places the layout, assuming a 1280-wide or 720-high
    /// scaled canvas.
    /// </summary>
    void Awake()
    {
        oldFscreen = Screen.fullScreen;
        if (Screen.fullScreen)
        {
            // Compares height/width with 9/16 using integers. For 1920×1200, 19200 > 17280, so the
            // screen is taller than 16:9 and the vertical offset is used.
            if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9)
            {
                // For 1920×1200: 1200·1280 = 1536000, divided by 1920 gives 800, so winaspy =
                // (800−720)/2 = 40.
                float nowh = Screen.currentResolution.height * 1280;
                float scaleh = nowh / Screen.currentResolution.width;
                winaspy = (scaleh - 720) / 2;
            }
            else
            {
                // For 2560×1080: 2560·720 = 1843200, divided by 1080 ≈ 1706.7, so winaspx ≈
                // (1706.7−1280)/2 ≈ 213.3.
                float noww = Screen.currentResolution.width * 720;
                float scalew = noww / Screen.currentResolution.height;
                winaspx = (scalew - 1280) / 2;
            }
        }
    }

    /// <summary>
    /// Loads every texture, places the layout, reads which slots hold saves and fills the current
    /// page; Update and OnGUI depend on t2d being filled here.
    /// </summary>
    void Start()
    {
        FadeInOutScript.StartAlphaFade(Color.black, true, 0.5f, 0.1f);
        PlayerPrefs.SetString("from", "SaveScene");
        // PlayerPrefs.GetInt returns 0 when the key is missing; with page 0 no page button is
        // highlighted and ResetPage loads no slot.
        pagenum = PlayerPrefs.GetInt("SLPageN");
        instanse = this;
        t2d = new Texture2D[size];
        for (var q = 0; q < size; q++)
        {
            // Empty placeholders keep every t2d entry non-null, including indices that are never
            // loaded.
            t2d[q] = new Texture2D(0, 0);
            savetext[q] = string.Empty;
            texts[q] = string.Empty;
        }
        countnum = 1.0f;
        typenum = 1;
        bgblack = new Texture2D(0, 0);
        bgblack = LoadTexture2D("bgimage", "black");
        t2d[0] = LoadTexture2D("saveloadimage", "wall_save");
        t2d[1] = LoadTexture2D("saveloadimage", "btn_start");
        t2d[2] = LoadTexture2D("saveloadimage", "btn_load");
        t2d[3] = LoadTexture2D("saveloadimage", "btn_back");
        t2d[4] = LoadTexture2D("saveloadimage", "pbtn_sel1");
        t2d[5] = LoadTexture2D("saveloadimage", "pbtn_sel2");
        t2d[6] = LoadTexture2D("saveloadimage", "pbtn_sel3");
        t2d[7] = LoadTexture2D("saveloadimage", "pbtn_sel4");
        t2d[8] = LoadTexture2D("saveloadimage", "pbtn_sel5");
        // Swaps in the highlighted image for the current page's button; ResetPage later resets
        // only the other four.
        if (pagenum == 1)
        {
            t2d[4] = LoadTexture2D("saveloadimage", "pbtn_sel1_on");
        }
        if (pagenum == 2)
        {
            t2d[5] = LoadTexture2D("saveloadimage", "pbtn_sel2_on");
        }
        if (pagenum == 3)
        {
            t2d[6] = LoadTexture2D("saveloadimage", "pbtn_sel3_on");
        }
        if (pagenum == 4)
        {
            t2d[7] = LoadTexture2D("saveloadimage", "pbtn_sel4_on");
        }
        if (pagenum == 5)
        {
            t2d[8] = LoadTexture2D("saveloadimage", "pbtn_sel5_on");
        }
        t2d[9] = LoadTexture2D("saveloadimage", "sam_bg");
        t2d[10] = LoadTexture2D("saveloadimage", "sam_bg");
        t2d[11] = LoadTexture2D("saveloadimage", "sam_bg");
        t2d[12] = LoadTexture2D("saveloadimage", "sam_bg");
        t2d[13] = LoadTexture2D("recallimage", "hide");
        t2d[14] = LoadTexture2D("recallimage", "hide");
        t2d[15] = LoadTexture2D("recallimage", "hide");
        t2d[16] = LoadTexture2D("recallimage", "hide");
        t2d[17] = LoadTexture2D("saveloadimage", "waku");
        t2d[18] = LoadTexture2D("recallimage", "hide");
        // Image that SaveActive encodes and writes as the thumbnail of any new save.
        t2d[19] = LoadTexture2D("SaveData", "thumbnail99");
        buttonnum[0] = LoadTexture2D("recallimage", "number_0");
        buttonnum[1] = LoadTexture2D("recallimage", "number_1");
        buttonnum[2] = LoadTexture2D("recallimage", "number_2");
        buttonnum[3] = LoadTexture2D("recallimage", "number_3");
        buttonnum[4] = LoadTexture2D("recallimage", "number_4");
        buttonnum[5] = LoadTexture2D("recallimage", "number_5");
        buttonnum[6] = LoadTexture2D("recallimage", "number_6");
        buttonnum[7] = LoadTexture2D("recallimage", "number_7");
        buttonnum[8] = LoadTexture2D("recallimage", "number_8");
        buttonnum[9] = LoadTexture2D("recallimage", "number_9");
        // Must come after Awake, because SetPos adds the letterbox offsets computed there.
        SetPos();
        fstyle.fontSize = 16;
        fstyle.richText = true;
        fstyle.wordWrap = true;
        fstyle.alignment = TextAnchor.UpperLeft;
        fstyle.normal.textColor = Color.white;
        // ReadSaveData must run before ResetPage, which decides per slot from savedata whether to
        // load a thumbnail or the hide image.
        ReadSaveData();
        ResetPage();
    }

    /// <summary>
    /// Rebuilds all positions from fixed base values and then adds the current offsets, so repeated
    /// calls after a resolution change do not add the offsets twice. It also parks the frame off
    /// screen again.
    /// </summary>
    void SetPos()
    {
        pos[0] = new Vector2(0f, 0f);
        pos[2] = new Vector2(752f, 20f);
        pos[1] = new Vector2(897f, 20f);
        pos[3] = new Vector2(1042f, 20f);
        pos[4] = new Vector2(752f, 672f);
        pos[5] = new Vector2(835f, 672f);
        pos[6] = new Vector2(918f, 672f);
        pos[7] = new Vector2(1001f, 672f);
        pos[8] = new Vector2(1084f, 672f);
        pos[9] = new Vector2(284f, 123f);
        pos[10] = new Vector2(284f, 243f);
        pos[11] = new Vector2(284f, 363f);
        pos[12] = new Vector2(284f, 483f);
        pos[13] = new Vector2(43f, 7f);
        pos[14] = new Vector2(43f, 7f);
        pos[15] = new Vector2(43f, 7f);
        pos[16] = new Vector2(43f, 7f);
        pos[17] = new Vector2(2000f, 2000f);
        pos[18] = new Vector2(19f, 19f);
        numpos[0] = new Vector2(284f, 149f);
        numpos[1] = new Vector2(284f, 269f);
        numpos[2] = new Vector2(284f, 389f);
        numpos[3] = new Vector2(284f, 509f);
        numpos[4] = new Vector2(274f, 149f);
        numpos[5] = new Vector2(294f, 149f);
        numpos[6] = new Vector2(274f, 269f);
        numpos[7] = new Vector2(294f, 269f);
        numpos[8] = new Vector2(274f, 389f);
        numpos[9] = new Vector2(294f, 389f);
        numpos[10] = new Vector2(274f, 509f);
        numpos[11] = new Vector2(294f, 509f);

        // Only entries 0–12 are screen positions. 13–16 are offsets inside a slot box, and 17 gets
        // its offset in WakuMove and HoverChack.
        for (var q = 0; q < 13; q++)
        {
            pos[q].x += winaspx;
            pos[q].y += winaspy;
        }

        for (var q = 0; q < 12; q++)
        {
            numpos[q].x += winaspx;
            numpos[q].y += winaspy;
        }
    }
    /// <summary>
    /// Marks slots whose text file exists by scanning every file under SaveData, including
    /// subfolders. Flags are only ever set, never cleared.
    /// </summary>
    private void ReadSaveData()
    {
        string[] searchfiles = Directory.GetFiles(Application.dataPath + "/../GameMaterial/" + "SaveData", "*", SearchOption.AllDirectories);
        for (int q = 0; q < searchfiles.Length; q++)
        {
            for (int j = 0; j < 21; j++)
            {
                // Accepts both padded and unpadded names. For j = 7 it matches "savedata07d" or
                // "savedata7d"; "savedata1d" does not match "savedata11d", because the next
                // character differs. Thumbnail files end in "t", so they never set a flag.
                if (searchfiles[q].IndexOf("savedata0" + j + "d") >= 0 || searchfiles[q].IndexOf("savedata" + j + "d") >= 0)
                {
                    savedata[j] = 1;
                }
            }
        }
    }

    /// <summary>
    /// Runs the intro timers, navigation commands, slot-click handling and fullscreen watch on each
    /// frame.
    /// </summary>
    void Update()
    {
        if (resetswitch)
        {
            resetswitch = false;
            // Frees the textures that the last texture reload replaced; this runs one frame after
            // the request.
            Resources.UnloadUnusedAssets();
        }
        if (typenum == 1)
        {
            // Intro phase 1 lasts about 0.5 s; phase 2 starts at 0 and lasts about 0.4 s, after
            // which buttons become active.
            if (countnum < 0.5)
            {
                countnum += Time.deltaTime;
            }
            else
            {
                countnum = 0f;
                typenum = 2;
            }
        }
        if (typenum == 2)
        {
            if (countnum < 0.4)
            {
                countnum += Time.deltaTime;
            }
            else
            {
                countnum = 0f;
                typenum = 3;
            }
        }
        if (acmv == 1)
        {
            // Moves to 11 first, so the dialog is requested once and not on every frame.
            acmv = 11;
            InformationScript.instanse.LogBaclTitle("save");
        }
        else if (acmv == 2)
        {
            acmv = 10;
            // Fades out over 1 s, then loads LoadScene 0.5 s later through the acmv == 10 branch.
            FadeInOutScript.StartAlphaFade(Color.black, false, 1f, 0f);
            lebelname = "LoadScene";
            resetswitch = true;
            acrosstimer = 0.5f;
            blpass = true;
        }
        else if (acmv == 3)
        {
            acmv = 10;
            // Fades out over 2 s. acrosstimer is not set here, so the delay is its current value,
            // which is 1 s unless changed.
            FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0f);
            lebelname = "GameMain";
            resetswitch = true;
            blpass = true;
        }
        else if (acmv == 10)
        {
            acrosstimer -= Time.deltaTime;
            // After LoadLevel the timer is reset to 1; LoadLevel finishes the scene switch after
            // this frame.
            if (acrosstimer < 0f && lebelname != string.Empty)
            {
                Application.LoadLevel(lebelname);
                acrosstimer = 1.0f;
            }
        }
        // While a scene change is pending and no dialog is open, any click or key press puts up
        // the black cover at once.
        if (acmv == 10 && blpass && !InformationScript.instanse.showDaialog)
        {
            if (Input.GetMouseButtonDown(0) || Input.anyKeyDown)
            {
                blsw = true;
            }
        }
        // Reloads the page chosen in OnGUI and then clears the request so it runs once.
        if (ButtonChack == 1)
        {
            ResetPage();
            ButtonChack = 0;
        }
        if (thouchbox != 0)
        {
            if (onecatch)
            {
                onecatch = false;
                WakuMove();
                // Clears hover state for the four slot boxes so HoverChack sees them as unhovered
                // after the click.
                didflg[9] = 0;
                didflg[10] = 0;
                didflg[11] = 0;
                didflg[12] = 0;
            }
            // Blocks the buttons while the save or the confirmation is being handled.
            typenum = 4;

            // Slot number from page and box: page 3, box 2 gives 3·4+2−4 = 10; page 1, box 1 gives
            // 1; page 5, box 4 gives 20.
            will_Savenum = pagenum * 4 + thouchbox - 4;
            if (savedata[will_Savenum] == 1)
            {
                // Slot already holds a save, so confirmation goes to InformationScript. thouchbox
                // stays set until InfoReset or InfoDoSave clears it, so this branch runs again on
                // each frame until then.
                InformationScript.instanse.LogDoSave();
            }
            else
            {
                CreateSeScript.instanse.LoadSE("sys_start");
                // Empty slot: SaveActive clears thouchbox first, so this branch runs only once,
                // and ResetPage then shows the new thumbnail and text.
                SaveActive();
                ResetPage();
                typenum = 3;
            }
        }

        ChackFullScWin();

        // In windowed mode the window is held at 1280×720, matching the fixed layout.
        if (!Screen.fullScreen)
        {
            if (Screen.width != 1280 || Screen.height != 720)
            {
                Screen.SetResolution(1280, 720, false);
            }
        }
    }

    /// <summary>
    /// Handles a fullscreen toggle over several frames: fade out and cover the screen, pass through
    /// windowed 1280×720, apply the final mode and letterbox offsets, then uncover and fade in.
    /// </summary>
    private void ChackFullScWin()
    {
        // Counts the 0.8 s wait down and clamps it at 0, because step 1 compares for exact
        // equality with 0.
        if (feedcnt != 0f)
        {
            feedcnt -= Time.deltaTime;
            if (feedcnt < 0f)
            {
                feedcnt = 0f;
            }
        }

        // Re-reads the current mode and returns to idle.
        if (cfwcnt == 5)
        {
            oldFscreen = Screen.fullScreen;
            cfwcnt = 0;
        }
        else if (cfwcnt == 4)
        {
            // Final step: removes the black cover and fades back in over 1 s.
            cfwcnt = 0;
            blsw = false;
            FadeInOutScript.StartAlphaFade(Color.black, true, 1f, 0.1f);
        }
        else if (cfwcnt == 3)
        {
            // oldFscreen already holds the new state here, so this branch applies the target mode
            // and rebuilds positions with the new offsets.
            if (oldFscreen)
            {
                if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9)
                {
                    // Scales the current window width by the display's aspect ratio. A 1280-wide
                    // window on 1920×1200 gives 1280·1200/1920 = 800, a 1280×800 fullscreen mode
                    // and winaspy = 40.
                    float nowh = Screen.width * Screen.currentResolution.height;
                    float scaleh = nowh / Screen.currentResolution.width;
                    Screen.SetResolution(1280, (int)scaleh, true);
                    winaspy = (scaleh - 720) / 2;
                }
                else
                {
                    float noww = Screen.height * Screen.currentResolution.width;
                    float scalew = noww / Screen.currentResolution.height;
                    Screen.SetResolution((int)scalew, 720, true);
                    winaspx = (scalew - 1280) / 2;
                }

                SetPos();
            }
            else
            {
                // Windowed mode uses the plain 1280×720 layout, so both offsets return to 0.
                Screen.SetResolution(1280, 720, false);
                winaspx = 0f;
                winaspy = 0f;
                SetPos();
            }
            cfwcnt = 4;
        }
        else if (cfwcnt == 2)
        {
            // Passes through windowed 1280×720 before step 3 applies the final mode.
            Screen.SetResolution(1280, 720, false);
            cfwcnt = 3;
        }
        else if (cfwcnt == 1 && feedcnt == 0f)
        {
            // Puts up the black cover once the 0.8 s wait is over.
            blsw = true;
            cfwcnt = 2;
        }
        else if (oldFscreen != Screen.fullScreen && cfwcnt == 0)
        {
            // Records the new state at once, so later frames do not restart the sequence while
            // cfwcnt is non-zero.
            oldFscreen = Screen.fullScreen;
            cfwcnt = 1;
            FadeInOutScript.StartAlphaFade(Color.black, false, 1.5f, 0.1f);
            feedcnt = 0.8f;

            if (oldFscreen)
            {
                Screen.SetResolution(1280, 720, false);
            }
            else
            {
                if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9)
                {
                    float nowh = Screen.width * Screen.currentResolution.height;
                    float scaleh = nowh / Screen.currentResolution.width;
                    Screen.SetResolution(1280, (int)scaleh, true);
                    winaspy = (scaleh - 720) / 2;
                }
                else
                {
                    float noww = Screen.height * Screen.currentResolution.width;
                    float scalew = noww / Screen.currentResolution.height;
                    Screen.SetResolution((int)scalew, 720, true);
                    winaspx = (scalew - 1280) / 2;
                }
            }
        }
    }

    /// <summary>
    /// Does the same mode switch in a single call, with no fade or cover steps; in fullscreen it
    /// goes through windowed 1280×720 before applying the scaled fullscreen mode.
    /// </summary>
    private void ChackFullScreen()
    {
        if (oldFscreen != Screen.fullScreen)
        {
            oldFscreen = Screen.fullScreen;
            if (Screen.fullScreen)
            {
                if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9)
                {
                    float nowh = Screen.width * Screen.currentResolution.height;
                    float scaleh = nowh / Screen.currentResolution.width;
                    Screen.SetResolution(1280, 720, false);
                    Screen.SetResolution(1280, (int)scaleh, true);
                    winaspy = (scaleh - 720) / 2;
                }
                else
                {
                    float noww = Screen.height * Screen.currentResolution.width;
                    float scalew = noww / Screen.currentResolution.height;
                    Screen.SetResolution(1280, 720, false);
                    Screen.SetResolution((int)scalew, 720, true);
                    winaspx = (scalew - 1280) / 2;
                }
                SetPos();
            }
            else
            {
                Screen.SetResolution(1280, 720, false);
                winaspx = 0f;
                winaspy = 0f;
                SetPos();
            }
        }
    }

    /// <summary>
    /// Puts the four non-current page buttons back to their normal images and loads the thumbnail
    /// and caption for each slot on the current page, or the hide image for an empty slot. Captions
    /// of empty slots are not cleared, but OnGUI only draws captions for flagged slots.
    /// </summary>
    private void ResetPage()
    {
        // The current page's button is skipped, so it keeps the highlighted image loaded when the
        // page was chosen.
        if (pagenum != 1)
        {
            t2d[4] = LoadTexture2D("saveloadimage", "pbtn_sel1");
        }
        if (pagenum != 2)
        {
            t2d[5] = LoadTexture2D("saveloadimage", "pbtn_sel2");
        }
        if (pagenum != 3)
        {
            t2d[6] = LoadTexture2D("saveloadimage", "pbtn_sel3");
        }
        if (pagenum != 4)
        {
            t2d[7] = LoadTexture2D("saveloadimage", "pbtn_sel4");
        }
        if (pagenum != 5)
        {
            t2d[8] = LoadTexture2D("saveloadimage", "pbtn_sel5");
        }
        if (pagenum == 1)
        {
            if (savedata[1] == 1)
            {
                // Slot files are named with two digits: savedataNNt.png holds the thumbnail, and
                // savedataNNd holds text read by LoadSaveData.
                t2d[13] = LoadTexture2D("SaveData", "savedata01t");
                savetext[0] = LoadSaveData("savedata01d");
            }
            else
            {
                t2d[13] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[2] == 1)
            {
                t2d[14] = LoadTexture2D("SaveData", "savedata02t");
                savetext[1] = LoadSaveData("savedata02d");
            }
            else
            {
                t2d[14] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[3] == 1)
            {
                t2d[15] = LoadTexture2D("SaveData", "savedata03t");
                savetext[2] = LoadSaveData("savedata03d");
            }
            else
            {
                t2d[15] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[4] == 1)
            {
                t2d[16] = LoadTexture2D("SaveData", "savedata04t");
                savetext[3] = LoadSaveData("savedata04d");
            }
            else
            {
                t2d[16] = LoadTexture2D("recallimage", "hide");
            }
        }
        if (pagenum == 2)
        {
            if (savedata[5] == 1)
            {
                t2d[13] = LoadTexture2D("SaveData", "savedata05t");
                savetext[0] = LoadSaveData("savedata05d");
            }
            else
            {
                t2d[13] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[6] == 1)
            {
                t2d[14] = LoadTexture2D("SaveData", "savedata06t");
                savetext[1] = LoadSaveData("savedata06d");
            }
            else
            {
                t2d[14] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[7] == 1)
            {
                t2d[15] = LoadTexture2D("SaveData", "savedata07t");
                savetext[2] = LoadSaveData("savedata07d");
            }
            else
            {
                t2d[15] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[8] == 1)
            {
                t2d[16] = LoadTexture2D("SaveData", "savedata08t");
                savetext[3] = LoadSaveData("savedata08d");
            }
            else
            {
                t2d[16] = LoadTexture2D("recallimage", "hide");
            }
        }
        if (pagenum == 3)
        {
            if (savedata[9] == 1)
            {
                t2d[13] = LoadTexture2D("SaveData", "savedata09t");
                savetext[0] = LoadSaveData("savedata09d");
            }
            else
            {
                t2d[13] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[10] == 1)
            {
                t2d[14] = LoadTexture2D("SaveData", "savedata10t");
                savetext[1] = LoadSaveData("savedata10d");
            }
            else
            {
                t2d[14] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[11] == 1)
            {
                t2d[15] = LoadTexture2D("SaveData", "savedata11t");
                savetext[2] = LoadSaveData("savedata11d");
            }
            else
            {
                t2d[15] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[12] == 1)
            {
                t2d[16] = LoadTexture2D("SaveData", "savedata12t");
                savetext[3] = LoadSaveData("savedata12d");
            }
            else
            {
                t2d[16] = LoadTexture2D("recallimage", "hide");
            }
        }
        if (pagenum == 4)
        {
            if (savedata[13] == 1)
            {
                t2d[13] = LoadTexture2D("SaveData", "savedata13t");
                savetext[0] = LoadSaveData("savedata13d");
            }
            else
            {
                t2d[13] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[14] == 1)
            {
                t2d[14] = LoadTexture2D("SaveData", "savedata14t");
                savetext[1] = LoadSaveData("savedata14d");
            }
            else
            {
                t2d[14] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[15] == 1)
            {
                t2d[15] = LoadTexture2D("SaveData", "savedata15t");
                savetext[2] = LoadSaveData("savedata15d");
            }
            else
            {
                t2d[15] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[16] == 1)
            {
                t2d[16] = LoadTexture2D("SaveData", "savedata16t");
                savetext[3] = LoadSaveData("savedata16d");
            }
            else
            {
                t2d[16] = LoadTexture2D("recallimage", "hide");
            }
        }
        if (pagenum == 5)
        {
            if (savedata[17] == 1)
            {
                t2d[13] = LoadTexture2D("SaveData", "savedata17t");
                savetext[0] = LoadSaveData("savedata17d");
            }
            else
            {
                t2d[13] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[18] == 1)
            {
                t2d[14] = LoadTexture2D("SaveData", "savedata18t");
                savetext[1] = LoadSaveData("savedata18d");
            }
            else
            {
                t2d[14] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[19] == 1)
            {
                t2d[15] = LoadTexture2D("SaveData", "savedata19t");
                savetext[2] = LoadSaveData("savedata19d");
            }
            else
            {
                t2d[15] = LoadTexture2D("recallimage", "hide");
            }
            if (savedata[20] == 1)
            {
                t2d[16] = LoadTexture2D("SaveData", "savedata20t");
                savetext[3] = LoadSaveData("savedata20d");
            }
            else
            {
                t2d[16] = LoadTexture2D("recallimage", "hide");
            }
        }
        // The replaced textures are unloaded on the next Update.
        resetswitch = true;
    }

    /// <summary>
    /// Places the selection frame on the clicked box. Each frame position is 3 px left of and 2 px
    /// above its box (box 1 is at 284,123), and boxes are 120 px apart.
    /// </summary>
    void WakuMove()
    {
        if (thouchbox == 1)
        {
            pos[17].x = 281f + winaspx;
            pos[17].y = 121f + winaspy;
        }
        if (thouchbox == 2)
        {
            pos[17].x = 281f + winaspx;
            pos[17].y = 241f + winaspy;
        }
        if (thouchbox == 3)
        {
            pos[17].x = 281f + winaspx;
            pos[17].y = 361f + winaspy;
        }
        if (thouchbox == 4)
        {
            pos[17].x = 281f + winaspx;
            pos[17].y = 481f + winaspy;
        }
    }
    /// <summary>
    /// Saves the chosen slot through QSaveQLoadScript, writes t2d[19] as the slot's thumbnail PNG,
    /// then re-scans the folder so the slot is flagged.
    /// </summary>
    void SaveActive()
    {
        // Cleared before anything else so Update stops handling the click on later frames.
        thouchbox = 0;
        QSaveQLoadScript.instanse.SavePageSave(will_Savenum);

        byte[] bytes = t2d[19].EncodeToPNG();
        string FileName;
        // Pads to two digits: slot 7 gives "savedata07t.png" and slot 12 gives "savedata12t.png",
        // matching the names ResetPage loads.
        if (will_Savenum < 10)
        {
            FileName = "savedata0" + will_Savenum + "t.png";
        }
        else
        {
            FileName = "savedata" + will_Savenum + "t.png";
        }
        System.IO.File.WriteAllBytes(Application.dataPath + "/../GameMaterial/SaveData/" + FileName, bytes);
        // The scan matches only "…d" text files, so the new flag depends on the text file from
        // SavePageSave and not on the PNG written here.
        ReadSaveData();
        resetswitch = true;
    }

    /// <summary>
    /// Draws the layout for the current phase, handles button clicks, shows captions and slot
    /// numbers, and runs HoverChack last so GUI.tooltip reflects this frame's controls.
    /// </summary>
    void OnGUI()
    {
        // Sets this script's draw order relative to other OnGUI scripts.
        GUI.depth = 1;
        GUI.DrawTexture(new Rect(winaspx, winaspy, t2d[0].width, t2d[0].height), t2d[0]);
        if (typenum == 3)
        {
            // The current page's button is drawn as a plain image and is not clickable, while the
            // other four are buttons.
            if (pagenum == 1)
            {
                GUI.DrawTexture(new Rect(pos[4].x, pos[4].y, t2d[4].width, t2d[4].height), t2d[4]);
            }
            if (pagenum == 2)
            {
                GUI.DrawTexture(new Rect(pos[5].x, pos[5].y, t2d[5].width, t2d[5].height), t2d[5]);
            }
            if (pagenum == 3)
            {
                GUI.DrawTexture(new Rect(pos[6].x, pos[6].y, t2d[6].width, t2d[6].height), t2d[6]);
            }
            if (pagenum == 4)
            {
                GUI.DrawTexture(new Rect(pos[7].x, pos[7].y, t2d[7].width, t2d[7].height), t2d[7]);
            }
            if (pagenum == 5)
            {
                GUI.DrawTexture(new Rect(pos[8].x, pos[8].y, t2d[8].width, t2d[8].height), t2d[8]);
            }
            // The tooltip string is each control's id; HoverChack reads it back through
            // GUI.tooltip to know what the pointer is over.
            if (pagenum != 1 && GUI.Button(new Rect(pos[4].x, pos[4].y, t2d[4].width, t2d[4].height), new GUIContent(t2d[4], "4"), gstyle))
            {
                // GUI.Button fires on release, and this check restricts the action to the left
                // mouse button.
                if (Input.GetMouseButtonUp(0))
                {
                    pagenum = 1;
                    // Page contents are reloaded in Update, not here inside the GUI pass.
                    ButtonChack = 1;
                    Debug.Log("Page:1");
                    t2d[4] = LoadTexture2D("saveloadimage", "pbtn_sel1_on");
                    PlayerPrefs.SetInt("SLPageN", pagenum);
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (pagenum != 2 && GUI.Button(new Rect(pos[5].x, pos[5].y, t2d[5].width, t2d[5].height), new GUIContent(t2d[5], "5"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    pagenum = 2;
                    ButtonChack = 1;
                    Debug.Log("Page:2");
                    t2d[5] = LoadTexture2D("saveloadimage", "pbtn_sel2_on");
                    PlayerPrefs.SetInt("SLPageN", pagenum);
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (pagenum != 3 && GUI.Button(new Rect(pos[6].x, pos[6].y, t2d[6].width, t2d[6].height), new GUIContent(t2d[6], "6"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    pagenum = 3;
                    ButtonChack = 1;
                    Debug.Log("Page:3");
                    t2d[6] = LoadTexture2D("saveloadimage", "pbtn_sel3_on");
                    PlayerPrefs.SetInt("SLPageN", pagenum);
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (pagenum != 4 && GUI.Button(new Rect(pos[7].x, pos[7].y, t2d[7].width, t2d[7].height), new GUIContent(t2d[7], "7"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    pagenum = 4;
                    ButtonChack = 1;
                    Debug.Log("Page:4");
                    t2d[7] = LoadTexture2D("saveloadimage", "pbtn_sel4_on");
                    PlayerPrefs.SetInt("SLPageN", pagenum);
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (pagenum != 5 && GUI.Button(new Rect(pos[8].x, pos[8].y, t2d[8].width, t2d[8].height), new GUIContent(t2d[8], "8"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    pagenum = 5;
                    ButtonChack = 1;
                    Debug.Log("Page:5");
                    t2d[8] = LoadTexture2D("saveloadimage", "pbtn_sel5_on");
                    PlayerPrefs.SetInt("SLPageN", pagenum);
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
        }


        if (typenum == 3 || typenum == 10 || typenum == 11)
        {
            if (GUI.Button(new Rect(pos[1].x, pos[1].y, t2d[1].width, t2d[1].height), new GUIContent(t2d[1], "1"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    typenum = 4;
                    // acmv codes: 1 back to title (dialog), 2 load screen, 3 GameMain; typenum 4
                    // blocks further clicks.
                    acmv = 1;
                    t2d[1] = LoadTexture2D("saveloadimage", "btn_start_on");
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (GUI.Button(new Rect(pos[2].x, pos[2].y, t2d[2].width, t2d[2].height), new GUIContent(t2d[2], "2"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    typenum = 4;
                    acmv = 2;
                    t2d[2] = LoadTexture2D("saveloadimage", "btn_load_on");
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (GUI.Button(new Rect(pos[3].x, pos[3].y, t2d[3].width, t2d[3].height), new GUIContent(t2d[3], "3"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    typenum = 4;
                    acmv = 3;
                    t2d[3] = LoadTexture2D("saveloadimage", "btn_back_on");
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (GUI.Button(new Rect(pos[9].x, pos[9].y, t2d[9].width, t2d[9].height), new GUIContent(t2d[9], "9"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    // Only records the box; Update does the save or the confirmation on the next
                    // frame.
                    thouchbox = 1;
                    onecatch = true;
                }
            }
            if (GUI.Button(new Rect(pos[10].x, pos[10].y, t2d[10].width, t2d[10].height), new GUIContent(t2d[10], "10"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    thouchbox = 2;
                    onecatch = true;
                }
            }
            if (GUI.Button(new Rect(pos[11].x, pos[11].y, t2d[11].width, t2d[11].height), new GUIContent(t2d[11], "11"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    thouchbox = 3;
                    onecatch = true;
                }
            }
            if (GUI.Button(new Rect(pos[12].x, pos[12].y, t2d[12].width, t2d[12].height), new GUIContent(t2d[12], "12"), gstyle))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    thouchbox = 4;
                    onecatch = true;
                }
            }
            // Thumbnails sit 43,7 inside their box and are all stretched to the size of t2d[18],
            // the hide image, whatever their own size.
            GUI.DrawTexture(new Rect(pos[9].x + pos[13].x, pos[9].y + pos[13].y, t2d[18].width, t2d[18].height), t2d[13]);
            GUI.DrawTexture(new Rect(pos[10].x + pos[14].x, pos[10].y + pos[14].y, t2d[18].width, t2d[18].height), t2d[14]);
            GUI.DrawTexture(new Rect(pos[11].x + pos[15].x, pos[11].y + pos[15].y, t2d[18].width, t2d[18].height), t2d[15]);
            GUI.DrawTexture(new Rect(pos[12].x + pos[16].x, pos[12].y + pos[16].y, t2d[18].width, t2d[18].height), t2d[16]);
            GUI.DrawTexture(new Rect(pos[17].x, pos[17].y, t2d[17].width, t2d[17].height), t2d[17]);
        }

        // Intro and busy phases draw the same layout as plain images, so nothing can be clicked.
        if (typenum == 1 || typenum == 2 || typenum == 4)
        {
            GUI.DrawTexture(new Rect(pos[1].x, pos[1].y, t2d[1].width, t2d[1].height), t2d[1]);
            GUI.DrawTexture(new Rect(pos[2].x, pos[2].y, t2d[2].width, t2d[2].height), t2d[2]);
            GUI.DrawTexture(new Rect(pos[3].x, pos[3].y, t2d[3].width, t2d[3].height), t2d[3]);
            GUI.DrawTexture(new Rect(pos[4].x, pos[4].y, t2d[4].width, t2d[4].height), t2d[4]);
            GUI.DrawTexture(new Rect(pos[5].x, pos[5].y, t2d[5].width, t2d[5].height), t2d[5]);
            GUI.DrawTexture(new Rect(pos[6].x, pos[6].y, t2d[6].width, t2d[6].height), t2d[6]);
            GUI.DrawTexture(new Rect(pos[7].x, pos[7].y, t2d[7].width, t2d[7].height), t2d[7]);
            GUI.DrawTexture(new Rect(pos[8].x, pos[8].y, t2d[8].width, t2d[8].height), t2d[8]);
            GUI.DrawTexture(new Rect(pos[9].x, pos[9].y, t2d[9].width, t2d[9].height), t2d[9]);
            GUI.DrawTexture(new Rect(pos[10].x, pos[10].y, t2d[10].width, t2d[10].height), t2d[10]);
            GUI.DrawTexture(new Rect(pos[11].x, pos[11].y, t2d[11].width, t2d[11].height), t2d[11]);
            GUI.DrawTexture(new Rect(pos[12].x, pos[12].y, t2d[12].width, t2d[12].height), t2d[12]);
            GUI.DrawTexture(new Rect(pos[9].x + pos[13].x, pos[9].y + pos[13].y, t2d[18].width, t2d[18].height), t2d[13]);
            GUI.DrawTexture(new Rect(pos[10].x + pos[14].x, pos[10].y + pos[14].y, t2d[18].width, t2d[18].height), t2d[14]);
            GUI.DrawTexture(new Rect(pos[11].x + pos[15].x, pos[11].y + pos[15].y, t2d[18].width, t2d[18].height), t2d[15]);
            GUI.DrawTexture(new Rect(pos[12].x + pos[16].x, pos[12].y + pos[16].y, t2d[18].width, t2d[18].height), t2d[16]);
            GUI.DrawTexture(new Rect(pos[17].x, pos[17].y, t2d[17].width, t2d[17].height), t2d[17]);
        }

        // Captions and slot numbers are drawn in every phase. A caption starts 220,20 inside its
        // box and is 230 px narrower and 30 px shorter than the box.
        if (pagenum == 1)
        {
            if (savedata[1] == 1)
            {
                GUI.Label(new Rect(pos[9].x + 220, pos[9].y + 20, t2d[10].width - 230, t2d[9].height - 30), savetext[0], fstyle);
            }
            if (savedata[2] == 1)
            {
                GUI.Label(new Rect(pos[10].x + 220, pos[10].y + 20, t2d[10].width - 230, t2d[10].height - 30), savetext[1], fstyle);
            }
            if (savedata[3] == 1)
            {
                GUI.Label(new Rect(pos[11].x + 220, pos[11].y + 20, t2d[11].width - 230, t2d[11].height - 30), savetext[2], fstyle);
            }
            if (savedata[4] == 1)
            {
                GUI.Label(new Rect(pos[12].x + 220, pos[12].y + 20, t2d[12].width - 230, t2d[12].height - 30), savetext[3], fstyle);
            }
            // Page 1 shows single digits 1–4, centred at numpos 0–3.
            GUI.DrawTexture(new Rect(numpos[0].x, numpos[0].y, buttonnum[0].width, buttonnum[0].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[1].x, numpos[1].y, buttonnum[1].width, buttonnum[1].height), buttonnum[2]);
            GUI.DrawTexture(new Rect(numpos[2].x, numpos[2].y, buttonnum[2].width, buttonnum[2].height), buttonnum[3]);
            GUI.DrawTexture(new Rect(numpos[3].x, numpos[3].y, buttonnum[3].width, buttonnum[3].height), buttonnum[4]);
        }
        else if (pagenum == 2)
        {
            if (savedata[5] == 1)
            {
                GUI.Label(new Rect(pos[9].x + 220, pos[9].y + 20, t2d[10].width - 230, t2d[9].height - 30), savetext[0], fstyle);
            }
            if (savedata[6] == 1)
            {
                GUI.Label(new Rect(pos[10].x + 220, pos[10].y + 20, t2d[10].width - 230, t2d[10].height - 30), savetext[1], fstyle);
            }
            if (savedata[7] == 1)
            {
                GUI.Label(new Rect(pos[11].x + 220, pos[11].y + 20, t2d[11].width - 230, t2d[11].height - 30), savetext[2], fstyle);
            }
            if (savedata[8] == 1)
            {
                GUI.Label(new Rect(pos[12].x + 220, pos[12].y + 20, t2d[12].width - 230, t2d[12].height - 30), savetext[3], fstyle);
            }
            GUI.DrawTexture(new Rect(numpos[0].x, numpos[0].y, buttonnum[0].width, buttonnum[0].height), buttonnum[5]);
            GUI.DrawTexture(new Rect(numpos[1].x, numpos[1].y, buttonnum[1].width, buttonnum[1].height), buttonnum[6]);
            GUI.DrawTexture(new Rect(numpos[2].x, numpos[2].y, buttonnum[2].width, buttonnum[2].height), buttonnum[7]);
            GUI.DrawTexture(new Rect(numpos[3].x, numpos[3].y, buttonnum[3].width, buttonnum[3].height), buttonnum[8]);
        }
        else if (pagenum == 3)
        {
            if (savedata[9] == 1)
            {
                GUI.Label(new Rect(pos[9].x + 220, pos[9].y + 20, t2d[10].width - 230, t2d[9].height - 30), savetext[0], fstyle);
            }
            if (savedata[10] == 1)
            {
                GUI.Label(new Rect(pos[10].x + 220, pos[10].y + 20, t2d[10].width - 230, t2d[10].height - 30), savetext[1], fstyle);
            }
            if (savedata[11] == 1)
            {
                GUI.Label(new Rect(pos[11].x + 220, pos[11].y + 20, t2d[11].width - 230, t2d[11].height - 30), savetext[2], fstyle);
            }
            if (savedata[12] == 1)
            {
                GUI.Label(new Rect(pos[12].x + 220, pos[12].y + 20, t2d[12].width - 230, t2d[12].height - 30), savetext[3], fstyle);
            }
            // Page 3 shows 9 as a single digit for the top box, then 10, 11 and 12 as digit pairs
            // at numpos 6–11.
            GUI.DrawTexture(new Rect(numpos[0].x, numpos[0].y, buttonnum[9].width, buttonnum[9].height), buttonnum[9]);
            GUI.DrawTexture(new Rect(numpos[6].x, numpos[6].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[7].x, numpos[7].y, buttonnum[0].width, buttonnum[0].height), buttonnum[0]);
            GUI.DrawTexture(new Rect(numpos[8].x, numpos[8].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[9].x, numpos[9].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[10].x, numpos[10].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[11].x, numpos[11].y, buttonnum[2].width, buttonnum[2].height), buttonnum[2]);
        }
        else if (pagenum == 4)
        {
            if (savedata[13] == 1)
            {
                GUI.Label(new Rect(pos[9].x + 220, pos[9].y + 20, t2d[10].width - 230, t2d[9].height - 30), savetext[0], fstyle);
            }
            if (savedata[14] == 1)
            {
                GUI.Label(new Rect(pos[10].x + 220, pos[10].y + 20, t2d[10].width - 230, t2d[10].height - 30), savetext[1], fstyle);
            }
            if (savedata[15] == 1)
            {
                GUI.Label(new Rect(pos[11].x + 220, pos[11].y + 20, t2d[11].width - 230, t2d[11].height - 30), savetext[2], fstyle);
            }
            if (savedata[16] == 1)
            {
                GUI.Label(new Rect(pos[12].x + 220, pos[12].y + 20, t2d[12].width - 230, t2d[12].height - 30), savetext[3], fstyle);
            }
            // Pages 4 and 5 use pairs for all four boxes, such as 1 and 3 for slot 13.
            GUI.DrawTexture(new Rect(numpos[4].x, numpos[4].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[5].x, numpos[5].y, buttonnum[3].width, buttonnum[3].height), buttonnum[3]);
            GUI.DrawTexture(new Rect(numpos[6].x, numpos[6].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[7].x, numpos[7].y, buttonnum[4].width, buttonnum[4].height), buttonnum[4]);
            GUI.DrawTexture(new Rect(numpos[8].x, numpos[8].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[9].x, numpos[9].y, buttonnum[5].width, buttonnum[5].height), buttonnum[5]);
            GUI.DrawTexture(new Rect(numpos[10].x, numpos[10].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[11].x, numpos[11].y, buttonnum[6].width, buttonnum[6].height), buttonnum[6]);
        }
        else if (pagenum == 5)
        {
            if (savedata[17] == 1)
            {
                GUI.Label(new Rect(pos[9].x + 220, pos[9].y + 20, t2d[10].width - 230, t2d[9].height - 30), savetext[0], fstyle);
            }
            if (savedata[18] == 1)
            {
                GUI.Label(new Rect(pos[10].x + 220, pos[10].y + 20, t2d[10].width - 230, t2d[10].height - 30), savetext[1], fstyle);
            }
            if (savedata[19] == 1)
            {
                GUI.Label(new Rect(pos[11].x + 220, pos[11].y + 20, t2d[11].width - 230, t2d[11].height - 30), savetext[2], fstyle);
            }
            if (savedata[20] == 1)
            {
                GUI.Label(new Rect(pos[12].x + 220, pos[12].y + 20, t2d[12].width - 230, t2d[12].height - 30), savetext[3], fstyle);
            }
            GUI.DrawTexture(new Rect(numpos[4].x, numpos[4].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[5].x, numpos[5].y, buttonnum[7].width, buttonnum[7].height), buttonnum[7]);
            GUI.DrawTexture(new Rect(numpos[6].x, numpos[6].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[7].x, numpos[7].y, buttonnum[8].width, buttonnum[8].height), buttonnum[8]);
            GUI.DrawTexture(new Rect(numpos[8].x, numpos[8].y, buttonnum[1].width, buttonnum[1].height), buttonnum[1]);
            GUI.DrawTexture(new Rect(numpos[9].x, numpos[9].y, buttonnum[9].width, buttonnum[9].height), buttonnum[9]);
            GUI.DrawTexture(new Rect(numpos[10].x, numpos[10].y, buttonnum[2].width, buttonnum[2].height), buttonnum[2]);
            GUI.DrawTexture(new Rect(numpos[11].x, numpos[11].y, buttonnum[0].width, buttonnum[0].height), buttonnum[0]);
        }
        // Drawn after everything else, so the cover hides the whole screen.
        if (blsw)
        {
            GUI.DrawTexture(new Rect(winaspx, winaspy, bgblack.width, bgblack.height), bgblack);
        }
        HoverChack();
    }

    /// <summary>
    /// Turns this frame's hovered control into button image swaps, a hover sound and frame
    /// placement, and resets them after a grace period once nothing is hovered.
    /// </summary>
    void HoverChack()
    {
        string mouseOverGUI = string.Empty;
        // While InformationScript shows a dialog, hover is treated as empty, so nothing behind the
        // dialog reacts.
        if (!InformationScript.instanse.showDaialog)
        {
            mouseOverGUI = GUI.tooltip;
        }

        if (mouseOverGUI != string.Empty)
        {
            // Hover changes are applied only when typenum is 3; in other phases a hover just keeps
            // the grace timer topped up.
            timecount = 0.3f;
            if (typenum == 3)
            {
                if (mouseOverGUI == "1")
                {
                    nowflg[1] = 1;
                }
                else
                {
                    nowflg[1] = 0;
                }
                if (mouseOverGUI == "2")
                {
                    nowflg[2] = 1;
                }
                else
                {
                    nowflg[2] = 0;
                }
                if (mouseOverGUI == "3")
                {
                    nowflg[3] = 1;
                }
                else
                {
                    nowflg[3] = 0;
                }
                if (mouseOverGUI == "4")
                {
                    nowflg[4] = 1;
                }
                else
                {
                    nowflg[4] = 0;
                }
                if (mouseOverGUI == "5")
                {
                    nowflg[5] = 1;
                }
                else
                {
                    nowflg[5] = 0;
                }
                if (mouseOverGUI == "6")
                {
                    nowflg[6] = 1;
                }
                else
                {
                    nowflg[6] = 0;
                }
                if (mouseOverGUI == "7")
                {
                    nowflg[7] = 1;
                }
                else
                {
                    nowflg[7] = 0;
                }
                if (mouseOverGUI == "8")
                {
                    nowflg[8] = 1;
                }
                else
                {
                    nowflg[8] = 0;
                }
                if (mouseOverGUI == "9")
                {
                    nowflg[9] = 1;
                }
                else
                {
                    nowflg[9] = 0;
                }
                if (mouseOverGUI == "10")
                {
                    nowflg[10] = 1;
                }
                else
                {
                    nowflg[10] = 0;
                }
                if (mouseOverGUI == "11")
                {
                    nowflg[11] = 1;
                }
                else
                {
                    nowflg[11] = 0;
                }
                if (mouseOverGUI == "12")
                {
                    nowflg[12] = 1;
                }
                else
                {
                    nowflg[12] = 0;
                }
                // Set when any of controls 1–8 changes state, so at most one "sys_over" sound
                // plays per frame.
                int soundflg = 0;
                if (nowflg[1] != didflg[1])
                {
                    soundflg = 1;
                    didflg[1] = nowflg[1];
                    if (mouseOverGUI == "1")
                    {
                        t2d[1] = LoadTexture2D("saveloadimage", "btn_start_on");
                    }
                    else
                    {
                        t2d[1] = LoadTexture2D("saveloadimage", "btn_start");
                    }
                }
                if (nowflg[2] != didflg[2])
                {
                    soundflg = 1;
                    didflg[2] = nowflg[2];
                    if (mouseOverGUI == "2")
                    {
                        t2d[2] = LoadTexture2D("saveloadimage", "btn_load_on");
                    }
                    else
                    {
                        t2d[2] = LoadTexture2D("saveloadimage", "btn_load");
                    }
                }
                if (nowflg[3] != didflg[3])
                {
                    soundflg = 1;
                    didflg[3] = nowflg[3];
                    if (mouseOverGUI == "3")
                    {
                        t2d[3] = LoadTexture2D("saveloadimage", "btn_back_on");
                    }
                    else
                    {
                        t2d[3] = LoadTexture2D("saveloadimage", "btn_back");
                    }
                }
                if (nowflg[4] != didflg[4])
                {
                    // The current page's button is left alone, and its didflg is not updated, so
                    // it keeps its highlighted image while hovered or not.
                    if (pagenum != 1)
                    {
                        soundflg = 1;
                        didflg[4] = nowflg[4];
                        if (mouseOverGUI == "4")
                        {
                            t2d[4] = LoadTexture2D("saveloadimage", "pbtn_sel1_on");
                        }
                        else
                        {
                            t2d[4] = LoadTexture2D("saveloadimage", "pbtn_sel1");
                        }
                    }
                }
                if (nowflg[5] != didflg[5])
                {
                    if (pagenum != 2)
                    {
                        soundflg = 1;
                        didflg[5] = nowflg[5];
                        if (mouseOverGUI == "5")
                        {
                            t2d[5] = LoadTexture2D("saveloadimage", "pbtn_sel2_on");
                        }
                        else
                        {
                            t2d[5] = LoadTexture2D("saveloadimage", "pbtn_sel2");
                        }
                    }
                }
                if (nowflg[6] != didflg[6])
                {
                    if (pagenum != 3)
                    {
                        soundflg = 1;
                        didflg[6] = nowflg[6];
                        if (mouseOverGUI == "6")
                        {
                            t2d[6] = LoadTexture2D("saveloadimage", "pbtn_sel3_on");
                        }
                        else
                        {
                            t2d[6] = LoadTexture2D("saveloadimage", "pbtn_sel3");
                        }
                    }
                }
                if (nowflg[7] != didflg[7])
                {
                    if (pagenum != 4)
                    {
                        soundflg = 1;
                        didflg[7] = nowflg[7];
                        if (mouseOverGUI == "7")
                        {
                            t2d[7] = LoadTexture2D("saveloadimage", "pbtn_sel4_on");
                        }
                        else
                        {
                            t2d[7] = LoadTexture2D("saveloadimage", "pbtn_sel4");
                        }
                    }
                }
                if (nowflg[8] != didflg[8])
                {
                    if (pagenum != 5)
                    {
                        soundflg = 1;
                        didflg[8] = nowflg[8];
                        if (mouseOverGUI == "8")
                        {
                            t2d[8] = LoadTexture2D("saveloadimage", "pbtn_sel5_on");
                        }
                        else
                        {
                            t2d[8] = LoadTexture2D("saveloadimage", "pbtn_sel5");
                        }
                    }
                }

                // Slot boxes only move the frame; their didflg stays 0, so the frame is re-placed
                // on each frame the box is hovered.
                if (nowflg[9] != didflg[9])
                {
                    pos[17].x = 281f + winaspx;
                    pos[17].y = 121f + winaspy;
                }
                if (nowflg[10] != didflg[10])
                {
                    pos[17].x = 281f + winaspx;
                    pos[17].y = 241f + winaspy;
                }
                if (nowflg[11] != didflg[11])
                {
                    pos[17].x = 281f + winaspx;
                    pos[17].y = 361f + winaspy;
                }
                if (nowflg[12] != didflg[12])
                {
                    pos[17].x = 281f + winaspx;
                    pos[17].y = 481f + winaspy;
                }


                if (soundflg == 1)
                {
                    CreateSeScript.instanse.LoadSE("sys_over");
                }
            }
        }
        else
        {
            // With nothing hovered, the first reset comes 0.3 s after the last hover, and later
            // resets repeat every 1 s.
            timecount -= Time.deltaTime;
            if (timecount < 0f)
            {
                timecount = 1f;
                if (didflg[1] == 1)
                {
                    nowflg[1] = 0;
                    didflg[1] = 0;
                    t2d[1] = LoadTexture2D("saveloadimage", "btn_start");
                }
                if (didflg[2] == 1)
                {
                    nowflg[2] = 0;
                    didflg[2] = 0;
                    t2d[2] = LoadTexture2D("saveloadimage", "btn_load");
                }
                if (didflg[3] == 1)
                {
                    nowflg[3] = 0;
                    didflg[3] = 0;
                    t2d[3] = LoadTexture2D("saveloadimage", "btn_back");
                }
                if (didflg[4] == 1)
                {
                    // The current page's button keeps its highlighted image even after the hover
                    // reset.
                    if (pagenum != 1)
                    {
                        nowflg[4] = 0;
                        didflg[4] = 0;
                        t2d[4] = LoadTexture2D("saveloadimage", "pbtn_sel1");
                    }
                }
                if (didflg[5] == 1)
                {
                    if (pagenum != 2)
                    {
                        nowflg[5] = 0;
                        didflg[5] = 0;
                        t2d[5] = LoadTexture2D("saveloadimage", "pbtn_sel2");
                    }
                }
                if (didflg[6] == 1)
                {
                    if (pagenum != 3)
                    {
                        nowflg[6] = 0;
                        didflg[6] = 0;
                        t2d[6] = LoadTexture2D("saveloadimage", "pbtn_sel3");
                    }
                }
                if (didflg[7] == 1)
                {
                    if (pagenum != 4)
                    {
                        nowflg[7] = 0;
                        didflg[7] = 0;
                        t2d[7] = LoadTexture2D("saveloadimage", "pbtn_sel4");
                    }
                }
                if (didflg[8] == 1)
                {
                    if (pagenum != 5)
                    {
                        nowflg[8] = 0;
                        didflg[8] = 0;
                        t2d[8] = LoadTexture2D("saveloadimage", "pbtn_sel5");
                    }
                }
                if (didflg[9] == 1)
                {
                    nowflg[9] = 0;
                    didflg[9] = 0;
                }
                if (didflg[10] == 1)
                {
                    nowflg[10] = 0;
                    didflg[10] = 0;
                }
                if (didflg[11] == 1)
                {
                    nowflg[11] = 0;
                    didflg[11] = 0;
                }
                if (didflg[12] == 1)
                {
                    nowflg[12] = 0;
                    didflg[12] = 0;
                }

                // Moves the frame off screen, since no slot box is marked as hovered.
                if (didflg[9] == 0 && didflg[10] == 0 && didflg[11] == 0 && didflg[12] == 0)
                {
                    pos[17].x = 2000f;
                    pos[17].y = 2000f;
                }
            }
        }
    }

    /// <summary>
    /// Acts like the back button: blocks the buttons and asks Update to fade out and load GameMain.
    /// </summary>
    public void PushEsc()
    {
        typenum = 4;
        acmv = 3;
    }

    /// <summary>
    /// Returns to the interactive phase, drops the pending slot click, and restores the start
    /// button image that the title action set to its highlighted form.
    /// </summary>
    public void InfoReset()
    {
        typenum = 3;
        thouchbox = 0;
        t2d[1] = LoadTexture2D("saveloadimage", "btn_start");
    }
    /// <summary>
    /// Performs the same steps as the empty-slot branch in Update, for the slot already held in
    /// will_Savenum.
    /// </summary>
    public void InfoDoSave()
    {
        SaveActive();
        ResetPage();
        typenum = 3;
        thouchbox = 0;
    }
    /// <summary>
    /// Replaces the wall image with a PNG from the bgimage folder; OnGUI draws it at the current
    /// offsets.
    /// </summary>
    public void ChangeBG(string file_name)
    {
        t2d[0] = LoadTexture2D("bgimage", file_name);
    }
    /// <summary>
    /// Reads a whole file into memory. Opening a missing file throws, and closing the reader also
    /// closes the stream.
    /// </summary>
    private byte[] LoadBytes(string path)
    {
        var fileData = new FileStream(path, FileMode.Open, FileAccess.Read);
        var reader = new BinaryReader(fileData);
        var binData = reader.ReadBytes((int)reader.BaseStream.Length);
        reader.Close();
        return binData;
    }

    /// <summary>
    /// Builds a texture from GameMaterial/&lt;folder&gt;/&lt;name&gt;.png. LoadImage resizes the
    /// 0×0 texture to the image, and every call creates a new Texture2D.
    /// </summary>
    public Texture2D LoadTexture2D(string folder_name, string file_name)
    {
        Texture2D Png_Texture = new Texture2D(0, 0);
        Png_Texture.LoadImage(LoadBytes(Application.dataPath + "/../GameMaterial/" + folder_name + "/" + file_name + ".png"));
        return Png_Texture;
    }
    /// <summary>
    /// Returns the caption for one slot: the file is split into non-empty lines, and line index 12,
    /// the thirteenth non-empty line, is returned with every "nowtext " removed. The file needs at
    /// least 13 non-empty lines.
    /// </summary>
    private static string LoadSaveData(string pas)
    {
        FileInfo fileInfo = new FileInfo(Application.dataPath + "/../GameMaterial/" + "SaveData" + "/" + pas);
        try
        {
            using (StreamReader streamReader = new StreamReader(fileInfo.OpenRead(), System.Text.Encoding.UTF8))
            {
                // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles CRLF and LF
                // endings alike and drops blank lines, so line indices count only non-empty lines.
                texts = streamReader.ReadToEnd().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
        catch (FileNotFoundException)
        {
            // Only a missing file is caught; texts then keeps the previous file's lines, or the
            // empty strings set in Start.
            Debug.Log("抽出結果がありません。規定値を設定します。");
        }
        string str = texts[12];
        str = str.Replace("nowtext ", string.Empty);
        return str;
    }
}
