/*
 * Sets a fixed 960x480 full-screen resolution on wake and measures the frame rate over real-time
 * intervals. OnGUI draws an FPS label, a demo-version badge and the shared GameFifo log list. Key
 * presses toggle the label and the shared GameFifo debug flag.
 */
using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour {
	
	public float updateInterval = 0.5F;
	
	private double lastInterval;
	private int frames = 0;
    private float fps;

	
	private bool IsShow = false;	
	
	private Texture2D m_OUDemoVerTexture;

	void Awake ()
	{
		Screen.SetResolution(960, 480, true);
	}

	
	void  Start( )
	{		
		if (MainProcess.IsAndroid) IsShow = true;		
		
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		
		if(MainProcess.IsShowDemoUIWord) {
			if(m_OUDemoVerTexture == null) m_OUDemoVerTexture = (Texture2D)Resources.Load("Photos/Demo_version", typeof(Texture2D));
		}		
		
	}

	void OnGUI()
	{
		if(IsShow) GUI.Label(new Rect(10, 10, 120, 20), "FPS: " + fps.ToString("f1"));
				
		if(MainProcess.IsShowDemoUIWord) {
			// Places the 256x32 badge flush against the bottom-right corner of the screen.
			GUI.DrawTexture (new Rect(Screen.width - 512 + 256, Screen.height - 64 + 32, 256, 32), m_OUDemoVerTexture );
		}

				
		if(GameFifo.DebugMode) {
			
			int i_y = 0;
			foreach (string s in GameFifo.FiFoLogs) {				
				
				// Draw box.
				GUI.Box(new Rect(Screen.width - 350, Screen.height - 200 + (i_y * 20), 300, 20),s);
				
				i_y++;
			}
		}

	}
	
	
    // Update is called once per frame
    void Update () {
		
		if (Input.GetKeyUp(KeyCode.F9)) {
			IsShow = !IsShow;
		}
		
		if (Input.GetKeyDown(KeyCode.LeftAlt)) {
			GameFifo.DebugMode = !GameFifo.DebugMode;	
		}
		
		// Left Alt and F10 both toggle the same shared debug flag.
		if (Input.GetKeyDown(KeyCode.F10)) {			
			GameFifo.DebugMode = !GameFifo.DebugMode;
		}
		
		if(!IsShow) {return;}
		
		
  		++frames;
      	float timeNow = Time.realtimeSinceStartup;
      	if( timeNow > lastInterval + updateInterval )
      	{
          	// The average over the elapsed span, so 30 frames in 0.5 s gives 60.0.
          	fps = (float) (frames / (timeNow - lastInterval));
          	frames = 0;
          	lastInterval = timeNow;
      	}

    }
}
