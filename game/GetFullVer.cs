/*
 * Start initialises GlobalSetting; clicking the object while MainProcess.ProductVersion is below 2
 * sends two GameFifo messages for 1P, waits, then quits.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Diagnostics;
using System.IO.Ports;
using System.Net.Sockets;
using Debug = UnityEngine.Debug;

[Serializable]
public class GetFullVer : MonoBehaviour{ 
	#pragma warning disable 219 
	public GetFullVer() {
	}
	
	public virtual void  Start () {
		GlobalSetting.Init();
	}
	
	public virtual void  Update () {
	}
	
	/// <summary>
	/// Unity runs an IEnumerator OnMouseDown as a coroutine, so the one-second yield delays
	/// Application.Quit without blocking frames.
	/// </summary>
	public virtual IEnumerator  OnMouseDown (){
		var IsDemo = MainProcess.ProductVersion < 2;
		if (IsDemo){
			Debug.Log("Is demo.");
			GameFifo.SendMsg("GetFullVersion","1P");
			GameFifo.SendMsg("CloseGame","1P");
			yield return new WaitForSeconds(1);
			Application.Quit();
		}
	}
	public void Main () {}
}
