/*
 * Second-player counterpart of the 1P button. It advances MainProcess.Game2P by NextStep and hands
 * the result to ChoosePlayer2. Clicks, highlight textures and replayed actions behave the same
 * way.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MenuChoose2P : MonoBehaviour{public Texture2D texture1;public Texture2D texture2;private GameObject ChooseObj;private MenuProcess MP;public int NextStep;public bool IsMouseMode;private float ClickTime;public MenuChoose2P(){NextStep=1;IsMouseMode=true;}

public virtual  void  Start (){ChooseObj=GameObject.Find("MenuProcess");if(ChooseObj)MP=(MenuProcess)ChooseObj.GetComponent(typeof(MenuProcess));}

/// <summary>
/// Replayed actions clear IsMouseMode, so moving the menu cursor is left to the caller. Any code
/// other than 0, 1, 2, 10 or 11 does nothing.
/// </summary>
public virtual  void  SetMenuAction ( int  ActionType  ){IsMouseMode=false;if(ActionType==0)OnMouseExit();else 	if(ActionType==1)OnMouseEnter();else 	if(ActionType==2)OnMouseDown();else 	if(ActionType==10)SetSelected(false);else 	if(ActionType==11)SetSelected(true);IsMouseMode=true;}

/// <summary>
/// The wrap keeps NP within 1 to 3. For example, Game2P 2 with NextStep 1 sends 3, and Game2P 3
/// sends 1. A ProductVersion of 0 blocks the choice entirely.
/// </summary>
public virtual  void  OnMouseDown (){if(Time.time<ClickTime)return;ClickTime=Time.time+0.1f;if(MainProcess.ProductVersion==0)return;if(!MP)return ;int NP;NP=MainProcess.Game2P+NextStep;if(NP<1)NP=3;if(NP>3)NP=1;MP.ChoosePlayer2(NP);}

public virtual  void  OnMouseEnter (){if(IsMouseMode)MP.MoveToObject(this.gameObject);SetSelected(true);SoundProcess.SoundPlay(7,"MenuMove");}

public virtual  void  OnMouseExit (){SetSelected(false);}

public virtual  void  SetSelected ( bool  isSelected  ){if(isSelected==true)renderer.material.mainTexture=texture2;else 	renderer.material.mainTexture=texture1;}

public virtual  void  Main (){}
}
