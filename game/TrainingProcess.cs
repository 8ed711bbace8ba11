/*
 * Runs a single-player training scene in which GameStep moves from 0 to 8. Steps 0 and 8 are
 * button screens, and steps 1 to 7 are lessons that each need five scored actions before NextStep
 * advances. Start loads every lesson picture into Pictures, spawns the player model and sets up p2
 * as an AI opponent. Each frame, Update calls CheckFIFO to route keyboard and GameFifo messages
 * into menu actions or p1's key queue, then scores attack results. OnGUI draws the panel, the
 * animated action frames, the progress bar and the pause box. PauseGame, NextStep and QuitGame
 * switch Time.timeScale and the FIFO scene mode to match.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TrainingProcess : MonoBehaviour
{
	/// <summary>
	/// Keys are "ActionBlack", "ContentN" and "deviceD/ActionN-F"; OnGUI checks Contains before
	/// drawing, so missing pictures are simply skipped.
	/// </summary>
	private Hashtable Pictures;
	/// <summary>
	/// Picks the "device1" or "device2" frame set; CheckFIFO sets it to 1 when a 1P_DeviceType
	/// message mentions Joystick and to 2 otherwise.
	/// </summary>
	private int ControlDevice1;
	private Texture2D PauseGround;
	private Texture2D PausePic;
	private Texture2D ContinuePic;
	private Texture2D QuitPic;
	private Texture2D ContinuePic2;
	private Texture2D QuitPic2;
	private GUIStyle ButtonStyle;
	private bool IsGamePause;
	public Texture2D texture1;
	public Texture2D texture2;
	public Texture2D DiTiao;
	public Texture2D Texttext;
	public Texture2D Red;
	public Texture2D back2;
	public Texture2D Green;
	public Texture2D Great;
	public Texture2D Mistake;
	private GameObject cam;
	private GameObject cam1;
	private GameObject cam2;
	private GameObject player1;
	private GameObject player2;
	private PlayerData p1;
	private PlayerData p2;
	/// <summary>
	/// Starts at -1 in Start so the first NextStep lands on 0, the opening screen.
	/// </summary>
	private int GameStep;
	/// <summary>
	/// Counts successes in the current lesson; it stays at 5 after advancing until Update or the
	/// next picture tick resets it to 0.
	/// </summary>
	private int OKCount;
	/// <summary>
	/// A second Alpha5 or PkeUp release within one second of this time queues "Provoke"; otherwise
	/// the time restarts.
	/// </summary>
	private float ProvokeClickTime;
	/// <summary>
	/// True while Alpha5 is held (or after PkeDown), so right-hand punch messages queue the
	/// left-hand keys a, q or z instead.
	/// </summary>
	private bool IsLeftClick;
	private int MaxGameRound;
	private int MaxRoundTime;
	private float ShowGreatTime;
	private float ChangePicTime;
	/// <summary>
	/// Current animation frame, cycling from 1 to MaxShowPicStep; a MaxShowPicStep of 0 stops the
	/// animation.
	/// </summary>
	private int ShowPicStep;
	private int MaxShowPicStep;
	/// <summary>
	/// Last results seen from p1 and p2; Update scores only on a frame where one of them changes.
	/// </summary>
	private int AttackResule1;
	private int AttackResule2;
	private int MenuMode;
	/// <summary>
	/// Focused button; 0 is Continue and 1 is Quit, bounded by MaxButtonIndex, which SetMenuMode
	/// sets.
	/// </summary>
	private int ButtonIndex;
	private int MaxButtonIndex;

	public TrainingProcess()
	{
		Pictures = new Hashtable();
		ControlDevice1 = 2;
		ButtonStyle = new GUIStyle();
		MaxGameRound = 2;
		MaxRoundTime = 90;
	}

	/// <summary>
	/// NextStep writes p2.AIAsignAction, so p2 has to be found and initialised before GameStep is
	/// advanced at the end.
	/// </summary>
	public virtual void Start()
	{
		GlobalSetting.Init();
		MainProcess.GameMode = 3;
		Debug.Log("Training Start");
		GlobalSetting.SetFifoScene(1, 1);
		cam = GameObject.Find("CameraAround");
		cam1 = GameObject.Find("Camera1");
		PauseGround = (Texture2D)Resources.Load("Photos/PauseGround", typeof(Texture2D));
		PausePic = (Texture2D)Resources.Load("text/text-pause", typeof(Texture2D));
		ContinuePic = (Texture2D)Resources.Load("text/text-stdContinue", typeof(Texture2D));
		QuitPic = (Texture2D)Resources.Load("text/text-quit", typeof(Texture2D));
		ContinuePic2 = (Texture2D)Resources.Load("text/text-stdContinue2", typeof(Texture2D));
		QuitPic2 = (Texture2D)Resources.Load("text/text-quit2", typeof(Texture2D));
		Pictures.Add( "ActionBlack" , Resources.Load("training/ActionBlack") );
		Texture2D picture = null;
		string key = string.Empty;
		// Content0 through Content8 give each step's description picture; any that fail to load
		// are left out.
		for( int i= 0 ; i < 9 ; i++ )
		{
			{ key = "Content"+i ;
			picture = (Texture2D)Resources.Load("training/"+key);
			if( picture )
			Pictures.Add(key, picture);
			}
		}
		// For each device and step, frames 1 to 6 are loaded until the first missing one, so
		// stored frames always form an unbroken run; if Action3-4 is missing, only 3-1 to 3-3 are
		// kept.
		for( int i= 1 ; i <= 2 ; i++ )
		{
			for( int j= 0 ; j < 9 ; j++ )
			{
				for( int k= 1 ; k < 7 ; k++ )
				{
					{ key = "device"+i+"/Action"+j+"-"+k ;
					picture = (Texture2D)Resources.Load("training/"+key);
					if( picture )
					{
					Pictures.Add(key, picture);
					}
					else{
					break;
					}
					}
				}
			}
		}
		GameObject hanDi = GameObject.Find("HanDi");
		GameObject xue = GameObject.Find("xue");
		this.player2 = GameObject.Find("Player2");
		GameObject placeholder = GameObject.Find("Player1");
		GameObject p1Alpha = null;
		CharacterData characterData = (CharacterData)GlobalSetting.Characters[MainProcess.Game1P];
		Renderer[] renderer = placeholder.GetComponentsInChildren<Renderer>();
		// The placeholder's renderers are hidden; it only lends its position and rotation to the
		// spawned models.
		for( int i= 0 ; i < renderer.Length ; i++ )
		{
			Renderer o = renderer[i];
			o.enabled = false;
		}
		// The player model goes on layer 9 and its alpha copy on layer 11, both placed at the
		// placeholder.
		this.player1 = this.SetPlayerObject("P1", characterData.PrefabName, placeholder, 9);
		p1Alpha = this.SetPlayerObject("P1Alpha", characterData.AlphaPrefabName, placeholder, 11);
		if( player1 )
		this.p1 = (PlayerData)player1.GetComponent(typeof(PlayerData));
		if( player2 )
		this.p2 = (PlayerData)player2.GetComponent(typeof(PlayerData));
		if( p1 )
		{
			this.p1.Character = (CharacterData)GlobalSetting.Characters[MainProcess.Game1P];
			// Only p1 gets an alpha object and Camera1's camera; p2 is initialised with neither.
			this.p1.Init(1, p1Alpha, this.player2, this.cam1.camera);
			this.p1.StartGame();
		}
		if( p2 )
		{
			// p2 is already in the scene rather than spawned, so its PlayerEvents are relinked to
			// it and restarted here.
			this.SetParent(this.player2);
			this.p2.Character = (CharacterData)GlobalSetting.Characters[0];
			this.p2.AIMode = 1;
			this.p2.AIAsignAction = string.Empty;
			this.p2.Init(2, null, this.player1, null);
			this.p2.StartGame();
		}
		this.GameStep = -1;
		this.NextStep();
		this.OKCount = 0;
		SoundProcess.MusicPlay(Application.loadedLevelName);
		Debug.Log("Training Start() End");
	}

	public virtual void OnGUI()
	{
		if( !p1 || !p2 )
		return;
		// The panel's left edge is width minus 0.53 × height; at 1920×1080 that is 1920 - 572.4 =
		// 1347.6 pixels.
		int x = Screen.width;
		int height = Screen.height;
		// Percent-of-screen units; unit ends up unused, and every panel below is sized from height
		// alone.
		float widthUnit = (float)x / 100;
		float heightUnit = (float)height / 100;
		float unit = widthUnit;
		if( unit > heightUnit )
		unit = heightUnit;
		GUI.DrawTexture(new Rect(x - height * 0.53f, height * 0.02f, height * 0.5f, height * 0.98f), texture1);
		Texture2D texture = null;
		string key = "Content"+GameStep;
		if( Pictures.Contains( key ) )
		GUI.DrawTexture(new Rect(x - height * 0.53f, height * 0.65f, height * 0.5f, height * 0.3f), (Texture)Pictures[key]);
		GUI.DrawTexture(new Rect(x - height * 0.5f, height * 0.13f, height * 0.44f, height * 0.38f), (Texture)Pictures["ActionBlack"]);
		// Every 0.2 s the frame advances and wraps back to 1 after MaxShowPicStep, looping the
		// move's demonstration.
		if( MaxShowPicStep > 0 )
		{
			if( Time.time > ChangePicTime )
			{
				// Resetting here clears the five red marks soon after a lesson is passed, even
				// before any new attack result.
				if( OKCount >= 5 )
				OKCount = 0;
				ChangePicTime = Time.time + 0.2f;
				ShowPicStep ++;
				if( ShowPicStep > MaxShowPicStep )
				ShowPicStep = 1;
			}
			key = "device"+ControlDevice1+"/Action"+GameStep+"-"+ShowPicStep;
			if( Pictures.Contains( key ) )
			{
				GUI.DrawTexture(new Rect(x - height * 0.5f, height * 0.13f, height * 0.44f, height * 0.38f), (Texture)Pictures[key]);
			}
			else{
				// Shrinks the loop to the frames that loaded: with only frames 1–3, reaching 4
				// sets the maximum to 3 and the next tick wraps to 1. If frame 1 is missing, the
				// maximum becomes 0 and the animation stops.
				MaxShowPicStep = ShowPicStep - 1;
				int num5 = 1;
				key = "device"+ControlDevice1+"/Action"+GameStep+"-"+ShowPicStep;
				if( Pictures.Contains( key ) )
				{
					GUI.DrawTexture(new Rect(x - height * 0.5f, height * 0.13f, height * 0.44f, height * 0.38f), (Texture)Pictures[key]);
				}
			}
			}
		GUI.DrawTexture(new Rect(0, 0, x, height * 0.09f), DiTiao);
		if( GameStep == 0 )
		{
			DrawButton(0, (int)(x - height * 0.38f), (int)(height * 0.85f), (int)(height * 0.2f), (int)(height * 0.1f), ContinuePic, ContinuePic2);
		}
		else if( GameStep == 8 )
		{
			DrawButton(0, (int)(x - height * 0.38f), (int)(height * 0.85f), (int)(height * 0.2f), (int)(height * 0.1f), ContinuePic, ContinuePic2);
		}
		int i;
		{ i = 0 ;
		// Eight progress segments span the top; those before GameStep are green, so at step 3
		// segments 0–2 are green.
		for( ; i < 8 ; i++ )
		if( i < GameStep )
		GUI.DrawTexture(new Rect(i * x / 8, 0, x / 8, height * 0.05f), Green);
		else
		GUI.DrawTexture(new Rect(i * x / 8, 0, x / 8, height * 0.05f), back2);
		}
		{ i = 0 ;
		// One red mark per success in this lesson, each 0.098 × height wide, to the right of the
		// action picture.
		for( ; i < OKCount ; i++ )
		GUI.DrawTexture(new Rect(x - height * 0.523f + (float)i * height * 0.098f, height * 0.537f, height * 0.098f, height * 0.11f), Red);
		}
		GUI.DrawTexture(new Rect(0, height * 0.05f, x, height * 0.03f), Texttext);
		if( GameStep == 0 || GameStep == 8 )
		GlobalSetting.ShowMouse();
		if( IsGamePause )
		{
			// Centres a 0.6h × 0.4h pause box; Continue is button 0 and Quit is button 1.
			float pauseLeft = x * 0.5f - height * 0.6f / 2;
			float pauseTop = height * 0.5f - height * 0.4f / 2;
			GUI.DrawTexture(new Rect(pauseLeft, pauseTop, height * 0.6f, height * 0.4f), PauseGround);
			GUI.DrawTexture(new Rect(pauseLeft + height * 0.05f, pauseTop + height * 0.05f, height * 0.5f, height * 0.1f), PausePic);
			DrawButton(0, (int)(pauseLeft + height * 0.05f), (int)(pauseTop + height * 0.25f), (int)(height * 0.2f), (int)(height * 0.1f), ContinuePic, ContinuePic2);
			DrawButton(1, (int)(pauseLeft + height * 0.35f), (int)(pauseTop + height * 0.25f), (int)(height * 0.2f), (int)(height * 0.1f), QuitPic, QuitPic2);
			GlobalSetting.ShowMouse();
		}
		if( Time.time > ShowGreatTime )
		return;
		// The offset is the remaining time × 0.1, capped at 0.1, so "Great" starts at 0.2h down
		// and rises to 0.1h; with 0.5 s left its top is at 0.15h.
		float offset = (ShowGreatTime - Time.time) * 0.1f;
		if( offset < 0 )
		offset = 0;
		if( offset > 0.1f )
		offset = 0.1f;
		if( Time.time < ShowGreatTime )
		GUI.DrawTexture(new Rect((x - height * 0.87f) / 2, height * (0.1f + offset), height * 0.4f, height * 0.1f), Great);
	}

	public virtual void Update()
	{
		if( !p1 || !p2 )
		return;
		CheckFIFO();
		bool flag = false;
		bool flag2 = false;
		string key = string.Empty;
		string p1AttackName = string.Empty;
		// Both fighters are refilled and cleared every frame, so nobody is worn down during
		// training.
		this.p1.NowHP = this.p1.MaxHP;
		this.p1.NowSP = this.p1.MaxSP;
		this.p1.NowAP = this.p1.MaxAP;
		this.p1.NowTOL = 0;
		this.p1.NowSPL = 0;
		this.p2.NowHP = this.p2.MaxHP;
		this.p2.NowSP = this.p2.MaxSP;
		this.p2.NowAP = this.p2.MaxAP;
		this.p2.NowTOL = 0;
		this.p2.NowSPL = 0;
		this.p1.CheckUpdate();
		this.p2.CheckUpdate();
		if( this.p1.IsAttacked && this.p2.IsAttacked )
		return;
		// p1AttackName is set only while p1's attack is in steps 2 or 3; otherwise punch lessons cannot
		// score this frame.
		if( !this.p1.IsAttacked && this.p1.NowActionType == 1 )
		{
			if( this.p1.NowActionStep == 2 || this.p1.NowActionStep == 3 )
			{
				p1AttackName = this.p1.NowAction.AnimName;
				// The hit is resolved here only for enemy parts 1 or 2, while the attack is in
				// steps 2 or 3.
				if( this.p1.AttackEnemyPart == 1 || this.p1.AttackEnemyPart == 2 )
				this.p1.ParseAttack(0);
			}
		}
		if( !this.p2.IsAttacked && this.p2.NowActionType == 1 )
		{
			if( this.p2.NowActionStep == 2 || this.p2.NowActionStep == 3 )
			{
				if( this.p2.AttackEnemyPart == 1 || this.p2.AttackEnemyPart == 2 )
				{
					this.p2.ParseAttack(0);
				}
			}
		}
		// Only a changed result is scored; IsNew2 is taken before the stored copies are updated.
		// For example, p2 going from 0 to 3 during step 5 counts once.
		if( AttackResule1 == p1.AttackResule && AttackResule2 == p2.AttackResule )
		return;
		bool IsNew2 = AttackResule2 != p2.AttackResule;
		AttackResule1 = p1.AttackResule;
		AttackResule2 = p2.AttackResule;
		if( OKCount >= 5 )
		OKCount = 0;
		bool IsOK = false;
		// Steps 1-4 and 7 need a p1 attack of the named kind with result 1 or 2. Steps 5 and 6
		// instead check a new p2 result, 3 and 2, against the AI attacks set in NextStep.
		if( GameStep == 1 )
		{
			if( p1AttackName == "LeftJab" || p1AttackName == "RightJab" )
			if( AttackResule1 == 1 || AttackResule1 == 2 )
			IsOK = true;
		}
		else if( GameStep == 2 )
		{
			if( p1AttackName == "LeftUppercut" || p1AttackName == "RightUppercut" )
			if( AttackResule1 == 1 || AttackResule1 == 2 )
			IsOK = true;
		}
		else if( GameStep == 3 )
		{
			if( p1AttackName == "LeftHook" || p1AttackName == "RightHook" )
			if( AttackResule1 == 1 || AttackResule1 == 2 )
			IsOK = true;
		}
		else if( GameStep == 4 )
		{
			if( p1AttackName == "LeftUppercut" || p1AttackName == "LeftHook" || p1AttackName == "LeftJab" )
			if( AttackResule1 == 1 || AttackResule1 == 2 )
			IsOK = true;
		}
		else if( GameStep == 5 )
		{
			if( IsNew2 && AttackResule2 == 3 )
			IsOK = true;
		}
		else if( GameStep == 6 )
		{
			if( IsNew2 && AttackResule2 == 2 )
			IsOK = true;
		}
		else if( GameStep == 7 )
		{
			if( p1AttackName == "UniqueSkill" )
			if( AttackResule1 == 1 || AttackResule1 == 2 )
			IsOK = true;
		}
		if( IsOK )
		{
			ShowGreatTime = Time.time + 1;
			OKCount ++;
			// The fifth success advances the lesson; OKCount is left at 5 and cleared later.
			if( OKCount >= 5 )
			this.NextStep();
		}
	}
	public virtual void CheckFIFO()
	{
		bool IsOldPause = IsGamePause;
		KeyCode keyPress = GlobalSetting.GetKeyPress();
		// Keyboard keys and FIFO messages are checked separately, so both can act in the same
		// frame; ChooseButton ignores presses during lessons unless paused.
		if( keyPress == KeyCode.Return || Input.GetMouseButtonUp(0) )
		{
			this.ChooseButton();
		}
		else if( keyPress == KeyCode.Menu )
		{
			// A pause returns before any punch is queued for this frame.
			this.PauseGame();
			return;
		}
		else if( keyPress == KeyCode.LeftArrow )
		{
			this.MoveMenu(-1);
		}
		else if( keyPress == KeyCode.RightArrow )
		{
			this.MoveMenu(1);
		}
		string msg = GameFifo.GetMsg();
		if (MainProcess.IsEvritra) msg += GameFifo.GetEvritraJoyMsg();
		if( msg.IndexOf("Key:Enter", 0) >= 0 )
		{
			this.ChooseButton();
		}
		else if( msg.IndexOf("Key:Esc", 0) >= 0 )
		{
			this.PauseGame();
			return;
		}
		else if( msg.IndexOf("Key:Left", 0) >= 0 )
		{
			this.MoveMenu(-1);
		}
		else if( msg.IndexOf("Key:Right", 0) >= 0 )
		{
			this.MoveMenu(1);
		}
		// A device-type report only switches the picture set; no player input is read that frame.
		if( msg.IndexOf("Button:Menu:Press") >= 0 )
		{
			this.PauseGame();
			return;
		}
		else if( msg.IndexOf("1P_DeviceType", 0) >= 0 )
		{
			Debug.Log(" CheckFIFO:"+msg);
			if( msg.IndexOf("Joystick", 0) >= 0 )
			{
				ControlDevice1 = 1;
			}
			else
			{
				ControlDevice1 = 2;
			}
			}
		else
		{
			if( MainProcess.UseKeyboard )
			p1.DectetKey();
			// In this mode the number keys stand in for the device: 8 holds parry, 7 and 9 dodge
			// with "d" and "f", and 5 works as the left-hand modifier and provoke double-tap.
			if( MainProcess.IsIBM )
			{
				if( Input.GetKeyDown(KeyCode.Alpha8) )
				p1.AddKeyQueue("Parry:On");
				else if( Input.GetKeyUp(KeyCode.Alpha8) )
				p1.AddKeyQueue("Parry:Off");
				else if( Input.GetKeyDown(KeyCode.Alpha7) )
				p1.AddKeyQueue("d");
				else if( Input.GetKeyDown(KeyCode.Alpha9) )
				p1.AddKeyQueue("f");
				if( Input.GetKeyUp(KeyCode.Alpha5) )
				{
					IsLeftClick = false;
					if( Time.time < ProvokeClickTime + 1 )
					p1.AddKeyQueue("Provoke");
					else
					ProvokeClickTime = Time.time;
				}
				else if( Input.GetKeyDown(KeyCode.Alpha5) )
				{
					IsLeftClick = true;
				}
				if( MainProcess.IsEvritra )
				{
					if( msg.IndexOf("1P_PkeUp", 0) >= 0 )
					{
						IsLeftClick = false;
						if( Time.time < ProvokeClickTime + 1 )
						p1.AddKeyQueue("Provoke");
						else
						ProvokeClickTime = Time.time;
					}
					else if( msg.IndexOf("1P_PkeDown", 0) >= 0 )
					{
						IsLeftClick = true;
						}
				}
				// Frames with no FIFO message stop here once the key polling is done.
				if( msg == string.Empty )
				return;
				if( msg.IndexOf("1P_PunchJab:Right") >= 0 )
				{
					if( IsLeftClick )
					p1.AddKeyQueue("a");
					else
					p1.AddKeyQueue("s");
				}
				else if( msg.IndexOf("1P_PunchHook:Right") >= 0 )
				{
					if( IsLeftClick )
					p1.AddKeyQueue("q");
					else
					p1.AddKeyQueue("w");
				}
				else if( msg.IndexOf("1P_PunchUppercut:Right") >= 0 )
				{
					if( IsLeftClick )
					p1.AddKeyQueue("z");
					else
					p1.AddKeyQueue("x");
				}
				else if( msg.IndexOf("1P_PunchJab:Left") >= 0 )
				{
					p1.AddKeyQueue("a");
				}
				else if( msg.IndexOf("1P_PunchHook:Left") >= 0 )
				{
					p1.AddKeyQueue("q");
				}
				else if( msg.IndexOf("1P_PunchUppercut:Left") >= 0 )
				{
					p1.AddKeyQueue("z");
				}
				else if( msg.IndexOf("1P_Parry:On") >= 0 )
				{
					p1.AddKeyQueue("Parry:On");
				}
				else if( msg.IndexOf("1P_Parry:Off") >= 0 )
				{
					p1.AddKeyQueue("Parry:Off");
				}
				else if( msg.IndexOf("1P_DrawAway:Left") >= 0 )
				{
					p1.AddKeyQueue("d");
				}
				else if( msg.IndexOf("1P_DrawAway:Right") >= 0 )
				{
					p1.AddKeyQueue("f");
				}
				else if( msg.IndexOf("1P_Shake") >= 0 )
				{
					// Passes "1P_Shake" plus the two characters after it, 10 characters in all.
					p1.AddKeyQueue(msg.Substring(msg.IndexOf("1P_Shake"),10));
				}
				else if( msg.IndexOf("1P_Provoke") >= 0 )
				{
					p1.AddKeyQueue("Provoke");
				}}
			else
			{
				// Without the IBM mode, each punch message maps to one fixed key: a, q and z for
				// left, and s, w and x for right.
				if( msg == string.Empty )
				return;
				Debug.Log(" CheckFIFO:"+msg);
				if( msg.IndexOf("1P_PunchJab:Right", 0) >= 0 )
				{
					p1.AddKeyQueue("s");
				}
				else if( msg.IndexOf("1P_PunchJab:Left") >= 0 )
				{
					p1.AddKeyQueue("a");
				}
				else if( msg.IndexOf("1P_PunchHook:Right") >= 0 )
				{
					p1.AddKeyQueue("w");
				}
				else if( msg.IndexOf("1P_PunchHook:Left") >= 0 )
				{
					p1.AddKeyQueue("q");
				}
				else if( msg.IndexOf("1P_PunchUppercut:Right") >= 0 )
				{
					p1.AddKeyQueue("x");
				}
				else if( msg.IndexOf("1P_PunchUppercut:Left") >= 0 )
				{
					p1.AddKeyQueue("z");
				}
				else if( msg.IndexOf("1P_Parry:On") >= 0 )
				{
					p1.AddKeyQueue("Parry:On");
				}
				else if( msg.IndexOf("1P_Parry:Off") >= 0 )
				{
					p1.AddKeyQueue("Parry:Off");
				}
				else if( msg.IndexOf("1P_DrawAway:Left") >= 0 )
				{
					p1.AddKeyQueue("d");
				}
				else if( msg.IndexOf("1P_DrawAway:Right") >= 0 )
				{
					p1.AddKeyQueue("f");
				}
				else if( msg.IndexOf("1P_Shake") >= 0 )
				{
					p1.AddKeyQueue(msg.Substring(msg.IndexOf("1P_Shake"),10));
				}
				else if( msg.IndexOf("1P_Provoke") >= 0 )
				{
					p1.AddKeyQueue("Provoke");
				}}
			}
		}

	/// <summary>
	/// Spawns the prefab from Resources at TransObj's pose and sets the layer through the whole
	/// tree. It animates even off-screen. PlayerEvents on objects named with "Hand" get Type 3
	/// under an "L_" parent or 4 under an "R_" parent, and every PlayerEvent gets MyParent set to
	/// the new player.
	/// </summary>
	public virtual GameObject SetPlayerObject(string ObjName, string PrefrabName, GameObject TransObj, int ObjLayer)
	{
		GameObject player = (GameObject)Instantiate((GameObject)Resources.Load(PrefrabName, typeof(GameObject)));
		player.name = ObjName;
		player.transform.rotation = TransObj.transform.rotation;
		player.transform.position = TransObj.transform.position;
		player.animation.animateOnlyIfVisible = false;
		SetLayer(player, ObjLayer);
		PlayerEvent[] events = player.GetComponentsInChildren<PlayerEvent>();
		for( int i= 0 ; i < events.Length ; i++ )
		{
			PlayerEvent o = events[i];
			if( o.gameObject.name.IndexOf("Hand") >= 0 )
			if( o.gameObject.transform.parent.gameObject.name.IndexOf("L_") >= 0 )
			o.Type = 3;
			else if( o.gameObject.transform.parent.gameObject.name.IndexOf("R_") >= 0 )
			o.Type = 4;
			o.MyParent = player;
		}
		return player;
	}

	/// <summary>
	/// Recursion carries the layer down through every descendant, not only direct children.
	/// </summary>
	public virtual void SetLayer(GameObject obj, int ObjLayer)
	{
		obj.layer = ObjLayer;
		foreach( Transform child in obj.transform )
		{
			this.SetLayer(child.gameObject, ObjLayer);
		}
	}

	public virtual GameObject SetParent(GameObject obj)
	{
		PlayerEvent[] events = obj.GetComponentsInChildren<PlayerEvent>();
		for( int i= 0 ; i < events.Length ; i++ )
		{
			PlayerEvent o = events[i];
			o.MyParent = obj;
			o.Start();
		}
		return obj;
	}

	/// <summary>
	/// Mouse y is flipped because Input.mousePosition counts from the bottom and GUI rects from the
	/// top. The focused button blinks, highlighted while the tenths digit of real time is below 5.
	/// Real time is used so it still blinks while paused at timeScale 0. Hovering moves the focus,
	/// and a click also triggers ChooseButton.
	/// </summary>
	public virtual bool DrawButton(int index, int left, int top, int width, int height, Texture2D btnPic1, Texture2D btnPic2)
	{
		int mouseX = (int)Input.mousePosition.x;
		int mouseY = Screen.height - (int)Input.mousePosition.y;
		bool result = false;
		Texture2D texture = null;
		int blink = (int)(Time.realtimeSinceStartup * 10 % 10);
		if( blink < 5 && index == ButtonIndex )
		blink = 0;
		else
		blink = 1;
		if( mouseX >= left && mouseY >= top && mouseX <= left + width && mouseY <= top + height || blink == 0 )
		{
			ButtonIndex = index;
			texture = btnPic2;
		}
		else
		{
			texture = btnPic1;
		}
		result = GUI.Button(new Rect(left, top, width, height), texture, ButtonStyle);
		if( result )
		{
			ButtonIndex = index;
			this.ChooseButton();
		}
		return result;
	}

	/// <summary>
	/// Focus returns to button 0 and the range becomes two buttons when paused or one on screens 0
	/// and 8; lessons keep the previous range.
	/// </summary>
	public virtual void SetMenuMode()
	{
		ButtonIndex = 0;
		if( IsGamePause )
		{
			MaxButtonIndex = 1;
		}
		else if( GameStep == 0 )
		{
			MaxButtonIndex = 0;
		}
		else if( GameStep == 8 )
		{
			MaxButtonIndex = 0;
		}
	}

	/// <summary>
	/// The confirm sound plays even when no branch acts, such as Enter during a lesson.
	/// </summary>
	public virtual void ChooseButton()
	{
		SoundProcess.SoundPlay(7, "MenuConform");
		if( IsGamePause )
		{
			if( ButtonIndex == 0 )
			{
				this.PauseGame();
			}
			else if( ButtonIndex == 1 )
			{
				this.QuitGame();
			}
		}
		else if( GameStep == 0 )
		{
			this.NextStep();
		}
		else if( GameStep == 8 )
		{
			this.QuitGame();
		}
	}

	/// <summary>
	/// The focus wraps at both ends; with MaxButtonIndex 1, moving left from 0 gives 1.
	/// </summary>
	public virtual void MoveMenu(int delta)
	{
		SoundProcess.SoundPlay(7, "MenuMove");
		ButtonIndex += delta;
		if( ButtonIndex < 0 )
			ButtonIndex = MaxButtonIndex;
		if( ButtonIndex > MaxButtonIndex )
			ButtonIndex = 0;
		Debug.Log(" MaxButtonIndex: "+MaxButtonIndex+" ButtonIndex: "+ButtonIndex);
	}

	/// <summary>
	/// Resets the frame loop to 1 of 5 with the first change after 0.3 s. It sets p2's permitted AI
	/// moves for the new step, so steps 5 and 6 have p2 attack for the defence lessons. Button
	/// screens use FIFO scene mode 1 and lessons use 0.
	/// </summary>
	public virtual void NextStep()
	{
		GlobalSetting.GetFifoDeviceType();
		ChangePicTime = Time.time + 0.3f;
		GameStep ++;
		MaxShowPicStep = 5;
		ShowPicStep = 1;
		if( GameStep >= 1 && GameStep <= 4 )
		p2.AIAsignAction = "Provoke";
		else if( GameStep == 5 )
		p2.AIAsignAction = "LeftUppercut,RightUppercut";
		else if( GameStep == 6 )
		p2.AIAsignAction = "LeftJab,RightJab,LeftUppercut,RightUppercut,LeftHook,RightHook";
		else if( GameStep == 7 )
		p2.AIAsignAction = "Provoke";
		else
		p2.AIAsignAction = string.Empty;
		if( GameStep <= 0 || GameStep == 8 )
		{
			this.SetMenuMode();
			GlobalSetting.SetFifoScene(1, 1);
		}
		else
		GlobalSetting.SetFifoScene(1, 0);
	}

	/// <summary>
	/// Pausing stops game time and opens the menu mode; resuming restores the scene mode that
	/// matches the current step.
	/// </summary>
	public virtual void PauseGame()
	{
		IsGamePause = !IsGamePause;
		this.SetMenuMode();
		if( IsGamePause )
		{
			Time.timeScale = 0;
			GlobalSetting.SetFifoScene(1, 1);
		}
		else
		{
			Time.timeScale = 1;
			if( GameStep == 0 || GameStep == 8 )
			GlobalSetting.SetFifoScene(1, 1);
			else
			GlobalSetting.SetFifoScene(1, 0);
		}
	}

	/// <summary>
	/// timeScale is restored before loading MainMenu so the next scene does not start frozen.
	/// </summary>
	public virtual void QuitGame()
	{
		GlobalSetting.SetFifoScene(1, 1);
		GlobalSetting.SetFifoScene(2, 1);
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}

	public virtual void Main()
	{
	}
}
