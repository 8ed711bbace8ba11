/*
 * Runs the match-setup menu as a grid of items stored in Menus under keys "m{row},{column}": rows
 * 0 to 4 hold the 1P arrows, the 2P arrows, the place arrows, the game levels, and Next and Back.
 * Start finds the scene objects, loads textures and shows the selections already stored in
 * MainProcess. Update turns keyboard keys, GameFifo text commands and taps into MoveMenu steps or
 * confirm actions. MoveMenu keeps MenuRow, MenuColumn and OldHilightMenu up to date, and OnGUI
 * blinks the focused cell using MoveTime. SetMenuAction hands every action code to whichever menu
 * components the target object carries.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.SocialPlatforms;
using System.Diagnostics;
using System.IO.Ports;
using System.Net.Sockets;
using Debug = UnityEngine.Debug;

[Serializable]
public class MenuProcess : MonoBehaviour{ 
#pragma warning disable 219 
	GameObject Pic1P;
	GameObject Pic2P;
	GameObject Name1P;
	GameObject Name2P;
	GameObject P1ATT;
	GameObject P1DEF;
	GameObject P1SPD;
	GameObject P2ATT;
	GameObject P2DEF;
	GameObject P2SPD;
	/// <summary>
	/// Indexed by stat level minus one, so ATTLevel, DEFLevel and SPDLevel must be 1 to 3.
	/// </summary>
	Texture2D[] StarPics = new Texture2D[3];
	/// <summary>
	/// Entries 0 to 2 follow the GamePlace index; entry 3 fills the non-first slots when
	/// ProductVersion is 0.
	/// </summary>
	Texture2D[] PlacePics = new Texture2D[4];
	GameObject[] Choose1Ps = new GameObject[3];
	GameObject[] Choose2Ps = new GameObject[3];
	GameObject[] Places = new GameObject[3];
	GameObject[] Levels = new GameObject[3];
	/// <summary>
	/// Starts empty and is filled in Start only when GameMode is 1, so ChooseLevels[i] belongs to
	/// GameLevel i.
	/// </summary>
	MenuChooseLevel[] ChooseLevels = new MenuChooseLevel[] {
		
	};
	/// <summary>
	/// Rows and columns must run without gaps from 0, because MoveMenu's wrap scans and
	/// MoveToObject stop at the first missing key.
	/// </summary>
	Hashtable Menus = new Hashtable();
	/// <summary>
	/// -1 means nothing is focused yet; the first Update steps down onto row 0.
	/// </summary>
	int MenuRow = -1;
	int MenuColumn = 0;
	/// <summary>
	/// Earliest time CheckPadInput accepts another press; each accepted press pushes it 0.2 s
	/// ahead.
	/// </summary>
	float ClickTime = 0;
	/// <summary>
	/// Origin of OnGUI's blink phase; MoveMenu sets it half a second in the past.
	/// </summary>
	float MoveTime = 0;
	/// <summary>
	/// Once action 2 reaches a MenuChooseMode item this stays false for the rest of the scene, and
	/// OnGUI then sends only frame 11.
	/// </summary>
	bool IsHilight = true;
	/// <summary>
	/// True when the last left press hit no collider; only then does the matching release confirm
	/// the focused item.
	/// </summary>
	bool IsPressBeside = false;
	/// <summary>
	/// Item that last got action 1; it gets action 0 before another item is highlighted.
	/// </summary>
	GameObject OldHilightMenu = null;
	public virtual void  Start ()
	{
		GlobalSetting.Init();
		GlobalSetting.ClearFifoData();
		GameFifo.SendMsg("Scene:Menu","1P");
		GameFifo.SendMsg("Scene:Menu","2P");
		Pic1P = GameObject.Find("P1");
		Pic2P = GameObject.Find("P2");
		Name1P = GameObject.Find("P1Name");
		Name2P = GameObject.Find("P2Name");
		P1ATT = GameObject.Find("P1ATT");
		P1DEF = GameObject.Find("P1DEF");
		P1SPD = GameObject.Find("P1SPD");
		P2ATT = GameObject.Find("P2ATT");
		P2DEF = GameObject.Find("P2DEF");
		P2SPD = GameObject.Find("P2SPD");
		PlacePics [0] = (Texture2D)Resources.Load("Photos/PlaceMatch", typeof(Texture2D));
		PlacePics [1] = (Texture2D)Resources.Load("Photos/PlaceOutdoor", typeof(Texture2D));
		PlacePics [2] = (Texture2D)Resources.Load("Photos/PlaceDiXia", typeof(Texture2D));
		PlacePics [3] = (Texture2D)Resources.Load("Photos/GamePlaceX", typeof(Texture2D));

		StarPics [0] = (Texture2D)Resources.Load("Photos/Star1", typeof(Texture2D));
		StarPics [1] = (Texture2D)Resources.Load("Photos/Star2", typeof(Texture2D));
		StarPics [2] = (Texture2D)Resources.Load("Photos/Star3", typeof(Texture2D));

		Choose1Ps [0] = GameObject.Find("P1S1");
		Choose1Ps [1] = GameObject.Find("P1S2");
		Choose1Ps [2] = GameObject.Find("P1S3");
		Choose2Ps [0] = GameObject.Find("P2S1");
		Choose2Ps [1] = GameObject.Find("P2S2");
		Choose2Ps [2] = GameObject.Find("P2S3");

		Levels [0] = GameObject.Find("GameLevel0");
		Levels [1] = GameObject.Find("GameLevel1");
		Levels [2] = GameObject.Find("GameLevel2");
		Places [0] = GameObject.Find("GamePlace0");
		Places [1] = GameObject.Find("GamePlace1");
		Places [2] = GameObject.Find("GamePlace2");
		Menus ["m0,0"] = GameObject.Find("P1LeftArrow");
		Menus ["m0,1"] = GameObject.Find("P1RightArrow");
		Menus ["m1,0"] = GameObject.Find("P2LeftArrow");
		Menus ["m1,1"] = GameObject.Find("P2RightArrow");
		Menus ["m2,0"] = GameObject.Find("PlaceLeftArrow");
		Menus ["m2,1"] = GameObject.Find("PlaceRightArrow");
		Menus ["m3,0"] = GameObject.Find("GameLevel0");
		Menus ["m3,1"] = GameObject.Find("GameLevel1");
		Menus ["m3,2"] = GameObject.Find("GameLevel2");
		Menus ["m4,0"] = GameObject.Find("Next");
		Menus ["m4,1"] = GameObject.Find("Back");
		GameObject VS= GameObject.Find("VS");
		VS.GetComponent<Renderer>().materials[0].mainTexture = (Texture2D)Resources.Load("text/text-VS", typeof(Texture2D));;
		// Shows the stored choices on entry; these calls need the lookups above to have run.
		ChoosePlayer1(MainProcess.Game1P);
		ChoosePlayer2(MainProcess.Game2P);
		ChoosePlace(MainProcess.GamePlace);
		// Only in GameMode 1 are the level items shown and registered; in other modes their
		// renderers are hidden and ChooseLevels stays empty.
		if (MainProcess.GameMode == 1) {
			foreach (var level in Levels){
			
				level.GetComponent<Renderer>().enabled = true;
				ChooseLevels = ChooseLevels .Concat(new MenuChooseLevel[]{(MenuChooseLevel)level.GetComponent(typeof(MenuChooseLevel))}).ToArray();
			}
			ChooseLevel(MainProcess.GameLevel);
		}
		else {
			foreach (var level in Levels){
			
				level.GetComponent<Renderer>().enabled = false;
			}
		}
		
	}

	/// <summary>
	/// Fills the 1P carousel by stepping characterIndex down once per slot, wrapping below 0 to 2,
	/// and reading Characters at characterIndex+1. For index 2 the slots get characters 2, 1 and 3.
	/// For index 1 to 3, slot 0 together with the large picture, the name and the star stats shows
	/// the chosen character. With ProductVersion 0, slots 1 and 2 show character 0.
	/// </summary>
	public virtual void  ChoosePlayer1 (int index)
	{
		MainProcess.Game1P = index;
		CharacterData Data = (CharacterData)GlobalSetting.Characters[MainProcess.Game1P];
		var characterIndex = index;
		foreach (var menu in Choose1Ps){
			characterIndex = characterIndex-1;
			if (characterIndex < 0) characterIndex = 2;
			if (menu == Choose1Ps [0]) {
				CharacterData MyData = (CharacterData)GlobalSetting.Characters[characterIndex+1];
				menu.GetComponent<Renderer>().materials[0].mainTexture = MyData.Picture;
				Pic1P.GetComponent<Renderer>().materials[0].mainTexture = MyData.Picture;
				Name1P.GetComponent<Renderer>().materials[0].mainTexture = GlobalSetting.GetTextPic(MyData.Name);
				P1ATT.GetComponent<Renderer>().material.mainTexture = StarPics[MyData.ATTLevel-1];
				P1DEF.GetComponent<Renderer>().material.mainTexture = StarPics[MyData.DEFLevel-1];
				P1SPD.GetComponent<Renderer>().material.mainTexture = StarPics[MyData.SPDLevel-1];

			} else if (MainProcess.ProductVersion == 0) {
				CharacterData MyData = (CharacterData)GlobalSetting.Characters[0];
				menu.GetComponent<Renderer>().materials[0].mainTexture = MyData.Picture;
			}
			else {
				CharacterData MyData = (CharacterData)GlobalSetting.Characters[characterIndex+1];
				menu.GetComponent<Renderer>().materials[0].mainTexture = MyData.Picture;
			}


		}
		
	}
	/// <summary>
	/// Uses the same wrap as ChoosePlayer1 for 2P, except that slot 0 and the large picture use
	/// Picture2 while the other slots use Picture.
	/// </summary>
	public virtual void  ChoosePlayer2(int index)
	{
		MainProcess.Game2P = index;
		CharacterData Data = (CharacterData)GlobalSetting.Characters[MainProcess.Game2P];
		var characterIndex = index;
		foreach (var menu in Choose2Ps){
			characterIndex = characterIndex-1;
			if (characterIndex < 0) characterIndex = 2;
			if (menu == Choose2Ps [0]) {
				CharacterData MyData = (CharacterData)GlobalSetting.Characters[characterIndex+1];
				menu.GetComponent<Renderer>().materials[0].mainTexture = MyData.Picture2;
				Pic2P.GetComponent<Renderer>().materials[0].mainTexture = MyData.Picture2;
				Name2P.GetComponent<Renderer>().materials[0].mainTexture = GlobalSetting.GetTextPic(MyData.Name);
				P2ATT.GetComponent<Renderer>().material.mainTexture = StarPics[MyData.ATTLevel-1];
				P2DEF.GetComponent<Renderer>().material.mainTexture = StarPics[MyData.DEFLevel-1];
				P2SPD.GetComponent<Renderer>().material.mainTexture = StarPics[MyData.SPDLevel-1];

			} else if (MainProcess.ProductVersion == 0) {
				CharacterData MyData = (CharacterData)GlobalSetting.Characters[0];
				menu.GetComponent<Renderer>().materials[0].mainTexture = MyData.Picture;
			}
			else {
				CharacterData MyData = (CharacterData)GlobalSetting.Characters[characterIndex+1];
				menu.GetComponent<Renderer>().materials[0].mainTexture = MyData.Picture;
			}
		}
	}
	
	/// <summary>
	/// Rotates the place slots the same way: i starts at index and steps down, wrapping below 0 to
	/// 2, so for index 1 the slots get textures 1, 0 and 2. Slot 0 also shows the chosen place on
	/// its second material.
	/// </summary>
	public virtual void  ChoosePlace(int index)
	{
		MainProcess.GamePlace = index;
		var i = index;
		foreach (var menu in Places){
			if (MainProcess.ProductVersion == 0 && menu != Places[0]) {
				menu.GetComponent<Renderer>().materials[0].mainTexture = PlacePics[3];
			}else{
				menu.GetComponent<Renderer>().materials[0].mainTexture = PlacePics[i];
			}
			if (menu == Places[0]){
				menu.GetComponent<Renderer>().materials[1].mainTexture = PlacePics[i];
			}
			i=i-1;
			if (i < 0) i = 2;
		}
	}
	
	/// <summary>
	/// Selects only the level whose position equals index; does nothing when ChooseLevels is empty.
	/// </summary>
	public virtual void  ChooseLevel(int index){
		MainProcess.GameLevel = index;
		for (var i = 0; i < ChooseLevels.Length; i++) {
			ChooseLevels[i].SetSelected(MainProcess.GameLevel == i);
		}
	}
	
	/// <summary>
	/// FrameValue is the hundredths of the current second since MoveTime: below 50 it sends frame
	/// 10, otherwise 11, and always 11 once IsHilight is cleared. Because MoveTime is set 0.5 s
	/// back, 0.3 s after a move gives 80 and frame 11, while 0.7 s gives 20 and frame 10. Rows 3
	/// and 4 blink only the focused cell; rows 0 to 2 blink both arrows of the row.
	/// </summary>
	public virtual void  OnGUI (){
		GlobalSetting.ShowMouse();
		var location = "m" + MenuRow + "," + MenuColumn;
		var FrameValue = (int)((Time.time-MoveTime)*100%100);
		if (FrameValue < 50 && IsHilight) { FrameValue = 10;}
        else { FrameValue = 11;}
		if (MenuRow >= 3) {
			location = "m" + MenuRow + "," + MenuColumn;
			if (Menus.Contains(location)) SetMenuAction((GameObject)Menus[location],FrameValue);
		}
		else{
			for (var i = 0; i <= 1; i++) {
				location = "m" + MenuRow + "," + i;
				if (Menus.Contains(location)) SetMenuAction((GameObject)Menus[location],FrameValue);
			}
		}
	}
	
	public virtual void  Update (){
		var key = GameFifo.GetMsg();
		if (MainProcess.IsLenovo) key += GameFifo.GetLenovoJoyMsg();
		if (MainProcess.IsAndroid) CheckPadInput();
		if (MenuRow == -1) MoveMenu(1, 0);
		var keyCode = GlobalSetting.GetKeyPress();
		// Below row 4, Return steps down instead of confirming, so Enter walks through the rows
		// and confirms only on Next or Back.
		if (MenuRow < 4 && keyCode == KeyCode.Return) keyCode = KeyCode.DownArrow;
		if (keyCode == KeyCode.UpArrow) {
			MoveMenu(-1, 0);
		}
		else if (keyCode == KeyCode.DownArrow) {
			MoveMenu(1, 0);
		}
		else if (keyCode == KeyCode.LeftArrow){
			MoveMenu(0, -1);
		}
		else if (keyCode == KeyCode.RightArrow) {
			MoveMenu(0, 1);
		}
		else if (keyCode == KeyCode.Menu) { SetMenuAction(GameObject.Find("Back"),2);}
		// In the level row, a left or right step becomes a confirm, so the newly focused level is
		// selected at once.
		if (MenuRow == 3 && (keyCode == KeyCode.LeftArrow || keyCode == KeyCode.RightArrow)) {
			UnityEngine.Debug.LogWarning(" <<LeftArrow>> ");
			keyCode = KeyCode.Return;
		}

		// Only the release of a press made in this scene beside the items confirms: a press on an
		// item has activated that item itself (OnMouseDown; on Android, CheckPadInput).
		if (Input.GetMouseButtonDown(0)) {
			RaycastHit pressHit = new RaycastHit();
			IsPressBeside = !Physics.Raycast(GameObject.Find("Camera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out pressHit, float.PositiveInfinity);
		}
		// A confirm sends action 2 to the single focused cell.
		if (keyCode == KeyCode.Return || (Input.GetMouseButtonUp(0) && IsPressBeside && !MainProcess.IsAndroid)) {
			if (GameFifo.CheckEnter()) Debug.Log("  GameFifo.CheckEnter() =true ");
			if (GameFifo.CheckEnter()) Debug.Log("  GameFifo.CheckEnter() =true ");
			GlobalSetting.ClearFifoData();
			var location = "m" + MenuRow + "," + MenuColumn;
			if (Menus.Contains(location)) SetMenuAction((GameObject)Menus[location],2);
		}
		else {
			// FIFO commands are read only when the keyboard gave no confirm this frame. They
			// follow the keyboard rules above and are matched by substring, with Up checked before
			// Down, Left and Right, so at most one FIFO move happens per frame.
			if (MenuRow < 4 && key.IndexOf("Key:Enter",0) >= 0) key = "Key:Down";
			if (key.IndexOf("Key:Up",0) >= 0) {
				MoveMenu(-1, 0);
			}
			else if (key.IndexOf("Key:Down",0) >= 0) {
				MoveMenu(1, 0);
			}
			else if (key.IndexOf("Key:Left",0) >= 0){
				MoveMenu(0, -1);
			}
			else if (key.IndexOf("Key:Right",0) >= 0) {
				MoveMenu(0, 1);
			}
			if (MenuRow == 3 && (key.IndexOf("Key:Left",0) >= 0 || key.IndexOf("Key:Right",0) >= 0)) {
				key = "Key:Enter";
			}
			if (key.IndexOf("Key:Enter",0) >= 0) {
				var location = "m" + MenuRow + "," + MenuColumn;
				if (Menus.Contains(location)) SetMenuAction((GameObject)Menus[location],2);
			}
		}
	}
	/// <summary>
	/// In rows 0 to 2, a column step leaves the focus where it is: it highlights and activates that
	/// row's left arrow (column below 0) or right arrow, then re-highlights the focused cell. Any
	/// other step changes the row or the column directly.
	/// </summary>
	public virtual void  MoveMenu (int row , int column){
		MoveTime = Time.time-0.5f;
		if (OldHilightMenu) SetMenuAction(OldHilightMenu,0);
            string location = string.Empty;
            if (MenuRow >= 0 && MenuRow <= 2 && column != 0)
            {
                if (column < 0) location = "m" + MenuRow + "," + 0;
                else location = "m" + MenuRow + "," + 1;
                if (Menus.Contains(location))
                {
                    GameObject item = (GameObject)Menus[location];
                    OldHilightMenu = item;
                    SetMenuAction(item, 1);
                    SetMenuAction(item, 2);
                }
                location = "m" + MenuRow + "," + MenuColumn;
                if (Menus.Contains(location)) SetMenuAction((GameObject)Menus[location],1);
            }
            else
            {
                // With ProductVersion 0, the level row ignores column steps, so the level cannot
                // change.
                if (MainProcess.ProductVersion == 0 && MenuRow == 3) column = 0;
                if (row == 0) MenuColumn = MenuColumn + column;
                else
                {
                    MenuRow = MenuRow + row;
                    // In GameMode 2 the level row is stepped over.
                    if (MainProcess.GameMode == 2 && MenuRow == 3) MenuRow = MenuRow + row;
                    MenuColumn = 0;
                    // Entering the level row lands on the selected level rather than on column 0.
                    if (MenuRow == 3) MenuColumn = MainProcess.GameLevel;
                }

                location = "m" + MenuRow + "," + MenuColumn;
                // The wrap chain below runs only when the new key is missing. Down past row 4 and
                // right past the last column go back to 0. Up from row 0 gives m-1,0, so rows are
                // counted while m{row},0 exists, which ends on m4,0.
                if (!Menus.Contains(location))
                    if (column > 0) MenuColumn = 0;
                    else if (column < 0)
                    {
                        MenuColumn = 1;
                        while (Menus.Contains("m" + MenuRow + "," + MenuColumn))
                            MenuColumn = MenuColumn + 1;
                        MenuColumn = MenuColumn - 1;
                    }
                    else if (row > 0) MenuRow = 0;
                    else if (row < 0)
                    {
                        MenuRow = 0;
                        while (Menus.Contains("m" + MenuRow + "," + MenuColumn))
                            MenuRow = MenuRow + 1;
                        MenuRow = MenuRow - 1;
                    }
                location = "m" + MenuRow + "," + MenuColumn;
                if (Menus.Contains(location))
                {
                    GameObject item = (GameObject)Menus[location];

                    // Only fully opaque items take focus; for any other alpha the same step is
                    // repeated from the new position to skip that item.
                    if (item.GetComponent<Renderer>().material.color.a == 1)
                    {
                        if (OldHilightMenu) SetMenuAction(OldHilightMenu, 0);
                        OldHilightMenu = item;
                        SetMenuAction(item, 1); ;
                    }
                    else MoveMenu(row, column);
                }
            }
        }
	/// <summary>
	/// Finds obj by name, scanning rows 0 to 6 and each row's columns up to the first missing key.
	/// It then steps by the row and column differences through MoveMenu, where a column step in
	/// rows 0 to 2 activates an arrow.
	/// </summary>
	public virtual void  MoveToObject (GameObject obj){
		for (var i = 0; i <= 6; i++) {
			for (var j = 0; j <= 2; j++) {
				string key = "m" + i + "," + j;
				if (!Menus.Contains(key)){
					break;
				}
				if (((GameObject)Menus[key]).name == obj.name) {
					if (MenuRow != i) MoveMenu(i - MenuRow, 0);
					if (MenuColumn != j) MoveMenu(0, j - MenuColumn);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// On a press, the touched collider is highlighted and activated directly, and MenuRow and
	/// MenuColumn stay unchanged. Presses within 0.2 s of the last accepted one are ignored.
	/// </summary>
	public virtual void  CheckPadInput (){
		var  cameraObject = GameObject.Find("Camera");
		if (!cameraObject) return;
		var ray = cameraObject.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		
		if (Input.GetMouseButtonDown(0)) {
			if (Time.time < ClickTime) return;
			ClickTime = Time.time + 0.2f;
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity)) {
				var hitObj = hit.transform.gameObject;
				Debug.Log(hitObj.name + "GetMouseButton........");
				if (OldHilightMenu) SetMenuAction(OldHilightMenu,0);
				OldHilightMenu = hitObj;
				SetMenuAction(hitObj,1);
				SetMenuAction(hitObj,2);
			}
		}
	}
	/// <summary>
	/// The codes used in this class are 0 to clear a highlight, 1 to highlight, 2 to activate, and
	/// 10 or 11 as OnGUI blink frames.
	/// </summary>
	public virtual void  SetMenuAction (GameObject  hitObj,int ActionType){
		var MenuMode = (MenuChooseMode)hitObj.GetComponent(typeof(MenuChooseMode));
		if (MenuMode && ActionType == 2) IsHilight = false;
		if (MenuMode) MenuMode.SetMenuAction(ActionType);
		var MenuLevel = (MenuChooseLevel)hitObj.GetComponent(typeof(MenuChooseLevel));
		if (MenuLevel) MenuLevel.SetMenuAction(ActionType);
		var MenuPlace = (MenuChoosePlace)hitObj.GetComponent(typeof(MenuChoosePlace));
		if (MenuPlace) MenuPlace.SetMenuAction(ActionType);
		var MenuPic1 = (MenuChoose1P)hitObj.GetComponent(typeof(MenuChoose1P));
		if (MenuPic1) MenuPic1.SetMenuAction(ActionType);
		var MenuPic2 = (MenuChoose2P)hitObj.GetComponent(typeof(MenuChoose2P));
		if (MenuPic2) MenuPic2.SetMenuAction(ActionType);
	}
	public void Main () {}
}
