/*
 * Loads the scene at build index 1 once WaitTime seconds (8 by default) have passed since Start,
 * or earlier while Escape is held.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Diagnostics;
using System.IO.Ports;
using System.Net.Sockets;
using Debug = UnityEngine.Debug;

[Serializable]
public class InMainSence : MonoBehaviour{ 
	#pragma warning disable 219 
	private float StartTime;
	public float WaitTime;
	public InMainSence() {
		WaitTime = 8;
	}
	

	public virtual void  Start () {
		StartTime = Time.time;
	}
	
	public virtual void  Update () {
		if(Time.time > StartTime+WaitTime) {
			Application.LoadLevel(1);
		}
		if(Input.GetKey(KeyCode.Escape)) {
			Application.LoadLevel(1);
		}
	}
	public void Main () {}
}
