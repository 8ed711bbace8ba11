/*
 * Menu button for one fixed difficulty value, GameLevel, set per instance. Clicking it passes that
 * value to MenuProcess.ChooseLevel. Its texture stays highlighted while it matches the current
 * MainProcess.GameLevel.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MenuChooseLevel : MonoBehaviour{public Texture2D texture1;public Texture2D texture2;private GameObject ChooseObj;private MenuProcess MP;public int GameLevel;public bool IsMouseMode;private float ClickTime;public MenuChooseLevel(){IsMouseMode=true;}

public virtual  void  Start (){ChooseObj=GameObject.Find("MenuProcess");if(ChooseObj)MP=(MenuProcess)ChooseObj.GetComponent(typeof(MenuProcess));}

/// <summary>
/// Shared dispatcher: 0 exit, 1 enter, 2 click, 10 and 11 set the highlight. IsMouseMode is false
/// only while the dispatch runs.
/// </summary>
public virtual  void  SetMenuAction ( int  ActionType  ){IsMouseMode=false;if(ActionType==0)OnMouseExit();else 	if(ActionType==1)OnMouseEnter();else 	if(ActionType==2)OnMouseDown();else 	if(ActionType==10)SetSelected(false);else 	if(ActionType==11)SetSelected(true);IsMouseMode=true;}

/// <summary>
/// Unlike the player and place buttons, this sends its own level rather than stepping a value. It
/// is still throttled to one click per 0.1 s and blocked when ProductVersion is 0.
/// </summary>
public virtual  void  OnMouseDown (){if(Time.time<ClickTime)return;ClickTime=Time.time+0.1f;if(MainProcess.ProductVersion==0)return;if(!MP)return ;MP.ChooseLevel(GameLevel);}

public virtual  void  OnMouseEnter (){if(IsMouseMode)MP.MoveToObject(this.gameObject);SetSelected(true);SoundProcess.SoundPlay(7,"MenuMove");}

/// <summary>
/// Leaving the button keeps it highlighted if it is the chosen level. For example, GameLevel 2
/// stays on texture2 when MainProcess.GameLevel is 2.
/// </summary>
public virtual  void  OnMouseExit (){bool NewSelected;NewSelected=MainProcess.GameLevel==GameLevel;SetSelected(NewSelected);}

public virtual  void  SetSelected ( bool  isSelected  ){if(isSelected==true)renderer.material.mainTexture=texture2;else 	renderer.material.mainTexture=texture1;}

public virtual  void  Main (){}
}
