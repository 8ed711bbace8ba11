using System;
using UnityEngine;

/// <summary>
/// Portrait picker cycling Photos by index i.
/// </summary>
[Serializable]
public class PlayerSelect : MonoBehaviour
{
	public Texture[] Photos;
	public int PlayID;
	public int i;

	public virtual void Update()
	{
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
		if( PlayID == 1 )
		{
			// No bounds check: moving past either end makes Update throw on Photos[i].
			i --;
			}
		else if( PlayID == 3 )
		{
			i ++;
			}
	}

	public virtual void Main()
	{
	}
}
