/*
 * Links a body-part trigger to its owner's PlayerData and records hits. In Start, Type 1, 3 or 4
 * registers this object as the owner's head, left hand or right hand. When the active hand (left
 * for AttackWay 0, right for AttackWay 1) touches a non-hand part of a differently named owner,
 * that part's Type is recorded.
 */
using UnityEngine;

[System.Serializable]
public class PlayerEvent : MonoBehaviour
{
	public GameObject MyParent;
	public PlayerData me;
	public int Type = 0;

	public virtual void Start ()
	{
		if(!MyParent) return;
		
		me = (PlayerData)MyParent.GetComponent( typeof(PlayerData) );
		if(!me) return;
		
		if     ( Type == 1 ) me.MyHead      = gameObject;
		else if( Type == 3 ) me.MyLeftHand  = gameObject;
		else if( Type == 4 ) me.MyRightHand = gameObject;
	}
 	

	public virtual void OnTriggerEnter (Collider other)
	{
		if(!me) return;
		if(me.MySelf) return;
		if(!other) return;

		if( (Type == 3 && me.AttackWay==0) || (Type==4 && me.AttackWay==1) )
		{
			PlayerEvent vPlayerEvent = (PlayerEvent)other.GetComponent( typeof(PlayerEvent) );
			if(!vPlayerEvent) return;
			if(!vPlayerEvent.MyParent) return;
			if(vPlayerEvent.me.MySelf) return;
			if(MyParent.name == vPlayerEvent.MyParent.name) return;

			if(vPlayerEvent.Type == 3 || vPlayerEvent.Type == 4 ) return;

			// A nonzero value is kept, so only the first part touched while it is 0 is recorded.
			if(me.AttackEnemyPart==0) me.AttackEnemyPart = vPlayerEvent.Type;
		}


	}
}
