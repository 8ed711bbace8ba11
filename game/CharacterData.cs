/*
 * Holds one character's names, picture textures and stat values as fields set in the Inspector,
 * and has no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class CharacterData : MonoBehaviour {	

	public string Name = string.Empty;
	public string PrefabName = string.Empty;
	public string AlphaPrefabName = string.Empty;
	public string AlphaPrefabName2 = string.Empty;
	public string PictureName = string.Empty;

	public int HP = 10000;
	public int SP = 10000;
	public int ATT = 100;
	public int DEF = 100;
	public int SPD = 100;
	public int TOL = 3500;
	public int SPL = 3500;

	public int ATTLevel = 3;
	public int DEFLevel = 3;
	public int SPDLevel = 3;

	public Texture2D Picture;
	public Texture2D Picture2;
}
