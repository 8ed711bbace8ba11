/*
 * Swaps this object's main texture between tex1 and tex2 at random intervals.
 */
using UnityEngine;

[System.Serializable]
public class ChangeTowPic : MonoBehaviour {
	
	public Texture2D tex1;
	public Texture2D tex2;
	
	private int index = 1;
	
	private float NextTime;
	public float T = 1;
	
	void Update() {
		if(Time.time > NextTime) {	
			if(index == 1) gameObject.renderer.material.mainTexture = tex1;
			else gameObject.renderer.material.mainTexture = tex2;
			index++;
			if(index > 2) index = 1;
			// The delay is between 0.3*T and T; with T = 1, that is 0.3 to 1 second.
			NextTime = Time.time + T * 0.3f + (Random.value * T * 0.7f) ;
		}
	}
}
