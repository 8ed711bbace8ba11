/*
 * Runs one fighting match scene as a per-frame state machine. Start builds the arena, both
 * fighters, the cameras and a shared texture cache, then calls StartGame, which resets GameStep
 * and GameRound. Update first reads input through CheckFIFO. It then moves GameStep through intro,
 * countdown, fight, knockdown, ten count, KO, result and menu, using the Time.time deadlines
 * NextStepTime and NextOneSecTime that StartCamera and the steps set. OnGUI reads the same step,
 * timers and the two PlayerData objects to draw the bars, the clock, the banners and the pause or
 * game-over menu. Menu buttons go through ChooseButton into PauseGame, StartGame, QuitGame or
 * GetFullVer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MainProcess : MonoBehaviour {
// 0 : 回主選單 直接執行, 使用Demo設定檔
// 1 : 中端 電腦版
// 2 : 中端 實體安卓版
// 3 : 中端 安卓版
// 4 : 中端 Windows Ps3 
// 5 : C++ 電腦版 
// 6 : 中端
public static int ModuleVersion=-1;

/// <summary>
/// Gates the fog and ambient light setup in Start and, in the device-message branch of CheckFIFO,
/// the arrow-key parry latch and the key-state provoke check.
/// </summary>
public static bool IsAndroid=true;
/// <summary>
/// When set, CheckFIFO turns arrow keys and left mouse releases into fighter commands before menu
/// handling. In the branch used when the number-row flag is off, it also rewrites every Right in
/// the device message to Left while the mouse button is held.
/// </summary>
public static bool IsGalneZo=true;

/// <summary>
/// Below 2, Start also caches the three-button game-over textures, the game-over panel offers a
/// third button that calls GetFullVer, and SetMenuMode allows index 2.
/// </summary>
public static int ProductVersion;
// 0 : Demo Version
// 1 : Addon Version
// 2 : Full Version
// 3 : All Version

public static int Game1P=1;
/// <summary>
/// Game1P and Game2P index GlobalSetting.Characters. Start reads the prefab names and the fighter
/// record from that entry, and Game1P is also sent as the Character field of the score upload.
/// </summary>
public static int Game2P=1;

/// <summary>
/// Mode 0 makes Update and OnGUI return at once. Mode 1 gives 2P to the AI at GameLevel with a
/// full-screen 1P camera, and any other value splits the screen in half.
/// </summary>
public static int GameMode=1;
// 0 : Demo
// 1 : 1P VS CPU
// 2 : 1P VS 2P

public static int GameLevel=1;
// 1 : Easy
// 2 : Normal
// 3 : Hard
// 4 : Super Hard
public static bool DebugMode=false;
// 是否除錯模式
public static bool UseKeyboard=false;

public static bool IsVersionDiff=false;
/// <summary>
/// When set in mode 1, round one starts the UploadScore.GameStart coroutine and step 8 posts the
/// match totals through UploadScore.GameEnd.
/// </summary>
public static bool IsSendScore=false;
public static bool IsShowTouchButton=false;
public static bool IsZentevik=false;
public static bool IsIBM=false;
public static bool IsPhilips=false;
public static bool IsLenovo=false;
/// <summary>
/// Adds GameFifo.GetEvritraJoyMsg to each frame's message, and enables the held-button provoke
/// handling and the 2P mapping in the number-row branch of CheckFIFO.
/// </summary>
public static bool IsEvritra=false;

    /// <summary>
    /// Left-button state that CheckFIFO takes from the mouse and, on Android, from the key-state
    /// string. While it is true, Right punch tokens are rewritten to Left.
    /// </summary>
    bool IsLeftDown=false;
    /// <summary>
    /// Time of the last lone mouse release in the arrow-key path. A second release before this time
    /// plus one second queues Provoke for the player that input is routed to.
    /// </summary>
    float C_ProvokeClickTime=0;
    bool C_LeftClick=false;

/// <summary>
/// Parry latches: set when Parry:On is queued and cleared with Parry:Off, so a device that repeats
/// On every frame queues it once. Both are reset when the countdown starts in step 1.
/// </summary>
public static bool IsEvritra1P_Parry=false;
public static bool IsEvritra2P_Parry=false;
public static bool IsShowDemoUIWord=false;

public static int GamePlace=0;
// 0:擂台
// 1:商業區
// 2:地下拳技

public static int MaxKOCount=4;
/// <summary>
/// Either fighter reaching MaxKOCount knockdowns ends the match from step 4 with a KO. Round
/// numbers at or above MaxGameRound play the final-round call, skip the OutGround exit and send
/// step 5 on to the result instead of to the next round.
/// </summary>
public static int MaxGameRound=5;
// 每角 KO 幾次, 每場比賽幾回合

public static int MaxRoundTime=90;
// 每回合比賽時間

public static int GameRound=0;
// 現在第幾回合

//--------------- UI ------
    int TestKeyCount=0;
    /// <summary>
    /// Frame index of the shake prompt. GetActionPicture advances it at most once per 0.05 s and
    /// wraps it to 0 when no texture exists for it; OnGUI also grows the shake caption with it.
    /// </summary>
    int ChangePicStep=0;
    float ChangePicTime=0;

	/// <summary>
	/// Updated from the DeviceType tokens in CheckFIFO. Besides routing arrow-key input in 2P mode,
	/// it picks the device1 or device2 picture folder in GetActionPicture.
	/// </summary>
	int ControlDevice1=2;
    // 0 : 都未指定,這一回合狀態,拿取判斷的鍵盤現有的控制方式
    // 1 : 目前指定是體感
    // 2 : 目前指定是手套
	int ControlDevice2=2;
    // 0 : 都未指定,這一回合狀態,拿取判斷的鍵盤現有的控制方式
    // 1 : 目前指定是體感
    // 2 : 目前指定是手套

    GUIStyle ButtonStyle = new GUIStyle();

//-------------

	static Hashtable Pictures = new Hashtable();

	/// <summary>
	/// cam is the animated overview camera that StartCamera plays clips on. cam1 and cam2 are the
	/// 1P and 2P views, and cam3 is only switched off in Start.
	/// </summary>
	GameObject cam;
	GameObject cam1;
	GameObject cam2 ;
    GameObject cam3 ;

	GameObject player3;
	GameObject player1;
	GameObject player2;

	/// <summary>
	/// PlayerData of each fighter. Update and OnGUI do nothing until both exist, and every step
	/// reads and drives them.
	/// </summary>
	PlayerData p1;
	PlayerData p2;

	/// <summary>
	/// True while cam plays a clip over the player views. Steps 1 and 5 stop it, and OnGUI hides
	/// the 2P centre round marker while it is set.
	/// </summary>
	bool IsCameraPlay=false;
	int GameStep=0;
	// 0 : Init, move camera actions
    // 1 : Game Start , show 1P/2P Versus
    // 2 : Game Ready, show countdown
    // 3 : Game Start,
    // 4 : KO - Player is down -wait until get up
    // 5 : Round Over , time over,
    // 6 : KO 10count -
    // 7 : KO Hit -
    // 8 : Game Over, Ready to show StrMenu
    // 9 : Show GUI GameOver
    //10 : Show Player Game over Action

	int GameTime=0;
	/// <summary>
	/// Step 2 counts this down 3, 2, 1, 0 (Fight), -1, -2 and starts the fight at -2. Step 6 counts
	/// it up from 1 and calls the KO at 10.
	/// </summary>
	int GameWaitTime=0;
	/// <summary>
	/// Deadline for the current camera clip or banner. StartCamera and steps 4 and 6 set it, and
	/// steps 1, 5, 7 and 9 wait for it.
	/// </summary>
	float NextStepTime=0;
	/// <summary>
	/// One-second tick deadline shared by the countdown, the round clock and the ten count. OnGUI
	/// also derives the banner pop size from it.
	/// </summary>
	float NextOneSecTime=0;

	int WinPlayer=0;
	// 0 : Init
    // 1 : Player 1
    // 2 : Player 2
    // 3 : Draw

	string GameResultString=string.Empty;

	/// <summary>
	/// Provoke timing and held-button flags for the number-row and held-message inputs. While the
	/// held flag is set, a Right punch token is queued as the left-hand key.
	/// </summary>
	float ProvokeClickTime=0;
	bool IsLeftClick=false;

	float ProvokeClickTime2P=0;
	bool IsLeftClick2P=false;

    /// <summary>
    /// IsShowRound keeps the round banner up during the countdown that follows step 1 and is
    /// cleared once fighting starts. IsGamePause and IsGameOver select which menu OnGUI draws and
    /// what ChooseButton does.
    /// </summary>
    bool IsShowRound=false;
    bool IsGamePause=false;
    bool IsGameOver=false;

    string InputString=string.Empty;
    UnityScript.Lang.Array FiFoLogs=new UnityScript.Lang.Array();
    int MenuMode=0;
    /// <summary>
    /// Index of the highlighted menu button. MoveMenu wraps it within 0..MaxButtonIndex, hover in
    /// DrawButton sets it, and SetMenuMode resets it to 0.
    /// </summary>
    int ButtonIndex=0;
    int MaxButtonIndex=0;


public virtual void OnApplicationQuit (){
}

/// <summary>
/// Builds the arena, both fighters and the cameras, then starts the match. GamePlace must be 0, 1
/// or 2, or place stays null and the naming line throws.
/// </summary>
public virtual void Start () {
    // 全域設定初始化，讀取外部檔,
	GlobalSetting.Init();

    // 設定場地
	GameObject place=null;
	// 0:擂台
	if(GamePlace==0) place=Instantiate((GameObject)Resources.Load("Place/MatchPlace", typeof(GameObject))) as GameObject;
    else if(GamePlace==1) place=Instantiate((GameObject)Resources.Load("_FullVersion/Place/OutDoor", typeof(GameObject))) as GameObject;
    else if(GamePlace==2) place=Instantiate((GameObject)Resources.Load("_FullVersion/Place/DiXiaQuanJi", typeof(GameObject))) as GameObject;

	place.name="GamePlace";

//--------------- 設定場地的霧與環境光
	if(IsAndroid)
    if(GamePlace==0) {
        // The IsAndroid test above governs this whole chain, so on other platforms the scene's own
        // fog and ambient settings stay. Color256 maps channels given as 0..255 to the 0..1 range.
        RenderSettings.fogColor = Color256(48,71,105,255);
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = 0.03f;
        // Start and end distances only affect Linear fog, so with Exponential mode the density
        // alone sets the look.
        RenderSettings.fogStartDistance = 0;
        RenderSettings.fogEndDistance = 40;
        RenderSettings.ambientLight = Color256(51,51,51,255);
    } else if(GamePlace==1) {
        RenderSettings.fogColor = Color256(119,150,169,255);
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = 0.03f;
        RenderSettings.fogStartDistance = 0;
        RenderSettings.fogEndDistance = 60;
        RenderSettings.ambientLight = Color256(110,110,110,255);
    } else if(GamePlace==2) {
        RenderSettings.fogColor = Color256(24,64,72,255);
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = 0.01f;
        RenderSettings.fogStartDistance = 0;
        RenderSettings.fogEndDistance = 50;
        RenderSettings.ambientLight = Color256(51,51,51,255);
    }

//--------------- 關閉不要的照明及鏡頭
	cam=GameObject.Find("CameraAround");
	cam1=GameObject.Find("Camera1");
	cam2=GameObject.Find("Camera2");
    cam3=GameObject.Find("Camera");
	// All four cameras start disabled. StopCamera later enables cam1 and cam2, and StartCamera
	// enables cam for the intro and result clips.
	if(cam) cam.camera.enabled=false;
	if(cam1) cam1.camera.enabled=false;
	if(cam2) cam2.camera.enabled=false;
	if(cam3) cam3.camera.enabled=false;

//--------------- 動態讀取畫面
    if(Pictures.Count==0) {
        Pictures["TimePic"]=Resources.Load("Photos/CenterPic1", typeof(Texture2D)) as Texture2D;
        Pictures["CenterPic"]=Resources.Load("Photos/CenterPic2", typeof(Texture2D)) as Texture2D;
        Pictures["HPPic"]=Resources.Load("Photos/BarHP", typeof(Texture2D)) as Texture2D;
        Pictures["SPPic"]=Resources.Load("Photos/BarSP", typeof(Texture2D)) as Texture2D;
        Pictures["APPic"]=Resources.Load("Photos/BarAP", typeof(Texture2D)) as Texture2D;
        Pictures["APPic2"]=Resources.Load("Photos/BarAP2", typeof(Texture2D)) as Texture2D;
        Pictures["BackPic"]=Resources.Load("Photos/BarGround", typeof(Texture2D)) as Texture2D;
        Pictures["BorderPic"]=Resources.Load("Photos/BarBorder", typeof(Texture2D)) as Texture2D;
        
        Pictures["PauseGround"]=Resources.Load("Photos/PauseGround", typeof(Texture2D)) as Texture2D;
        Pictures["PausePic"]=Resources.Load("text/text-pause", typeof(Texture2D)) as Texture2D;
        Pictures["ContinuePic"]=Resources.Load("text/text-stdContinue", typeof(Texture2D)) as Texture2D;
        Pictures["QuitPic"]=Resources.Load("text/text-quit", typeof(Texture2D)) as Texture2D;
        Pictures["ContinuePic2"]=Resources.Load("text/text-stdContinue2", typeof(Texture2D)) as Texture2D;
        Pictures["QuitPic2"]=Resources.Load("text/text-quit2", typeof(Texture2D)) as Texture2D;

        if(ProductVersion<2) {
            Pictures["StdPauseGround"]=Resources.Load("text/text-stdBackGround", typeof(Texture2D)) as Texture2D;
            Pictures["StdCancelPic"]=Resources.Load("text/text-stdCancel", typeof(Texture2D)) as Texture2D;
            Pictures["StdContinuePic"]=Resources.Load("text/text-stdContinue", typeof(Texture2D)) as Texture2D;
            Pictures["StdGetFullVerPic"]=Resources.Load("text/text-stdGetFullVer", typeof(Texture2D)) as Texture2D;
            Pictures["StdPauseGround2"]=Resources.Load("text/text-stdBackGround2", typeof(Texture2D)) as Texture2D;
            Pictures["StdCancelPic2"]=Resources.Load("text/text-stdCancel2", typeof(Texture2D)) as Texture2D;
            Pictures["StdContinuePic2"]=Resources.Load("text/text-stdContinue2", typeof(Texture2D)) as Texture2D;
            Pictures["StdGetFullVerPic2"]=Resources.Load("text/text-stdGetFullVer2", typeof(Texture2D)) as Texture2D;
        }

        Pictures["shakeit"]=Resources.Load("Photos/shakeit");

        // Builds the keys device1/shake-0 through device2/shake-5, six frames per device, which
        // GetActionPicture cycles through.
        string deStr=null;
        for(int ct=1 ; ct<=2 ; ct++) {
            deStr="Photos/Device"+ct+"/";
            for(int i=0 ; i<=5 ; i++)
                Pictures["device"+ct+"/shake-"+i]=Resources.Load(deStr+"shake-"+i, typeof(Texture2D)) as Texture2D;
        }

        
    }

//--------------- Map Load Finish ------


//--------------- 特效與紅色畫面物件
	GameObject handi = GameObject.Find("HanDi");
	GameObject xue = GameObject.Find("xue");
	GameObject dizziness1 = GameObject.Find("Dizziness1");
	GameObject dizziness2 = GameObject.Find("Dizziness2");
	GameObject redScreen1 = GameObject.Find("RedScreen1");
	GameObject redScreen2 = GameObject.Find("RedScreen2");
	// RedScreen1 and RedScreen2 must exist in the scene or these lines throw. Each fighter
	// receives one below.
	redScreen1.guiTexture.enabled=false;
	redScreen2.guiTexture.enabled=false;

//--------------- 設定玩家初始訊息, 讀取外部設定檔
	GameObject player1Marker = GameObject.Find("Player1");
	GameObject player2Marker = GameObject.Find("Player2");
	GameObject player1Alpha=null;
	GameObject player2Alpha=null;

    // 關閉起始未選擇角色時,站在地上的顯示模型
    foreach(Renderer r1 in player1Marker.GetComponentsInChildren(typeof(Renderer)))
        r1.enabled=false;
    foreach(Renderer r1 in player2Marker.GetComponentsInChildren(typeof(Renderer)))
        r1.enabled=false;

	CharacterData c1=GlobalSetting.Characters[Game1P] as CharacterData;
	CharacterData c2=GlobalSetting.Characters[Game2P] as CharacterData;

    
	// Layers 9 to 12 give each fighter and its alpha copy a layer of its own through SetLayer. The
	// 2P alpha copy uses AlphaPrefabName2.
	player1=SetPlayerObject("P1",c1.PrefabName, player1Marker, 9);
	player2=SetPlayerObject("P2",c2.PrefabName, player2Marker, 10);
    
	player1Alpha=SetPlayerObject("P1Alpha",c1.AlphaPrefabName, player1Marker, 11);
	player2Alpha=SetPlayerObject("P2Alpha",c2.AlphaPrefabName2, player2Marker, 12);
    

    if(player1) p1 = player1.GetComponent(typeof(PlayerData)) as PlayerData;
	if(player2) p2 = player2.GetComponent(typeof(PlayerData)) as PlayerData;
    
   // 依照遊戲模式的不同，將子母版模式長寬不同
	if(GameMode==1) {
		// In 1P VS CPU mode cam1 takes the whole screen and cam2 gets zero width, so only the 1P
		// view renders. 2P is switched to AI at GameLevel.
		cam1.camera.rect=new Rect(0, 0, 1, 1);
		cam2.camera.rect=new Rect(0, 0, 0, 1);
		cam1.camera.depth=1;
		cam2.camera.depth=0;

		p2.AIMode=2;
		p2.AILevel=GameLevel;

		redScreen1.guiTexture.enabled=false;
		redScreen2.guiTexture.enabled=false;
		Rect inset1=redScreen1.guiTexture.pixelInset;
		// The inset is centred on the texture's anchor. At 1920x1080 this gives x -960, y -540 and
		// a full 1920x1080 rect.
		inset1.x=-Screen.width/2;
		inset1.y=-Screen.height/2;
        inset1.width=Screen.width;
        inset1.height=Screen.height;
		redScreen1.guiTexture.pixelInset=inset1;
	} else {
		Rect inset1=redScreen1.guiTexture.pixelInset;
		// Split screen: each red screen is half the width with x at -width/4 so it stays centred;
		// at 1920 wide, x is -480 and width 960. Mode 0 and any mode other than 1 land here.
		inset1.x=-Screen.width/4;
		inset1.y=-Screen.height/2;
        inset1.width=Screen.width/2;
        inset1.height=Screen.height;
		redScreen1.guiTexture.pixelInset=inset1;

		Rect inset2=redScreen2.guiTexture.pixelInset;
		inset2.x=-Screen.width/4;
		inset2.y=-Screen.height/2;
        inset2.width=Screen.width/2;
        inset2.height=Screen.height;
		redScreen2.guiTexture.pixelInset=inset2;

		// cam1 renders the left half and cam2 the right half. Both are at depth 1, so cam at depth
		// 2 draws over them during clips.
		cam1.camera.rect=new Rect(0, 0, 0.5f, 1);
		cam2.camera.rect=new Rect(0.5f, 0, 0.5f, 1);
		cam1.camera.depth=1;
		cam2.camera.depth=1;

		// AIMode 0 and AILevel 0 hand 2P back to player input in every mode except 1.
		p2.AIMode=0;
		p2.AILevel=0;
	}

	if(p1) {
		p1.Character=GlobalSetting.Characters[Game1P] as CharacterData;
		p1.Dizziness=dizziness1;
		p1.RedScreen=redScreen1;
        p1.handi=handi.particleEmitter;
        p1.xue=xue.particleEmitter;
		// Each fighter gets its own number, its alpha copy, the opposing fighter object and its
		// own camera; 2P gets player1 as its opponent.
		p1.Init(1,player1Alpha,player2,cam1.camera);
	}

	if(p2) {
		p2.Character=GlobalSetting.Characters[Game2P] as CharacterData;
		p2.Dizziness=dizziness2;
		p2.RedScreen=redScreen2;
        p2.handi=handi.particleEmitter;
        p2.xue=xue.particleEmitter;
		p2.Init(2,player2Alpha,player1,cam2.camera);
	}

	// StartGame sets GameStep and GameRound to 0, so the first Update runs step 0 and opens round
	// 1.
	StartGame();
    
//--------- 重新載入背景音樂
    SoundProcess.MusicPlay(Application.loadedLevelName);
    Loading.CloseLoading();
}

public virtual void OnGUI(){
	// Demo mode or a missing fighter draws nothing, matching the early returns in Update.
	if(GameMode==0) return ;
	if(!p1 || !p2) return ;

    int w=Screen.width;
    int h=Screen.height;
    // w1 and h1 are one percent of the screen width and height, so the rects below are in percent.
    // For 1920x1080, w1 is 19.2 and h1 is 10.8.
    float w1=w/100.0f;
    float h1=h/100.0f;

    // 這是一個縮小比例的數字，有這個，GUI的比例會依照你使用的解析度進行更動
    float acL=w1;
    // acL takes the smaller of the two, 10.8 at 1920x1080, so the menu panels keep their shape on
    // wide screens.
    if(acL>h1) acL=h1;

//--------------- 其他 GUI 物件的共用 X,Y 位置
    float aa=20;
    float bb=10;
    // popScale is the pop-in scale for countdown and banner text, clamped to 0..20. It is 20 just after
    // a one-second tick and falls to 0 as NextOneSecTime nears. For example, 0.4 s before the tick
    // gives 8. Steps 5, 7 and 10 use 20-popScale so their banners grow instead of shrink.
    float popScale=(NextOneSecTime-Time.time)*20;
    if(popScale<0) popScale=0;
    if(popScale>20) popScale=20;

//--------------- 雙方觸發被動的顯示畫面
    Texture2D shakePic;
	// The shake prompt shows only while fighting or during the ten count, for any fighter whose
	// NowStatusType is 5 or more. In mode 1 only 1P's prompt appears, at bottom right. In mode 2,
	// 1P's prompt sits at the bottom of the left half and 2P's at bottom right.
	if(GameStep==3 || GameStep==6) {
		if(p1.NowStatusType>=5 || p2.NowStatusType>=5) {
            shakePic=null;
            if(p1.NowStatusType>=5) {
                // 取得對應Device的震動按鈕樣子
                shakePic=GetActionPicture(1,"shake-");
                // 顯示圖片，另外檢查是對戰或對CPU，設定對應位置
                if(GameMode==1) {
                    GUI.DrawTexture(new Rect(w1*100-acL*40,h1*100-acL*35,acL*40,acL*35),shakePic);
                    // The caption widens by 0.4 h1 and shifts left by 0.2 h1 for each
                    // ChangePicStep, so it grows about its centre by up to 2 h1 in time with the
                    // shake frames.
                    GUI.DrawTexture(new Rect(w1*100-acL*34-h1*ChangePicStep*0.2f,h1*93,h1*16+h1*ChangePicStep*0.4f,h1*5+h1*ChangePicStep*0.05f),Pictures["shakeit"] as Texture);
                }
                else if (GameMode==2) {
                    GUI.DrawTexture(new Rect(w1*50-acL*40,h1*100-acL*35,acL*40,acL*35),shakePic);
                    GUI.DrawTexture(new Rect(w1*50-acL*34-h1*ChangePicStep*0.2f,h1*93,h1*16+h1*ChangePicStep*0.4f,h1*5+h1*ChangePicStep*0.05f),Pictures["shakeit"] as Texture);
                }
            }
            if(p2.NowStatusType>=5) {
                shakePic=GetActionPicture(2,"shake-");
    			if(GameMode==2) {
                    GUI.DrawTexture(new Rect(w1*100-acL*40,h1*100-acL*35,acL*40,acL*35),shakePic);
                    GUI.DrawTexture(new Rect(w1*100-acL*34-h1*ChangePicStep*0.2f,h1*93,h1*16+h1*ChangePicStep*0.4f,h1*5+h1*ChangePicStep*0.05f),Pictures["shakeit"] as Texture);
                }
            }
        }
    }

//--------------- 遊戲 GUI 


    // 顯示 對戰雙方
    if(GameStep==1) {
        // Versus screen shown during the intro clip of step 1: the fighter names, the CPU or 2P
        // label, and the round about to be fought.
        GUI.DrawTexture(new Rect(w1*22,h1*15,w1*16,h1*20),GetText("1P"));
        GUI.DrawTexture(new Rect(w1*15,h1*35,w1*30,h1*20),GetText(p1.Character.Name));

        if(GameMode==1)
            GUI.DrawTexture(new Rect(w1*62,h1*15,w1*16,h1*20),GetText("CPU"));
        else if(GameMode==2)
            GUI.DrawTexture(new Rect(w1*62,h1*15,w1*16,h1*20),GetText("2P"));
      
        GUI.DrawTexture(new Rect(w1*55,h1*35,w1*30,h1*20),GetText(p2.Character.Name));

        GUI.DrawTexture(new Rect(w1*20,h1*20,w1*60,h1*20),GetText("vs"));

        GUI.DrawTexture(new Rect(w1*5,h1*65,w1*80,h1*20),GetText("Round"));
        GUI.DrawTexture(new Rect(w1*67,h1*65,w1*16,h1*20),GetText(GameRound));
    }
    // 顯示 回合與倒數
    else if(GameStep==2) {
        // 顯示 第幾回合
        if(IsShowRound) {
            GUI.DrawTexture(new Rect(w1*18,h1*20,w1*60,h1*15),GetText("Round"));
            GUI.DrawTexture(new Rect(w1*65,h1*20,w1*12,h1*15),GetText(GameRound));
        }

        // GameWaitTime 0 shows Fight and 3 to 1 show the digit; -1 shows nothing before step 3
        // begins. Both shrink from a pop size of 20 to none over each second.
        if(GameWaitTime==0)
            GUI.DrawTexture(new Rect(w1*10-w1*popScale,h1*45-h1*popScale,w1*80+w1*popScale*2,h1*20+h1*popScale*2),GetText("Fight"));
        else if(GameWaitTime>0)
            GUI.DrawTexture(new Rect(w1*42-w1*popScale,h1*45-h1*popScale,w1*16+w1*popScale*2,h1*20+h1*popScale*2),GetText(GameWaitTime));
    }
    else if(GameStep==5) {
        popScale=20-popScale;
        GUI.DrawTexture(new Rect(w1*30-w1*popScale,h1*50-h1*popScale,w1*40+w1*popScale*2,h1*1+h1*popScale),GetText("Time's Up"));
    }

    else if(GameStep==6) {
        // The ten count is drawn above whichever fighter is down: left for 1P, right for 2P,
        // centre when both have zero HP. If neither HP is zero, aa keeps its default of 20 pixels.
        if(GameWaitTime<10) {
            if(p1.NowHP==0 && p2.NowHP==0) aa=w1*42;
            else if(p1.NowHP==0) aa=w1*12;
            else if(p2.NowHP==0) aa=w1*72;
            GUI.DrawTexture(new Rect(aa-w1*popScale,h1*35-h1*popScale,w1*16+w1*popScale*2,h1*20+h1*popScale*2),GetText(GameWaitTime));
        }
    }

    else if(GameStep==7) {
        popScale=20-popScale;
        GUI.DrawTexture(new Rect(w1*0-w1*popScale,h1*45-h1*popScale,w1*100+w1*popScale*2,h1*20+h1*popScale*2),GetText("KO"));
    }

    else if(GameStep==10) {
        popScale=20-popScale;
        GUI.DrawTexture(new Rect(w1*30-w1*popScale,h1*42-h1*popScale,w1*40+w1*popScale*2,h1*1+h1*popScale),GetText(GameResultString));
        GUI.DrawTexture(new Rect(w1*30-w1*popScale,h1*65+h1*popScale*0.5f,w1*40+w1*popScale*2,h1*1+h1*popScale),GetText("Game Over"));
    }


	// In split screen, the round number and a centre divider texture sit between the two views
	// while fighting. They are hidden while a camera clip plays.
	if(GameMode==2 && GameStep==3 && !IsCameraPlay) {
        GUI.DrawTexture(new Rect(w1*45,w1*8,w1*10,w1*2.5f),GetText("Round"));
        GUI.DrawTexture(new Rect(w1*48,w1*10,w1*4,w1*2.5f),GetText(GameRound));
        GUI.DrawTexture(new Rect(w1*45,w1*13,w1*10,h),Pictures["CenterPic"] as Texture);
	}

	GUI.DrawTexture(new Rect(w1*46,0,w1*8,w1*8),Pictures["TimePic"] as Texture);
	// GameTime is the number of seconds left. For 90 this draws 1, colon, 3, 0 as minutes, tens of
	// seconds and ones of seconds.
	int secondsTens=GameTime%60/10;
	int secondsOnes=GameTime%10;

	GUI.DrawTexture(new Rect(w1*50-w1*3.5f,w1*4,w1*3,w1*3),GetText(GameTime/60));
	GUI.DrawTexture(new Rect(w1*50-w1*2.2f,w1*4,w1*3,w1*3),GetText("MaoHao"));
	GUI.DrawTexture(new Rect(w1*50-w1*0.7f,w1*4,w1*3,w1*3),GetText(secondsTens));
	GUI.DrawTexture(new Rect(w1*50+w1*1.0f,w1*4,w1*3,w1*3),GetText(secondsOnes));

    // AP 滿時閃爍顯示

	aa=20;
	// blink alternates between 0 and 1 every 0.2 s: at 1.3 s it is (6.5 % 2) = 0 and at 1.5 s it
	// is (7.5 % 2) = 1, so a full AP bar flashes its second texture.
	int blink=(int)(Time.time*5 % 2);
	// barLength is the full bar length. Each bar draws at barLength scaled by its current/max ratio. The 2P
	// bars subtract their length from the right edge, so they grow leftward.
	float barLength=w1*50-aa-w1*12;

	GUI.DrawTexture(new Rect(aa,bb,w1*6,w1*8),p1.Character.Picture);
	GUI.DrawTexture(new Rect(aa-w1*2,bb+w1*8.5f,w1*10,w1*2.5f),GetText(p1.Character.Name));
    // 顯示 BackGround
	GUI.DrawTexture(new Rect(aa+w1*6.0f,bb,barLength+w1*1,w1*6),Pictures["BackPic"] as Texture);
    // 顯示 HP
	GUI.DrawTexture(new Rect(aa+w1*6.5f,bb,barLength*p1.NowHP/p1.MaxHP,w1*6),Pictures["HPPic"] as Texture);
    // 顯示 SP
	GUI.DrawTexture(new Rect(aa+w1*6.5f,bb,barLength*p1.NowSP/p1.MaxSP,w1*6),Pictures["SPPic"] as Texture);
    // 顯示 AP
	GUI.DrawTexture(new Rect(aa+w1*6.5f,bb,barLength*p1.NowAP/p1.MaxAP,w1*6),Pictures["APPic"] as Texture);
	if(p1.NowAP==p1.MaxAP && blink==1)
        GUI.DrawTexture(new Rect(aa+w1*6.5f,bb,barLength*p1.NowAP/p1.MaxAP,w1*6),Pictures["APPic2"] as Texture);
    // 顯示 BorderLine
	GUI.DrawTexture(new Rect(aa+w1*6.0f,bb,barLength+w1*1,w1*6),Pictures["BorderPic"] as Texture);


	GUI.DrawTexture(new Rect(w-aa-w1*6.0f,bb,w1*6.0f,w1*8.0f),p2.Character.Picture2);
	GUI.DrawTexture(new Rect(w-aa-w1*8.0f,bb+w1*8.5f,w1*10.0f,w1*2.5f),GetText(p2.Character.Name));
    // 顯示 Blood
	GUI.DrawTexture(new Rect(w-aa-w1*7.0f-barLength,bb,barLength+w1*1,w1*6.0f),Pictures["BackPic"] as Texture);
	// Each 2P bar starts at its right edge minus its own length, so all of them end at w - aa -
	// 6.5 w1 and shrink toward that edge as the values drop.
	GUI.DrawTexture(new Rect(w-aa-w1*6.5f-barLength*p2.NowHP/p2.MaxHP,bb,barLength*p2.NowHP/p2.MaxHP,w1*6.0f),Pictures["HPPic"] as Texture);
	GUI.DrawTexture(new Rect(w-aa-w1*6.5f-barLength*p2.NowSP/p2.MaxSP,bb,barLength*p2.NowSP/p2.MaxSP,w1*6.0f),Pictures["SPPic"] as Texture);
	GUI.DrawTexture(new Rect(w-aa-w1*6.5f-barLength*p2.NowAP/p2.MaxAP,bb,barLength*p2.NowAP/p2.MaxAP,w1*6.0f),Pictures["APPic"] as Texture);
	if(p2.NowAP==p2.MaxAP && blink==1)
        GUI.DrawTexture(new Rect(w-aa-w1*6.5f-barLength*p2.NowAP/p2.MaxAP,bb,barLength*p2.NowAP/p2.MaxAP,w1*6.0f),Pictures["APPic2"] as Texture);
	GUI.DrawTexture(new Rect(w-aa-w1*7.0f-barLength,bb,barLength+w1*1,w1*6.0f),Pictures["BorderPic"] as Texture);

//--------------- 程式除錯用，顯示 目前誰會進入哪一個行為，行為進行到的時間
	if(DebugMode) {
		// Debug overlay below the bars: key count, TOL, SPL and action type for each fighter, plus
		// the current GameStep on the 1P line.
		GUI.Label(new Rect(aa+w1*11,bb+w1*6.5f,400,20),"1P KeyCount:"+p1.CtrlKeyCount+
				" TOL:"+p1.NowTOL+
				" SPL:"+p1.NowSPL+
				" Type:"+p1.NowActionType+
				" GameStep:"+GameStep);
		GUI.Label(new Rect(w-aa-w1*2.0f-barLength,bb+w1*6.5f,400,20),"2P KeyCount:"+p2.CtrlKeyCount+
				" TOL:"+p2.NowTOL+
				" SPL:"+p2.NowSPL+
				" Type:"+p2.NowActionType);
	}
    p1.ShowRedScreen(0);
    p2.ShowRedScreen(0);

//--------------- 顯示 暫停 GUI

    if(IsGamePause) {
        // Pause panel of 60x40 acL centred on screen. At 1920x1080, acL 10.8 gives a 648x432 panel
        // at (636, 324), with Continue as button 0 and Quit as button 1.
        aa=w1*50-acL*60/2;
        bb=h1*50-acL*40/2;
        
        GUI.DrawTexture(new Rect(aa, bb, acL*60, acL*40), Pictures["PauseGround"] as Texture);
        GUI.DrawTexture(new Rect(aa+acL*5, bb+acL*5, acL*50, acL*10), Pictures["PausePic"] as Texture);
        
        DrawButton(0,(int)(aa+acL*5),(int)(bb+acL*25),(int)(acL*20),(int)(acL*10),Pictures["ContinuePic"] as Texture2D,Pictures["ContinuePic2"] as Texture2D);
        DrawButton(1,(int)(aa+acL*35),(int)(bb+acL*25),(int)(acL*20),(int)(acL*10),Pictures["QuitPic"] as Texture2D,Pictures["QuitPic2"] as Texture2D);

        GlobalSetting.ShowMouse();
    }

//--------------- 顯示 遊戲結束 GUI, full:裡版, demo:小版
	
    else if(IsGameOver) {
        // The game-over panel sits lower, centred at 60 percent height. Full versions get two
        // buttons. Lower versions get a wider panel with Continue, Cancel (which quits) and the
        // full-version button, indexed 0 to 2 to match SetMenuMode.
        aa=w1*50-acL*60/2;
        bb=h1*60-acL*20/2;

        if(ProductVersion>=2) {
            GUI.DrawTexture(new Rect(aa, bb, acL*60, acL*20), Pictures["PauseGround"] as Texture);
            DrawButton(0,(int)(aa+acL*5),(int)(bb+acL*5),(int)(acL*20),(int)(acL*10),Pictures["ContinuePic"] as Texture2D,Pictures["ContinuePic2"] as Texture2D);
            DrawButton(1,(int)(aa+acL*35),(int)(bb+acL*5),(int)(acL*20),(int)(acL*10),Pictures["QuitPic"] as Texture2D,Pictures["QuitPic2"] as Texture2D);
        }
        else {
            GUI.DrawTexture(new Rect(aa-acL*10, bb, acL*80, acL*40), Pictures["StdPauseGround"] as Texture);
            DrawButton(0,(int)(aa-acL*5),(int)(bb+acL*25),(int)(acL*20),(int)(acL*10),Pictures["StdContinuePic"] as Texture2D,Pictures["StdContinuePic2"] as Texture2D);
            DrawButton(1,(int)(aa+acL*20),(int)(bb+acL*25),(int)(acL*20),(int)(acL*10),Pictures["StdCancelPic"] as Texture2D,Pictures["StdCancelPic2"] as Texture2D);
            DrawButton(2,(int)(aa+acL*45),(int)(bb+acL*25),(int)(acL*20),(int)(acL*10),Pictures["StdGetFullVerPic"] as Texture2D,Pictures["StdGetFullVerPic2"] as Texture2D);
        }

        GlobalSetting.ShowMouse();
    }
}

//------------------------------------------------------------------

public virtual void Update () {
	if(GameMode==0) return ;
	if(!p1 || !p2) return ;

    // Input is read before the pause check, so the pause menu can still be driven while
    // Time.timeScale is 0.
    CheckFIFO();
	if(IsGamePause) return ;
//-----------------------------
	if(GameStep==0)	{
		// Step 0 opens a round. It raises GameRound, plays the round call, refills both fighters
		// through ContinueGame, resets the clock to MaxRoundTime and starts the intro clip at
		// speed 3, which sets NextStepTime.
		if(IsCameraPlay) StopCamera();
		Time.timeScale=1;
		IsGameOver=false;

		GameStep=1;
		GameRound++; // 回合數增加
		
		if(GameRound>=MaxGameRound) SoundProcess.SoundPlay(7,"finalround");
		else SoundProcess.SoundPlay(7,"round_"+GameRound);
        if(GameRound==1 && IsSendScore && GameMode==1) StartCoroutine(UploadScore.GameStart());

		p1.ContinueGame();
		p2.ContinueGame();

		GameTime=MaxRoundTime;

		p1.setAction("EnterGround");
		p2.setAction("EnterGround");
		StartCamera("CamAround1",3);
    }
//-----------------------------
	if(GameStep==1)	{
		// Step 1 is a plain if, so it runs in the same frame as step 0 and returns here until the
		// intro clip's NextStepTime passes. If cam has no such clip, NextStepTime keeps its old
		// value and the countdown can start at once.
		if(Time.time<NextStepTime) return ;
		if(IsCameraPlay) StopCamera();
        p1.ShowAlpha(true);
        p2.ShowAlpha(true);

		// Starts the 3-second countdown with its first call. Clearing both parry latches lets the
		// next Parry:On token be queued again.
		IsShowRound=true;
		GameStep=2;
		GameWaitTime=3;
        NextOneSecTime=Time.time+1;

        SoundProcess.SoundPlay(7,"count_"+GameWaitTime);
        IsEvritra1P_Parry=false;
        IsEvritra2P_Parry=false;
    }
//-----------------------------
	else if(GameStep==2) {
		p1.CheckRestore();
		p2.CheckRestore();
	//---------- Wait
		if(Time.time>NextOneSecTime) {
			GameWaitTime--;
			NextOneSecTime=Time.time+1;

			if(GameWaitTime==0)			SoundProcess.SoundPlay(7,"fight,round_start");
			else if(GameWaitTime>0)		SoundProcess.SoundPlay(7,"count_"+GameWaitTime);
			else if(GameWaitTime<(-1)) {
	            // Clearing both key queues and the FIFO data here drops any punches sent during
	            // the countdown.
	            p1.ClearKeyQueue();
	            p2.ClearKeyQueue();
	            GlobalSetting.ClearFifoData();

				NextOneSecTime=Time.time+1;
				GameStep=3;
            }
        }
    }
//-----------------------------
	else if(GameStep == 3) {
		// The round clock ticks once a second. At 0 the round ends with Time's Up, the fighters
		// walk out except in the final round, and the clip at speed 8 sets how long step 5 waits.
		IsShowRound=false;
	//---------- Wait
		if(Time.time>NextOneSecTime) {
			GameTime--;
			NextOneSecTime=Time.time+1;

			if(GameTime<=0) {
                if(GameRound<MaxGameRound) {
                    p1.setAction("OutGround");
                    p2.setAction("OutGround");
                }

				GameStep=5;
				StartCamera("CamAround1",8);
            }
        }
	//---------- KO
		if(p1.NowActionType==9 || p2.NowActionType==9) {
			// Action type 9 on either fighter moves to the knockdown step. This is checked every
			// frame, after the clock.
			GameStep=4;
			StartCamera("Camera  Out",0.5f);
        }
    }
//-----------------------------
	else if(GameStep == 4) {
		p1.CheckRestore();
		p2.CheckRestore();

	//---------- Wait
		if(Time.time>NextOneSecTime) {
			// During a knockdown the clock runs only while Time.timeScale is not 1. Running out
			// here still ends the round, as it does in step 3.
			if(Time.timeScale!=1) {
				GameTime--;
				NextOneSecTime=Time.time+1;

				if(GameTime<=0) {
					GameStep=5;
                    if(GameRound<MaxGameRound) {
                        p1.setAction("OutGround");
                        p2.setAction("OutGround");
                    }

					StartCamera("CamAround1",8);
				}
			}
		}

		// The rest of this step waits until the NextActionTime of both fighters has passed, then
		// forces normal speed.
		if(Time.time<p2.NextActionTime) return ;
		if(Time.time<p1.NextActionTime) return ;


		Time.timeScale=1;

		// 當遊戲還沒結束, 且不是死亡, 回合則繼續
		if(p1.NowActionType!=9 && p2.NowActionType!=9) {
            // Neither fighter is down any more, so the round goes back to a fresh 3-second
            // countdown in step 2, without the round banner.
            p1.ShowAlpha(true);
            p2.ShowAlpha(true);
			StopCamera();
			
			GameWaitTime=3;
            NextOneSecTime=Time.time+1;

			GameStep=2;

		// 玩家 1 P 達 Game over條件, 或玩家 2P 達 Game over條件
		} else if (p1.KOCount>=MaxKOCount || p2.KOCount>=MaxKOCount) {
            // MaxKOCount 4，有一個到4了，立即進入 KO
            NextOneSecTime=Time.time+1;
			// The KO banner in step 7 waits two seconds through NextStepTime.
			NextStepTime=Time.time+2;
			GameStep=7; // 設定為 KO
        // 不是死亡,但遊戲還沒結束
        } else {
          // 等待10秒

			GameWaitTime=1;
            // A fighter is still down without the KO limit being reached: step 6 starts the ten
            // count at 1 and stops sound channels 0 and 5.
            NextOneSecTime=Time.time+1;

			GameStep=6;
            SoundProcess.SoundPlay(7,"count_"+GameWaitTime);
            SoundProcess.SoundStop(0);
            SoundProcess.SoundStop(5);


        }
    }
//-----------------------------
	else if(GameStep==5) {
		// Round over: the final round leads to the result in step 8, and any other round leads to
		// step 0 for the next one.
		if(Time.time<NextStepTime) return ;
		if(IsCameraPlay) StopCamera();

        if(GameRound>=MaxGameRound) GameStep=8;
		else GameStep=0;
    }
//-----------------------------
	else if(GameStep==6) {
		// The ten count ticks up from 1. Reaching 10 plays the KO call, restores the fight music
		// and ends the match through step 7.
		if(Time.time>NextOneSecTime) {
			GameWaitTime++;
			NextOneSecTime=Time.time+1;
			if(GameWaitTime>=10) {
				NextStepTime=Time.time+2;
				GameStep=7; // 設定為 KO
                SoundProcess.SoundPlay(7,"ko");
                SoundProcess.MusicPlay("Fighting");
            } else SoundProcess.SoundPlay(7,"count_"+GameWaitTime);
        }

        // If both fighters are up again before 10, control returns to step 4, which waits for
        // their NextActionTime before resuming with a countdown.
        if(p1.NowActionType!=9 && p2.NowActionType!=9) {
            // 換回本來的音樂
            SoundProcess.MusicPlay("Fighting");
            GameStep=4;
        }
    }
//-----------------------------
	else if(GameStep==7) {
		// Step 7 holds the KO banner until NextStepTime, two seconds after it was set.
		if(Time.time<NextStepTime) return ;
		Time.timeScale=1;
		GameStep=8;
    }
//-----------------------------
	else if(GameStep==8) {
		NextOneSecTime=Time.time+1;
		GameStep=9;

		// After both fighters are stopped, the winner is the one with fewer knockdowns. Equal
		// counts fall back to HP, and equal HP is a draw (WinPlayer 0). For example, KO counts of
		// 1 and 1 with HP 40 and 25 give WinPlayer 1.
		p1.StopGame();
		p2.StopGame();

		// 計算誰勝利
		if(p1.KOCount<p2.KOCount)
            WinPlayer=1;
		else if(p1.KOCount>p2.KOCount)
            WinPlayer=2;
        else if(p1.NowHP==p2.NowHP)
            WinPlayer=0;
		else if(p1.NowHP>p2.NowHP)
            WinPlayer=1;
		else if(p1.NowHP<p2.NowHP)
            WinPlayer=2;

		// A draw uses the 1P win camera without a GameOver action on either fighter. The length of
		// the camera clip sets when step 9 moves on.
		if(WinPlayer==0) {
            GameResultString="Draw";
			StartCamera("CamWin1P",1);
        } else if(WinPlayer==1) {
            p1.setAction("GameOver");
            if(GameMode==1) GameResultString="You Win";
            else GameResultString="1P Win";

            SoundProcess.SoundPlay(7,p1.Character.Name+",Win");
			StartCamera("CamWin1P",1);

        } else if(WinPlayer==2) {
            p2.setAction("GameOver");
            if(GameMode==1) GameResultString="You Lose";
            else GameResultString="2P Win";
            
            SoundProcess.SoundPlay(7,p2.Character.Name+",Win");
            StartCamera("CamWin2P",1);
        }

//--------------- 完成遊戲結束,整理儲存資料, 並是傳送 WebService 連線伺服器

		if(IsSendScore && GameMode==1) {
			// postData is a set of newline-separated key=value lines with 1P's match totals.
			// Result is WinPlayer, so 0 is a draw, 1 a 1P win and 2 a 2P win.
			string postData="Level="+GameLevel+
					"\r\nResult="+WinPlayer+
					"\r\nCharacter="+Game1P+
					"\r\nPlace="+GamePlace+
					"\r\nKO="+p1.TotalKOCount+
					"\r\nAttack="+p1.TotalAttackCount+
					"\r\nHit="+p1.TotalAttackHitCount+
					"\r\nJab="+p1.TotalJabCount+
					"\r\nHook="+p1.TotalHookCount+
					"\r\nUp="+p1.TotalUppercutCount+
					"\r\nDraw="+p1.TotalDrawCount+
					"\r\nParry="+p1.TotalParryCount+
					"\r\nMiss="+p1.TotalMissCount+
					"\r\nUnique="+p1.TotalUniqueCount;
            StartCoroutine(UploadScore.GameEnd(postData));
        }
    }
//-----------------------------
	else if(GameStep==9)	{
		// Step 9 waits for the result clip started in step 8. If that clip was missing,
		// NextStepTime keeps its old value and the menu can appear at once.
		if(Time.time<NextStepTime) return ;

		// 當3秒動畫完後，會顯示Menu 按鈕介面
		GameStep=10;
		// IsGameOver must be set before SetMenuMode so that the game-over button count is chosen.
		IsGameOver=true;
		SetMenuMode();

		GlobalSetting.SetFifoScene(1,1);
		GlobalSetting.SetFifoScene(2,1);
	}

//--------------- 只有當角色進行攻擊動作時, 碰撞計算
	if(GameStep == 3 || GameStep == 6) {
		// CheckUpdate runs for both fighters during the fight and the ten count.
		p1.CheckUpdate();
		p2.CheckUpdate();
	}

    // 玩家先沒有被攻擊到, 而且自己不能攻擊到 敵人
    if(GameStep != 3)
        return ;
    if(p1.IsAttacked && p2.IsAttacked)
        return;

    // If either fighter's action type is 7 or more, both are marked as attacked, so later frames
    // leave at the check above while both flags stay set.
    if(p1.NowActionType>=7 || p2.NowActionType>=7) {
        if(!p1.IsAttacked)
            p1.IsAttacked=true;
        if(!p2.IsAttacked)
            p2.IsAttacked=true;
    } else {
	    // Simultaneous hit: both fighters in action type 1 at step 3, neither yet attacked, and at
	    // least one with a positive AttackEnemyPart.
	    if(!p1.IsAttacked && !p2.IsAttacked && p1.NowActionType==1 && p2.NowActionType==1 && p1.NowActionStep==3 && p2.NowActionStep==3) {
	        if(p1.AttackEnemyPart>0 || p2.AttackEnemyPart>0) {
	            // 進行雙方短鉤計算 DoubleHook
	            Debug.LogWarning(" <<DoubleHook>> ");
	            p1.ParseAttack(1);
	            p2.ParseAttack(1);
	            // p2's AttackPart from the first pass is kept and written back before p2's second
	            // pass, so p1's second pass cannot change the value p2 resolves with.
	            int p2AttackPart=p2.AttackPart;
	            // 恢復為皆在 接觸目標 狀態
	            p1.ParseAttack(2);
	            p2.AttackPart=p2AttackPart;
	            p2.ParseAttack(2);
	            return ;
	        }
	    }

    	// Single hits: a fighter in action type 1 at step 2 or 3 with AttackEnemyPart 1 or 2
    	// resolves with ParseAttack(0). 1P is checked first, and both fighters can resolve in the
    	// same frame.
    	if(!p1.IsAttacked && p1.NowActionType==1) {
    	    if(p1.NowActionStep==2 || p1.NowActionStep==3) {
    	        if(p1.AttackEnemyPart==1 || p1.AttackEnemyPart==2)
    	            p1.ParseAttack(0);
    	    }
    	}

    	if(!p2.IsAttacked && p2.NowActionType==1) {
    	    if(p2.NowActionStep==2 || p2.NowActionStep==3) {
    	        if(p2.AttackEnemyPart==1 || p2.AttackEnemyPart==2)
    	            p2.ParseAttack(0);
    	    }
    	}
    }
}

public virtual void CheckFIFO(){
	// 中端專用 - 遊戲控制按鈕
	// 中端驅動程式 - 滑鼠左鍵 - 鍵盤左右下,起始遊戲,引起暫停鍵
    // 1 : 體感
    // 2 : 手套
     if(IsGalneZo) {
        // In 2P mode only the player whose device is type 1 gets the arrow and mouse input, 1P
        // first; with both devices at type 2 nothing is queued here. In any other mode all of it
        // goes to 1P.
        if(GameMode==2) {
        	if(ControlDevice1==1) { // 體感模組
        		if(Input.GetKeyDown(KeyCode.LeftArrow)) p1.AddKeyQueue("d");
        		if(Input.GetKeyDown(KeyCode.RightArrow)) p1.AddKeyQueue("f");
        		// 體感模組的實際防禦，改為閒置狀態防禦，讓人容易遊玩
        		if(Input.GetKeyDown(KeyCode.DownArrow)) p1.AddKeyQueue("Parry:On");
        		else if(Input.GetKeyUp(KeyCode.DownArrow)) p1.AddKeyQueue("Parry:Off");

        		// Provoke needs two releases less than a second apart. A first release stores its
        		// time, and a release before that time plus one second queues Provoke; releases at
        		// 5.0 s and 5.6 s give one Provoke.
        		if(Input.GetMouseButtonUp(0)) {
        			C_LeftClick=false;
        			if(Time.time<C_ProvokeClickTime+1) p1.AddKeyQueue("Provoke");
        			else C_ProvokeClickTime=Time.time;
        		} else if(Input.GetMouseButtonDown(0)) C_LeftClick=true;
        	} else if(ControlDevice2==1) {
        		if(Input.GetKeyDown(KeyCode.LeftArrow)) p2.AddKeyQueue("d");
        		if(Input.GetKeyDown(KeyCode.RightArrow)) p2.AddKeyQueue("f");
        		// 體感模組的實際防禦，改為閒置狀態防禦，讓人容易遊玩
        		if(Input.GetKeyDown(KeyCode.DownArrow)) p2.AddKeyQueue("Parry:On");
        		else if(Input.GetKeyUp(KeyCode.DownArrow)) p2.AddKeyQueue("Parry:Off");

        		if(Input.GetMouseButtonUp(0)) {
        			C_LeftClick=false;
        			if(Time.time<C_ProvokeClickTime+1) p2.AddKeyQueue("Provoke");
        			else C_ProvokeClickTime=Time.time;
        		} else if(Input.GetMouseButtonDown(0)) C_LeftClick=true;
        	}
        } else { // 遊戲模式為單人練習
            if(Input.GetKeyDown(KeyCode.LeftArrow)) p1.AddKeyQueue("d");
    		if(Input.GetKeyDown(KeyCode.RightArrow)) p1.AddKeyQueue("f");
    		// 體感模組的實際防禦，改為閒置狀態防禦，讓人容易遊玩
    		if(Input.GetKeyDown(KeyCode.DownArrow)) p1.AddKeyQueue("Parry:On");
    		else if(Input.GetKeyUp(KeyCode.DownArrow)) p1.AddKeyQueue("Parry:Off");

    		if(Input.GetMouseButtonUp(0)) {
    			C_LeftClick=false;
    			if(Time.time<C_ProvokeClickTime+1) p1.AddKeyQueue("Provoke");
    			else C_ProvokeClickTime=Time.time;
    		} else if(Input.GetMouseButtonDown(0)) C_LeftClick=true;
        }

        // IsLeftDown follows the raw mouse button here. On Android the key-state check later in
        // this method overwrites it.
        if(Input.GetMouseButtonDown(0)) IsLeftDown=true;
        else if(Input.GetMouseButtonUp(0)) IsLeftDown=false;
    }

	bool IsPause=IsGamePause;
	// Menu keys come first. Return or any left mouse release calls ChooseButton, which changes
	// state only when paused or at game over. Menu or Escape toggles pause and skips the rest of
	// this frame's input.
	KeyCode key=GlobalSetting.GetKeyPress();
	if(key==KeyCode.Return || Input.GetMouseButtonUp(0)) ChooseButton();
	else {
		if(key==KeyCode.Menu) {
			PauseGame();
			return ;
		}
		if(key==KeyCode.Escape) {
			PauseGame();
			return ;
		}
		if(key==KeyCode.LeftArrow) MoveMenu(-1);
		else if(key==KeyCode.RightArrow) MoveMenu(1);
	}
	if(key!=KeyCode.None) Debug.Log(" KeyCode."+key);


    // msg holds every token received this frame in one string. Each check below is a substring
    // search, so one message can trigger several of them.
    string msg=GameFifo.GetMsg();

    if(IsEvritra) msg+=GameFifo.GetEvritraJoyMsg();
    // 設定鍵，按下是暫停功能
    if(customize.IsPause && !IsGameOver && !IsGamePause) {
	    PauseGame();
	    return ;
	}
	if(msg.IndexOf("Key:Enter")>=0) ChooseButton();
	else {
		if(msg.IndexOf("Key:Esc")>=0) {
			PauseGame();
			return ;
		}
		if(msg.IndexOf("Key:Left")>=0) MoveMenu(-1);
		else if(msg.IndexOf("Key:Right")>=0) MoveMenu(1);
	}
	if(msg.IndexOf("Button:Menu:Press")>=0) {
		PauseGame();
		return ;
	}
    
    // Device-type tokens update the control device each time they arrive: the joystick value sets
    // 1 and any other value sets 2.
    if(msg.IndexOf("1P_DeviceType")>=0) {
        if(msg.IndexOf("1P_DeviceType:KYE_Joystick")>=0) 
            ControlDevice1=1;
        else
            ControlDevice1=2;
    }
    if(msg.IndexOf("2P_DeviceType")>=0) {
        if(msg.IndexOf("2P_DeviceType:KYE_Joystick")>=0) 
            ControlDevice2=1;
        else
            ControlDevice2=2;
    }

    // 沒有狀態，不會進行對戰判斷
	if(GameStep!=3 && GameStep!=6) return ;

	// Fighter commands are read only while fighting or during the ten count. Keyboard detection
	// covers 2P only in mode 2.
	if(UseKeyboard)	{

		p1.DectetKey();
		if(GameMode==2) p2.DectetKey();
	}

	// When this flag is set, fighter input comes from number-row keys and from device tokens with
	// held-button handling. Otherwise the else branch maps the tokens directly.
	if(IsIBM) {
	    // Number-row keys drive 1P when ShowCountScript.EvritraRC_1P is set, and otherwise 2P in
	    // mode 2. Key 8 turns parry on at press and off at release, 7 and 9 queue d and f, and 5
	    // sets the held flag and counts releases toward Provoke as the mouse does.
	    if(ShowCountScript.EvritraRC_1P) {
    		if(Input.GetKeyDown(KeyCode.Alpha8)) p1.AddKeyQueue("Parry:On"); else if(Input.GetKeyUp(KeyCode.Alpha8)) p1.AddKeyQueue("Parry:Off");
    		else if(Input.GetKeyDown(KeyCode.Alpha7)) p1.AddKeyQueue("d");
    		else if(Input.GetKeyDown(KeyCode.Alpha9)) p1.AddKeyQueue("f");
    		
    		if(Input.GetKeyUp(KeyCode.Alpha5)) {
    			IsLeftClick=false;
    			if(Time.time<ProvokeClickTime+1) p1.AddKeyQueue("Provoke");
    			else ProvokeClickTime=Time.time;
    		} else if(Input.GetKeyDown(KeyCode.Alpha5)) IsLeftClick=true;
    	}
    	else if(GameMode==2 && ShowCountScript.EvritraRC_2P) {
    		if(Input.GetKeyDown(KeyCode.Alpha8)) p2.AddKeyQueue("Parry:On"); else if(Input.GetKeyUp(KeyCode.Alpha8)) p2.AddKeyQueue("Parry:Off");
    		else if(Input.GetKeyDown(KeyCode.Alpha7)) p2.AddKeyQueue("d");
    		else if(Input.GetKeyDown(KeyCode.Alpha9)) p2.AddKeyQueue("f");
    		
    		if(Input.GetKeyUp(KeyCode.Alpha5)) {
    			IsLeftClick2P=false;
    			if(Time.time<ProvokeClickTime2P+1) p2.AddKeyQueue("Provoke");
    			else ProvokeClickTime2P=Time.time;
    		} else if(Input.GetKeyDown(KeyCode.Alpha5)) IsLeftClick2P=true;
    	}

	    if(IsEvritra) {
        	// In Evritra mode the same two-release, one-second provoke rule is applied to the
        	// held-button messages.
        	if(msg.IndexOf("1P_PkeUp")>=0) {
                IsLeftClick=false;
                if(Time.time<ProvokeClickTime+1) p1.AddKeyQueue("Provoke");
                else ProvokeClickTime=Time.time;
            } else if(msg.IndexOf("1P_PkeDown")>=0) IsLeftClick=true;

            if(GameMode==2) {
                if(msg.IndexOf("2P_PkeUp")>=0) {
                    IsLeftClick2P=false;
                    FiFoLogs.Add("self T - 2P_PkeUp!!");

                    if(Time.time<ProvokeClickTime2P+1) p2.AddKeyQueue("Provoke");
                    else ProvokeClickTime2P=Time.time;
                } else if(msg.IndexOf("2P_PkeDown")>=0)  {
                    IsLeftClick2P=true;
                    FiFoLogs.Add("self T - 2P_PkeDown!!");
                }
             }
        }

    	// Only the first matching 1P token is handled per frame. With the held flag set, a Right
    	// punch is queued as its left-hand key (a, q, z) instead of s, w, x.
    	if(msg=="") return ; // 沒訊息,跳過

    	if(msg.IndexOf("1P_PunchJab:Right")>=0)       if(IsLeftClick) p1.AddKeyQueue("a");    else p1.AddKeyQueue("s");
    	else if(msg.IndexOf("1P_PunchHook:Right")>=0)         if(IsLeftClick) p1.AddKeyQueue("q");    else p1.AddKeyQueue("w");
    	else if(msg.IndexOf("1P_PunchUppercut:Right")>=0)     if(IsLeftClick) p1.AddKeyQueue("z");    else p1.AddKeyQueue("x");
    	else if(msg.IndexOf("1P_PunchJab:Left")>=0)       p1.AddKeyQueue("a");
    	else if(msg.IndexOf("1P_PunchHook:Left")>=0)          p1.AddKeyQueue("q");
    	else if(msg.IndexOf("1P_PunchUppercut:Left")>=0)      p1.AddKeyQueue("z");
    	else if(msg.IndexOf("1P_Parry:On")>=0) {
    	    // The latch stops repeated Parry:On tokens from queuing more than one On until a
    	    // Parry:Off arrives.
    	    if(!IsEvritra1P_Parry) {
    	        IsEvritra1P_Parry=true;
    	        p1.AddKeyQueue("Parry:On");
    	    }
    	}
    	else if(msg.IndexOf("1P_Parry:Off")>=0) {
    	    p1.AddKeyQueue("Parry:Off");
    	    IsEvritra1P_Parry=false;
    	}
    	else if(msg.IndexOf("1P_DrawAway:Left")>=0)           p1.AddKeyQueue("d");
    	else if(msg.IndexOf("1P_DrawAway:Right")>=0)          p1.AddKeyQueue("f");
    	else if(msg.IndexOf("1P_Shake")>=0)               p1.AddKeyQueue(msg.Substring(msg.IndexOf("1P_Shake"),10));
    	else if(msg.IndexOf("1P_Provoke")>=0)             p1.AddKeyQueue("Provoke");

        // 2P device messages are handled in this branch only when IsEvritra is set, and only in
        // 2P mode.
        if(!IsEvritra) return ;

        // 2P uses k, o, n for left and l, p, m for right punches, and h and j for drawing away. A
        // Shake token is passed on as the 10 characters from the token start, and Substring throws
        // if fewer remain.
        if(GameMode!=2) return ;
    	if(msg.IndexOf("2P_PunchJab:Right")>=0)           if(IsLeftClick2P) p2.AddKeyQueue("k");     else p2.AddKeyQueue("l");
    	else if(msg.IndexOf("2P_PunchHook:Right")>=0) if(IsLeftClick2P) p2.AddKeyQueue("o");    else p2.AddKeyQueue("p");
    	else if(msg.IndexOf("2P_PunchUppercut:Right")>=0) if(IsLeftClick2P) p2.AddKeyQueue("n");    else p2.AddKeyQueue("m");
    	else if(msg.IndexOf("2P_PunchJab:Left")>=0)       p2.AddKeyQueue("k");
    	else if(msg.IndexOf("2P_PunchHook:Left")>=0)      p2.AddKeyQueue("o");
    	else if(msg.IndexOf("2P_PunchUppercut:Left")>=0)  p2.AddKeyQueue("n");
    	else if(msg.IndexOf("2P_Parry:On")>=0) {
    	    if(!IsEvritra2P_Parry) {
    	        IsEvritra2P_Parry=true;
    	        p2.AddKeyQueue("Parry:On");
    	    }
    	}
    	else if(msg.IndexOf("2P_Parry:Off")>=0) {
    	    IsEvritra2P_Parry=false;
    	    p2.AddKeyQueue("Parry:Off");
    	}
    	else if(msg.IndexOf("2P_DrawAway:Left")>=0)       p2.AddKeyQueue("h");
    	else if(msg.IndexOf("2P_DrawAway:Right")>=0)          p2.AddKeyQueue("j");
    	else if(msg.IndexOf("2P_Provoke")>=0)             p2.AddKeyQueue("Provoke");
    	else if(msg.IndexOf("2P_Shake")>=0)               p2.AddKeyQueue(msg.Substring(msg.IndexOf("2P_Shake"),10));
	} else { // 中端驅動程式 : 滑鼠左右點擊訊號
		// Android path: holding Up or Down parries through the latch, so Parry:On and Parry:Off
		// are each queued once per hold. Left and Right queue d and f on press.
		if(IsAndroid) {
            string sKey=ShowCountScript.DetectKey();
			if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow)) {
				if(!IsEvritra1P_Parry) {
					IsEvritra1P_Parry=true;
					p1.AddKeyQueue("Parry:On");
				}
			} else if(IsEvritra1P_Parry) {
				p1.AddKeyQueue("Parry:Off");
				IsEvritra1P_Parry=false;
			}
			
			if(Input.GetKeyDown(KeyCode.LeftArrow)) p1.AddKeyQueue("d");
			else if(Input.GetKeyDown(KeyCode.RightArrow)) p1.AddKeyQueue("f");

			// The key-state string carries markers for the left button's release and hold. A
			// release counts toward Provoke under the one-second rule, and IsLeftDown is true only
			// on frames that report the hold marker.
			if(ShowCountScript.KeyStateString.IndexOf(":66:2,")>=0) { // 左鍵放開
                IsLeftDown=false;
               	if(Time.time<ProvokeClickTime+1) p1.AddKeyQueue("Provoke");
               	else ProvokeClickTime=Time.time;
			}
            if(ShowCountScript.KeyStateString.IndexOf(":66:1,")>=0) {
                IsLeftDown=true;
            } else IsLeftDown=false;
		}

	    if(msg=="") return ; // 沒訊息,跳過
        // While the left button is held, every Right in the message becomes Left. Right punches
        // then queue the left-hand key and DrawAway:Right becomes d; this also applies to 2P
        // tokens.
        if(IsGalneZo && IsLeftDown) msg=msg.Replace("Right","Left");

		// Right punches map to s, w, x and left punches to a, q, z. Parry tokens here are passed
		// on without the latch, and a Shake token is cut to 10 characters as in the other branch.
		if(msg.IndexOf("1P_PunchJab:Right")>=0)       		p1.AddKeyQueue("s");
		else if(msg.IndexOf("1P_PunchJab:Left")>=0)	 		p1.AddKeyQueue("a");
		else if(msg.IndexOf("1P_PunchHook:Right")>=0)		p1.AddKeyQueue("w");
		else if(msg.IndexOf("1P_PunchHook:Left")>=0)	 		p1.AddKeyQueue("q");
		else if(msg.IndexOf("1P_PunchUppercut:Right")>=0)	p1.AddKeyQueue("x");
		else if(msg.IndexOf("1P_PunchUppercut:Left")>=0)	 	p1.AddKeyQueue("z");
		else if(msg.IndexOf("1P_Parry:On")>=0)             p1.AddKeyQueue("Parry:On");
		else if(msg.IndexOf("1P_Parry:Off")>=0)            p1.AddKeyQueue("Parry:Off");
		else if(msg.IndexOf("1P_DrawAway:Left")>=0)        p1.AddKeyQueue("d");
		else if(msg.IndexOf("1P_DrawAway:Right")>=0)       p1.AddKeyQueue("f");
		else if(msg.IndexOf("1P_Shake")>=0)                p1.AddKeyQueue(msg.Substring(msg.IndexOf("1P_Shake"),10));
		else if(msg.IndexOf("1P_Provoke")>=0)              p1.AddKeyQueue("Provoke");

    	if(GameMode!=2) return ;
		if(msg.IndexOf("2P_PunchJab:Right")>=0)       		p2.AddKeyQueue("l");
		else if(msg.IndexOf("2P_PunchJab:Left")>=0)	 		p2.AddKeyQueue("k");
		else if(msg.IndexOf("2P_PunchHook:Right")>=0)		p2.AddKeyQueue("p");
		else if(msg.IndexOf("2P_PunchHook:Left")>=0)	 		p2.AddKeyQueue("o");
		else if(msg.IndexOf("2P_PunchUppercut:Right")>=0)	p2.AddKeyQueue("m");
		else if(msg.IndexOf("2P_PunchUppercut:Left")>=0)	 	p2.AddKeyQueue("n");
		else if(msg.IndexOf("2P_Parry:On")>=0)             p2.AddKeyQueue("Parry:On");
		else if(msg.IndexOf("2P_Parry:Off")>=0)            p2.AddKeyQueue("Parry:Off");
		else if(msg.IndexOf("2P_DrawAway:Left")>=0)        p2.AddKeyQueue("h");
		else if(msg.IndexOf("2P_DrawAway:Right")>=0)       p2.AddKeyQueue("j");
		else if(msg.IndexOf("2P_Provoke")>=0)              p2.AddKeyQueue("Provoke");
		else if(msg.IndexOf("2P_Shake")>=0)                p2.AddKeyQueue(msg.Substring(msg.IndexOf("2P_Shake"),10));
	}
}

public virtual void StartCamera(string sAnimName, float PlaySpeed) {
    // With no overview camera or no clip of that name, the cameras, IsCameraPlay and NextStepTime
    // stay unchanged.
    if(!cam) 	return ;
	AnimationState animState = cam.animation[sAnimName];
        //If the animation doesn't exist, get out of this function
    if(animState) {
		IsCameraPlay=true;
        cam.animation.Play(sAnimName);
        animState.speed = PlaySpeed;
        // NextStepTime is the clip's play time at this speed: a 6 s clip at speed 3 gives 2 s, and
        // at speed 0.5 gives 12 s.
        NextStepTime=Time.time+(animState.length/animState.speed);
		// Depth 2 puts cam over the player views, which are also disabled until StopCamera runs.
		cam.camera.depth=2;
		cam.camera.enabled=true;
		if(cam1) cam1.camera.enabled=false;
		if(cam2) cam2.camera.enabled=false;
	}
}

public virtual void StopCamera() {
	IsCameraPlay=false;
	if(cam) cam.camera.depth=0;
	if(cam) cam.camera.enabled=false;
	// Both player cameras are enabled again in every mode; in mode 1, cam2 still has the zero
	// width set in Start.
	if(cam1) cam1.camera.enabled=true;
	if(cam2) cam2.camera.enabled=true;
}


/// <summary>
/// Spawns a fighter prefab from Resources at the marker's pose, keeps its animation running off
/// screen and sets the layer of its whole tree. It then tags hand PlayerEvents by parent name (L_
/// as 3, R_ as 4) and points every PlayerEvent at the new root. A missing prefab path makes the
/// load return null and the spawn fail.
/// </summary>
public virtual GameObject SetPlayerObject(string ObjName, string PrefrabName,  GameObject TransObj, int ObjLayer) {
	GameObject Obj1 = Instantiate((GameObject)Resources.Load(PrefrabName, typeof(GameObject))) as GameObject;
	Obj1.name=ObjName;
	Obj1.transform.rotation=TransObj.transform.rotation;
	Obj1.transform.position=TransObj.transform.position;
	Obj1.animation.animateOnlyIfVisible=false;
	SetLayer(Obj1,ObjLayer);
	foreach(PlayerEvent playerEvent in Obj1.GetComponentsInChildren(typeof(PlayerEvent))) {
		if(playerEvent.gameObject.name.IndexOf("Hand")>=0) {
			if(playerEvent.gameObject.transform.parent.gameObject.name.IndexOf("L_")>=0) playerEvent.Type=3;
			else if(playerEvent.gameObject.transform.parent.gameObject.name.IndexOf("R_")>=0) playerEvent.Type=4;
		}
		playerEvent.MyParent=Obj1;
	}
	return Obj1;
}


// 把 一個Object 設定共用 Layer,不會影響攝影機的演算法
public virtual void SetLayer(GameObject obj, int ObjLayer) {
	obj.layer=ObjLayer;
	foreach(Transform child in obj.transform) SetLayer(child.gameObject, ObjLayer);
}

/// <summary>
/// Draws one menu button and reports a click. Mouse Y is flipped because Input.mousePosition counts
/// from the bottom while GUI rects count from the top. Hover or the blink phase shows the
/// highlighted texture, hover also moves ButtonIndex, and a click selects the button and runs it
/// through ChooseButton.
/// </summary>
public virtual bool DrawButton(int index, int left, int top, int width, int height, Texture2D btnPic1, Texture2D btnPic2) {
	int mouseX = (int)(Input.mousePosition.x);
	int mouseY = (int)(Screen.height - Input.mousePosition.y);
	bool bRet=false;
	Texture2D onePicture=null;

	// Uses real time because Time.time stops while the pause sets timeScale to 0. The tenths
	// digit, 0 to 9, is below 5 for the first half of each second, so the selected button lights
	// for 0.5 s of every second.
	int oneIndex=(int)(Time.realtimeSinceStartup*10 % 10);
	if(oneIndex<5 && index==ButtonIndex) oneIndex=0;
	else oneIndex=1;

	if( (mouseX>=left && mouseY>=top && mouseX<=(left+width) && mouseY<=(top+height)) || oneIndex==0) {
		ButtonIndex=index;
		onePicture=btnPic2;
	} else onePicture=btnPic1;

	bRet=GUI.Button(new Rect(left, top, width, height), onePicture, ButtonStyle);
	if(bRet) {
		ButtonIndex=index;
		ChooseButton();
	}
	return bRet;
}


public virtual void SetMenuMode() {
    // Pause has Continue and Quit (max index 1). Game over has three buttons below ProductVersion
    // 2 and two otherwise. In any other state MaxButtonIndex keeps its last value.
    ButtonIndex=0;
    if(IsGamePause)
        MaxButtonIndex=1;
    else if(IsGameOver && ProductVersion<2)
        MaxButtonIndex=2;
    else if(IsGameOver && ProductVersion>=2)
        MaxButtonIndex=1;
}

public virtual void ChooseButton(){
    if(GameFifo.CheckEnter()) Debug.Log("  GameFifo.CheckEnter() =true ");
    if(GameFifo.CheckEnter()) Debug.Log("  GameFifo.CheckEnter() =true ");

	// The confirm sound plays on every call, including when neither menu is open and nothing else
	// happens.
	SoundProcess.SoundPlay(7,"MenuConform");
    if(IsGamePause) {
        // Index 0 in the pause menu toggles pause off. In the game-over menu it restarts the
        // match, and the next Update clears IsGameOver in step 0.
        if (ButtonIndex==0) PauseGame();
        else if (ButtonIndex==1) QuitGame();
    } else if(IsGameOver) {
        if(ProductVersion<2) {
            if (ButtonIndex==0) {
                StartGame();
                SoundProcess.SoundPlay(7,"MenuConform");
            }
            else if (ButtonIndex==1) QuitGame(); 
     	    else if(ButtonIndex==2) GetFullVer();
        } else {
            if (ButtonIndex==0) {
                StartGame();
                SoundProcess.SoundPlay(7,"MenuConform");
            }
            else if (ButtonIndex==1) QuitGame(); 
        }
    }
}

public virtual void MoveMenu(int cur){
	SoundProcess.SoundPlay(7,"MenuMove");
    ButtonIndex+=cur;
    // Wraps in both directions: with MaxButtonIndex 2, moving left from 0 gives 2 and moving right
    // from 2 gives 0.
    if(ButtonIndex<0) ButtonIndex=MaxButtonIndex;
    if(ButtonIndex>MaxButtonIndex) ButtonIndex=0;

    Debug.Log(" MaxButtonIndex: "+MaxButtonIndex+" ButtonIndex: "+ButtonIndex);
}

// 尋找對應的按鈕介面動畫
public virtual Texture2D GetActionPicture(int index,string sKey){
    Texture2D picture=null;
    string picKey=string.Empty;

    // index 1 picks 1P and any other value picks 2P; index then becomes that player's device type,
    // 1 or 2, which names the picture folder.
    if(index==1)  index=ControlDevice1;
    else index=ControlDevice2;

    // 讓震動的圖片，輪播
	if(Time.time>ChangePicTime) {
		// Advances one frame at most every 0.05 s. Both prompts share ChangePicStep, so they show
		// the same frame.
		ChangePicStep++;
		ChangePicTime=Time.time+0.05f;
	}

    picKey="device"+index+"/"+sKey+ChangePicStep;
    if(Pictures.Contains(picKey)) {
        picture=Pictures[picKey]as Texture2D;
    } else {
        ChangePicStep=0;
        picKey="device"+index+"/"+sKey+ChangePicStep;
        if(Pictures.Contains(picKey)) picture=Pictures[picKey]as Texture2D;
    }
    
    return picture;
}

// 取得文字圖片
public virtual Texture2D GetText(string key) {
    return GlobalSetting.GetTextPic(key);
}
public virtual Texture2D GetText(int key) {
    return GlobalSetting.GetTextPic(key);

}

/// <summary>
/// Does nothing once the game is over. Setting timeScale to 0 freezes Time.time, so every deadline
/// in Update halts with it. The FIFO scene for both players is set to 1 in the menu and 0 in play.
/// </summary>
public virtual void PauseGame() {
    if(IsGameOver) return ;
    IsGamePause=!IsGamePause;
    SetMenuMode();

    if(IsGamePause) {
    	GlobalSetting.SetFifoScene(1,1);
		GlobalSetting.SetFifoScene(2,1);
        Time.timeScale=0;
    } else {
    	GlobalSetting.SetFifoScene(1,0);
		GlobalSetting.SetFifoScene(2,0);
        Time.timeScale=1;
    }
}

// 從頭開始遊戲
public virtual void StartGame() {
    // Restarts from round 0 at normal speed. StartGame on both fighters and the device-type
    // request run before Update's step 0 opens round 1. Start and the game-over Continue button
    // call it.
    IsGamePause=false;
    Time.timeScale=1;
    
    GameStep=0;
    GameRound=0;

    p1.StartGame();
    p2.StartGame();
    GlobalSetting.SetFifoScene(1,0);
    GlobalSetting.SetFifoScene(2,0);

    // 呼叫函數，重新確認裝置類型
    GlobalSetting.GetFifoDeviceType();
}
// 把遊戲結束丟回 主選單
public virtual void QuitGame() {                    
	SoundProcess.SoundStopAll();
    GlobalSetting.SetFifoScene(1,1);
    GlobalSetting.SetFifoScene(2,1);

    // Time.timeScale is global and survives a level load, so it is reset to 1 before leaving a
    // paused or slowed match.
    Time.timeScale=1;
    Application.LoadLevel("MainMenu");
}
// 把遊戲結束丟回 主選單,且正常結束應用程式
// 完整版
public virtual void GetFullVer() {                    
    // Sends a GetFullVersion message tagged 1P through GameFifo, then exits through GlobalSetting.
    GameFifo.SendMsg("GetFullVersion","1P");
    GlobalSetting.ExitGame();
}

// 自訂顏色
public virtual Color Color256(int rr, int gg, int bb, int aa) {
	// For example, (48, 71, 105, 255) becomes about (0.188, 0.278, 0.412, 1).
	return new Color(rr/255.0f,gg/255.0f,bb/255.0f,aa/255.0f);
}
}
