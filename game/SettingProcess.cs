/*
 * Drives the settings screen, where sound volume, music volume and a three-step resolution are set
 * with slider thumbs, plus a Back item. Menus maps keys "m{row},{column}" to selectable objects.
 * Keys, GameFifo pad strings and Android taps move the selection through MoveMenu and trigger
 * items through SetMenuAction, while OnGUI blinks the selected item. A thumb's x between fMinX and
 * fMaxX maps to a value of about 0 to 1: drags write volumes each frame and snap resolution on
 * release, and left/right on a slider row steps it through MoveScollBar.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SettingProcess : MonoBehaviour
{
	//-----Gaming Setting Value-----
	GameObject objSoundThumb=null;
	GameObject objMusicThumb=null;
	GameObject objResolutionThumb=null;
	
	/// <summary>
	/// Thumb held by a mouse drag, or null; offSet keeps its gap to the mouse ray so it does not
	/// jump to the cursor.
	/// </summary>
	Transform draggedThumb;
    Vector3 offSet;

	bool bIsSettingSound = false;
	bool bIsSettingMusic = false;
	bool bIsSettingResolution = false;
	/// <summary>
	/// Track ends in world x; Start sets fVolUnit to a hundredth of the span, (2.1 - -1.06)/100 =
	/// 0.0316.
	/// </summary>
	float fMinX = -1.06f;
	float fMaxX = 2.1f;
	float fVolUnit = 0;
	
	//GamePad
	Hashtable Menus = new Hashtable(); 
	int MenuRow = -1;
	int MenuColumn=0;
	float ClickTime=0;
	float MoveTime=0;
	bool IsHilight=true;	
	GameObject OldHilightMenu=null;


	/////////////////////////////////////////
	//Start
	/////////////////////////////////////////

	public virtual void  Start ()
    {
		GlobalSetting.Init();
		GlobalSetting.ClearFifoData();
		GameFifo.SendMsg( "Scene:Menu", "1P" );
		GameFifo.SendMsg( "Scene:Menu", "2P" );
		


		objSoundThumb = GameObject.Find("SettingSoundVol");
		objMusicThumb = GameObject.Find("SettingMusicVol");
		objResolutionThumb = GameObject.Find("SettingResolutionVol");
		
		fVolUnit = (fMaxX-fMinX)/100f;
		Debug.Log("fVolUnit:" + fVolUnit);
		
		float vSoundPosX,vMusicPosX,vResolutionPosX;
		
		// Value to x is fMinX + vol * 3.16, so the default 0.5 puts the thumb at 0.52.
		vSoundPosX = fMinX+(SoundProcess.fSoundVol*fVolUnit*100);
		objSoundThumb.transform.position = new Vector3( vSoundPosX , objSoundThumb.transform.position.y, objSoundThumb.transform.position.z );
		
		vMusicPosX = fMinX+(SoundProcess.fMusicVol*fVolUnit*100);
		objMusicThumb.transform.position = new Vector3( vMusicPosX, objMusicThumb.transform.position.y, objMusicThumb.transform.position.z );

		Menus["m0,0"] = GameObject.Find("SettingSoundVol");
		Menus["m1,0"] = GameObject.Find("SettingMusicVol");
		
		
		// ResolutionLevel 0, 1 or 2 is halved to 0, 0.5 or 1, placing the thumb at -1.06, 0.52 or
		// 2.1.
		vResolutionPosX = fMinX+(GlobalSetting.ResolutionLevel/2.0f*fVolUnit*100);
		objResolutionThumb.transform.position = new Vector3( vResolutionPosX, objResolutionThumb.transform.position.y, objResolutionThumb.transform.position.z );
		
		Menus["m2,0"] = GameObject.Find("SettingResolutionVol");
		
		Menus["m3,0"] = GameObject.Find("Back");

		

	}
		
	public virtual void  OnGUI ()
	{	
		GlobalSetting.ShowMouse();

		//Move Frame Process
		string vKeyStr = "m"+MenuRow+","+MenuColumn;
		int vCircuit ;
		// Hundredths into the current second since MoveTime: 0 to 49 send 10, 50 to 99 send 11,
		// alternating each half second; once IsHilight is false it stays 11.
		vCircuit = (int)((Time.time-MoveTime+0.0)*100%100	);
		if(vCircuit<50 && IsHilight) vCircuit = 10;
		else vCircuit = 11;
		if(Menus.Contains(vKeyStr)) SetMenuAction ((GameObject)Menus[vKeyStr],vCircuit);
					 
	}

	/////////////////////////////////////////
	//Game Control Logic
	/////////////////////////////////////////
  	
	public virtual void  Update()
	{
		string vFifoString = GameFifo.GetMsg();
		if(MainProcess.IsLenovo) vFifoString += GameFifo.GetLenovoJoyMsg();
		if(MainProcess.IsAndroid) CheckPadInput();

		if(MenuRow<0) MoveMenu(1,0);
		
		KeyCode vKey = GlobalSetting.GetKeyPress();


        // Enter or a mouse release triggers action 2 on the highlighted item, then the input queue
        // is emptied so the same press is not handled twice. A release that ends a drag is left to
        // the drag below, and on Android the tap itself acts (CheckPadInput).
        if (vKey == KeyCode.Return || (Input.GetMouseButtonUp(0) && !draggedThumb && !MainProcess.IsAndroid) ) //Up
        {
			string vKeyStr = "m"+MenuRow+","+MenuColumn;
			if( Menus.Contains(vKeyStr) ) SetMenuAction( (GameObject)Menus[vKeyStr]  ,2);
			
			if( GameFifo.CheckEnter() ) 	Debug.Log("  GameFifo.CheckEnter() =true ");
			if( GameFifo.CheckEnter() ) 	Debug.Log("  GameFifo.CheckEnter() =true ");


			GlobalSetting.ClearFifoData();
			return;
		}
		else
		{
			if( vKey == KeyCode.UpArrow ) MoveMenu(-1,0);
			else if( vKey == KeyCode.DownArrow ) MoveMenu(1,0);
			else if( vKey == KeyCode.LeftArrow ) MoveMenu(0,-1);
			else if( vKey == KeyCode.RightArrow ) MoveMenu(0,1);
			
			if( vFifoString.IndexOf("Key:Enter")>=0   )
			{
				string vKeyStr = "m"+MenuRow+","+MenuColumn;
				if( Menus.Contains(vKeyStr) ) SetMenuAction( (GameObject)Menus[vKeyStr]  , 2);
				
				if( GameFifo.CheckEnter() ) 	Debug.Log("  GameFifo.CheckEnter() =true ");
				if( GameFifo.CheckEnter() ) 	Debug.Log("  GameFifo.CheckEnter() =true ");


				GlobalSetting.ClearFifoData();
				return;
			}
		}

		
		if( vFifoString.IndexOf("Key:Up")>=0 ) MoveMenu(-1,0);
		else if( vFifoString.IndexOf("Key:Down")>=0 ) MoveMenu(1,0);
		else if( vFifoString.IndexOf("Key:Left")>=0 ) MoveMenu(0,-1);
		else if( vFifoString.IndexOf("Key:Right")>=0 ) MoveMenu(0,+1);


		//----音量設定----> 
		Ray vRay;
		float fVolPercent = 0;
	 
		vRay = camera.ScreenPointToRay ( Input.mousePosition );
		
		//DemoUI draggedThumb Moving
        if (draggedThumb)
        {
            draggedThumb.position = new Vector3(vRay.origin.x + offSet.x, draggedThumb.position.y, vRay.origin.z + offSet.z);
			if( draggedThumb.position.x < fMinX )
			{
				draggedThumb.position=new Vector3(fMinX,draggedThumb.position.y, draggedThumb.position.z );
			}
			else if( draggedThumb.position.x > fMaxX )
			{
				draggedThumb.position=new Vector3(fMaxX,draggedThumb.position.y, draggedThumb.position.z );
			}
			
			// x to value is (x - fMinX) * 0.316, so x = 0.52 gives about 0.499 and fMaxX about
			// 0.9986.
			fVolPercent = (draggedThumb.position.x-fMinX)*fVolUnit*10;

		}
		

		//DemoUI draggedThumb Drag
		if( Input.GetMouseButtonDown(0) )
		{
			RaycastHit vHit = new RaycastHit();
			
			// Every press clears the drag mode; only the three thumbs are dragged.
			bIsSettingSound = false;
			bIsSettingMusic = false;
			bIsSettingResolution = false;

			if (Physics.Raycast (vRay, out vHit, Mathf.Infinity))
			{
				draggedThumb = vHit.transform;

				Debug.Log("hitObj name:"+draggedThumb.name);
				
				// A press on any other object clears draggedThumb and ends this Update before the
				// volume code runs.
				if( draggedThumb.name == "SettingSoundVol" ) bIsSettingSound = true;
				else if( draggedThumb.name == "SettingMusicVol" ) bIsSettingMusic = true;
				else if( draggedThumb.name == "SettingResolutionVol" ) bIsSettingResolution = true;
				else { draggedThumb = null; return; }
				
				offSet = draggedThumb.position - vRay.origin;
				// The thumb's own value until the mouse moves it.
				fVolPercent = (draggedThumb.position.x-fMinX)*fVolUnit*10;
				Debug.Log("offSet:"+offSet);
				
				if(draggedThumb.rigidbody)draggedThumb.rigidbody.isKinematic = true;
			}


		}
		else if( Input.GetMouseButtonUp(0) )
		{
			if(draggedThumb)
			{
				if(draggedThumb.rigidbody)draggedThumb.rigidbody.isKinematic = false;
				
				//Resolution Process

				if(bIsSettingResolution)
				{
					// The resolution thumb snaps to the nearest of three stops. fLevelPos runs 0..2, with
					// below 0.5 giving level 0 and above 1.5 giving level 2.
					float fLevelPos = (fVolPercent+0.01f)*2.0f;

	
					// Example: a release at x = 0.52 gives fVolPercent 0.499 and fLevelPos 1.019,
					// so L3 stays 1.
					int L3 = 1;
					if( fLevelPos < 0.5f )			L3 = 0;
					else if( fLevelPos > 1.5f ) L3 = 2;
					
					// Stops sit fVolUnit*50 = 1.58 apart, at -1.06, 0.52 and 2.1.
					float vNewX = fMinX + (L3*fVolUnit*50f);
					draggedThumb.position = new Vector3( vNewX, draggedThumb.position.y, draggedThumb.position.z );

					if(GlobalSetting.ResolutionLevel != L3)
					{
						Debug.Log("fVolPercent="+fVolPercent  +"  L3=" + L3);
						GlobalSetting.ResolutionLevel = L3 ;
						GlobalSetting.SetResolutionLevel();
					}
				}

			}
			bIsSettingSound = false;
			bIsSettingMusic = false;
			bIsSettingResolution = false;
			draggedThumb = null;		
		}
		
		//DemoUI MovingObject
		if(draggedThumb)
		{
			// Volumes reach SoundProcess on every drag frame, but only when the value differs, so
			// a still thumb makes no calls.
			if( bIsSettingSound )
			{
				if(SoundProcess.fSoundVol != fVolPercent)
				{
					SoundProcess.fSoundVol = fVolPercent;
					SoundProcess.SetAllSoundVolume(fVolPercent);
				}
			}
			else if( bIsSettingMusic )
			{
				if(SoundProcess.fMusicVol != fVolPercent)
				{
					SoundProcess.fMusicVol = fVolPercent;
					SoundProcess.SetAllMusicVolume(fVolPercent);
				}
			}


		}

		
   
         
	}

	/////////////////////////////////////////
	//MoveMenu
	/////////////////////////////////////////
	
	public void MoveMenu( int row, int column  )
	{
		//Old Frame Move to OriPos
		MoveTime = Time.time-0.5f;
		// MoveTime is set half a second back so the blink restarts in phase 11; the old item is
		// sent action 0.
		if(OldHilightMenu) SetMenuAction(OldHilightMenu,0);


		
		//For Sub Menu Dialog
		string vKeyStr = "m"+MenuRow+","+MenuColumn;
		// On rows 0 and 1 a left/right step moves the thumb 0.316 in x, about 0.1 in value, and
		// MenuColumn stays; on row 2 a step is 1.58, one stop.
		if( MenuRow >=0 && MenuRow<=1 && column!=0 )
		{
			if(Menus.Contains(vKeyStr))
			{
				GameObject vObj = (GameObject)Menus[ vKeyStr ];
				MoveScollBar(vObj, fVolUnit*10 * column);
			}			
		}
		else if(  MenuRow == 2 && column!=0 )
		{
			if(Menus.Contains(vKeyStr))
			{
				GameObject vObj = (GameObject)Menus[ vKeyStr ];
				MoveScollBar(vObj, fVolUnit*50 * column);
			}			
		}
		//check Menu Exists
		else
		{
			// A horizontal move changes the column; a vertical one changes the row and resets the
			// column to 0.
			if(row==0) 	MenuColumn+=column;
			else
			{
				MenuRow+=row;
				MenuColumn=0;
			}
			
			
			
			
			vKeyStr = "m"+MenuRow+","+MenuColumn;
			
			// Past an edge the selection wraps: right or down goes to 0, left or up to the last
			// existing index, found by counting up to the first missing key. Example: Up from row
			// 0 lands on row 3, Back.
			if(!Menus.Contains(vKeyStr))
			{
				if(column>0) MenuColumn = 0;
				else if(column<0) 
				{
					MenuColumn=1;
					while( Menus.Contains("m"+MenuRow+","+MenuColumn) ) MenuColumn++;
					MenuColumn--;
				}
				else if(row>0) MenuRow = 0;
				else if(row<0) 
				{
					MenuRow=0;
					while( Menus.Contains("m"+MenuRow+","+MenuColumn) ) MenuRow++;
					MenuRow--;
				}
				Debug.Log(vKeyStr+"GetMouseButton........");		
			}
			
			
			vKeyStr = "m"+MenuRow+","+MenuColumn;
			if(Menus.Contains(vKeyStr))
			{
				GameObject vObj = (GameObject)Menus[ vKeyStr ];
				// A hidden item is skipped by repeating the same move from it.
				if(vObj.renderer.enabled)
				{
					if(OldHilightMenu) SetMenuAction(OldHilightMenu,0);
					OldHilightMenu = vObj;
					SetMenuAction(vObj,1);
				}
				else
				{
					MoveMenu(row,column);
				}
			}
		}
	}

	/////////////////////////////////////////
	//Pad Move to Selected Object
	/////////////////////////////////////////
	
	public void MoveToObject( GameObject obj)
	{
		// Scans rows 0 to 6, columns 0 to 2, for an item named like obj, ending each row at its
		// first missing column, then steps the selection there.
		for(int i=0;i<=6;i++)
		{
			for(int j=0;j<=2;j++)
			{
				string vKeyStr = "m"+i+","+j;
				if(!Menus.Contains(vKeyStr))
				{
					break;
				}
				GameObject vObj = (GameObject)Menus[ vKeyStr ];
				if(vObj.name == obj.name)
				{

					if(MenuRow != i)
					{
						MoveMenu(i-MenuRow,0);
					}
					if(MenuColumn != j)
					{
						MoveMenu(0,j-MenuColumn);
					}
					return;
				}
			}
		}
	}


	/////////////////////////////////////////
	//Process Joy Pad Input
	/////////////////////////////////////////

	public void CheckPadInput()
	{
		GameObject vCameraObj = GameObject.Find("Camera");
		if(!vCameraObj) return;
		
		Ray vRay = vCameraObj.camera.ScreenPointToRay( Input.mousePosition ) ;
		
		if( Input.GetMouseButtonDown(0) )
		{
			// Presses less than 0.2 s after an accepted one are ignored.
			if(Time.time>=ClickTime) ClickTime = Time.time+0.2f; else return;

			RaycastHit vHit = new RaycastHit();
			if (Physics.Raycast(vRay, out vHit, Mathf.Infinity))
			{
				GameObject vObjHit = vHit.transform.gameObject;
				
				if(OldHilightMenu) SetMenuAction(OldHilightMenu,0);
				OldHilightMenu = vObjHit;
				
				// A tap highlights and activates the hit item at once, without changing MenuRow or
				// MenuColumn.
				SetMenuAction(vObjHit,1);
				SetMenuAction(vObjHit,2);
			}
		}
	}
    
	/// <summary>
	/// Forwards ActionType to the item's MenuChooseMode and MenuChooseLevel. Here 0 goes to the
	/// item losing focus, 1 to the one gaining it, 2 on Enter, release or tap, 10/11 from OnGUI; 2
	/// clears IsHilight, which nothing here sets back.
	/// </summary>
	public void SetMenuAction( GameObject hitObj , int ActionType)
	{
		Debug.Log("ActionType:" + ActionType);

		MenuChooseMode vMode = (MenuChooseMode)hitObj.GetComponent( typeof(MenuChooseMode) );
		if(vMode && ActionType==2) IsHilight = false;

		if(vMode) vMode.SetMenuAction(ActionType);
		
		
		MenuChooseLevel L3 = (MenuChooseLevel)hitObj.GetComponent( typeof(MenuChooseLevel) );
		if(L3) L3.SetMenuAction(ActionType);
		
		if(L3 && ActionType==2) IsHilight = false;

	}
    
	/// <summary>
	/// Steps a thumb by moverate in x, clamps it to the track and applies its value at once; other
	/// objects are ignored.
	/// </summary>
	public void MoveScollBar( GameObject hitObj , float moverate)
	{ 
		bIsSettingSound = false;
		bIsSettingMusic = false;
		bIsSettingResolution = false;
		
		if( hitObj.name == "SettingSoundVol" ) bIsSettingSound = true;
		else if( hitObj.name == "SettingMusicVol" ) bIsSettingMusic = true;
		else if( hitObj.name == "SettingResolutionVol" ) bIsSettingResolution = true;
		else return;
		
		
		
		float vX = hitObj.transform.position.x + moverate;
		
		if( vX < fMinX )
		{
			vX=fMinX;
		}
		else if( vX > fMaxX )
		{
			vX=fMaxX;
		}
		
		hitObj.transform.position=new Vector3(vX,hitObj.transform.position.y, hitObj.transform.position.z );
		float fVolPercent = (vX-fMinX)*fVolUnit*10;


		if( bIsSettingSound )
		{
			if(SoundProcess.fSoundVol != fVolPercent)
			{
				SoundProcess.fSoundVol = fVolPercent;
				SoundProcess.SetAllSoundVolume(fVolPercent);
			}
		}
		else if( bIsSettingMusic ) 
		{
			if(SoundProcess.fMusicVol != fVolPercent)
			{
				SoundProcess.fMusicVol = fVolPercent;
				SoundProcess.SetAllMusicVolume(fVolPercent);
			}
		}
		else if( bIsSettingResolution )
		{
			// At 0, 0.52 and 2.1 the value is 0, 0.499 and 0.9986, giving 0.02, 1.019 and 2.017,
			// truncated to levels 0, 1 and 2; the +0.01 lifts the middle stop over 1.
			int L3 = (int)((fVolPercent+0.01f)*2.0f);
			
			if(GlobalSetting.ResolutionLevel != L3)
			{	
				GlobalSetting.ResolutionLevel = L3 ;
				GlobalSetting.SetResolutionLevel();
			}
		}
	}


}
