/*
 * Main-menu entry that, on click, sets MainProcess.GameMode, saves settings, exits, or loads the
 * scene named in LoadSenceName. Hover moves whichever menu controllers were found and tints the
 * item yellow.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class MenuChooseMode : MonoBehaviour{public int GameMode;public string LoadSenceName="";private MainMenuProcess MP;private MenuProcess CP;private MainMenuProcess SP;private bool IsMouseMode;private float ClickTime;public MenuChooseMode(){LoadSenceName = string.Empty;IsMouseMode=true;}

/// <summary>
/// Finds a MainMenuProcess on "Main Camera" and a MenuProcess on "MenuProcess". Either may be
/// absent, so OnMouseEnter checks each before use.
/// </summary>
public virtual  void  Start (){GameObject MPObj=GameObject.Find("Main Camera");
if(MPObj)MP=(MainMenuProcess)MPObj.GetComponent(typeof(MainMenuProcess));MPObj=GameObject.Find("MenuProcess");if(MPObj)CP=(MenuProcess)MPObj.GetComponent(typeof(MenuProcess));}

/// <summary>
/// Code 2 starts OnMouseDown as a coroutine, because it can wait before loading a scene.
/// </summary>
public virtual  void  SetMenuAction ( int  ActionType  ){IsMouseMode=false;if(ActionType==0)OnMouseExit();else 	if(ActionType==1)OnMouseEnter();else 	if(ActionType==2)StartCoroutine(OnMouseDown());else 	if(ActionType==10)SetSelected(false);else 	if(ActionType==11)SetSelected(true);IsMouseMode=true;}

public virtual  void  OnMouseEnter (){if(MP)MP.MoveToObject(this.gameObject);if(CP)CP.MoveToObject(this.gameObject);if(SP)SP.MoveToObject(this.gameObject);SoundProcess.SoundPlay(7,"MenuMove",0.3f);SetSelected(true);}

public virtual  void  OnMouseExit (){SetSelected(false);}

public virtual  IEnumerator  OnMouseDown (){
// ClickTime acts as a one-shot flag here, not a timer. It is set before the lock check, so even a
// refused click on mode 2 disables further clicks. Mode 5 stores sound, music and resolution in
// PlayerPrefs instead of changing GameMode.
if(ClickTime>0)yield break;ClickTime=1;SoundProcess.SoundPlay(7,"MenuBack",0.5f);bool IsNotLocked;IsNotLocked=MainProcess.ProductVersion>=2;if(GameMode==2 && IsNotLocked==false)yield break;if(GameMode==5){PlayerPrefs.SetFloat("SoundLevel",SoundProcess.fSoundVol);PlayerPrefs.SetFloat("MusicLevel",SoundProcess.fMusicVol);PlayerPrefs.SetInt("ResolutionLevel",GlobalSetting.ResolutionLevel);}
else if(GameMode>0)MainProcess.GameMode=GameMode;if(LoadSenceName=="exit"){GlobalSetting.ExitGame();}else 	if(LoadSenceName=="FullVer"){GameFifo.SendMsg("GetFullVersion","1P");GlobalSetting.ExitGame();}else 	if(LoadSenceName.Length>0){Debug.Log("LoadSenceName:"+LoadSenceName);if(LoadSenceName=="Fighting"){Loading.OpenLoading();yield return new WaitForSeconds(0.5f);}
// "exit" and "FullVer" are handled first. Any other non-empty name loads that scene, and
// "Fighting" first opens the loading screen and waits 0.5 s.
Application.LoadLevel(LoadSenceName);}
}

/// <summary>
/// Only fully opaque items are recolored, so an item whose alpha is below 1 keeps its color.
/// Selected is yellow and unselected is white.
/// </summary>
public virtual  void  SetSelected ( bool  isSelected  ){if(renderer.material.color.a!=1)return;if(isSelected==true)renderer.material.color=new Color(1,1,0,1);else 	renderer.material.color=new Color(1,1,1,1);}

public virtual  void  Main (){}
}
