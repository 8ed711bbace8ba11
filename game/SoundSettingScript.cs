/*
 * Draws one 0-to-1 horizontal slider at a fixed screen rectangle with the assigned skin, keeping
 * its position in hSliderSoundValue between GUI passes.
 */
using UnityEngine;

[System.Serializable]
public class SoundSettingScript : MonoBehaviour
{
	//SoundSettingScript
	public GUISkin mySkin;
	public float hSliderSoundValue =0.0f;
	public float hSliderMusicValue =0.0f;




	public virtual void OnGUI ()
	{
		GUI.skin = mySkin;
		hSliderSoundValue = GUI.HorizontalSlider (new Rect (380, 195, 190, 30), hSliderSoundValue, 0, 1);
	}


	/////////////////////////////////////////
	//Game Control Logic
	/////////////////////////////////////////
  	
 	public virtual void Update ()
	{
	}



}
