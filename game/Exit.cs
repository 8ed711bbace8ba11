/*
 * A MonoBehaviour with empty Update and OnMouseDown handlers, so attaching it to an object adds no
 * behaviour of its own.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Diagnostics;
using System.IO.Ports;
using System.Net.Sockets;
using Debug = UnityEngine.Debug;

[Serializable]
public class Exit : MonoBehaviour{ 
	#pragma warning disable 219 
	public Exit() {
	}
	


	public virtual void  Update () {
	}
	
	public virtual void OnMouseDown (){
	
	}
	public void Main () {}
}
