/*
 * Draws a scrollable backlog of past message lines over the game screen and toggles it with H, a
 * right-click or Shift+Up. Update handles the toggle and the arrow-key scrolling only while
 * CreateMessageWindowGUIScript reports no dialog. It hides the message window when the log opens
 * and restores it when the log closes. OnGUI reads entries from LoadScenarioScript and draws each
 * one as a fixed-height row, with an optional speaker button that replays the row's voice through
 * CreateVoiceScript. HoverChack uses the button tooltips to swap speaker icons and play a hover
 * sound, and Awake and ChackFullScreen compute letterbox offsets that shift every drawn rectangle
 * in fullscreen.
 */
using UnityEngine;
using System.Text.RegularExpressions;//正規表現

public class CreateScrollViewGUIScript : MonoBehaviour {
	
	/// <summary>
	/// Scroll position in pixels. Its y is the content offset, written both by the arrow keys in
	/// Update and by the scroll view in OnGUI.
	/// </summary>
	public Vector2 scrollViewVector = new Vector2(0,500);	
	public GUISkin skin;
	public GUIContent[] contents;
	GUIStyle logstyle = new GUIStyle();
	GUIStyle loggstyle = new GUIStyle();
	/// <summary>
	/// Static, so other scripts can see whether the log is open; Start resets it to false each time
	/// this object starts.
	/// </summary>
	public static bool show_flag = false;
	
	/// <summary>
	/// Set when the log is toggled, so the Up press that belongs to Shift+Up does not also scroll;
	/// it is cleared once Up is released.
	/// </summary>
	private bool firstupkey;
	
	/// <summary>
	/// Reads the whole file at path into a byte array for Texture2D.LoadImage.
	/// </summary>
	private byte[] LoadBytes(string path) {
        System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        System.IO.BinaryReader bin = new System.IO.BinaryReader(fs);
        byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);
        bin.Close();
        return result;
    }
	
	/// <summary>
	/// Per-row hover state for the speaker buttons, indexed by log row: nowflg holds this frame's
	/// hover and didflg the last state that played a sound. HoverChack walks all 110 slots.
	/// </summary>
	private int[] nowflg = new int[110]; 
	private int[] didflg = new int[110];
	private bool oldFscreen;
	private float timecount;
	private bool changechack;
	
	/// <summary>
	/// Height in pixels of one log row: row i is drawn at y = i * margin, and the scroll content is
	/// margin * entries tall.
	/// </summary>
	int	margin = 130;
	int size = 10;
    
	private Texture2D[] t2d;
	/// <summary>
	/// Letterbox offsets added to the 1280x720 layout in fullscreen; they are zero in a window.
	/// </summary>
	private float winaspx;
	private float winaspy;
	private GUIStyleState[] styleState;
	
	void Awake(){
		oldFscreen = Screen.fullScreen;
		if (Screen.fullScreen == true) { 
			// Taller than 16:9: keep the width at 1280, extend the height and put half the extra
			// on top. Example 1920x1200: 1200*16 = 19200 > 1920*9 = 17280, so tmp2 =
			// 1280*1200/1920 = 800 and winaspy = (800-720)/2 = 40.
			if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
				float tmp = 1280 * Screen.currentResolution.height;
				float tmp2 = tmp / Screen.currentResolution.width;
				winaspy = (tmp2-720f)/2f;
			} else { 
				// Otherwise keep the height at 720 and split the extra width. For 2560x1080, tmp2
				// = 720*2560/1080 ≈ 1706.7, so winaspx ≈ 213.3.
				float tmp = 720 * Screen.currentResolution.width;
				float tmp2 = tmp / Screen.currentResolution.height;
				winaspx = (tmp2-1280f)/2f;
			}
		}
	}

	void Start () {
		show_flag = false;
		t2d = new Texture2D[size];
		
		styleState = new GUIStyleState[size];
		for (int i = 0; i < size; i++) { 
			t2d[i] = new Texture2D(0,0);
			styleState[i] = new GUIStyleState();
		}
		// Slot roles as OnGUI uses them: 0 background, 2 and 3 up/down indicators, 4 and 5 speaker
		// idle/hover, 6 row frame, 7 scroll bar.
		t2d[0].LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/sysimage/bg_history.png"));	
		t2d[1].LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/sysimage/backlog_min.png"));	
		t2d[2].LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/sysimage/sb_up.png"));
		t2d[3].LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/sysimage/sb_down.png"));
		t2d[4].LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/sysimage/Sys_speaker.png"));	
		t2d[5].LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/sysimage/Sys_speaker_on.png"));
		t2d[6].LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/sysimage/backlog_min1.png"));
		t2d[7].LoadImage(LoadBytes(Application.dataPath +"/../GameMaterial/sysimage/sb_bar.png"));
		logstyle = new GUIStyle();
		logstyle.fontSize = 20;
		logstyle.richText = true;
		logstyle.wordWrap=true;
		logstyle.alignment = TextAnchor.UpperLeft;
		logstyle.normal.textColor = Color.white;
	}

	void Update () {
		// All log input is ignored while the message window reports an open dialog, but the
		// fullscreen check below still runs.
		if(CreateMessageWindowGUIScript.instanse.DialogSwitch==false){
			if(changechack == true){
				if(show_flag){
					changechack = false;
				}
				if(show_flag==false){
				}
				changechack = false;
			}
			// show_msg_window receives the old show_flag before it is flipped. Opening the log
			// (false to true) therefore hides the message window, and closing it shows the window
			// again. changechack makes this frame's OnGUI jump to the last rows.
			if (Input.GetKeyDown(KeyCode.H) || Input.GetMouseButtonUp(1) || ((Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift)) && Input.GetKeyDown(KeyCode.UpArrow))) { 
				CreateSeScript.instanse.LoadSE("sys_no");
				CreateMessageWindowGUIScript.instanse.show_msg_window = show_flag ;
				CreateMessageWindowGUIScript.instanse.ChengeActive(show_flag);
				show_flag = !show_flag ;
				changechack = true;
				
				firstupkey = true;
			}
			if(firstupkey == true){
				if(Input.GetKey(KeyCode.UpArrow)==false){
					firstupkey = false;
				}
			}
			else{
				    // Scrolling applies only with five or more entries: 4 rows take 520 px and fit
				    // in the 640 px view, while 5 rows take 650 px.
				    if (LoadScenarioScript.ShowLogLength() > 4) {
				        // A press moves one 20 px step, and a held key keeps stepping 20 px per
				        // frame through the GetKey branches. Up is checked first, so it wins if
				        // both keys are held. The down limit is margin * entries, e.g. 780 for 6
				        // entries.
				        if (Input.GetKeyDown(KeyCode.UpArrow)) {
				            if (scrollViewVector.y > 0) { 
				                scrollViewVector.y = scrollViewVector.y - 20;
				            }
				        }else if(Input.GetKeyDown(KeyCode.DownArrow)){
				            if (scrollViewVector.y < (margin*LoadScenarioScript.ShowLogLength())) {   
				                scrollViewVector.y = scrollViewVector.y + 20;
				            }
				        }else if (Input.GetKey(KeyCode.UpArrow)) {
				            if (scrollViewVector.y > 0) { 
				                scrollViewVector.y = scrollViewVector.y - 20;
				            }
				        }else if(Input.GetKey(KeyCode.DownArrow)){
				            if (scrollViewVector.y < (margin*LoadScenarioScript.ShowLogLength())) {   
				                scrollViewVector.y = scrollViewVector.y + 20;
				            }
				        }
				    }
			}
		}
		
		
		ChackFullScreen();
	}
	/// <summary>
	/// Acts only when Screen.fullScreen changes. Entering fullscreen sets a mode 1280 wide or 720
	/// high, extended to the monitor's aspect, and recomputes the matching offset. Leaving
	/// fullscreen goes back to a 1280x720 window and clears both offsets.
	/// </summary>
	void ChackFullScreen(){
		if(oldFscreen!=Screen.fullScreen) { 
			oldFscreen=Screen.fullScreen; 
		    if (Screen.fullScreen == true) { 
		        if (Screen.currentResolution.height * 16 > Screen.currentResolution.width * 9) {
		            float tmp = Screen.width * Screen.currentResolution.height;
					float tmp2 = tmp / Screen.currentResolution.width;
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution(1280, (int)tmp2, true);
					winaspy = (tmp2-720f)/2f;
		        } else { 
		            float tmp = Screen.height * Screen.currentResolution.width;
					float tmp2 = tmp / Screen.currentResolution.height;
					Screen.SetResolution(1280, 720, false);
					Screen.SetResolution((int)tmp2, 720, true);
					winaspx = (tmp2-1280f)/2f;
		        }
		    } else { 
		        Screen.SetResolution(1280, 720, false);
		        winaspx = 0;
		        winaspy = 0;
		    }
		}
	}
	
	void OnGUI () {
		// Depth 1 puts the log behind GUI drawn at depth 0, such as the dialog in
		// InformationScript.
		GUI.depth = 1;
		if (show_flag == true) { 
			GUI.DrawTexture(new Rect(winaspx, winaspy, t2d[0].width, t2d[0].height), t2d[0]);
			// The 638 px scroll bar image sits on the right edge and is drawn only when scrolling
			// is possible (more than 4 entries).
			if(LoadScenarioScript.ShowLogLength()>4){GUI.DrawTexture(new Rect(1280-t2d[7].width + winaspx, 61f + winaspy, t2d[7].width, 638), t2d[7]);}			
			// The viewport is 1280x640 starting at y 60. The content is margin * entries tall, so
			// rows below the first 640 px are reached by scrolling.
			scrollViewVector  = GUI.BeginScrollView (new Rect (0+winaspx, 60f + winaspy, 1280, 640), scrollViewVector, new Rect(0,0,1180, margin * LoadScenarioScript.ShowLogLength()));
			if(changechack == true){scrollViewVector.y = margin * LoadScenarioScript.ShowLogLength();}
				for(int i=0;i<LoadScenarioScript.ShowLogLength();i++){
					GUI.DrawTexture(new Rect((1280-t2d[6].width)/2, i * margin, t2d[6].width,t2d[6].height), t2d[6]);
					GUI.Label(new Rect((1280 - t2d[6].width)/2+20,i * margin +15,t2d[6].width-40,t2d[6].height-40),LoadScenarioScript.ShowLog(i),logstyle);
					// Only entries for which ShowLogi returns 1 get a speaker button. Its tooltip
					// is the row index as text, which HoverChack matches in order to pick icon 5
					// while the row is hovered.
					if(LoadScenarioScript.ShowLogi(i)==1){
						if(nowflg[i]==0){
							// A click counts only if a left-button release also happens this
							// frame; then the row's voice is loaded and played.
							if (GUI.Button(new Rect((1280 - t2d[6].width)/2-t2d[4].width-20,i * margin+(t2d[6].height-t2d[4].height)/2,t2d[4].width,t2d[4].height), new GUIContent(t2d[4], i+""), loggstyle) && (Input.GetMouseButtonUp(0))) { 
			                	CreateVoiceScript.instanse.LoadSound(LoadScenarioScript.ShowLogv(i));
			            	}       
			            }else{
			            	if (GUI.Button(new Rect((1280 - t2d[6].width)/2-t2d[5].width-20,i * margin+(t2d[6].height-t2d[5].height)/2,t2d[5].width,t2d[5].height), new GUIContent(t2d[5], i+""), loggstyle) && (Input.GetMouseButtonUp(0))) { 
			                	CreateVoiceScript.instanse.LoadSound(LoadScenarioScript.ShowLogv(i));
			            	}     
			            }
			        }
				}
			GUI.EndScrollView ();
			if(LoadScenarioScript.ShowLogLength()>4){
				// The up indicator hides at the top. The down indicator hides when y equals the
				// content height minus 640, e.g. 6 rows: 780 - 640 = 140.
				if(scrollViewVector.y!=(0)){GUI.DrawTexture(new Rect(1280-t2d[2].width + winaspx,60f + winaspy,t2d[2].width,t2d[2].height), t2d[2]);}
				if(margin * LoadScenarioScript.ShowLogLength()-640!=(scrollViewVector.y)){GUI.DrawTexture(new Rect(1280-t2d[3].width + winaspx,700-t2d[3].height + winaspy,t2d[3].width,t2d[3].height), t2d[3]);}
			}
			HoverChack();
	   }
	}
	/// <summary>
	/// Turns GUI.tooltip into per-row hover flags. A non-empty tooltip marks only the row whose
	/// index text matches, and plays sys_over for each slot whose flag changed. An empty tooltip
	/// lets a 0.3 s grace timer run out; then all flags clear, and later checks come every 1 s.
	/// </summary>
	void HoverChack() {
         string name = GUI.tooltip ;
            if (name != string.Empty) {
                timecount = 0.3f;
                for(int i=0;i<110;i++){
                    if (name == (string.Empty+i)) {
                        nowflg[i] = 1;
                    } else {
                        nowflg[i] = 0;
                    }
                    if (nowflg[i] != didflg[i]) {
                        didflg[i] = nowflg[i];
                        CreateSeScript.instanse.LoadSE("sys_over");
                    }
                }
            } else {
                timecount -= Time.deltaTime;
                if (timecount < 0) {
                    timecount = 1.0f;
                    for(int i=0;i<110;i++){
	                    if (didflg[i] == 1) {
	                        nowflg[i] = 0;
	                        didflg[i] = 0;
	                    }
                    }
                }
        }
	}
}
