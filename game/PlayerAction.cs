using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// One fighter action, as GlobalSetting.Awake fills the table. ActionType: 0 position, 1 attack,
/// 2 guard, 3 draw away, 4 reaction or taunt, 5 drunk, 6 pant, 7 hold, 8 held, 9 down.
/// AttackPart: 1 head, 2 upper body, 3 and 4 body. AttackWay: 0 left, 1 right.
/// </summary>
[System.Serializable]
public class PlayerAction : MonoBehaviour
{
	public string ActionName = string.Empty;
	// The clip played on the fighter and the lookup name of the action.
	public string AnimName = string.Empty;
	// A comma list of sounds; "@" stands for the character's name.
	public string SoundName = string.Empty;
	// The action that follows when this one ends; empty goes back to FistPosition.
	public string NextAction = string.Empty;
	public int ActionType = 0;
	public int ActionLayer = 0;
	public float PlaySpeed = 1;

	// The keys that start this action, the first for 1P and the second for 2P.
	public Array CtrlKeys = new Array();

	// Changes to the fighter's own SP and AP when the action starts.
	public int MySP = 0;
	public int MyAP = 0;
	// What a hit does to the enemy: HP (scaled by ATT over the enemy's DEF), SP and SPD.
	public int EnHP = 0;
	public int EnSP = 0;
	public int EnSPD = 0;

	public int AttackPart = 0;
	public int AttackWay = 0;

	// Statuses: the presses that end one, the seconds it lasts at least, and the seconds after
	// which drunk and pant wear off.
	public int OverKeyCount = 0;
	public int ActionMinTime = 0;
	public int ActionTime = 0;

	// The step of the action for each eleventh of its length: 1 wind-up, 2 and 3 contact,
	// 4 recovery, 0 over. This is the jabs' table, so every attack has contact frames.
	public Array ActionStep = new Array(new object[] {1,1,2,3,3,3,4,4,4,4,0});
	public Array HandPos = new Array();
	public Array HeadPos = new Array();
	public Array BodyPos = new Array();
}
