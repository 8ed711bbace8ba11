/*
 * Shows Photos[i] on this object's material every frame, lightens it on hover and dims it on exit,
 * and clicking steps i down (PlayID 1) or up (PlayID 3).
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerSelect : MonoBehaviour
{
	public Texture[] Photos;
	public int PlayID;
	public int i;

	public virtual void Update()
	{
		// Update reads i every frame, so i must stay within Photos' bounds.
		this.renderer.material.mainTexture = Photos[i];
	}

	public virtual void OnMouseEnter()
	{
		this.renderer.material.color = Color.white;
	}

	public virtual void OnMouseExit()
	{
		this.renderer.material.color = Color.gray;
	}

	public virtual void OnMouseDown()
	{
		// Past either end the index wraps round to the other.
		if( PlayID == 1 )
		{
			i --;
			if( i < 0 ) i = Photos.Length - 1;
			}
		else if( PlayID == 3 )
		{
			i ++;
			if( i >= Photos.Length ) i = 0;
			}
	}

	public virtual void Main()
	{
	}
}
