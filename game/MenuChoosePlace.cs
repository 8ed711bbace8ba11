/*
 * Menu button that cycles the place selection through 0 to 2 via MenuProcess.ChoosePlace. It uses
 * the same texture highlight and replay dispatch as the player buttons.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MenuChoosePlace : MonoBehaviour{public Texture2D texture1;public Texture2D texture2;private GameObject ChooseObj;private MenuProcess MP;public int NextStep;public bool IsMouseMode;private float ClickTime;public MenuChoosePlace(){NextStep=1;IsMouseMode=true;}

public virtual  void  Start (){ChooseObj=GameObject.Find("MenuProcess");if(ChooseObj)MP=(MenuProcess)ChooseObj.GetComponent(typeof(MenuProcess));}

/// <summary>
/// IsMouseMode is false only while a replayed action runs. During that time OnMouseEnter does not
/// call MoveToObject.
/// </summary>
public virtual  void  SetMenuAction ( int  ActionType  ){IsMouseMode=false;if(ActionType==0)OnMouseExit();else 	if(ActionType==1)OnMouseEnter();else 	if(ActionType==2)OnMouseDown();else 	if(ActionType==10)SetSelected(false);else 	if(ActionType==11)SetSelected(true);IsMouseMode=true;}

/// <summary>
/// The range here starts at 0, not 1. GamePlace 2 plus 1 gives 3, which wraps to 0, and 0 minus 1
/// wraps to 2.
/// </summary>
public virtual  void  OnMouseDown (){if(Time.time<ClickTime)return;ClickTime=Time.time+0.1f;if(MainProcess.ProductVersion==0)return;if(!MP)return ;int NP;NP=MainProcess.GamePlace+NextStep;if(NP<0)NP=2;if(NP>2)NP=0;MP.ChoosePlace(NP);}

public virtual  void  OnMouseEnter (){if(IsMouseMode)MP.MoveToObject(this.gameObject);SetSelected(true);SoundProcess.SoundPlay(7,"MenuMove");}

public virtual  void  OnMouseExit (){SetSelected(false);}

/// <summary>
/// texture2 marks the highlighted state and texture1 the normal one.
/// </summary>
public virtual  void  SetSelected ( bool  isSelected  ){if(isSelected==true)renderer.material.mainTexture=texture2;else 	renderer.material.mainTexture=texture1;}

public virtual  void  Main (){}
}
