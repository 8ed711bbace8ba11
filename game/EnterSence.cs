/*
 * Clicking this object's collider loads the scene whose build index is set in the public InSenceID
 * field; Update does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Diagnostics;
using System.IO.Ports;
using System.Net.Sockets;
using Debug = UnityEngine.Debug;

[Serializable]
public class EnterSence : MonoBehaviour{ 
	#pragma warning disable 219 
	public int InSenceID;
	public EnterSence() {
	}

	

	public virtual void  Update () {
		
	}
	
	public virtual void  OnMouseDown (){
		Application.LoadLevel(InSenceID);
	}
	public void Main () {}
}
