/*
 * Menu button that steps the first player's selection through the values 1 to 3 via MenuProcess.
 * It shows the highlight by swapping between two textures. Real mouse events and SetMenuAction,
 * which replays them for other input, run the same handlers.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MenuChoose1P : MonoBehaviour{public Texture2D texture1;public Texture2D texture2;private GameObject ChooseObj;private MenuProcess MP;public int NextStep;public bool IsMouseMode;private float ClickTime;public MenuChoose1P(){NextStep=1;IsMouseMode=true;}

public virtual  void  Start (){ChooseObj=GameObject.Find("MenuProcess");if(ChooseObj)MP=(MenuProcess)ChooseObj.GetComponent(typeof(MenuProcess));}

/// <summary>
/// IsMouseMode is cleared during the replay so OnMouseEnter skips MoveToObject. Codes 0, 1 and 2
/// act as exit, enter and click, and 10 and 11 set the highlight directly.
/// </summary>
public virtual  void  SetMenuAction ( int  ActionType  ){IsMouseMode=false;if(ActionType==0)OnMouseExit();else 	if(ActionType==1)OnMouseEnter();else 	if(ActionType==2)OnMouseDown();else 	if(ActionType==10)SetSelected(false);else 	if(ActionType==11)SetSelected(true);IsMouseMode=true;}

/// <summary>
/// Clicks within 0.1 s of the last one are dropped. The result wraps around: with NextStep 1 and
/// Game1P 3, NP is 4 and becomes 1, and with NextStep -1 and Game1P 1 it becomes 3.
/// </summary>
public virtual  void  OnMouseDown (){if(Time.time<ClickTime)return;ClickTime=Time.time+0.1f;if(MainProcess.ProductVersion==0)return;if(!MP)return ;int NP;NP=MainProcess.Game1P+NextStep;if(NP<1)NP=3;if(NP>3)NP=1;MP.ChoosePlayer1(NP);}

public virtual  void  OnMouseEnter (){if(IsMouseMode)MP.MoveToObject(this.gameObject);SetSelected(true);SoundProcess.SoundPlay(7,"MenuMove");}

public virtual  void  OnMouseExit (){SetSelected(false);}

public virtual  void  SetSelected ( bool  isSelected  ){if(isSelected==true)renderer.material.mainTexture=texture2;else 	renderer.material.mainTexture=texture1;}

public virtual  void  Main (){}
}
