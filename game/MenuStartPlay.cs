/*
 * Clicking this object's collider loads the scene named Fighting, which must be included in the
 * build settings.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Diagnostics;
using System.IO.Ports;
using System.Net.Sockets;
using Debug = UnityEngine.Debug;

[Serializable]
public class MenuStartPlay : MonoBehaviour{ 
	#pragma warning disable 219 
	public MenuStartPlay() {
	}
	


	public virtual void  OnMouseDown (){
		Application.LoadLevel("Fighting");
	}
	public void Main () {}
}
