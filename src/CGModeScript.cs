/*
 * Runs a CG gallery screen. Start loads textures from the GameMaterial folder, reads a config that
 * maps slots to images and a list of seen images, then marks which of 20 slots are unlocked and
 * what percentage has been seen. Update advances a state held in typenum: 1 waits, 3 browses, 10
 * leaves the scene and 11 views a CG. OnGUI draws the page and turns clicks into state changes.
 * HoverChack swaps button textures according to the GUI tooltip, and ChackFullScWin handles
 * fullscreen toggles over several frames, shifting all positions by letterbox offsets. Much of the
 * state is static, so it outlives a scene reload unless Start resets it.
 */
using System;
using System.IO;
using UnityEngine;

public class CGModeScript : MonoBehaviour {
    /// <summary>
    /// Set to the running component in Start.
    /// </summary>
    public static CGModeScript instanse;

    /// <summary>
    /// Slot number taken from the first token of each config line, indexed by line.
    /// </summary>
    private static int[] ar0num = new int[200];
    private static int text_num;
    /// <summary>
    /// Lines of the CGset config, filled by LoadCGConfig. Each line holds a slot number and an
    /// image name separated by spaces or '='.
    /// </summary>
    private static string[] texts;
    /// <summary>
    /// Lines of the system/bgm file. Only the second line is used, in SoundNameRead.
    /// </summary>
    private string[] soundname;

    /// <summary>
    /// Seen image names per slot, as cgfname[slot, k], kept in config-file order. Row 0 is never
    /// filled by ChackSet unless the config uses slot 0.
    /// </summary>
    private static string[,] cgfname = new string[21,21];
    /// <summary>
    /// Number of seen images stored in each cgfname row, which is also how many pages ShowCG steps
    /// through for that slot.
    /// </summary>
    private static int[] cgfcnt = new int[21];

    /// <summary>
    /// Texture table shared by drawing and hover code. Index 0 is the page background, 1 the mode
    /// marker, 2 to 4 the Scene/Sound/Back buttons, 5 to 24 the twenty slot tiles (slot n at index
    /// n+4), and 25 the full-screen CG layer.
    /// </summary>
    private static Texture2D[] t2d;
    /// <summary>
    /// Black image drawn over everything while blsw is true.
    /// </summary>
    private Texture2D  bgblack;
    /// <summary>
    /// BGM file name read by SoundNameRead and played when the screen is entered from the title or
    /// sound mode.
    /// </summary>
    private string bgmname;
    /// <summary>
    /// When true, OnGUI paints bgblack on top of all other drawing. It is used to hide the screen
    /// during a resolution change or a scene exit.
    /// </summary>
    private bool blsw = false;

    /// <summary>
    /// Set to 1 at a slot's number once at least one of its images appears in the seen list. Only
    /// ChackSet writes it, and nothing here clears it.
    /// </summary>
    private static int[] cgsamnesw = new int[30];

    /// <summary>
    /// Hover flags indexed like t2d. nowflg is what the tooltip says this pass, and didflg is what
    /// the textures currently show, so a texture is reloaded only when the two differ.
    /// </summary>
    private int[] nowflg = new int[50];
    private int[] didflg = new int[50];

    /// <summary>
    /// Count of config lines, used as the denominator of the percentage.
    /// </summary>
    private static int MaxCgNum = 0;
    /// <summary>
    /// Count of seen-image lines read from DidCG.
    /// </summary>
    private static int AllDidNum = 0;
    /// <summary>
    /// Completion percentage shown on the page, as an integer from integer division.
    /// </summary>
    private static int parnum = 0;
    /// <summary>
    /// True until ShowCG has started the fade for the current viewing. It is reset when the viewing
    /// ends.
    /// </summary>
    private static bool sw2 = true;

    /// <summary>
    /// Page of the CG being viewed. 0 means not started, 1 to n selects the image at cgfname index
    /// page-1, and 30 or above means the viewing is finished.
    /// </summary>
    private static int CGstate = 0;
    /// <summary>
    /// Seconds counter reused by state 1 (a one-second wait) and state 11 (a 0.6 s input delay
    /// between pages).
    /// </summary>
    private float countnum;

    /// <summary>
    /// Screen state read by Update and OnGUI. 1 means waiting before browsing, 3 interactive grid,
    /// 10 leaving for another scene, 11 showing a CG. OnGUI also treats 2 as non-interactive.
    /// </summary>
    public static int typenum = 0;
    /// <summary>
    /// Selected slot, from 1 to 20, while viewing. 0 means none.
    /// </summary>
    private static int callCG = 0;
    /// <summary>
    /// Target picked for the scene exit: 1 CGMode, 2 SceneMode, 3 SoundMode, 4 GameTitle.
    /// </summary>
    public static int asn = 0;
    /// <summary>
    /// In state 10 it is 0 until AcrossScene has run once, so the fade starts only on the first
    /// frame.
    /// </summary>
    private static int ass = 0;

    /// <summary>
    /// Step of the fullscreen-toggle sequence in ChackFullScWin. 0 means idle.
    /// </summary>
    private int cfwcnt = 0;
    /// <summary>
    /// Remaining seconds of the fade-out before step 1 may proceed. It is clamped at 0.
    /// </summary>
    private float feedcnt = 0f;
    /// <summary>
    /// Fullscreen flag last acted on. A difference from Screen.fullScreen starts the toggle
    /// sequence.
    /// </summary>
    private bool oldFscreen = false;

    private static int fignum_num;
    private static string[] figtexts;

    /// <summary>
    /// Label style for the percentage: 32 pt, white, centred, no wrapping.
    /// </summary>
    private static GUIStyle style;
    /// <summary>
    /// Empty style, so GUI.Button draws only its image with no frame or background.
    /// </summary>
    private static GUIStyle Buttonstyle = new GUIStyle();
    /// <summary>
    /// Hover timeout. It is refreshed to 0.3 s while any tooltip is present, and all highlights
    /// reset when it runs out.
    /// </summary>
    private float timecount = 0.0f;

    /// <summary>
    /// Keyboard cursor over the same numbering as t2d: 2 to 4 the mode buttons, 5 to 24 the grid, 0
    /// before any arrow key.
    /// </summary>
    private int CursorNum = 0;
    /// <summary>
    /// Tooltip seen at the last reset, used to detect that the pointer moved to another control.
    /// </summary>
    private string didhover = string.Empty;
    /// <summary>
    /// Scene name set by AcrossScene. Update loads it only once it is non-empty.
    /// </summary>
    private string lebelname = string.Empty;
    /// <summary>
    /// Delay in seconds between entering state 10 and loading the scene.
    /// </summary>
    private float acrosstimer = 1.0f;

    /// <summary>
    /// Scene that opened this one, read from PlayerPrefs "from" and later overwritten by ShowCG.
    /// </summary>
    private static string GameFrom;
    /// <summary>
    /// Path of the texture file most recently loaded by LoadTexture2D.
    /// </summary>
    private static string url;

    /// <summary>
    /// Length of t2d and pos.
    /// </summary>
    private int size = 26;

    /// <summary>
    /// Draw positions in 1280x720 layout coordinates, already shifted by winaspx/winaspy.
    /// </summary>
    private Vector2[] pos = new Vector2[26];
    /// <summary>
    /// Horizontal and vertical letterbox offsets added to every position. Only one axis is set in
    /// each branch that computes them.
    /// </summary>
    private float winaspx = 0;
    private float winaspy = 0;

    /// <summary>
    /// Computes the starting letterbox offset when launched fullscreen, so the 1280x720 layout is
    /// centred on the display.
    /// </summary>
    private void Awake() {
        oldFscreen = Screen.fullScreen;
        if (Screen.fullScreen) {
            // True when the display is taller than 16:9. For example, 1280x1024 gives 16384 >
            // 11520, so the vertical offset branch is taken.
            if (Screen.currentResolution.height*16 > Screen.currentResolution.width*9) {
                // Height the display would have at a width of 1280. For 1280x1024 this is 1024, so
                // winaspy = (1024-720)/2 = 152.
                float ww = 1280*Screen.currentResolution.height;
                float nh = ww/Screen.currentResolution.width;
                winaspy = (nh-720)/2;
            } else {
                // Width the display would have at a height of 720. For 2560x1080 this is about
                // 1706.7, so winaspx is about 213.3.
                float hw = 720*Screen.currentResolution.width;
                float nw = hw/Screen.currentResolution.height;
                winaspx = (nw-1280)/2;
            }
        }
    }
    private void Start() {
        // Reads the previous scene before recording this one, so GameFrom still names where the
        // player came from.
        GameFrom = PlayerPrefs.GetString("from");
        // Records this scene as the origin for whichever scene loads next.
        PlayerPrefs.SetString("from","CGMode");
        FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.1f);
        instanse = this;
        
        // Fills every slot with an empty texture before the real loads, so nothing in the table is
        // null.
        t2d = new Texture2D[size];
        for (int i=0;i<size;i++) {
            t2d[i] = new Texture2D(0, 0);
        }
        // Clears the static per-slot image lists, since static data would otherwise keep entries
        // from an earlier visit and ChackSet would append duplicates.
        for (int i=0;i<21;i++) {
            cgfcnt[i] = 0;
            for (int j=0;j<21;j++) {
                cgfname[i,j] = string.Empty;
            }
        }
        // Starting at 1 makes the first Update skip the state-1 wait and enter browsing at once.
        countnum = 1;
        typenum = 1;
        bgblack = new Texture2D(0, 0);
        bgblack = LoadTexture2D("bgimage","black");
        t2d[0] = LoadTexture2D("recallimage","CGpage");
        t2d[1] = LoadTexture2D("recallimage","Mode_CG_on");
        t2d[2] = LoadTexture2D("recallimage","Mode_Scene");
        t2d[3] = LoadTexture2D("recallimage","Mode_Sound");
        t2d[4] = LoadTexture2D("recallimage","Mode_Back");
        // Every grid tile starts with the "hide" image. ReadThumbnail later overwrites the tiles
        // of unlocked slots.
        t2d[5] = LoadTexture2D("recallimage","hide");
        t2d[6] = LoadTexture2D("recallimage","hide");
        t2d[7] = LoadTexture2D("recallimage","hide");
        t2d[8] = LoadTexture2D("recallimage","hide");
        t2d[9] = LoadTexture2D("recallimage","hide");
        t2d[10] = LoadTexture2D("recallimage","hide");
        t2d[11] = LoadTexture2D("recallimage","hide");
        t2d[12] = LoadTexture2D("recallimage","hide");
        t2d[13] = LoadTexture2D("recallimage","hide");
        t2d[14] = LoadTexture2D("recallimage","hide");
        t2d[15] = LoadTexture2D("recallimage","hide");
        t2d[16] = LoadTexture2D("recallimage","hide");
        t2d[17] = LoadTexture2D("recallimage","hide");
        t2d[18] = LoadTexture2D("recallimage","hide");
        t2d[19] = LoadTexture2D("recallimage","hide");
        t2d[20] = LoadTexture2D("recallimage","hide");
        t2d[21] = LoadTexture2D("recallimage","hide");
        t2d[22] = LoadTexture2D("recallimage","hide");
        t2d[23] = LoadTexture2D("recallimage","hide");
        t2d[24] = LoadTexture2D("recallimage","hide");
        t2d[25] = LoadTexture2D("bgimage","black");
        // Needs the offsets from Awake, which Unity runs before Start.
        SetPos();
        SoundNameRead();

        // Style is created here rather than in the field initialiser.
        style = new GUIStyle();
        style.fontSize = 32;
        style.richText = true;
        style.wordWrap = false;
        style.alignment = TextAnchor.MiddleCenter;
        style.normal.textColor = Color.white;

        // The order matters: ChackSet reads texts and figtexts filled by these two loaders, and
        // ReadThumbnail reads the unlock flags ChackSet sets.
        LoadCGConfig();
        LoadCGData();
        ChackSet();
        ReadThumbnail();
    }
    /// <summary>
    /// Rebuilds every position from the fixed layout and adds the current offsets. It starts from
    /// the literals each time, so repeated calls do not accumulate offsets.
    /// </summary>
    private void SetPos() {
        // Index 0 is the page origin and 1 to 4 the top row of mode images, 145 pixels apart.
        pos[0] = new Vector2(0.0f,0.0f);
        pos[1] = new Vector2(693.0f,0.0f);
        pos[2] = new Vector2(838.0f,0.0f);
        pos[3] = new Vector2(983.0f,0.0f);
        pos[4] = new Vector2(1128.0f,0.0f);
        // Grid of 5 columns 180 pixels apart and 4 rows 108 pixels apart, starting at (147,157).
        // Slot n is at index n+4.
        pos[5] = new Vector2(147.0f,157.0f);
        pos[6] = new Vector2(327.0f,157.0f);
        pos[7] = new Vector2(507.0f,157.0f);
        pos[8] = new Vector2(687.0f,157.0f);
        pos[9] = new Vector2(867.0f,157.0f);
        pos[10] = new Vector2(147.0f,265.0f);
        pos[11] = new Vector2(327.0f,265.0f);
        pos[12] = new Vector2(507.0f,265.0f);
        pos[13] = new Vector2(687.0f,265.0f);
        pos[14] = new Vector2(867.0f,265.0f);
        pos[15] = new Vector2(147.0f,373.0f);
        pos[16] = new Vector2(327.0f,373.0f);
        pos[17] = new Vector2(507.0f,373.0f);
        pos[18] = new Vector2(687.0f,373.0f);
        pos[19] = new Vector2(867.0f,373.0f);
        pos[20] = new Vector2(147.0f,481.0f);
        pos[21] = new Vector2(327.0f,481.0f);
        pos[22] = new Vector2(507.0f,481.0f);
        pos[23] = new Vector2(687.0f,481.0f);
        pos[24] = new Vector2(867.0f,481.0f);
        // Origin for the full-screen CG layer.
        pos[25] = new Vector2(0.0f,0.0f);
        for (int i=0;i<size;i++) {
            pos[i].x = pos[i].x+winaspx;
            pos[i].y = pos[i].y+winaspy;
        }
    }
    /// <summary>
    /// Matches config lines against seen images to unlock slots, collect each slot's viewable
    /// images and count the percentage. Each line is split on spaces and '=', so "3 = name" yields
    /// ["3","name"]: slot 3 with image "name".
    /// </summary>
    private static void ChackSet() {
        string tstr = " ";
        string[] tstrs;
        char[] splitChar = {' ','='};
        // Throws if texts or figtexts is still null because its file was not found.
        MaxCgNum = texts.Length;
        AllDidNum = figtexts.Length;
        for (int i=0;i<MaxCgNum;i++) {
            ar0num[i] = 0;
        }
        for (int i=0;i<MaxCgNum;i++) {
            tstr = texts[i];
            tstrs = tstr.Split(splitChar,StringSplitOptions.RemoveEmptyEntries);
            ar0num[i] = int.Parse(tstrs[0]);
        }
        int k=0;
        // The outer loop runs over config lines, so a slot's images are stored in the order the
        // config lists them, whatever the order of the seen list.
        for (int i=0;i<MaxCgNum;i++) {
            tstr = texts[i];
            tstrs = tstr.Split(splitChar,StringSplitOptions.RemoveEmptyEntries);
            for (int j=0;j<AllDidNum;j++) {
                // Each equal entry in the seen list counts once, so a name listed twice there adds
                // two matches and is stored twice.
                if (tstrs[1] == figtexts[j]) {
                    k++;
                    cgsamnesw[ar0num[i]] = 1;
                    int tnum = int.Parse(tstrs[0]);
                    cgfname[tnum,cgfcnt[tnum]] = figtexts[j];
                    cgfcnt[tnum] ++;
                }
            }
        }
        Debug.Log(""+MaxCgNum);
        // Integer percentage, truncated. For example, 7 matches out of 40 config lines gives
        // 700/40 = 17.
        parnum = k*100/MaxCgNum;
    }
    /// <summary>
    /// Loads the resting ("h") thumbnail of every unlocked slot into its tile. The name carries a
    /// two-digit slot number, so slot 7 loads "CG_s_07h" into t2d[11].
    /// </summary>
    private static void ReadThumbnail() {
        string tstr = string.Empty;
        for (int i=1;i<21;i++) {
            if (cgsamnesw[i] == 1) {
                if (i<10) {
                    tstr = "CG_s_0"+i+"h";
                } else {
                    tstr = "CG_s_"+i+"h";
                }
                t2d[i+4] = LoadTexture2D("Thumbnail",tstr);
            }
        }
    }
    private void Update () {
        // State 1 waits until countnum reaches one second, then enters browsing.
        if (typenum == 1) {
            if (countnum < 1.0f) {
                countnum += Time.deltaTime;
            } else {
                // The BGM starts only when arriving from the title or sound mode. ShowCG sets
                // GameFrom to "CGMode", so returning from a viewing does not restart the music.
                if (GameFrom == "GameTitle" || GameFrom == "SoundMode") {
                    CreateSoundScript.instanse.LoadSound(bgmname);
                }
                // Clears the CG layer back to black before the grid becomes interactive.
                t2d[25] = LoadTexture2D("bgimage","black");
                countnum = 0.0f;
                typenum = 3;
                ass = 0;
            }
        }
        if (typenum == 3) {
            CursorControll();
        }
        if (typenum == 10) {
            if (ass == 0) {
                AcrossScene();
                ass= 1;
            } else {
                // Any input during the exit shows the black overlay at once.
                if (Input.GetMouseButtonDown(0) || Input.anyKeyDown) {
                    blsw = true;
                }
                acrosstimer -= Time.deltaTime;
                // Loads the chosen scene after one second. If asn was outside 1 to 4, lebelname
                // stays empty and no scene is loaded.
                if ((acrosstimer < 0.0f) && (lebelname != string.Empty)) {
                    Application.LoadLevel(lebelname);
                    acrosstimer = 1.0f;
                }
            }
        }
        // Viewing state. A click on a locked tile also lands here, and the else branch sends it
        // straight back to browsing.
        if (typenum == 11 && callCG != 0) {
            if (cgsamnesw[callCG] == 1) {
                // The first frame of a viewing shows page 1.
                if (CGstate == 0) {
                    CGstate = 1;
                    countnum = 0;
                    ShowCG();
                }
                countnum += Time.deltaTime;
                // Pages advance only after 0.6 s on the current page, which keeps the click that
                // opened the viewer from also turning the page.
                if (countnum > 0.6) {
                    if (Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonUp(0)) {
                        CGstate++;
                        countnum = 0;
                        ShowCG();
                    }
                }
            } else {
                typenum = 3;
                callCG = 0;
            }
        }
        ChackFullScWin();
        // In windowed mode the window is forced back to 1280x720 whenever its size differs.
        if (!Screen.fullScreen) {
            if (Screen.width != 1280 || Screen.height != 720) {
                Screen.SetResolution(1280,720,false);
            }
        }
    }
    /// <summary>
    /// Handles a fullscreen change over several frames. Step 0 notices the change, starts a 1.5 s
    /// fade-out and sets the display back to the mode it just left. Step 1 waits 0.8 s, then covers
    /// the screen. Step 2 goes windowed 1280x720. Step 3 applies the requested mode and recomputes
    /// the offsets. Step 4 removes the cover and fades in.
    /// </summary>
    private void ChackFullScWin() {
        if (feedcnt != 0f) {
            feedcnt -= Time.deltaTime;
            if (feedcnt < 0f) {
                feedcnt = 0f;
            }
        }
        // Step 5 only resyncs oldFscreen with the current mode and returns to idle.
        if (cfwcnt == 5) {
            oldFscreen = Screen.fullScreen;
            cfwcnt = 0;
        } else if (cfwcnt == 4) {
            cfwcnt = 0;
            blsw = false;
            FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.1f);
        } else if (cfwcnt == 3) {
            // oldFscreen already holds the requested mode, recorded in step 0.
            if (oldFscreen) {
                if (Screen.currentResolution.height*16 > Screen.currentResolution.width*9) {
                    // Scales the current window size to the display's aspect, as in Awake. At
                    // width 1280 on a 1280x1024 display, nh = 1024, giving a 1280x1024 fullscreen
                    // and winaspy = 152.
                    float ww = Screen.width*Screen.currentResolution.height;
                    float nh = ww/Screen.currentResolution.width;
                    Screen.SetResolution(1280,(int)nh,true);
                    winaspy = (nh-720)/2;
                } else {
                    float hw = Screen.height*Screen.currentResolution.width;
                    float nw = hw/Screen.currentResolution.height;
                    Screen.SetResolution((int)nw,720,true);
                    winaspx = (nw-1280)/2;
                }
                SetPos();
            } else {
                // Windowed mode uses the layout at its native size, so both offsets return to 0.
                Screen.SetResolution(1280,720,false);
                winaspx = 0;
                winaspy = 0;
                SetPos();
            }
            cfwcnt = 4;
        } else if (cfwcnt == 2) {
            Screen.SetResolution(1280,720,false);
            cfwcnt = 3;
        } else if (cfwcnt == 1 && feedcnt == 0f) {
            blsw = true;
            cfwcnt = 2;
        } else if (oldFscreen != Screen.fullScreen && cfwcnt == 0) {
            oldFscreen = Screen.fullScreen;
            cfwcnt = 1;
            FadeInOutScript.StartAlphaFade(Color.black, false, 1.5f, 0.1f);
            feedcnt = 0.8f;
            // The mode just recorded is the new one. The resolution set here is the opposite mode,
            // which is held until step 3 applies the new one.
            if (oldFscreen) {
                Screen.SetResolution(1280,720,false);
            } else {
                if (Screen.currentResolution.height*16 > Screen.currentResolution.width*9) {
                    float ww = Screen.width*Screen.currentResolution.height;
                    float nh = ww/Screen.currentResolution.width;
                    Screen.SetResolution(1280,(int)nh,true);
                    winaspy = (nh-720)/2;
                } else {
                    float hw = Screen.height*Screen.currentResolution.width;
                    float nw = hw/Screen.currentResolution.height;
                    Screen.SetResolution((int)nw,720,true);
                    winaspx = (nw-1280)/2;
                }
            }
        }
    }
    /// <summary>
    /// Applies a fullscreen change in a single call, with no fade. It goes windowed 1280x720 first,
    /// then to the computed fullscreen size, and recomputes the offsets and positions as step 3 of
    /// ChackFullScWin does.
    /// </summary>
    private void ChackFullScreen() {
        if (oldFscreen != Screen.fullScreen) {
            oldFscreen = Screen.fullScreen;
            if (Screen.fullScreen) {
                if (Screen.currentResolution.height*16 > Screen.currentResolution.width*9) {
                    float ww = Screen.width*Screen.currentResolution.height;
                    float nh = ww/Screen.currentResolution.width;
                    Screen.SetResolution(1280,720,false);
                    Screen.SetResolution(1280,(int)nh,true);
                    winaspy = (nh-720)/2;
                } else {
                    float hw = Screen.height*Screen.currentResolution.width;
                    float nw = hw/Screen.currentResolution.height;
                    Screen.SetResolution(1280,720,false);
                    Screen.SetResolution((int)nw,720,true);
                    winaspx = (nw-1280)/2;
                }
                SetPos();
            } else {
                Screen.SetResolution(1280,720,false);
                winaspx = 0;
                winaspy = 0;
                SetPos();
            }
        }
    }
    /// <summary>
    /// Moves the keyboard cursor. The mode buttons 2 to 4 form a vertical column and 5 to 24 a 5x4
    /// grid. Moves that leave the layout are ignored, except that right from the last grid column
    /// jumps to button 2 and left from any mode button jumps to slot 5. From 0, every arrow goes to
    /// 2.
    /// </summary>
    private void CursorControll() {
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            if (CursorNum == 0) {
                CursorNum = 2;
           } else if (CursorNum == 3) {
                CursorNum = 2;
           } else if (CursorNum == 4) {
                CursorNum = 3;
           } else if (CursorNum == 10 || CursorNum == 11 || CursorNum == 12 || CursorNum == 13 || CursorNum == 14) {
                CursorNum -= 5;
           } else if (CursorNum == 15 || CursorNum == 16 || CursorNum == 17 || CursorNum == 18 || CursorNum == 19) {
                CursorNum -= 5;
           } else if (CursorNum == 20 || CursorNum == 21 || CursorNum == 22 || CursorNum == 23 || CursorNum == 24) {
                CursorNum -= 5;
           }
        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            if (CursorNum == 0) {
                CursorNum = 2;
           } else if (CursorNum == 2) {
                CursorNum = 3;
           } else if (CursorNum == 3) {
                CursorNum = 4;
           } else if (CursorNum == 5 || CursorNum == 6 || CursorNum == 7 || CursorNum == 8 || CursorNum == 9) {
                CursorNum += 5;
           } else if (CursorNum == 10 || CursorNum == 11 || CursorNum == 12 || CursorNum == 13 || CursorNum == 14) {
                CursorNum += 5;
           } else if (CursorNum == 15 || CursorNum == 16 || CursorNum == 17 || CursorNum == 18 || CursorNum == 19) {
                CursorNum += 5;
           }
        } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            if (CursorNum == 0) {
                CursorNum = 2;
           } else if (CursorNum == 9 || CursorNum == 14 || CursorNum == 19 || CursorNum == 24) {
                CursorNum = 2;
           } else if (CursorNum == 5 || CursorNum == 6 || CursorNum == 7 || CursorNum == 8) {
                CursorNum++;
           } else if (CursorNum == 10 || CursorNum == 11 || CursorNum == 12 || CursorNum == 13) {
                CursorNum++;
           } else if (CursorNum == 15 || CursorNum == 16 || CursorNum == 17 || CursorNum == 18) {
                CursorNum++;
           } else if (CursorNum == 20 || CursorNum == 21 || CursorNum == 22 || CursorNum == 23) {
                CursorNum++;
           }
        } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            if (CursorNum == 0) {
                CursorNum = 2;
           } else if (CursorNum == 2 || CursorNum == 3 || CursorNum == 4) {
                CursorNum = 5;
           } else if (CursorNum == 6 || CursorNum == 7 || CursorNum == 8 || CursorNum == 9) {
                CursorNum--;
           } else if (CursorNum == 11 || CursorNum == 12 || CursorNum == 13 || CursorNum == 14) {
                CursorNum--;
           } else if (CursorNum == 16 || CursorNum == 17 || CursorNum == 18 || CursorNum == 19) {
                CursorNum--;
           } else if (CursorNum == 21 || CursorNum == 22 || CursorNum == 23 || CursorNum == 24) {
                CursorNum--;
           }
        }
    }
    /// <summary>
    /// Starts a 2-second fade to black and picks the scene Update will load after acrosstimer runs
    /// out. Values of asn outside 1 to 4 do nothing.
    /// </summary>
    private void AcrossScene() {
        if (asn == 1) {
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
            lebelname = "CGMode";
        } else if (asn == 2) {
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
            lebelname = "SceneMode";
        } else if (asn == 3) {
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
            lebelname = "SoundMode";
        } else if (asn == 4) {
            FadeInOutScript.StartAlphaFade(Color.black, false, 2.0f, 0.0f);
            lebelname = "GameTitle";
        }
    }
    /// <summary>
    /// Shows the page of the selected CG named by CGstate, or ends the viewing once CGstate passes
    /// the last stored image.
    /// </summary>
    private void ShowCG() {
        // Only the first page of a viewing fades in. Setting GameFrom here also keeps the BGM from
        // restarting when Update returns to state 1.
        if (sw2) {
            sw2 = false;
            FadeInOutScript.StartAlphaFade(Color.black, true, 2.0f, 0.5f);
            GameFrom = "CGMode";
        }
        if (callCG != 0) {
            // Runs i from 1 to count+1. For a slot with 3 images, pages 1 to 3 load cgfname
            // indexes 0 to 2, and page 4 equals count+1, which sets CGstate to 30 and ends the
            // loop by pushing i past its bound.
            for (int i=1;i<cgfcnt[callCG]+2;i++) {
                if (CGstate == cgfcnt[callCG]+1) {
                    CGstate = 30;
                    i = 40;
                }
                if (CGstate == i) {
                    t2d[25] = LoadTexture2D("bgimage",cgfname[callCG,i-1]);
                }
            }
        }
        // Ends the viewing. State 1 with countnum 0 gives a one-second pause before the grid takes
        // input again, and unused assets are released because each page load left the previous
        // texture unreferenced.
        if (CGstate > 29) {
            sw2 = true;
            typenum = 1;
            callCG = 0;
            CGstate = 0;
            countnum = 0;
            Resources.UnloadUnusedAssets();
            FadeInOutScript.StartAlphaFade(Color.black, true, 1.0f, 0.5f);
        }
    }
    /// <summary>
    /// Drawing and click handling run every GUI event. The page background is drawn first and the
    /// black cover last, so the cover hides everything.
    /// </summary>
    private void OnGUI() {
        GUI.DrawTexture(new Rect(winaspx, winaspy, t2d[0].width, t2d[0].height), t2d[0]);
        // In browsing state each tile and mode button is a button whose tooltip is its t2d index
        // as a string. HoverChack relies on those tooltips.
        if (typenum == 3) {
            if (GUI.Button (new Rect (pos[5].x, pos[5].y, t2d[5].width, t2d[5].height), new GUIContent(t2d[5],"5"), Buttonstyle)) {
                // The extra check limits activation to the frame in which the left mouse button is
                // released. The tile at t2d index n selects slot n-4.
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 1;
                }
            }
            if (GUI.Button (new Rect (pos[6].x, pos[6].y, t2d[6].width, t2d[6].height), new GUIContent(t2d[6],"6"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 2;
                }
            }
            if (GUI.Button (new Rect (pos[7].x, pos[7].y, t2d[7].width, t2d[7].height), new GUIContent(t2d[7],"7"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 3;
                }
            }
            if (GUI.Button (new Rect (pos[8].x, pos[8].y, t2d[8].width, t2d[8].height), new GUIContent(t2d[8],"8"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 4;
                }
            }
            if (GUI.Button (new Rect (pos[9].x, pos[9].y, t2d[9].width, t2d[9].height), new GUIContent(t2d[9],"9"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 5;
                }
            }
            if (GUI.Button (new Rect (pos[10].x, pos[10].y, t2d[10].width, t2d[10].height), new GUIContent(t2d[10],"10"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 6;
                }
            }
            if (GUI.Button (new Rect (pos[11].x, pos[11].y, t2d[11].width, t2d[11].height), new GUIContent(t2d[11],"11"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 7;
                }
            }
            if (GUI.Button (new Rect (pos[12].x, pos[12].y, t2d[12].width, t2d[12].height), new GUIContent(t2d[12],"12"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 8;
                }
            }
            if (GUI.Button (new Rect (pos[13].x, pos[13].y, t2d[13].width, t2d[13].height), new GUIContent(t2d[13],"13"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 9;
                }
            }
            if (GUI.Button (new Rect (pos[14].x, pos[14].y, t2d[14].width, t2d[14].height), new GUIContent(t2d[14],"14"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 10;
                }
            }
            if (GUI.Button (new Rect (pos[15].x, pos[15].y, t2d[15].width, t2d[15].height), new GUIContent(t2d[15],"15"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 11;
                }
            }
            if (GUI.Button (new Rect (pos[16].x, pos[16].y, t2d[16].width, t2d[16].height), new GUIContent(t2d[16],"16"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 12;
                }
            }
            if (GUI.Button (new Rect (pos[17].x, pos[17].y, t2d[17].width, t2d[17].height), new GUIContent(t2d[17],"17"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 13;
                }
            }
            if (GUI.Button (new Rect (pos[18].x, pos[18].y, t2d[18].width, t2d[18].height), new GUIContent(t2d[18],"18"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 14;
                }
            }
            if (GUI.Button (new Rect (pos[19].x, pos[19].y, t2d[19].width, t2d[19].height), new GUIContent(t2d[19],"19"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 15;
                }
            }
            if (GUI.Button (new Rect (pos[20].x, pos[20].y, t2d[20].width, t2d[20].height), new GUIContent(t2d[20],"20"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 16;
                }
            }
            if (GUI.Button (new Rect (pos[21].x, pos[21].y, t2d[21].width, t2d[21].height), new GUIContent(t2d[21],"21"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 17;
                }
            }
            if (GUI.Button (new Rect (pos[22].x, pos[22].y, t2d[22].width, t2d[22].height), new GUIContent(t2d[22],"22"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 18;
                }
            }
            if (GUI.Button (new Rect (pos[23].x, pos[23].y, t2d[23].width, t2d[23].height), new GUIContent(t2d[23],"23"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 19;
                }
            }
            if (GUI.Button (new Rect (pos[24].x, pos[24].y, t2d[24].width, t2d[24].height), new GUIContent(t2d[24],"24"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    typenum = 11;
                    callCG = 20;
                }
            }

            // The CG mode image is drawn plainly, since this is the current mode.
            GUI.DrawTexture(new Rect(pos[1].x, pos[1].y, t2d[1].width, t2d[1].height), t2d[1]);
            // Mode buttons set the exit target and enter state 10. They show their highlighted
            // image and play a confirm sound; the scene changes in Update.
            if (GUI.Button (new Rect (pos[2].x, pos[2].y, t2d[2].width, t2d[2].height), new GUIContent(t2d[2],"2"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    asn = 2;
                    typenum = 10;
                    Debug.Log("Load");
                    t2d[2] = LoadTexture2D("recallimage","Mode_Scene_on");
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (GUI.Button (new Rect (pos[3].x, pos[3].y, t2d[3].width, t2d[3].height), new GUIContent(t2d[3],"3"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    asn = 3;
                    typenum = 10;
                    Debug.Log("config");
                    t2d[3] = LoadTexture2D("recallimage","Mode_Sound_on");
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
            if (GUI.Button (new Rect (pos[4].x, pos[4].y, t2d[4].width, t2d[4].height), new GUIContent(t2d[4],"4"), Buttonstyle)) {
                if (Input.GetMouseButtonUp(0)) {
                    asn = 4;
                    typenum = 10;
                    Debug.Log("gyaraly");
                    t2d[4] = LoadTexture2D("recallimage","Mode_Back_on");
                    CreateSeScript.instanse.LoadSE("sys_yes");
                }
            }
        }
        // Outside browsing, the same images are drawn without buttons, so nothing can be clicked.
        if (typenum == 1 || typenum == 2 || typenum == 10 || typenum == 11) {
            GUI.DrawTexture(new Rect(pos[1].x, pos[1].y, t2d[1].width, t2d[1].height), t2d[1]);
            GUI.DrawTexture(new Rect(pos[2].x, pos[2].y, t2d[2].width, t2d[2].height), t2d[2]);
            GUI.DrawTexture(new Rect(pos[3].x, pos[3].y, t2d[3].width, t2d[3].height), t2d[3]);
            GUI.DrawTexture(new Rect(pos[4].x, pos[4].y, t2d[4].width, t2d[4].height), t2d[4]);
            GUI.DrawTexture(new Rect(pos[5].x, pos[5].y, t2d[5].width, t2d[5].height), t2d[5]);
            // Every tile from slot 2 on takes its width and height from t2d[5], so all tiles are
            // drawn at slot 1's size.
            GUI.DrawTexture(new Rect(pos[6].x, pos[6].y, t2d[5].width, t2d[5].height), t2d[6]);
            GUI.DrawTexture(new Rect(pos[7].x, pos[7].y, t2d[5].width, t2d[5].height), t2d[7]);
            GUI.DrawTexture(new Rect(pos[8].x, pos[8].y, t2d[5].width, t2d[5].height), t2d[8]);
            GUI.DrawTexture(new Rect(pos[9].x, pos[9].y, t2d[5].width, t2d[5].height), t2d[9]);
            GUI.DrawTexture(new Rect(pos[10].x, pos[10].y, t2d[5].width, t2d[5].height), t2d[10]);
            GUI.DrawTexture(new Rect(pos[11].x, pos[11].y, t2d[5].width, t2d[5].height), t2d[11]);
            GUI.DrawTexture(new Rect(pos[12].x, pos[12].y, t2d[5].width, t2d[5].height), t2d[12]);
            GUI.DrawTexture(new Rect(pos[13].x, pos[13].y, t2d[5].width, t2d[5].height), t2d[13]);
            GUI.DrawTexture(new Rect(pos[14].x, pos[14].y, t2d[5].width, t2d[5].height), t2d[14]);
            GUI.DrawTexture(new Rect(pos[15].x, pos[15].y, t2d[5].width, t2d[5].height), t2d[15]);
            GUI.DrawTexture(new Rect(pos[16].x, pos[16].y, t2d[5].width, t2d[5].height), t2d[16]);
            GUI.DrawTexture(new Rect(pos[17].x, pos[17].y, t2d[5].width, t2d[5].height), t2d[17]);
            GUI.DrawTexture(new Rect(pos[18].x, pos[18].y, t2d[5].width, t2d[5].height), t2d[18]);
            GUI.DrawTexture(new Rect(pos[19].x, pos[19].y, t2d[5].width, t2d[5].height), t2d[19]);
            GUI.DrawTexture(new Rect(pos[20].x, pos[20].y, t2d[5].width, t2d[5].height), t2d[20]);
            GUI.DrawTexture(new Rect(pos[21].x, pos[21].y, t2d[5].width, t2d[5].height), t2d[21]);
            GUI.DrawTexture(new Rect(pos[22].x, pos[22].y, t2d[5].width, t2d[5].height), t2d[22]);
            GUI.DrawTexture(new Rect(pos[23].x, pos[23].y, t2d[5].width, t2d[5].height), t2d[23]);
            GUI.DrawTexture(new Rect(pos[24].x, pos[24].y, t2d[5].width, t2d[5].height), t2d[24]);
        }
        // Percentage label placed in layout coordinates plus the letterbox offsets.
        GUI.Label(new Rect(1074+winaspx,225+winaspy,50,20),string.Empty+parnum, style);

        // The CG page covers the grid while a slot is being viewed.
        if (typenum == 11 && callCG != 0) {
            GUI.DrawTexture(new Rect(pos[25].x, pos[25].y, t2d[25].width, t2d[25].height), t2d[25]);
        }
        if (blsw) {
            GUI.DrawTexture(new Rect(winaspx, winaspy, bgblack.width, bgblack.height), bgblack);
        }
        HoverChack();
    }
    /// <summary>
    /// Uses GUI.tooltip, which holds the tooltip of the control under the pointer, to highlight the
    /// hovered button. In state 3 the hovered item's nowflg becomes 1 and all others 0. A texture
    /// is reloaded only where nowflg differs from didflg, and one hover sound plays if anything
    /// became highlighted.
    /// </summary>
    private void HoverChack() {
        string tooltipString = GUI.tooltip;
        if (tooltipString != string.Empty) {
            timecount = 0.3f;
            if (typenum == 3) {
                if (tooltipString=="2") {
                    nowflg[2] = 1;
                } else {
                    nowflg[2] = 0;
                }
                if (tooltipString=="3") {
                    nowflg[3] = 1;
                } else {
                    nowflg[3] = 0;
                }
                if (tooltipString=="4") {
                    nowflg[4] = 1;
                } else {
                    nowflg[4] = 0;
                }
                // Tiles can be highlighted only when their slot is unlocked, so locked tiles keep
                // their "hide" image.
                if (tooltipString=="5" && cgsamnesw[1] == 1) {
                    nowflg[5] = 1;
                } else {
                    nowflg[5] = 0;
                }
                if (tooltipString=="6" && cgsamnesw[2] == 1) {
                    nowflg[6] = 1;
                } else {
                    nowflg[6] = 0;
                }
                if (tooltipString=="7" && cgsamnesw[3] == 1) {
                    nowflg[7] = 1;
                } else {
                    nowflg[7] = 0;
                }
                if (tooltipString=="8" && cgsamnesw[4] == 1) {
                    nowflg[8] = 1;
                } else {
                    nowflg[8] = 0;
                }
                if (tooltipString=="9" && cgsamnesw[5] == 1) {
                    nowflg[9] = 1;
                } else {
                    nowflg[9] = 0;
                }
                if (tooltipString=="10" && cgsamnesw[6] == 1) {
                    nowflg[10] = 1;
                } else {
                    nowflg[10] = 0;
                }
                if (tooltipString=="11" && cgsamnesw[7] == 1) {
                    nowflg[11] = 1;
                } else {
                    nowflg[11] = 0;
                }
                if (tooltipString=="12" && cgsamnesw[8] == 1) {
                    nowflg[12] = 1;
                } else {
                    nowflg[12] = 0;
                }
                if (tooltipString=="13" && cgsamnesw[9] == 1) {
                    nowflg[13] = 1;
                } else {
                    nowflg[13] = 0;
                }
                if (tooltipString=="14" && cgsamnesw[10] == 1) {
                    nowflg[14] = 1;
                } else {
                    nowflg[14] = 0;
                }
                if (tooltipString=="15" && cgsamnesw[11] == 1) {
                    nowflg[15] = 1;
                } else {
                    nowflg[15] = 0;
                }
                if (tooltipString=="16" && cgsamnesw[12] == 1) {
                    nowflg[16] = 1;
                } else {
                    nowflg[16] = 0;
                }
                if (tooltipString=="17" && cgsamnesw[13] == 1) {
                    nowflg[17] = 1;
                } else {
                    nowflg[17] = 0;
                }
                if (tooltipString=="18" && cgsamnesw[14] == 1) {
                    nowflg[18] = 1;
                } else {
                    nowflg[18] = 0;
                }
                if (tooltipString=="19" && cgsamnesw[15] == 1) {
                    nowflg[19] = 1;
                } else {
                    nowflg[19] = 0;
                }
                if (tooltipString=="20" && cgsamnesw[16] == 1) {
                    nowflg[20] = 1;
                } else {
                    nowflg[20] = 0;
                }
                if (tooltipString=="21" && cgsamnesw[17] == 1) {
                    nowflg[21] = 1;
                } else {
                    nowflg[21] = 0;
                }
                if (tooltipString=="22" && cgsamnesw[18] == 1) {
                    nowflg[22] = 1;
                } else {
                    nowflg[22] = 0;
                }
                if (tooltipString=="23" && cgsamnesw[19] == 1) {
                    nowflg[23] = 1;
                } else {
                    nowflg[23] = 0;
                }
                if (tooltipString=="24" && cgsamnesw[20] == 1) {
                    nowflg[24] = 1;
                } else {
                    nowflg[24] = 0;
                }
                // Set when an item changes to highlighted during this pass, so at most one hover
                // sound plays.
                int hsw = 0;
                if (nowflg[2] != didflg[2]) {
                    didflg[2] = nowflg[2];
                    if (tooltipString == "2") {
                        hsw = 1;
                        t2d[2] = LoadTexture2D("recallimage","Mode_Scene_on");
                    } else {
                        t2d[2] = LoadTexture2D("recallimage","Mode_Scene");
                    }
                }
                if (nowflg[3] != didflg[3]) {
                    didflg[3] = nowflg[3];
                    if (tooltipString == "3") {
                        hsw = 1;
                        t2d[3] = LoadTexture2D("recallimage","Mode_Sound_on");
                    } else {
                        t2d[3] = LoadTexture2D("recallimage","Mode_Sound");
                    }
                }
                if (nowflg[4] != didflg[4]) {
                    didflg[4] = nowflg[4];
                    if (tooltipString == "4") {
                        hsw = 1;
                        t2d[4] = LoadTexture2D("recallimage","Mode_Back_on");
                    } else {
                        t2d[4] = LoadTexture2D("recallimage","Mode_Back");
                    }
                }
                // The unlocked check is repeated here, so a locked tile's flags never change and
                // its texture is never replaced.
                if (nowflg[5] != didflg[5] && cgsamnesw[1] == 1) {
                    didflg[5] = nowflg[5];
                    if (tooltipString == "5") {
                        hsw = 1;
                        // The hovered tile shows the image without the "h" suffix, and the resting
                        // tile shows the "h" one that ReadThumbnail loaded.
                        t2d[5] = LoadTexture2D("Thumbnail","CG_s_01");
                    } else {
                        t2d[5] = LoadTexture2D("Thumbnail","CG_s_01h");
                    }
                }
                if (nowflg[6] != didflg[6] && cgsamnesw[2] == 1) {
                    didflg[6] = nowflg[6];
                    if (tooltipString == "6") {
                        hsw = 1;
                        t2d[6] = LoadTexture2D("Thumbnail","CG_s_02");
                    } else {
                        t2d[6] = LoadTexture2D("Thumbnail","CG_s_02h");
                    }
                }
                if (nowflg[7] != didflg[7] && cgsamnesw[3] == 1) {
                    didflg[7] = nowflg[7];
                    if (tooltipString == "7") {
                        hsw = 1;
                        t2d[7] = LoadTexture2D("Thumbnail","CG_s_03");
                    } else {
                        t2d[7] = LoadTexture2D("Thumbnail","CG_s_03h");
                    }
                }
                if (nowflg[8] != didflg[8] && cgsamnesw[4] == 1) {
                    didflg[8] = nowflg[8];
                    if (tooltipString == "8") {
                        hsw = 1;
                        t2d[8] = LoadTexture2D("Thumbnail","CG_s_04");
                    } else {
                        t2d[8] = LoadTexture2D("Thumbnail","CG_s_04h");
                    }
                }
                if (nowflg[9] != didflg[9] && cgsamnesw[5] == 1) {
                    didflg[9] = nowflg[9];
                    if (tooltipString == "9") {
                        hsw = 1;
                        t2d[9] = LoadTexture2D("Thumbnail","CG_s_05");
                    } else {
                        t2d[9] = LoadTexture2D("Thumbnail","CG_s_05h");
                    }
                }
                if (nowflg[10] != didflg[10] && cgsamnesw[6] == 1) {
                    didflg[10] = nowflg[10];
                    if (tooltipString == "10") {
                        hsw = 1;
                        t2d[10] = LoadTexture2D("Thumbnail","CG_s_06");
                    } else {
                        t2d[10] = LoadTexture2D("Thumbnail","CG_s_06h");
                    }
                }
                if (nowflg[11] != didflg[11] && cgsamnesw[7] == 1) {
                    didflg[11] = nowflg[11];
                    if (tooltipString == "11") {
                        hsw = 1;
                        t2d[11] = LoadTexture2D("Thumbnail","CG_s_07");
                    } else {
                        t2d[11] = LoadTexture2D("Thumbnail","CG_s_07h");
                    }
                }
                if (nowflg[12] != didflg[12] && cgsamnesw[8] == 1) {
                    didflg[12] = nowflg[12];
                    if (tooltipString == "12") {
                        hsw = 1;
                        t2d[12] = LoadTexture2D("Thumbnail","CG_s_08");
                    } else {
                        t2d[12] = LoadTexture2D("Thumbnail","CG_s_08h");
                    }
                }
                if (nowflg[13] != didflg[13] && cgsamnesw[9] == 1) {
                    didflg[13] = nowflg[13];
                    if (tooltipString == "13") {
                        hsw = 1;
                        t2d[13] = LoadTexture2D("Thumbnail","CG_s_09");
                    } else {
                        t2d[13] = LoadTexture2D("Thumbnail","CG_s_09h");
                    }
                }
                if (nowflg[14] != didflg[14] && cgsamnesw[10] == 1) {
                    didflg[14] = nowflg[14];
                    if (tooltipString == "14") {
                        hsw = 1;
                        t2d[14] = LoadTexture2D("Thumbnail","CG_s_10");
                    } else {
                        t2d[14] = LoadTexture2D("Thumbnail","CG_s_10h");
                    }
                }
                if (nowflg[15] != didflg[15] && cgsamnesw[11] == 1) {
                    didflg[15] = nowflg[15];
                    if (tooltipString == "15") {
                        hsw = 1;
                        t2d[15] = LoadTexture2D("Thumbnail","CG_s_11");
                    } else {
                        t2d[15] = LoadTexture2D("Thumbnail","CG_s_11h");
                    }
                }
                if (nowflg[16] != didflg[16] && cgsamnesw[12] == 1) {
                    didflg[16] = nowflg[16];
                    if (tooltipString == "16") {
                        hsw = 1;
                        t2d[16] = LoadTexture2D("Thumbnail","CG_s_12");
                    } else {
                        t2d[16] = LoadTexture2D("Thumbnail","CG_s_12h");
                    }
                }
                if (nowflg[17] != didflg[17] && cgsamnesw[13] == 1) {
                    didflg[17] = nowflg[17];
                    if (tooltipString == "17") {
                        hsw = 1;
                        t2d[17] = LoadTexture2D("Thumbnail","CG_s_13");
                    } else {
                        t2d[17] = LoadTexture2D("Thumbnail","CG_s_13h");
                    }
                }
                if (nowflg[18] != didflg[18] && cgsamnesw[14] == 1) {
                    didflg[18] = nowflg[18];
                    if (tooltipString == "18") {
                        hsw = 1;
                        t2d[18] = LoadTexture2D("Thumbnail","CG_s_14");
                    } else {
                        t2d[18] = LoadTexture2D("Thumbnail","CG_s_14h");
                    }
                }
                if (nowflg[19] != didflg[19] && cgsamnesw[15] == 1) {
                    didflg[19] = nowflg[19];
                    if (tooltipString == "19") {
                        hsw = 1;
                        t2d[19] = LoadTexture2D("Thumbnail","CG_s_15");
                    } else {
                        t2d[19] = LoadTexture2D("Thumbnail","CG_s_15h");
                    }
                }
                if (nowflg[20] != didflg[20] && cgsamnesw[16] == 1) {
                    didflg[20] = nowflg[20];
                    if (tooltipString == "20") {
                        hsw = 1;
                        t2d[20] = LoadTexture2D("Thumbnail","CG_s_16");
                    } else {
                        t2d[20] = LoadTexture2D("Thumbnail","CG_s_16h");
                    }
                }
                if (nowflg[21] != didflg[21] && cgsamnesw[17] == 1) {
                    didflg[21] = nowflg[21];
                    if (tooltipString == "21") {
                        hsw = 1;
                        t2d[21] = LoadTexture2D("Thumbnail","CG_s_17");
                    } else {
                        t2d[21] = LoadTexture2D("Thumbnail","CG_s_17h");
                    }
                }
                if (nowflg[22] != didflg[22] && cgsamnesw[18] == 1) {
                    didflg[22] = nowflg[22];
                    if (tooltipString == "22") {
                        hsw = 1;
                        t2d[22] = LoadTexture2D("Thumbnail","CG_s_18");
                    } else {
                        t2d[22] = LoadTexture2D("Thumbnail","CG_s_18h");
                    }
                }
                if (nowflg[23] != didflg[23] && cgsamnesw[19] == 1) {
                    didflg[23] = nowflg[23];
                    if (tooltipString == "23") {
                        hsw = 1;
                        t2d[23] = LoadTexture2D("Thumbnail","CG_s_19");
                    } else {
                        t2d[23] = LoadTexture2D("Thumbnail","CG_s_19h");
                    }
                }
                if (nowflg[24] != didflg[24] && cgsamnesw[20] == 1) {
                    didflg[24] = nowflg[24];
                    if (tooltipString == "24") {
                        hsw = 1;
                        t2d[24] = LoadTexture2D("Thumbnail","CG_s_20");
                    } else {
                        t2d[24] = LoadTexture2D("Thumbnail","CG_s_20h");
                    }
                }
                if (hsw == 1) {
                    CreateSeScript.instanse.LoadSE("sys_over");
                }
            }
        }
        // Resets every highlight when no tooltip has been seen for 0.3 s or the tooltip differs
        // from the one recorded at the last reset. The item still under the pointer has its nowflg
        // set again on the next pass with a tooltip, so it is highlighted again then.
        timecount -= Time.deltaTime;
        if (timecount < 0.0f || (didhover != string.Empty && didhover != tooltipString)) {
            timecount = 0.3f;
            didhover = tooltipString;
            // These resets run in every state, not only while browsing.
            if (didflg[2] == 1) {
                nowflg[2] = 0;
                didflg[2] = 0;
                t2d[2] = LoadTexture2D("recallimage","Mode_Scene");
            }
            if (didflg[3] == 1) {
                nowflg[3] = 0;
                didflg[3] = 0;
                t2d[3] = LoadTexture2D("recallimage","Mode_Sound");
            }
            if (didflg[4] == 1) {
                nowflg[4] = 0;
                didflg[4] = 0;
                t2d[4] = LoadTexture2D("recallimage","Mode_Back");
            }
            if (didflg[5] == 1) {
                nowflg[5] = 0;
                didflg[5] = 0;
                t2d[5] = LoadTexture2D("Thumbnail","CG_s_01h");
            }
            if (didflg[6] == 1) {
                nowflg[6] = 0;
                didflg[6] = 0;
                t2d[6] = LoadTexture2D("Thumbnail","CG_s_02h");
            }
            if (didflg[7] == 1) {
                nowflg[7] = 0;
                didflg[7] = 0;
                t2d[7] = LoadTexture2D("Thumbnail","CG_s_03h");
            }
            if (didflg[8] == 1) {
                nowflg[8] = 0;
                didflg[8] = 0;
                t2d[8] = LoadTexture2D("Thumbnail","CG_s_04h");
            }
            if (didflg[9] == 1) {
                nowflg[9] = 0;
                didflg[9] = 0;
                t2d[9] = LoadTexture2D("Thumbnail","CG_s_05h");
            }
            if (didflg[10] == 1) {
                nowflg[10] = 0;
                didflg[10] = 0;
                t2d[10] = LoadTexture2D("Thumbnail","CG_s_06h");
            }
            if (didflg[11] == 1) {
                nowflg[11] = 0;
                didflg[11] = 0;
                t2d[11] = LoadTexture2D("Thumbnail","CG_s_07h");
            }
            if (didflg[12] == 1) {
                nowflg[12] = 0;
                didflg[12] = 0;
                t2d[12] = LoadTexture2D("Thumbnail","CG_s_08h");
            }
            if (didflg[13] == 1) {
                nowflg[13] = 0;
                didflg[13] = 0;
                t2d[13] = LoadTexture2D("Thumbnail","CG_s_09h");
            }
            if (didflg[14] == 1) {
                nowflg[14] = 0;
                didflg[14] = 0;
                t2d[14] = LoadTexture2D("Thumbnail","CG_s_10h");
            }
            if (didflg[15] == 1) {
                nowflg[15] = 0;
                didflg[15] = 0;
                t2d[15] = LoadTexture2D("Thumbnail","CG_s_11h");
            }
            if (didflg[16] == 1) {
                nowflg[16] = 0;
                didflg[16] = 0;
                t2d[16] = LoadTexture2D("Thumbnail","CG_s_12h");
            }
            if (didflg[17] == 1) {
                nowflg[17] = 0;
                didflg[17] = 0;
                t2d[17] = LoadTexture2D("Thumbnail","CG_s_13h");
            }
            if (didflg[18] == 1) {
                nowflg[18] = 0;
                didflg[18] = 0;
                t2d[18] = LoadTexture2D("Thumbnail","CG_s_14h");
            }
            if (didflg[19] == 1) {
                nowflg[19] = 0;
                didflg[19] = 0;
                t2d[19] = LoadTexture2D("Thumbnail","CG_s_15h");
            }
            if (didflg[20] == 1) {
                nowflg[20] = 0;
                didflg[20] = 0;
                t2d[20] = LoadTexture2D("Thumbnail","CG_s_16h");
            }
            if (didflg[21] == 1) {
                nowflg[21] = 0;
                didflg[21] = 0;
                t2d[21] = LoadTexture2D("Thumbnail","CG_s_17h");
            }
            if (didflg[22] == 1) {
                nowflg[22] = 0;
                didflg[22] = 0;
                t2d[22] = LoadTexture2D("Thumbnail","CG_s_18h");
            }
            if (didflg[23] == 1) {
                nowflg[23] = 0;
                didflg[23] = 0;
                t2d[23] = LoadTexture2D("Thumbnail","CG_s_19h");
            }
            if (didflg[24] == 1) {
                nowflg[24] = 0;
                didflg[24] = 0;
                t2d[24] = LoadTexture2D("Thumbnail","CG_s_20h");
            }
        }
    }
    /// <summary>
    /// Public entry that leaves for the title screen the same way the Back button does.
    /// </summary>
    public void PushEsc() {
        typenum = 10;
        asn = 4;
    }
    public void InfoReset() {
    }
    /// <summary>
    /// Replaces the page background with an image from the bgimage folder.
    /// </summary>
    private static void ChangeBG(string file_name) {
        t2d[0] = LoadTexture2D("bgimage", file_name);
    }
    /// <summary>
    /// Reads a whole file into memory. The length cast to int assumes the file is under 2 GB.
    /// </summary>
    private static byte[] LoadBytes(string path) {
        FileStream fileStream = new FileStream (path, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(fileStream);
        byte[] ret = bin.ReadBytes ((int)bin.BaseStream.Length);
        bin.Close();
        return ret;
    }
    /// <summary>
    /// Reads a whole file like LoadBytes, then subtracts 100 from its first byte before use. Byte
    /// arithmetic wraps, so a first byte of 50 becomes 206.
    /// </summary>
    private static byte[] LoadBytesDec(string path) {
        FileStream fileStream = new FileStream (path, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(fileStream);
        byte[] ret = bin.ReadBytes ((int)bin.BaseStream.Length);
        bin.Close();
        ret[0] -= 100;
        return ret;
    }
    // フォルダ指定、ファイル名指定でテクスチャをロード
    private static Texture2D LoadTexture2D( string folder_name, string file_name ) {
        // Starts at 0x0. LoadImage resizes the texture to the image it decodes.
        Texture2D tex2D = new Texture2D(0,0);
        // Paths are resolved against the folder that contains the game's data folder. A .png is
        // read as is; otherwise a .psm of the same name is read through LoadBytesDec. If neither
        // exists, opening the .psm throws.
        url = Application.dataPath + "/../GameMaterial/" + folder_name +"/" + file_name + ".png";
        if (File.Exists(url)) {
            tex2D.LoadImage( LoadBytes( url ) );
        } else {
            url = Application.dataPath + "/../GameMaterial/" + folder_name +"/" + file_name + ".psm";
            tex2D.LoadImage( LoadBytesDec( url ) );
        }
        return tex2D;
    }
    private static void LoadCGConfig() {
         // Reads the slot-to-image config as UTF-8, splitting it into lines and dropping empty
         // ones. If the file is missing, the failure is only logged and texts keeps its previous
         // value.
         FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/recallimage/CGset");
         try {
             using (StreamReader sr = new StreamReader(fi.OpenRead(), System.Text.Encoding.UTF8)){
	             //ファイル名取得
	             char[] splitChar = {'\r','\n' };
                 texts = sr.ReadToEnd().Split(splitChar, StringSplitOptions.RemoveEmptyEntries);
             }
         }catch(FileNotFoundException){
             Debug.Log("シナリオファイルが見つかりません。");
         }
    }
    private static void LoadCGData() {
         // Reads the seen-image list from the save folder, one name per line, which must match the
         // image names in the config exactly. If the file is missing, figtexts keeps its previous
         // value.
         FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/SaveData/DidCG");
         try {
             using (StreamReader sr = new StreamReader(fi.OpenRead(), System.Text.Encoding.UTF8)){
	             //ファイル名取得
	             char[] splitChar = {'\r','\n' };
                 figtexts = sr.ReadToEnd().Split(splitChar, StringSplitOptions.RemoveEmptyEntries);
             }
         }catch(FileNotFoundException){
             Debug.Log("シナリオファイルが見つかりません。");
         }
    }
    private void SoundNameRead() {
         // Reads the system/bgm file line by line. If it is missing, soundname stays unset and the
         // parse below throws.
         FileInfo fi = new FileInfo(Application.dataPath + "/../GameMaterial/system/bgm");
         try {
             using (StreamReader sr = new StreamReader(fi.OpenRead(), System.Text.Encoding.UTF8)){
	             //ファイル名取得
	             char[] splitChar = {'\r','\n' };
                 soundname =  sr.ReadToEnd().Split(splitChar, StringSplitOptions.RemoveEmptyEntries);
             }
         }catch(FileNotFoundException){
             Debug.Log("ファイルが見つかりません。");
         }
        string[] tstrs;
        char[] pairSplitChar = {' ','='};
        // Takes the second line and splits it on spaces and '='. A line "a = b" yields ["a","b"],
        // so bgmname becomes "b".
        tstrs = soundname[1].Split(pairSplitChar,StringSplitOptions.RemoveEmptyEntries);
        bgmname = tstrs[1];
    }
}
