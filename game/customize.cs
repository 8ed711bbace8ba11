using UnityEngine;

/// <summary>
/// Flags the station link keeps for the scripts. showOffLineUI shows its notice while a flag is
/// set; MainProcess pauses when IsPause is set.
/// </summary>
public static class customize
{
	/// <summary>
	/// True while the link to that station is down. GameFifo keeps them from the links' state, so
	/// both start true until the first connection is made.
	/// </summary>
	public static volatile bool P1_offLine = true;
	public static volatile bool P2_offLine = true;

	/// <summary>
	/// True for the message GameFifo.GetMsg has just handed out when it is "Button:Setting:Press"
	/// (the setting key); any other message, or none, clears it.
	/// </summary>
	public static bool IsPause = false;
}
