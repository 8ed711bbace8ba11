/*
 * Sets up and holds game-wide state on one persistent object. Init creates a GameObject named
 * GlobalSetting and adds this component, whose Awake builds the character and action tables, loads
 * the text textures and sends the Menu scene to both player channels. Start then reads saved
 * volume and resolution settings and applies them, and other code reads the shared static data
 * through GetAction, GetTextPic and the public Actions and Characters arrays. The static helpers
 * turn keyboard and device input into one KeyCode per frame, draw the mouse pointer, pick a
 * display resolution, and pass scene and control messages to the 1P and 2P channels through
 * GameFifo. ExitGame and Update together close the game half a second after both channels are told
 * to close.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GlobalSetting : MonoBehaviour {
    /// <summary>
    /// Every PlayerAction built in Awake, in creation order. It is static, so a second Awake would
    /// append a second set; Init guards against creating a second GlobalSetting object.
    /// </summary>
    public static Array Actions = new Array();
    /// <summary>
    /// CharacterData entries in fixed order: index 0 Traner, 1 rocky, 2 tyson, 3 ali. Any code that
    /// picks a character by position depends on this order.
    /// </summary>
    public static Array Characters = new Array();
    private static Texture2D MousePic;
    /// <summary>
    /// Maps both an action's AnimName and each of its control keys to the same PlayerAction. It is
    /// built at the end of Awake and read by GetAction.
    /// </summary>
    private static Hashtable ActionKeys = new Hashtable();
    /// <summary>
    /// Text textures keyed as "text-" plus a name from Awake's list, e.g. "text-KO" or "text-7".
    /// </summary>
    private static Hashtable Texts = new Hashtable();
    /// <summary>
    /// Read from PlayerPrefs in Start. SetResolutionLevel handles only 0 and 1; any other value
    /// leaves the desktop size unchanged.
    /// </summary>
    public static int ResolutionLevel;
    /// <summary>
    /// Desktop resolution captured in Start. SetResolutionLevel always starts from these values,
    /// not from the current window size.
    /// </summary>
    private static int ResolutionX;
    private static int ResolutionY;
    private static int MousePositionX;
    private static int MousePositionY;
    /// <summary>
    /// Time.time after which Update quits the application; zero means no quit is pending.
    /// </summary>
    private static float ExitTime;
    /// <summary>
    /// True while the menu is showing. While it is true, SetFifoScene sends Menu to a device
    /// instead of the scene it has just been told to remember.
    /// </summary>
    private static bool IsMenuScene = true;
    private static bool IsInit;
    /// <summary>
    /// Last non-menu scene index remembered for each player, as an index into FifoScenes. It is
    /// resent when SetFifoScene is called with scene 0.
    /// </summary>
    private static int FifoScene1P = 0;
    private static int FifoScene2P = 0;
    /// <summary>
    /// Scene names sent to devices, indexed by SetFifoScene's Scene value: 0 and 1 both give Menu,
    /// 2 gives Fighting and 3 gives Shake.
    /// </summary>
    private static Array FifoScenes = new Array(new object[] { "Menu",
                                     "Menu",
                                     "Fighting",
                                     "Shake"});
    
    /// <summary>
    /// Creates the persistent GlobalSetting object at most once per run. IsInit stops repeat calls,
    /// and the Find check leaves an existing object in place. AddComponent runs the new component's
    /// Awake immediately, so the action and character tables exist before Init returns; the match
    /// limits are set afterwards.
    /// </summary>
    public static void Init() {
        if(IsInit) return;
        IsInit = true;
        
        GameObject setting = GameObject.Find("GlobalSetting");
        // When a GlobalSetting object already exists in the scene, it is reused and the match
        // settings below are not set by this call.
        if(setting) return;
        
        Debug.Log("GlobalSetting Init.");
        setting = new GameObject();
        setting.name = "GlobalSetting";
        setting.AddComponent<GlobalSetting>();
        // ProductVersion 0 and 1 give the same limits: 3 KOs, 2 rounds and 60-second rounds. Other
        // values leave these fields as they were set elsewhere.
        if(MainProcess.ProductVersion==0) {
            MainProcess.MaxKOCount = 3;
            MainProcess.MaxGameRound = 2;
            MainProcess.MaxRoundTime = 60;
            
            MainProcess.Game1P = 1;
            MainProcess.Game2P = 1;
        } else if(MainProcess.ProductVersion==1) {
            MainProcess.MaxKOCount = 3;
            MainProcess.MaxGameRound = 2;
            MainProcess.MaxRoundTime = 60;
            
            MainProcess.Game1P = 1;
            MainProcess.Game2P = 1;
        
        }

    }
    
    /// <summary>
    /// Runs after Awake, before the component's first Update. It stores the desktop resolution
    /// before SetResolutionLevel needs it, then restores volume and resolution from PlayerPrefs.
    /// When nothing is saved, the defaults are 0.5 volume and level 1.
    /// </summary>
    public void Start () {
        ResolutionX = Screen.currentResolution.width;
        ResolutionY = Screen.currentResolution.height;
        
        SoundProcess.fSoundVol = PlayerPrefs.GetFloat("SoundLevel",0.5f);
        SoundProcess.fMusicVol = PlayerPrefs.GetFloat("MusicLevel",0.5f);
        ResolutionLevel = PlayerPrefs.GetInt("ResolutionLevel",1);
        
        // Must come after the reads above, because SetResolutionLevel divides by ResolutionX.
        SetResolutionLevel(); 
        SoundProcess.SetAllSoundVolume(SoundProcess.fSoundVol);
        SoundProcess.SetAllMusicVolume(SoundProcess.fMusicVol);
   }
   
   /// <summary>
   /// Polls the pending exit set by ExitGame and quits on the first frame whose time is past
   /// ExitTime.
   /// </summary>
   public void Update () {    
       if(ExitTime==0) return;
       if(Time.time > ExitTime) Application.Quit();
   }
   
    /// <summary>
    /// Chooses a full-screen size from the stored desktop resolution and ResolutionLevel. r is the
    /// height as a percentage of the width: 75 for 4:3 and 56.25 for 16:9. An r above 70 selects a
    /// 4:3 size, and anything wider selects a fixed wide size. Level 0 caps the width at 800, while
    /// level 1 allows larger sizes.
    /// </summary>
    public static void SetResolutionLevel() {
        int x = ResolutionX;
        int y = ResolutionY;
        float r = y*100.0f/x;
        int x2;
        
        Debug.Log("Screen.X="+x+"  Screen.Y="+y+"  R="+r);
        
        // Level 0 trace: 1024x768 gives r=75, so the width is capped at 800 and y=800*3/4=600.
        // 1920x1080 gives r=56.25 and ends as 800x480. In the 4:3 branch, a width under 800 is
        // kept and y is set to 3/4 of it.
        if(ResolutionLevel==0) {
            if(r>70.0f) {
                if(x>=800) {
                    x = 800;
                }
                y = x*3/4;
            } else {
                if(x>=800) {
                    x=800;
                    y=480;
                }
            }
        } else if(ResolutionLevel==1) {
            // x2 lies halfway between 800 and the desktop width, so the 4:3 branch steps down to a
            // size below the full width. Trace: 1024x768 gives x2=800+224/2=912. Neither 1024 test
            // passes, because x2 is under 1024 and x is not above 1024, so the result is 800x600.
            x2 = 800 + (x-800)/2;
            if(r>70.0f) {
                if(x2>=1600) x = 1600;
                else if(x2>=1360) x = 1360;
                else if(x2>=1280) x = 1280;
                else if(x2>=1024 || (x2>800&&x>1024)) x = 1024;
                else if(x2>=800) x=800;
                 
                // In the 4:3 branch, y is always 3/4 of the chosen width, e.g. 1280 gives 960.
                // When x2 is under 800, no test matches, so x stays at the desktop width.
                y = x*3/4;
            } else {
                  
                // The wide branch tests the desktop width itself rather than x2.
                if(x>=1600) {
                    x = 1600;
                    y = 1200;
                } else if(x>=1360) {
                    x = 1360;
                    y = 768;
                }
                else if(x>=1280) {
                    x = 1280;
                    y = 720;
                }
                else if(x>=1024 || (x2>800&&x>1024)) {
                    x = 1024;
                    y = 600;
                }
                else if(x2>=800) {
                    x=800;
                    y=480;
                }
                
                // Any wide result of 1280 or more is then lowered to 1280x720. Trace for
                // 1920x1080: it is first set to 1600x1200 above, then changed to 1280x720 here.
                if(x>=1280) {
                    x=1280;
                    y=720;
                }
            }
        }
        // Keeps the device screen from dimming while the game runs.
        iPhoneSettings.screenCanDarken = false;
        // The third argument requests full screen.
        Screen.SetResolution(x, y, true);
        
        Debug.Log("Reset Screen.X="+x+"  Screen.Y="+y);
        // Also records the chosen size and the original ratio in GameFifo's log.
        GameFifo.FiFoLogs.Add("Screen.X="+x+"  Screen.Y="+y+"  R="+r);
    }
    
    /// <summary>
    /// Stops both player connections when the application quits, including the quit triggered from
    /// Update.
    /// </summary>
    public void OnApplicationQuit() {
        GameFifo.StopConnect("1P");
        GameFifo.StopConnect("2P");
    }
    
    
   /// <summary>
   /// DontDestroyOnLoad keeps this object and every component added below alive across scene loads.
   /// This includes the CharacterData and PlayerAction components, so the static arrays keep
   /// pointing at live components.
   /// </summary>
   public void Awake() {
         Debug.Log("GlobalSetting awake.");
         DontDestroyOnLoad(this.gameObject);
         // The AudioListener, SoundProcess and FPS components live on the persistent object, so
         // they carry over from scene to scene with it.
         this.gameObject.AddComponent<AudioListener>();
         this.gameObject.AddComponent<SoundProcess>();
         this.gameObject.AddComponent<FPS>();
         
         // Scene 1 marks the menu as showing and sends "Scene:Menu" to both the 1P and 2P
         // channels.
         SetFifoScene(1,1); // Menu             
         SetFifoScene(2,1); // Menu    

                 
         // Pointer texture drawn by ShowMouse.
         MousePic = (Texture2D)Resources.Load("Photos/mouse", typeof(Texture2D));
         
         // Two queued frames at most (the engine's default) keep the input lag short; the target
         // frame rate caps output at 30 per second.
         QualitySettings.maxQueuedFrames = 2;
         Application.targetFrameRate = 30;
         
         // Each name maps to the resource "text/text-<name>" and to the Texts key "text-<name>".
         // The digit names let GetTextPic(int) fetch the numbers 0 to 9.
         Array textNames = new Array(new object[] { "0","1","2","3","4","5","6","7","8","9",
                               "1P","2P","CPU","ali","continue","GO","KO","pase",
                                "quit","rocky","tko","tyson","vs",
                                "Round","Fight","Time's Up" ,"Game Over" , "MaoHao",
                                "Draw","You Win","You Lose","1P Win","2P Win"});
         for(int i=0;i<textNames.length;i++ ) {
             // Resources.Load returns null for an asset it cannot find, so a missing texture is
             // stored as null and GetTextPic later returns null for it.
             Texts["text-"+textNames[i]] = (Texture2D)Resources.Load("text/text-"+textNames[i], typeof(Texture2D));
         }
         
          
         
         // Each character is a CharacterData component on this object, filled with fixed stats and
         // appended to Characters in order.
         CharacterData cs;
         cs = this.gameObject.AddComponent<CharacterData>();
         cs.Name = "Traner";
         cs.PrefabName = "PlayerTraner";
         cs.AlphaPrefabName = "Player/TranerAlpha";
         cs.AlphaPrefabName2 = "Player/TranerAlpha2";
         cs.HP = 100000;
         cs.SP = 100000;
         cs.ATT = 100;
         cs.DEF = 100;
         cs.SPD = 100;
         cs.ATTLevel = 2;
         cs.DEFLevel = 2;
         cs.SPDLevel = 2;
         cs.TOL = 3500;
         cs.SPL = 3500;
         cs.Picture = (Texture2D)Resources.Load("Photos/PlayerX", typeof(Texture2D));
         cs.Picture2 = (Texture2D)Resources.Load("Photos/PlayerX", typeof(Texture2D));
         
         Characters.Add(cs);
         
         cs = this.gameObject.AddComponent<CharacterData>();
         cs.Name = "rocky";
         cs.PrefabName = "Player/Rocky";
         cs.AlphaPrefabName = "Player/RockyAlpha";
         cs.AlphaPrefabName2 = "Player/RockyAlpha2";
         cs.HP = 10000;
         cs.SP = 5000;
         cs.ATT = 100;
         cs.DEF = 125;
         cs.SPD = 100;
         cs.ATTLevel = 2;
         cs.DEFLevel = 3;
         cs.SPDLevel = 2;
         cs.TOL = 3500;
         cs.SPL = 3500;
         cs.Picture = (Texture2D)Resources.Load("Photos/PlayerRocky", typeof(Texture2D));
         cs.Picture2 = (Texture2D)Resources.Load("Photos/PlayerRocky2", typeof(Texture2D));
         Characters.Add(cs);
         
         cs = this.gameObject.AddComponent<CharacterData>();
         cs.Name = "tyson";
         // Tyson's and Ali's prefabs load from the _FullVersion folder, while rocky's load from
         // Player.
         cs.PrefabName = "_FullVersion/Player/Tyson";
         cs.AlphaPrefabName = "_FullVersion/Player/TysonAlpha";
         cs.AlphaPrefabName2 = "_FullVersion/Player/TysonAlpha2";
         cs.HP = 10000;
         cs.SP = 5000;
         cs.ATT = 125;
         cs.DEF = 100;
         cs.SPD = 90;
         cs.ATTLevel = 3;
         cs.DEFLevel = 2;
         cs.SPDLevel = 2;
         cs.TOL = 3500;
         cs.SPL = 3500;
             
         cs.Picture = (Texture2D)Resources.Load("Photos/PlayerTyson", typeof(Texture2D));
         cs.Picture2 = (Texture2D)Resources.Load("Photos/PlayerTyson2", typeof(Texture2D));
         Characters.Add(cs);
                  
         cs = this.gameObject.AddComponent<CharacterData>();
         cs.Name = "ali";
         cs.PrefabName = "_FullVersion/Player/Ali";
         cs.AlphaPrefabName = "_FullVersion/Player/AliAlpha";
         cs.AlphaPrefabName2 = "_FullVersion/Player/AliAlpha2";
         cs.HP = 10000;
         cs.SP = 5000;
         cs.ATT = 100;
         cs.DEF = 100;
         cs.SPD = 125;
         cs.ATTLevel = 2;
         cs.DEFLevel = 2;
         cs.SPDLevel = 3;
         cs.TOL = 3500;
         cs.SPL = 3500;  
         cs.Picture = (Texture2D)Resources.Load("Photos/PlayerAli", typeof(Texture2D));
         cs.Picture2 = (Texture2D)Resources.Load("Photos/PlayerAli2", typeof(Texture2D));
         Characters.Add(cs);
         
         // Each action is a PlayerAction component appended to Actions in this order. Fields left
         // unset keep PlayerAction's defaults. The NextAction values used below, such as
         // "FistPosition", are AnimName keys, so GetAction can resolve them.
         PlayerAction pa;         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionType = 0;
         pa.ActionName = "Fist Position";
         pa.AnimName = "FistPosition";
         Actions.Add(pa);
         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionType = 2;
         pa.ActionName = "Top Parry Position";
         pa.AnimName = "TopParryPosition";
         Actions.Add(pa);
         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionType = 2;
         pa.ActionName = "Lower Parry Position";
         pa.AnimName = "LowerParryPosition";
         Actions.Add(pa);
       
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Drunk";
         pa.AnimName = "Drunk";
         pa.SoundName = "status_pant";
         pa.ActionType = 5;
         pa.PlaySpeed = 1;
         pa.ActionTime = 10;
         pa.ActionMinTime = 3;
         pa.OverKeyCount = 5;
         Actions.Add(pa);
         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Pant";
         pa.AnimName = "Pant";
         pa.SoundName = "status_pant";
         pa.ActionType = 6;
         pa.PlaySpeed = 1;
         pa.ActionTime = 10;
         pa.ActionMinTime = 3;
         pa.OverKeyCount = 5;
         Actions.Add(pa);
         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionType = 7;
         pa.ActionName = "Hold Position";
         pa.AnimName = "HoldPosition";
         pa.ActionTime = 10;
         pa.ActionMinTime = 3;
         pa.OverKeyCount = 15;
         Actions.Add(pa);
         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionType = 8;
         pa.ActionName = "Was Hold Position";
         pa.AnimName = "WasHoldPosition";
         pa.ActionTime = 10;
         pa.ActionMinTime = 3;
         pa.OverKeyCount = 15;
         Actions.Add(pa);
         
         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionType = 9;
         pa.ActionName = "Hit Deck A Position";
         pa.AnimName = "HitDeckAPosition";
         pa.SoundName = "status_deck";
         pa.ActionTime = 10;
         pa.ActionMinTime = 3;
         pa.OverKeyCount = 10;
         Actions.Add(pa);
         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionType = 9;
         pa.ActionName = "Hit Deck B Position";
         pa.AnimName = "HitDeckBPosition";
         pa.SoundName = "status_deck";
         pa.ActionTime = 10;
         pa.OverKeyCount = 10;
         Actions.Add(pa);
         
         
         
         
         
         // Base
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionType = 0;
         pa.ActionName = "Win Position";
         pa.AnimName = "WinPosition";
         Actions.Add(pa);
       
                 
         // ===================== Action Play Animation ========================
         
         // Action
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionLayer = 1;
         pa.ActionType = 0;
         pa.ActionName = "Standby";
         pa.AnimName = "Standby";
         pa.NextAction = "FistPosition";
         Actions.Add(pa);
         
         // Attack
         pa = this.gameObject.AddComponent<PlayerAction>();
         // Both keys in CtrlKeys are registered in ActionKeys, so GetAction returns this action
         // for either key as well as for "RightJab".
         pa.ActionName = "Right Jab";
         pa.AnimName = "RightJab";
         pa.SoundName = "HitDeck";
         pa.ActionType = 1;
         pa.ActionLayer = 1;            
         pa.AttackPart = 1; // Head
         pa.AttackWay = 1;  // Right
         pa.CtrlKeys = new Array(new object[] {"s","l"}); 
         pa.MySP = -600;
         pa.EnHP = -500;
         pa.EnSP = -100;
         pa.EnSPD = 0;
         pa.PlaySpeed = 0.8f;
         pa.ActionStep = new Array(new object[] {1,1,2,3,3,3,4,4,4,4,0});
         pa.HandPos = new Array(new object[] {0,1,3,5,7,10,0,0,0,0,0});
         pa.HeadPos = new Array(new object[] {0,0,0,1,1,1,1,1,0,0,0});
         pa.BodyPos = new Array(new object[] {0,0,0,1,1,1,1,1,0,0,0});         
         Actions.Add(pa);
         
         // Attack
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Left Jab";
         pa.AnimName = "LeftJab";
         pa.ActionType = 1;
         pa.ActionLayer = 1;            
         pa.AttackPart = 1; // Head
         pa.AttackWay = 0;  // Left
         pa.CtrlKeys = new Array(new object[] {"a","k"}); 
         pa.MySP = -600;
         pa.EnHP = -500;
         pa.EnSP = -100;
         pa.EnSPD = 0;
         pa.PlaySpeed = 0.8f;
         pa.ActionStep = new Array(new object[] {1,1,2,3,3,3,4,4,4,4,0});
         pa.HandPos = new Array(new object[] {0,1,3,5,7,10,0,0,0,0,0});
         pa.HeadPos = new Array(new object[] {0,0,0,1,1,1,1,1,0,0,0});
         pa.BodyPos = new Array(new object[] {0,0,0,1,1,1,1,1,0,0,0});         
         Actions.Add(pa);
         
         // Attack
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Right Uppercut";
         pa.AnimName = "RightUppercut";
         pa.ActionType = 1;
         pa.ActionLayer = 1; 
         pa.AttackPart = 4; // Body
         pa.AttackWay = 1;  // Right
         pa.CtrlKeys = new Array(new object[] {"x","m"});         
         pa.MySP = -1200;
         pa.EnHP = -1200;
         pa.EnSP = -200;
         pa.EnSPD = 0;
         pa.PlaySpeed = 1.5f;
         pa.ActionStep = new Array(new object[] {1,1,2,3,3,3,4,4,4,4,0});
         pa.HandPos = new Array(new object[] {0,-1,-2,-1,0,1,3,5,7,8,9,10,11,0,0,0,0,0,0,0});
         pa.HeadPos = new Array(new object[] {0,0,-1,-1,0,0,1,2,2,3,4,5,5,5,4,3,2,1,1,0,0,0});
         pa.BodyPos = new Array(new object[] {0,0,-1,-1,0,0,1,2,2,3,4,5,5,5,4,3,2,1,1,0,0,0});
         Actions.Add(pa);
         
         // Attack
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Left Uppercut";
         pa.AnimName = "LeftUppercut";
         pa.ActionType = 1;
         pa.ActionLayer = 1; 
         pa.AttackPart = 3; // Body
         pa.AttackWay = 0;  // Left
         pa.CtrlKeys = new Array(new object[] {"z","n"});         
         pa.MySP = -1200;
         pa.EnHP = -1200;
         pa.EnSP = -200;
         pa.EnSPD = 0;
         pa.PlaySpeed = 1.5f;
         pa.HandPos = new Array(new object[] {0,-1,-2,-1,0,1,3,5,7,8,9,10,11,0,0,0,0,0,0,0});
         pa.BodyPos = new Array(new object[] {0,0,-1,-1,0,0,1,2,2,3,4,5,5,5,4,3,2,1,1,0,0,0});
         Actions.Add(pa);
         
         // Attack
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Right Hook";
         pa.AnimName = "RightHook";
         pa.ActionType = 1;
         pa.ActionLayer = 1; 
         pa.AttackPart = 2; // Upper Body
         pa.AttackWay = 1;  // Right
         pa.CtrlKeys = new Array(new object[] {"w","p"});
         pa.MySP = -1200;
         pa.EnHP = -900;
         pa.EnSP = -300;
         pa.EnSPD = 0;
         pa.PlaySpeed = 1.5f;
         pa.HandPos = new Array(new object[] {0,-1,-2,-1,0,1,3,5,7,8,9,10,11,0,0,0,0,0,0,0});
         pa.BodyPos = new Array(new object[] {0,0,-1,-1,0,0,1,2,2,3,4,5,5,5,4,3,2,1,1,0,0,0});
         Actions.Add(pa);
         
         // Attack
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Left Hook";
         pa.AnimName = "LeftHook";
         pa.ActionType = 1;
         pa.ActionLayer = 1; 
         pa.AttackPart = 2; // Upper Body
         pa.AttackWay = 0;  // Left
         pa.CtrlKeys = new Array(new object[] {"q", "o"});
         pa.MySP = -1200;
         pa.EnHP = -900;
         pa.EnSP = -300;
         pa.EnSPD = 0;
         pa.PlaySpeed = 1.5f;
         pa.HandPos = new Array(new object[] {0,-1,-2,-1,0,1,3,5,7,8,9,10,11,0,0,0,0,0,0,0});
         pa.BodyPos = new Array(new object[] {0,0,-1,-1,0,0,1,2,2,3,4,5,5,5,4,3,2,1,1,0,0,0});
         Actions.Add(pa);
         
         // Attack
         pa = this.gameObject.AddComponent<PlayerAction>();
         // Sets no CtrlKeys, so it is registered only under its AnimName "UniqueSkill".
         pa.ActionName = "Unique Skill";
         pa.AnimName = "UniqueSkill";
         pa.ActionType = 1;
         pa.ActionLayer = 1; 
         pa.AttackPart = 1; // Head
         pa.AttackWay = 0;  // Left
         pa.MyAP = -10000;
         pa.EnHP = -1000;
         pa.EnSP = -200;
         pa.PlaySpeed = 1;
         Actions.Add(pa);
         
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Enter Ground";
         pa.AnimName = "EnterGround";
         pa.NextAction = "FistPosition";
         pa.ActionLayer = 2;
         pa.ActionType = 0;
         Actions.Add(pa);
       
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Out Ground";
         pa.AnimName = "OutGround";
         pa.NextAction = "FistPosition";
         pa.ActionLayer = 1;
         pa.ActionType = 0;
         Actions.Add(pa);

         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Game Over";
         pa.AnimName = "GameOver";
         pa.NextAction = "WinPosition";
         pa.ActionLayer = 1;
         pa.ActionType = 0;
         Actions.Add(pa);
       
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Top Parry";
         pa.AnimName = "TopParry";
         pa.NextAction = "TopParryPosition";
         pa.ActionType = 2;
         pa.ActionLayer = 1;
         pa.MySP = 0;
         pa.PlaySpeed = 2;
         
         Actions.Add(pa);
         
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Lower Parry";
         pa.AnimName = "LowerParry";
         pa.NextAction = "LowerParryPosition";
         pa.ActionType = 2;
         pa.ActionLayer = 1;
         pa.MySP = 0;
         pa.PlaySpeed = 2;        
         Actions.Add(pa);
         
         // Action         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Small Parry Backward";
         // The AnimName is spelled differently from the ActionName. Lookups through GetAction and
         // NextAction must use this exact spelling.
         pa.AnimName = "SmallParruward";
         pa.NextAction = "TopParryPosition";
         pa.SoundName = "light_punch";
         pa.ActionType = 2;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 1;         
         Actions.Add(pa);
         
         // Action         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Parry Backward";
         pa.AnimName = "ParryBackward";
         pa.NextAction = "TopParryPosition";
         pa.SoundName = "light_punch";
         pa.ActionType = 2;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 1;         
         Actions.Add(pa);
         
         // Action         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Parry Stoop";
         pa.AnimName = "ParryStoop";
         pa.NextAction = "LowerParryPosition";
         pa.SoundName = "heavy_punch";
         pa.ActionType = 2;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 1;         
         Actions.Add(pa);
         
        // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Right Draw Away";
         pa.AnimName = "RightDrawAway";
         pa.ActionType = 3;
         pa.ActionLayer = 1;
         
         pa.AttackWay = 1;  // Right
         pa.CtrlKeys = new Array(new object[] {"f","j"}); 
         pa.MySP = -50;
         pa.PlaySpeed = 1.5f;
         
         Actions.Add(pa);
         
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Left Draw Away";
         pa.AnimName = "LeftDrawAway";
         pa.ActionType = 3;
         pa.ActionLayer = 1;
         
         pa.AttackWay = 0;  // Left
         pa.CtrlKeys = new Array(new object[] {"d","h"}); 
         pa.MySP = -50;
         pa.PlaySpeed = 1.5f;
         
         Actions.Add(pa);
         
         
         

        
        // Offence
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Provoke";
         pa.AnimName = "Provoke";
         pa.NextAction = "FistPosition";
         pa.SoundName = "@_provoke";
         pa.ActionType = 4;
         pa.ActionLayer = 1;
         pa.CtrlKeys = new Array(new object[] {"r", "u"}); 
         pa.MyAP = 0;
         pa.PlaySpeed = 0.7f;
         Actions.Add(pa);
         
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Hold";
         pa.AnimName = "Hold";
         pa.NextAction = "HoldPosition";
         pa.ActionType = 7;
         pa.ActionLayer = 1;
         pa.MySP = -50;
         pa.MySP = -50;
         pa.PlaySpeed = 1;
         Actions.Add(pa);
                  
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Was Hold";
         pa.AnimName = "WasHold";
         pa.NextAction = "WasHoldPosition";
         pa.ActionType = 8;
         Actions.Add(pa);
 
          // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Backward";
         pa.AnimName = "Backward";
         pa.SoundName = "light_punch";
         pa.ActionType = 4;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 2;
         Actions.Add(pa);

          // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Right Turn Head";
         pa.AnimName = "RightTurnHead";
         pa.SoundName = "heavy_punch";
         pa.ActionType = 4;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 2;
         Actions.Add(pa);
         
          // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Left Turn Head";
         pa.AnimName = "LeftTurnHead";
         pa.SoundName = "heavy_punch";
         pa.ActionType = 4;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 2;
         Actions.Add(pa);
    
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Stoop";
         pa.AnimName = "Stoop";
         pa.SoundName = "heavy_woo";
         pa.ActionType = 4;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 2;
         Actions.Add(pa);
         
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Hit Deck A";
         pa.AnimName = "HitDeckA";
         pa.NextAction = "HitDeckAPosition";
         // SoundName holds two comma-separated entries.
         pa.SoundName = "heavy_punch,@_deckA";
         pa.ActionLayer = 1;
         pa.ActionType = 9;
         pa.PlaySpeed = 1;
         Actions.Add(pa);
         
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Hit Deck B";
         pa.AnimName = "HitDeckB";
         pa.NextAction = "HitDeckBPosition";
         pa.SoundName = "heavy_punch,@_deckB";
         pa.ActionLayer = 1;
         pa.ActionType = 9;
         pa.PlaySpeed = 1;
         Actions.Add(pa);
         
         

         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Get Up A";
         pa.AnimName = "GetUpA";
         pa.NextAction = "FistPosition";
         pa.SoundName = "@_getup";
         pa.ActionType = 0;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 1;
         Actions.Add(pa);
         
         // Defense         
         pa = this.gameObject.AddComponent<PlayerAction>();
         pa.ActionName = "Get Up B";
         pa.AnimName = "GetUpB";
         pa.NextAction = "FistPosition";
         pa.SoundName = "@_getup";
         pa.ActionType = 0;
         pa.ActionLayer = 1;
         pa.PlaySpeed = 1;
         Actions.Add(pa);
         
         
         // ========================= Key Mapping =========================
         int x;
         // Builds ActionKeys after every action exists. Hashtable.Add throws on a key that is
         // already present, so every AnimName and control key must be distinct across all actions.
         // A new action that reuses one would stop Awake at this point. An action with an empty
         // AnimName can only be found through its control keys.
         foreach(PlayerAction act in Actions) {
            if(act.AnimName!=string.Empty) {
                ActionKeys.Add(act.AnimName,act);
                
            }
            if(act.CtrlKeys.length>0) {
                for(x=0;x<act.CtrlKeys.length;x++) {
                    ActionKeys.Add(act.CtrlKeys[x],act);
                }
            }
         }
   }
   
   
   /// <summary>
   /// Looks up an action by AnimName or by control key. Any registered key returns its action, and
   /// any other non-null key returns null instead of throwing.
   /// </summary>
   public static PlayerAction GetAction(string sKey) {
       if(ActionKeys.Contains(sKey)) return ActionKeys[sKey] as PlayerAction;
       return null;
   }
   
   /// <summary>
   /// Takes a name from the text list, e.g. "GO". It returns null for a name that was not loaded,
   /// because the Hashtable indexer gives null for a missing key.
   /// </summary>
   public static Texture2D GetTextPic(string key) {
       return Texts["text-"+key] as Texture2D;
   }
   
   /// <summary>
   /// The int overload concatenates the number, so 7 reads "text-7". Only 0 to 9 were loaded, so 10
   /// returns null.
   /// </summary>
   public static Texture2D GetTextPic(int key) {
       return Texts["text-"+key] as Texture2D;
   }
   
   
 
   /// <summary>
   /// Hides the system cursor and draws MousePic in its place. GUI.DrawTexture only draws during
   /// OnGUI, so callers must call this from there. Input.mousePosition counts y from the bottom
   /// while GUI rects count from the top, hence the flip. The size is 9% by 7% of the screen height
   /// in integer math, e.g. 64x50 at 720 rows, and the -10 offsets move the image up and left of
   /// the pointer.
   /// </summary>
   public static void ShowMouse () {
       Screen.showCursor = false;
       MousePositionX = (int)Input.mousePosition.x;
       MousePositionY = Screen.height - (int)Input.mousePosition.y;
       GUI.DrawTexture(new Rect(MousePositionX-10, MousePositionY-10, Screen.height * 9/100, Screen.height * 7/100), MousePic);
   }
   
   
   /// <summary>
   /// Returns at most one key per call. The first match in each if/else chain wins, so Start
   /// (Return) beats Coin (Menu), which beats the arrows. Escape, and Space in the IsPhilips
   /// branch, are reported as Menu, while the IsPhilips branch ignores Escape and Menu. GetKeyDown
   /// counts only presses made on this frame.
   /// </summary>
   public static KeyCode GetKeyPress() {
       KeyCode key = KeyCode.None;
       
       if(MainProcess.IsIBM) {
           if( Input.GetKeyDown(KeyCode.Return) ) key = KeyCode.Return;        // Start  
           else if(Input.GetKeyDown(KeyCode.Menu)) key = KeyCode.Menu;     // Coin  
           else if(Input.GetKeyDown(KeyCode.Escape)) key = KeyCode.Menu;     // Coin  
           
           else if(Input.GetKeyDown( KeyCode.UpArrow )) key = KeyCode.UpArrow;   // Up
           else if(Input.GetKeyDown( KeyCode.DownArrow )) key = KeyCode.DownArrow; // Down 
           else if(Input.GetKeyDown( KeyCode.LeftArrow )) key = KeyCode.LeftArrow; // Left
           else if(Input.GetKeyDown( KeyCode.RightArrow )) key = KeyCode.RightArrow; // Right   
       } else if(MainProcess.IsPhilips) {
           if( Input.GetKeyDown(KeyCode.Return) ) key = KeyCode.Return;        // Start   
           else if(Input.GetKeyDown(KeyCode.Space)) key = KeyCode.Menu;     // Coin   
           else if(Input.GetKeyDown( KeyCode.UpArrow )) key = KeyCode.UpArrow;   // Up
           else if(Input.GetKeyDown( KeyCode.DownArrow )) key = KeyCode.DownArrow; // Down 
           else if(Input.GetKeyDown( KeyCode.LeftArrow )) key = KeyCode.LeftArrow; // Left
           else if(Input.GetKeyDown( KeyCode.RightArrow )) key = KeyCode.RightArrow; // Right
           
       } else {
           if( Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ) key = KeyCode.Return;        // Start   
           else if(Input.GetKeyDown(KeyCode.Menu)) key = KeyCode.Menu;     // Coin   
           else if(Input.GetKeyDown(KeyCode.Escape)) key = KeyCode.Menu;     // Coin   
           else if(Input.GetKeyDown( KeyCode.UpArrow )) key = KeyCode.UpArrow;   // Up
           else if(Input.GetKeyDown( KeyCode.DownArrow )) key = KeyCode.DownArrow; // Down 
           else if(Input.GetKeyDown( KeyCode.LeftArrow )) key = KeyCode.LeftArrow; // Left
           else if(Input.GetKeyDown( KeyCode.RightArrow )) key = KeyCode.RightArrow; // Right
       } 
              
       // Device input is checked after the keyboard and overrides it. Any non-empty string is
       // logged, and one containing ":66:2," turns the result into Return whatever key was found
       // above.
       string coin = ShowCountScript.DetectKey();
       if(coin!=string.Empty) GameFifo.AddLog(coin);
       if(coin.IndexOf(":66:2,")>=0) key = KeyCode.Return;
       
       // Logs only when some key is being reported.
       if(key!=KeyCode.None) GameFifo.AddLog("Key: "+key);
       
       
       return key;
   }
   
   /// <summary>
   /// Sends CloseGame to both channels and schedules the quit half a second later through Update
   /// instead of quitting at once. OnApplicationQuit then stops both connections.
   /// </summary>
   public static void ExitGame() {
         GameFifo.SendMsg("CloseGame","1P");
         GameFifo.SendMsg("CloseGame","2P");
         ExitTime = Time.time + 0.5f;
   }
   
   
   /// <summary>
   /// The Scene value chooses the behaviour: 0 leaves the menu and resends the player's remembered
   /// scene, 1 enters the menu, and 2 or more is remembered for that player and sent unless the
   /// menu is showing. Trace: in the menu, SetFifoScene(1,2) stores 2 but sends "Scene:Menu"; then
   /// SetFifoScene(1,0) clears the flag and sends "Scene:Fighting". Before any scene is stored, 0
   /// resends index 0, which is Menu. IsMenuScene is shared by both players.
   /// </summary>
   public static void SetFifoScene(int PlayID, int Scene) {
      if(Scene==0) {
         IsMenuScene = false;
         if(PlayID==1) Scene = FifoScene1P;
         if(PlayID==2) Scene = FifoScene2P;
      } else if(Scene==1) {
         IsMenuScene = true;         
      } else {
         if(PlayID==1) FifoScene1P = Scene;
         if(PlayID==2) FifoScene2P = Scene;
         
         if(IsMenuScene) Scene = 1;
      }                       
      string sSceneCmd = "Scene:"+FifoScenes[Scene]; 
      // The channel name is built from the player number, so 1 becomes "1P".
      GameFifo.SendMsg(sSceneCmd,""+PlayID+"P");  
   }
   
   
   /// <summary>
   /// Sends a raw command to one player's channel, named the same way as in SetFifoScene.
   /// </summary>
   public static void SendFifoCmd(int PlayID, string sCmd) {
      GameFifo.SendMsg(sCmd,""+PlayID+"P");  
   }
   
   
   
   /// <summary>
   /// Only sends the DeviceType request to both channels; nothing is read back here.
   /// </summary>
   public static void GetFifoDeviceType() {
        Debug.Log("XXXXX STEP 1 SendMsg DeviceType");
        GameFifo.SendMsg("DeviceType","1P");  
        GameFifo.SendMsg("DeviceType","2P");  
   }
   
   
   /// <summary>
   /// Reads and discards at most 20 pending messages, stopping at the first empty string. If more
   /// than 20 are queued, the rest are left.
   /// </summary>
   public static void ClearFifoData() {
      Debug.Log("ClearFifoData()");
      string s = string.Empty;
      for(int i=1;i<=20;i++) {
         s = GameFifo.GetMsg();
         if(s==string.Empty) return;
      } 
   }
}
