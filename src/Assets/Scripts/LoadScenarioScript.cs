/*
 * Loads a line-based scenario script, either plain UTF-8 text or a Base64 file decrypted with
 * Rijndael, into a static array of lines, and walks it with one shared cursor, text_num.
 * GetShowText moves the cursor forward. It skips comment lines, sends bracketed commands to
 * CheckProgram, and returns the next displayable line with line breaks added. GetShowTextLength,
 * called afterwards, reports that line's length plus the number of breaks added. Commands drive
 * other scene singletons and the save system, fill a 100-entry backlog, keep one read flag per
 * line, manage 20 named integer variables for if/eval branching, and queue scene changes that
 * Update performs once a timer runs down. All state is static, so Awake (ReadFile, ResetVariable)
 * must run before any static getter touches texts.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

public class LoadScenarioScript : MonoBehaviour {
	/// <summary>
	/// Index into texts of the line being processed; every static method reads or moves it, and
	/// other scripts can set it through SendTextNum.
	/// </summary>
	static int text_num;
	static string[] texts;//Sccenario text
	/// <summary>
	/// One character per scenario line, '0' or '1', indexed like texts; GetShowText parses these
	/// characters with int.Parse, so any string loaded through SendDidLoadData must keep that form.
	/// </summary>
	static StringBuilder did_read;
	/// <summary>
	/// Number of wrap points found by the last GetShowText; GetShowTextLength adds it once and then
	/// clears it.
	/// </summary>
	private static int changenum = 0;
	/// <summary>
	/// Speaker name set by OnName; it is prefixed to the next backlog entry and cleared after that
	/// line is returned.
	/// </summary>
	private static string LastName = string.Empty;
    /// <summary>
    /// Jump target from PlayerPrefs; a non-empty value means replay mode, where SceneEnd returns to
    /// SceneMode.
    /// </summary>
    private static string stj = string.Empty;
    private static string lebelname = string.Empty;
    /// <summary>
    /// Countdown for a queued scene load; starting from 1.0, the load fires about half a second
    /// after acrossnow is set, while the end commands set it to 0 so the load fires on the next
    /// frame.
    /// </summary>
    private static float acrosstimer = 1.0f;
    private static bool acrossnow = false;
	/// <summary>
	/// Backlog of shown lines; log_num is the slot the next line will take, and logs_vs/log_voice
	/// at that slot describe that pending line.
	/// </summary>
	public static string[] logs = new string[100];//ログテキスト[]
	public static int[] logs_vs = new int[100];//0・・voiceなし　1・・voiceあり
	public static string[] log_voice = new string[100];//voice名保存
	public static int log_num;
	/// <summary>
	/// Per-line flag set to 1 whenever GetShowText reaches a line; sized to texts in ReadFile.
	/// </summary>
	public static int[] didreadnum;//既読判定用配列[]
    private bool first = true;
    private static string GameFrom = string.Empty;

	/// <summary>
	/// Variables use parallel arrays; the name "empty" marks a free slot, and VariableNamechack
	/// depends on that marker.
	/// </summary>
	private static int[] VariableNum = new int[20];
	private static string[] VariableName = new string[20];
    private int cfwcnt;
    private float feedcnt;

    /// <summary>
    /// Choice labels returned by CreateDialog and handed on to the message window.
    /// </summary>
    private static string[] jumpstg = new string [20];

	// Use this for initialization
	void Awake()//Scene開始
	{
		// The cursor and backlog count are reset before loading, so the read-flag setup and
		// LoadDidRead run on a fresh scenario; Start runs after Awake, so its jump can already
		// search texts.
		text_num = 0;	
		log_num = 0;
		ReadFile();
		ResetVariable();
    }

    void Start()//Scene開始
	{
        // When "from" is "SceneMode", the cursor moves to the line that equals the "jumptarget"
        // key before playback begins.
        GameFrom = PlayerPrefs.GetString("from");
        stj = PlayerPrefs.GetString("jumptarget");
        if (GameFrom == "SceneMode")//SceneSelectで来た場合
        {
            SenarioJump(stj);
        }
        // Slots hold "empty" and 0 until lines are logged; resetlog does the same and also zeroes
        // log_num.
        for (int i = 0;i < 100;i++)//ログ再生初期化
        {
            logs_vs[i] = 0;
            logs[i] = "empty";
            log_voice[i] = "empty";
        }
        lebelname = string.Empty;
        acrossnow = false;
        acrosstimer = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (first)
        {
            first = false;
        }

        if (acrossnow)
        {
            // The scene loads once the timer falls below 0.5 and a target name is set; the timer
            // is then set back to 1.0 while acrossnow stays true.
            acrosstimer -= Time.deltaTime;
            if (acrosstimer < 0.5 && lebelname != string.Empty)
            {
                Application.LoadLevel(lebelname);
                acrosstimer = 1.0f;
            }
        }
    }

    //
    //シナリオファイルの読み込み
    //
    void ReadFile()
	{
        string aData;
        // The scenario folder sits beside the data folder, one level above Application.dataPath.
        aData = Application.dataPath + "/../GameMaterial/data.txt";

        if (File.Exists(aData))
        {
            FileInfo f = new FileInfo(aData);
            try
            {
                using (StreamReader sr = new StreamReader(f.OpenRead(), Encoding.UTF8))
                {
                    // Splitting on CR and LF with RemoveEmptyEntries drops blank lines and handles
                    // CRLF files, so line indices, read flags and label searches count only
                    // non-empty lines.
                    texts = sr.ReadToEnd().Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
                    didreadnum = new int[texts.Length];
                }
            }
            catch (FileNotFoundException)
            {
                Debug.Log("シナリオファイルが見つかりません。");
            }
        }
        else
        {
            // If data.txt is absent, data.dsm is read as Base64 text and decrypted; a malformed or
            // wrongly keyed file makes the Base64 or crypto call throw.
            aData = Application.dataPath + "/../GameMaterial/data.dsm";
            StreamReader reader = new StreamReader(@aData);
            string input = reader.ReadToEnd();
            reader.Close();

            string decryptString = DecryptString(input, "pass");

            texts = decryptString.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            didreadnum = new int[texts.Length];
        }

		// Builds a read-flag string with one '0' per line, for example "000" for three lines.
		string didreadswitch = string.Empty;
		for (int i = 0 ; i < texts.Length ; i ++)
		{
			didreadnum[i] = 0;
            didreadswitch = didreadswitch + "0";
        }
		did_read = new StringBuilder(didreadswitch);

		// Called only after did_read exists, so the save script can replace it with stored flags.
		QSaveQLoadScript.instanse.LoadDidRead();
	}

    //
    // 文字列を復号化
    //
    public static string DecryptString(string sourceString, string password)
    {
        // Uses the RijndaelManaged defaults (256-bit key, 128-bit block, CBC, PKCS7), so the
        // derived key is 32 bytes and the IV 16 bytes.
        var rijndael = new RijndaelManaged();

        // パスワードから暗号化キー、初期化ベクトルを生成する
        byte[] key, iv;
        GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
        rijndael.Key = key;
        rijndael.IV = iv;


        // 文字列をBase64でデコードしてバイト配列に隠蔽した暗号文を作成
        var encrypted = Convert.FromBase64String(sourceString);

        // 複合化
        ICryptoTransform decryptor = rijndael.CreateDecryptor();
        // TransformFinalBlock decrypts everything in one call and checks padding, throwing a
        // CryptographicException if the key or data do not match.
        byte[] plain = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
        decryptor.Dispose();
        
        // バイト配列として隠蔽された平文を文字列に戻す
        return Encoding.UTF8.GetString(plain);
    }

    /// <summary>
    /// PBKDF2 through Rfc2898DeriveBytes with a fixed salt and 1000 iterations; the key and IV are
    /// read one after another from the same derived stream, so the IV is the bytes that follow the
    /// key, and swapping the two calls would change both values.
    /// </summary>
    private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        var saltValueBytes = Encoding.UTF8.GetBytes("saltは必ず8バイト以上");
        var rfc2898 = new Rfc2898DeriveBytes(password, saltValueBytes);
        rfc2898.IterationCount = 1000;
        key = rfc2898.GetBytes(keySize / 8);
        iv = rfc2898.GetBytes(blockSize / 8);
    }

    //
    // Senarioを開く
    //
    public static int GetShowTextLength()
	{
		// The cursor still points at the raw line GetShowText returned, so this is its unwrapped
		// length plus the wrap count; changenum is cleared so the count is added only once.
		int sendi = changenum;
		changenum = 0;
		return texts[text_num].Length + sendi;
	}

	public static string GetShowText()
	{
		string sendText = " ";
		string aichir = "0";
		while(true)
		{
			// Each pass reads the line under the cursor; lines are never empty because of the
			// split in ReadFile, so Substring(0,1) has a character to take.
			sendText = texts[text_num];
			string aiCheck = sendText.Substring(0,1);
			string aiCheck1 = sendText.Substring((sendText.Length - 1),1);
			didreadnum [text_num] = 1;
			// If a flag exists for the next line, that flag goes to the message window as didc,
			// and the current flag becomes '1' (Replace searches only the one character at
			// text_num). For example, with "0110" and text_num 0, didc becomes 1 and the string
			// becomes "1110"; on the last line nothing is read or marked.
			string aichir1 = did_read.ToString();
			if(aichir1.Length != 0)
			{
				int aiintg = text_num + 1;
				if(aichir1.Length > aiintg)
				{
					string aichir2 = aichir1.Substring(aiintg,1);
					int intg = int.Parse(aichir2);
					aichir2 = aichir1.Substring(text_num,1);
					int intg2 = int.Parse(aichir2);
					CreateMessageWindowGUIScript.instanse.didc = intg;
					did_read = did_read.Replace("0","1", text_num,1);
				}
			}
			// Lines starting with ; * @ or / are skipped by moving the cursor on and looping.
			if (aiCheck.Equals(";") || aiCheck.Equals("*") || aiCheck.Equals("@") || aiCheck.Equals("/"))//コメント
			{
				text_num = text_num + 1;
			}
			else if(sendText.IndexOf("SceneEnd") != -1 && stj != string.Empty)//SceneModeから来た場合
            {
                CreateMessageWindowGUIScript.instanse.stopscenario();
                FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0.0f);
                lebelname = "SceneMode";
                acrossnow = true;
                aichir = "3000";
                CreateMessageWindowGUIScript.instanse.WaitTime(aichir);
                return string.Empty;
            }
			else if(sendText.IndexOf("[wait time=") != -1)//「waittime」
			{
				CreateMessageWindowGUIScript.instanse.show_msg_window=false;
				CreateMessageWindowGUIScript.instanse.show_name_window=false;
                aichir = WaitTimeCount(sendText);
                CreateMessageWindowGUIScript.instanse.WaitTime(aichir);
                return string.Empty;
			}
			else if(sendText.Equals("[SQ]"))//「SelectDialog」
			{
				CreateMessageWindowGUIScript.instanse.show_skip=false;
				SelectDialog();
				CreateMessageWindowGUIScript.instanse.stopscenario();
				serectreturn();
				ShowTextNumMinas();
                CreateMessageWindowGUIScript.instanse.WaitTime(aichir);
                return string.Empty;
			}
			else if(aiCheck.Equals("["))
			{
				// Every bracket in the line is removed, not only the outer pair, before the
				// command is parsed.
				sendText = sendText.Replace("[",string.Empty);
				sendText = sendText.Replace("]",string.Empty);
				CheckProgram(sendText);
				// CheckProgram may already have moved the cursor, so a jump to label line L
				// resumes at L+1, and a failed if resumes after its [endif].
				text_num = text_num + 1;
			}
			else
			{
				// When log_num reaches 100, every entry shifts down one, entry 0 is dropped and
				// log_num returns to 99, so the newest line always sits in the last slots.
				logs[log_num] = LastName + sendText;
				log_num ++;
				if(log_num > 99)
				{
					for(int i = 0;i < 99;i ++)
					{
						logs[i] = logs[i + 1];
						logs_vs[i] = logs_vs[i + 1];
						log_voice[i] = log_voice[i + 1];
					}
					log_num --;
				}
				// Clears the voice data of the next pending slot, so a pv command read before the
				// next text line tags that line.
				logs_vs[log_num] = 0;
				log_voice[log_num] = "empty";
				break;
			}
		}
		// Read flags and the last text are saved after every displayed line, before wrapping, so
		// the save script gets the unwrapped text.
		QSaveQLoadScript.instanse.SaveDidRead();
        QSaveQLoadScript.instanse.SendLastText(sendText);
		LastName = string.Empty;
		//改行
		if(sendText.Length > 30)
		{
			string aichecktg = sendText.Substring(30,1);//１行目&２行目
            string aichecktg1 = sendText.Substring(29, 1);

            string aichg = string.Empty;
			string aichg1 = string.Empty;
			string aichg2 = string.Empty;
			string aichg3 = string.Empty;
            string aichg4 = string.Empty;

            if (aichecktg.Equals("、") || aichecktg.Equals("。") || aichecktg.Equals("）") || aichecktg.Equals("」") || aichecktg1.Equals("（") || aichecktg1.Equals("「"))
            {
                aichg = sendText.Substring(0,29);//１行目
                aichg1 = sendText.Substring(29);//２行目残り

                changenum ++;

				if(aichg1.Length > 30)//３行目>
				{
					aichecktg = aichg1.Substring(30,1);
                    aichecktg1 = aichg1.Substring(29, 1);

                    if (aichecktg.Equals("、") || aichecktg.Equals("。") || aichecktg.Equals("）") || aichecktg.Equals("」") || aichecktg1.Equals("（") || aichecktg1.Equals("「"))
                    {
                        aichg2 = aichg1.Substring(29);//３行目
                        aichg1 = aichg1.Substring(0, 29);//２行目

                        changenum ++;

                        if (aichg2.Length > 30)//４行目>
						{
							aichecktg = aichg2.Substring(30,1);
                            aichecktg1 = aichg2.Substring(29, 1);

                            if (aichecktg.Equals("、") || aichecktg.Equals("。") || aichecktg.Equals("）") || aichecktg.Equals("」") || aichecktg1.Equals("（") || aichecktg1.Equals("「"))
                            {
								aichg3 = aichg2.Substring(29);//４行目
								aichg2 = aichg2.Substring(0,29);//３行目

								changenum ++;

                                if (aichg3.Length > 30)//５行目>
								{
									aichecktg = aichg3.Substring(30,1);
                                    aichecktg1 = aichg3.Substring(29, 1);

                                    if (aichecktg.Equals("、") || aichecktg.Equals("。") || aichecktg.Equals("）") || aichecktg.Equals("」") || aichecktg1.Equals("（") || aichecktg1.Equals("「"))
                                    {
										aichg4 = aichg3.Substring(29);//５行目
										aichg3 = aichg3.Substring(0,29);//４行目

										changenum ++;
                                    }
                                }
                            }
                        }
                    }
                }

				// Always joins five pieces with four newlines, so unused pieces leave trailing
				// empty lines.
				sendText = aichg + "\n" + aichg1 + "\n" + aichg2 + "\n" + aichg3 + "\n" + aichg4;
			}
        }
        return sendText;
	}
	
	/// <summary>
	/// Command arguments are read by position: after quotes become spaces and the text is split on
	/// spaces and '=', token 0 is the command, and the first, second and third attribute values are
	/// tokens 2, 4 and 6. An argument that is missing makes the index throw.
	/// </summary>
	static void CheckProgram( string stg)
	{
		string[] aistg;
		char[] sptchar = new char[] {' ','='};//判断文字の条件を設定
        stg = stg.Replace('\'', ' ');
        stg = stg.Replace('"', ' ');
        stg = stg.Replace('“', ' ');
        stg = stg.Replace('”', ' ');
        aistg = stg.Split(sptchar, System.StringSplitOptions.RemoveEmptyEntries);//文章を条件で分割
        // The raw tokens go to AutoSave before any command takes effect.
        QSaveQLoadScript.instanse.AutoSave(aistg);
        if (aistg[0].Equals("BG"))//「Changebg」
		{
			Sprite2DBGImageScript.instanse.ChangeBG(aistg[2]);
		}
        else if (aistg[0].Equals("Event"))//「Changebg」
        {
            // Event records the image as seen before showing it as the background.
            QSaveQLoadScript.instanse.SaveDidCG(aistg[2]);
            Sprite2DBGImageScript.instanse.ChangeBG(aistg[2]);
        }
        else if(aistg[0].Equals("FG"))//「FG」立ち絵の表示
		{
            // Token 6 picks the sprite slot by case-insensitive exact match, so "L" does not match
            // "LL".
            if (string.Compare("C", aistg[6], true) == 0)
            {
                Sprite2DTestScript.instanseC.ShowFGImage(aistg[2], aistg[4]);
            }
            if (string.Compare("LL", aistg[6], true) == 0)
            {
                Sprite2DTestScript.instanseLL.ShowFGImage(aistg[2], aistg[4]);
            }
            if (string.Compare("RR", aistg[6], true) == 0)
            {
                Sprite2DTestScript.instanseRR.ShowFGImage(aistg[2], aistg[4]);
            }
            if (string.Compare("L", aistg[6], true) == 0)
            {
                Sprite2DTestScript.instanseL.ShowFGImage(aistg[2], aistg[4]);
            }
            if (string.Compare("R", aistg[6], true) == 0)
            {
                Sprite2DTestScript.instanseR.ShowFGImage(aistg[2], aistg[4]);
            }
		}
		else if(aistg[0].Equals("FO"))//「FO」立ち絵の削除
		{
			if(string.Compare("C",aistg[2],true) == 0)//全部大文字小文字を無視して比較
			{
				Sprite2DTestScript.instanseC.HideFGImage();
			}
			if(string.Compare("LL",aistg[2],true) == 0)//全部大文字小文字を無視して比較
			{
				Sprite2DTestScript.instanseLL.HideFGImage();
			}
			if(string.Compare("RR",aistg[2],true) == 0)//全部大文字小文字を無視して比較
			{
				Sprite2DTestScript.instanseRR.HideFGImage();
			}
			if(string.Compare("L",aistg[2],true) == 0)//全部大文字小文字を無視して比較
			{
				Sprite2DTestScript.instanseL.HideFGImage();
			}
			if(string.Compare("R",aistg[2],true) == 0)//全部大文字小文字を無視して比較
			{
				Sprite2DTestScript.instanseR.HideFGImage();
			}
		}
		else if(aistg[0].Equals("plbgm"))//「plbgm」BGMの再生
		{
			CreateSoundScript.instanse.LoadSoundIn(aistg[2]);
		}
		else if(aistg[0].Equals("stbgm"))//「stbgm」BGMの停止
		{
			CreateSoundScript.instanse.StopSound();
		}
		else if(aistg[0].Equals("ps"))//「ps」SEの再生
		{
            CreateSeScript.instanse.LoadSE(aistg[2]);
		}
		else if(aistg[0].Equals("stse"))//「stse」SEの停止
		{
            CreateSeScript.instanse.StopSE();
		}
		else if(aistg[0].Equals("pv"))//「pv」voiceの再生
		{
			// Voice data goes to the pending backlog slot, which belongs to the next text line.
			logs_vs[log_num] = 1;
			log_voice[log_num] = aistg[2];
			CreateVoiceScript.instanse.LoadSound(aistg[2]);
		}
		else if(aistg[0].Equals("OnName"))//「nameシナリオウインドウ表示」
		{
			LastName = aistg[2];
			CreateMessageWindowGUIScript.instanse.ShowName(aistg[2]);
		}
		else if(aistg[0].Equals("cpg1"))//「nameシナリオウインドウ非表示」
		{
			CreateMessageWindowGUIScript.instanse.show_name_window=false;
		}
		else if(aistg[0].Equals("cpg"))//「nameシナリオウインドウ非表示」
		{
			CreateMessageWindowGUIScript.instanse.show_name_window=false;
		}
		else if(aistg[0].Equals("cpgQ"))
		{
		}
		else if(aistg[0].Equals("OnMes"))//「msgシナリオウインドウ表示」
		{
			CreateMessageWindowGUIScript.instanse.show_msg_window=true;
			CreateMessageWindowGUIScript.instanse.show_name_window=false;
		}
		else if(aistg[0].Equals("jump"))//「シナリオを移動する。」
		{
			// The cursor lands on the label line itself; GetShowText's increment then moves past
			// it.
			SenarioJump(aistg[2]);	
		}
		else if(aistg[0].Equals("SQ"))//「SQ」
		{
			SelectDialog();
		}
		else if(aistg[0].Equals(";//") || aistg[0].Equals(";"))//「コメント」
		{	
		}
        else if (aistg[0].Equals("end"))
        {
            CreateMessageWindowGUIScript.instanse.show_msg_window = false;
            CreateMessageWindowGUIScript.instanse.show_name_window = false;
            CreateMessageWindowGUIScript.instanse.stopscenario();
            CreateMessageWindowGUIScript.instanse.callbk();
            FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0.0f);
            lebelname = "EndingScene";
            // A timer of 0 makes Update load the scene on the next frame rather than after the
            // half-second delay.
            acrosstimer = 0.0f;
            acrossnow = true;
        }
        else if (aistg[0].Equals("badend"))
        {
            CreateMessageWindowGUIScript.instanse.show_msg_window = false;
            CreateMessageWindowGUIScript.instanse.show_name_window = false;
            CreateMessageWindowGUIScript.instanse.stopscenario();
            CreateMessageWindowGUIScript.instanse.callbk();
            FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0.0f);
            // badend returns to GameTitle and also stops the voice, unlike end.
            lebelname = "GameTitle";
            acrosstimer = 0.0f;
            acrossnow = true;
            CreateVoiceScript.instanse.StopVoice();
        }
        else if(aistg[0].Equals("Ending_SetUp"))//「end」scene移動
        {
            CreateMessageWindowGUIScript.instanse.show_msg_window = false;
            CreateMessageWindowGUIScript.instanse.show_name_window = false;
            // Ending_SetUp stores token 2 as an ending flag before moving to EndingScene.
            QSaveQLoadScript.instanse.EndingFlgSave(aistg[2]);
            CreateMessageWindowGUIScript.instanse.stopscenario();
            CreateMessageWindowGUIScript.instanse.callbk();
            FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0.0f);
            lebelname = "EndingScene";
            acrosstimer = 0.0f;
            acrossnow = true;
        }
        else if(aistg[0].Equals("clif"))
        {
            // clif skips its block when the named ending flag is not set.
            ConditionalClesrBranch(aistg[2]);
        }
        else if(aistg[0].Equals("if"))
        {
            ConditionalBranch();
        }
        else if (aistg[0].Equals("endif"))
        {
        }
        else if (aistg[0].Equals("s"))
        {
            CreateMessageWindowGUIScript.instanse.stopscenario();
        }
        else if (aistg[0].Equals("SceneEnd"))
        {
            if(stj != string.Empty)//SceneModeから来た場合
            {
                CreateMessageWindowGUIScript.instanse.WaitTime("1000");
                FadeInOutScript.StartAlphaFade(Color.black, false, 2f, 0.0f);
                lebelname = "SceneMode";
                acrossnow = true;
                Resources.UnloadUnusedAssets();
            }
            else
            {
                // Outside replay mode, the scene name in token 2 is recorded as seen.
                QSaveQLoadScript.instanse.SaveDidScene(aistg[2]);
            }
        }
        else if (aistg[0].Equals("wait"))
        {
        }
        else if (aistg[0].Equals("DQ"))
        {
        }
        else if (aistg[0].Equals("eval"))
        {
			// VariableOperate parses texts[text_num] again, so the cursor must still be on the
			// eval line.
			VariableOperate();
        }
        else if (aistg[0].Equals("sysbtopt"))
        {
        }
        else if (aistg[0].Equals("position"))
        {
        }
        else if (aistg[0].Equals("wm"))
        {
            UnityEngine.Debug.Log("call");
        }
        else if (aistg[0].Equals("current"))
        {
        }
        else
        {	
			// An unknown command is logged with its tokens joined by spaces; playback still
			// continues past it.
			string aiger = string.Empty;
			for(int i = 0; i < aistg.Length; i ++)
			{
				aiger = aiger + aistg[i];
				aiger = aiger + " ";
			}
            Debug.LogError("error : " + aiger);
        }
    }

    //
    // text_numを１つ戻す
    //
    public static void ShowTextNumMinas()
	{
		text_num -= 1;
	}

    //
    // text_numを１つプラスする
    //
    public static void ShowTextNumPlus()
	{
		text_num += 1;
	}

	//
	// ログの長さを送る
	//
	public static int ShowLogLength()
	{
		return log_num;
	}
	
	//
	// 表示すべきログを送る
	//
	public static string ShowLog(int num)
	{
		// The index is not range-checked, so it must be 0 to 99.
		return logs[num];
	}

	//
	// 表示すべきログの再生の　有　無　を送る
	//
	public static int ShowLogi(int num)
	{
		return logs_vs[num];
	}
	
	//
	// 表示すべきログの再生voice名を送る
	//
	public static string ShowLogv(int num)
	{
		return log_voice[num];
	}

	//
	// text_numを送る
	//
	public static int ReturnTextNum()
	{
		return text_num;
	}
	
	//
	// text_numを受け取る
	//
	public static void SendTextNum(int sendnum)
	{
		// Sets the cursor directly; the value must be a valid index into texts before GetShowText
		// runs.
		text_num = sendnum;
	}

	//
	// セレクトダイヤログ後に戻る
	//
	static void serectreturn()
	{
		// Walks back to the nearest [SQ] at or before the cursor, then one line further; with no
		// [SQ] above, the index goes negative and throws.
		while(true)
		{
			if(texts[text_num].Equals("[SQ]"))
			{
				break;
			}
			text_num -= 1;
		}
		text_num -= 1;
	}

	//
	// 既読の情報を送る
	//
	public static string SenddidreadNum()
	{
		return did_read.ToString();
	}

	//
	// 既読の情報を受け取る
	// 
	public static void SendDidLoadData(string readed)
	{
		// Replaces the read flags wholesale; the string needs one digit per scenario line for
		// GetShowText's lookups to line up.
		did_read = new StringBuilder(readed);
	}

	//------------------変数の計算用----------------------
	public static int[] SendVNum()
	{
		// Returns the live array itself, so changes a caller makes affect the variables directly.
		return VariableNum;
	}
	public static string[] SendVName()
	{
		return VariableName;
	}
	public static void CatchVNum(int[] num)
	{
		// Replaces the table; later code indexes 20 slots, so the array needs at least that many.
		VariableNum = num;
	}
	public static void CatchVName(string[] name)
	{
		VariableName = name;
	}

	//------------------ログリセット-----------------------
	public static void resetlog()
	{
		for(int i = 0;i < 100;i ++)
		{
			logs_vs[i] = 0;
			logs[i] = "empty";
			log_voice[i] = "empty";
		}
		log_num = 0;
	}

	//------------------指定したラベルを検索--------------
	public static void SenarioJump(string stg)
	{
		int aicount = 0;
		while(aicount < texts.Length)
		{
			// Labels must match the whole line exactly; the first match wins, and if none matches
			// the cursor is unchanged.
			if(texts[aicount].Equals(stg))
			{
				text_num = aicount;
				break;
			}
			aicount += 1;
		}
		
		Debug.Log("jump sarch end");
	}
	
	//---------------------セレクトダイヤログ機能------------------------
	static void SelectDialog()
	{
		int firsthz = text_num;
		int secondhz = text_num;
		int dialognum = 0;
        while(true)
        {
			// Collects the lines from the current one up to and including the first "[s]"; if no
			// "[s]" follows, the scan runs past the end and throws.
			if(texts[secondhz].Equals("[s]"))
			{
				secondhz += 1;
				break;
			}
			secondhz += 1;
		}
        string[] sendString = new string[(secondhz - firsthz)];
		for(int i = firsthz ; i < secondhz;i ++)
		{
			sendString[dialognum] = texts[i];
			dialognum ++;
		}
        jumpstg = CreateDialogScript.instanse.CreateDialog(dialognum, sendString);
		CreateMessageWindowGUIScript.instanse.Callselectdialog(jumpstg);
		text_num = secondhz - 1;
	}
	//--------------------------クリア分岐------------------------
	private static void ConditionalClesrBranch(string name)
    {
		int hz = text_num;
        // Scans forward to the first "[endif]" only when the flag is missing; blocks cannot nest,
        // because the first [endif] found ends the skip.
        if(QSaveQLoadScript.instanse.ChackEndingFlg(name) == false)
        {
            while (true)
            {
                if (texts[hz].Equals("[endif]"))
                {
                    text_num = hz;
                    break;
                }
                hz++;
            }
        }
    }
	//--------------------分岐-----------------------
	private static void ConditionalBranch()
	{
		int hz = text_num;
        // A false condition moves the cursor to the first following "[endif]"; a true one leaves
        // it, so the block runs.
        if(Conditional() == false)
        {
            while (true)
            {
                if (texts[hz].Equals("[endif]"))
                {
                    text_num = hz;
                    break;
                }
                hz++;
            }
        }
		hz = 0;
	}

	private static bool Conditional()
    {
        string[] aistg;
		int aint = 0;
        char[] sptchar = new char[] {' ','='};//判断文字の条件を設定
		string aichir = texts[text_num];
		// For [if exp="a<=3"], the prefix and suffix are removed and '<' and '>' become spaces,
		// giving "a =3", which splits into ["a","3"].
		aichir = aichir.Replace("[if exp=\"",string.Empty);
		aichir = aichir.Replace("\"]",string.Empty);
		aichir = aichir.Replace("<"," ");
		aichir = aichir.Replace(">"," ");
		aistg = aichir.Split(sptchar, System.StringSplitOptions.RemoveEmptyEntries);//文章を条件で分割
		bool aichg = false;
		// Values 99 and above mean the name is not defined yet, so the condition is false.
		int aichg1 = VariableNamechack(aistg[0]);
		if(aichg1 < 99)
		{
			aint = int.Parse(aistg[1]);
			// Operators are tested in this order because "<=" also contains "<", and ">=" also
			// contains ">"; only these five can yield true.
			if(texts[text_num].Contains("=="))
			{
                if(VariableNum[aichg1] == aint)
                {
                    aichg = true;
                }
            }
			else if(texts[text_num].Contains("<="))
			{
                if(VariableNum[aichg1] <= aint)
                {
                    aichg = true;
                }
            }
			else if(texts[text_num].Contains("<"))
			{
                if(VariableNum[aichg1] < aint)
                {
                    aichg = true;
                }
            }
			else if(texts[text_num].Contains(">="))
			{
                if(VariableNum[aichg1] >= aint)
                {
                    aichg = true;
                }
            }
			else if(texts[text_num].Contains(">"))
			{
                if(VariableNum[aichg1] > aint)
                {
                    aichg = true;
                }
            }
		}
		return aichg;
    }

    private static void ResetVariable()
    {
        for(int i = 0;i < 20;i ++)
        {
            VariableNum[i] = 0;
            VariableName[i] = "empty";
        }
    }

	/// <summary>
	/// "+=" and "-=" become "=" so the split gives the name and operand, while the operator is
	/// still found from the original line.
	/// </summary>
	private static void VariableOperate()
	{
        string[] aistg;
		int aint = 0;
        char[] sptchar = new char[] {' ','='};//判断文字の条件を設定
		string aichir = texts[text_num];
		aichir = aichir.Replace("[eval exp=\"",string.Empty);
		aichir = aichir.Replace("\"]",string.Empty);
		aichir = aichir.Replace("+=","=");
		aichir = aichir.Replace("-=","=");
		aistg = aichir.Split(sptchar, System.StringSplitOptions.RemoveEmptyEntries);//文章を条件で分割
		int aichg1 = VariableNamechack(aistg[0]);
		if(texts[text_num].Contains("+="))
		{
			// A known variable is updated in place. A new name takes the free slot, with the
			// operand negated for "-=". For example, [eval exp="f+=2"] with f unknown stores f=2
			// in the first free slot, and repeating it gives 4. If the table is full (1000),
			// nothing changes.
			if(aichg1 < 99)
			{
				aint = int.Parse(aistg[1]);
				VariableNum[aichg1] = VariableNum[aichg1] + aint;
			}
			else if(aichg1 != 1000)
			{
				VariableName[aichg1 - 100] = aistg[0];
				VariableNum[aichg1 - 100] = int.Parse(aistg[1]);
			}
		}
		else if(texts[text_num].Contains("-="))
		{
			if(aichg1 < 99)
			{
				aint = int.Parse(aistg[1]);
				VariableNum[aichg1] = VariableNum[aichg1] - aint;
			}	
			else if(aichg1 != 1000)
			{
				VariableName[aichg1 - 100] = aistg[0];
				VariableNum[aichg1 - 100] = -int.Parse(aistg[1]);
			}
		}
		else if(texts[text_num].Contains("=") && aichg1 != 1000)
		{
			if(aichg1 < 99)
			{
				aint = int.Parse(aistg[1]);
				VariableNum[aichg1] = aint;
			}
			else
			{
				VariableName[aichg1 - 100] = aistg[0];
				aint = int.Parse(aistg[1]);
				VariableNum[aichg1 - 100] = aint;
			}
		}
		
	}

	/// <summary>
	/// Returns the index 0 to 19 of a known name, 100 plus the first free slot for an unknown name,
	/// or 1000 when all 20 slots are taken; callers test against 99 and 1000.
	/// </summary>
	private static int VariableNamechack(string stg)
	{
		int ailast = 1000;
		for(int i = 0; i < 20; i ++)
		{
			if(VariableName[i].Equals(stg))
			{
				ailast = i;
				return ailast;
			}
		}
		for(int i = 0; i < 20; i ++)
        {
            if (VariableName[i].Equals("empty"))
            {
                ailast = (i + 100);
                return ailast;
            }
        }
		return 1000;
	}
	
	/// <summary>
	/// For [wait time="500"], removing ']' and quotes and splitting on space and '=' gives "[wait",
	/// "time", "500", so token 2 is returned as a string.
	/// </summary>
	private static string WaitTimeCount(string time)
	{
		string aichg = time;
        string[] aistg;
        char[] sptchar = new char[] { ' ', '=' };
        aichg = aichg.Replace("]", string.Empty);
        aichg = aichg.Replace('\'', ' ');
        aichg = aichg.Replace('"', ' ');
        aichg = aichg.Replace('“', ' ');
        aichg = aichg.Replace('”', ' ');
        aistg = aichg.Split(sptchar, System.StringSplitOptions.RemoveEmptyEntries);
        return aistg[2];
	}
}
