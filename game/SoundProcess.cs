/*
 * Plays music and sounds through eight AudioSources that Awake adds and keeps in the static Audios
 * list, indexed by channel ID. Channels 0 and 5 load clips from Music/ under IsMusicOn and skip a
 * song already playing; others load from sound/ under IsSoundOn. Clips are cached by path in
 * Sounds. MusicPlay maps scene names to tracks, and a comma-separated name plays its first part
 * and queues the rest for Update.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class SoundProcess : MonoBehaviour
{
	static Hashtable Sounds = new Hashtable();
	static UnityScript.Lang.Array Audios = new UnityScript.Lang.Array();
	public static bool IsSoundOn=true;
	public static bool IsMusicOn=true;
	
	public static float fSoundVol = 0.5f;
	public static float fMusicVol = 0.5f;
	static string NowSongName = "";
	
	static UnityScript.Lang.Array SoundIDQueue = new UnityScript.Lang.Array();
	static UnityScript.Lang.Array SoundNameQueue = new UnityScript.Lang.Array();
	
	public static void  Init ()
	{
		GlobalSetting.Init();
	}
	
    public virtual void OnApplicationQuit()
    {
		SoundStopAll();
	}
    			
    public virtual void OnLevelWasLoaded( int level )
    {
		// On Fighting and Training loads this returns before volumes are reapplied or music
		// starts; MainMenu also plays game_opening on channel 1.
		if( Application.loadedLevelName == "Fighting" ) return;
		if( Application.loadedLevelName == "Training" ) return;
		
		if(Application.loadedLevelName == "MainMenu")
		SoundPlay( 1 , "game_opening");


		SetAllSoundVolume(fSoundVol);
		SetAllMusicVolume(fMusicVol);
		
		MusicPlay( Application.loadedLevelName );
		
	}
	
	public virtual void  Awake ()
	{
		AudioSource vMusic1 = (AudioSource)gameObject.AddComponent( typeof(AudioSource) );
		AudioSource vSound1 = (AudioSource)gameObject.AddComponent( typeof(AudioSource) );
		AudioSource vSound2 = (AudioSource)gameObject.AddComponent( typeof(AudioSource) );
		
		AudioSource vMusic2 = (AudioSource)gameObject.AddComponent( typeof(AudioSource) );

		AudioSource vMusic3 = (AudioSource)gameObject.AddComponent( typeof(AudioSource) );
		AudioSource vMusic4 = (AudioSource)gameObject.AddComponent( typeof(AudioSource) );
		AudioSource vMusic5 = (AudioSource)gameObject.AddComponent( typeof(AudioSource) );
		
		AudioSource vMusic6 = (AudioSource)gameObject.AddComponent( typeof(AudioSource) );
		
		// Audios index: 0 looping, 1 and 3 one-shot, 2, 4, 5 and 6 looping, 7 one-shot; the add
		// order below, not the variable names, fixes each ID.
		vMusic1.loop = true;
		vSound1.loop = false;
		vSound2.loop = false;
		
		vMusic2.loop = true;
		
		vMusic3.loop = true;
		vMusic4.loop = true;
		vMusic5.loop = true;
		vMusic6.loop = false;
		
		Audios.Add(vMusic1);
		Audios.Add(vSound1);
		Audios.Add(vMusic2);
		Audios.Add(vSound2);
		
		Audios.Add(vMusic3);
		Audios.Add(vMusic4);
		Audios.Add(vMusic5);
		Audios.Add(vMusic6);

		
		SetAllSoundVolume(fSoundVol);
		SetAllMusicVolume(fMusicVol);

	}
    
	public virtual void Start()
	{
		foreach (AudioSource vAudio in Audios)
		{
			vAudio.Stop();
		}

		MusicPlay( Application.loadedLevelName );
	}
	
	public virtual void Update()
	{
		AudioSource vAudio;
		
		// Starts the next queued name once the queue head's channel has stopped; the ID and name
		// queues stay in step.
		if(SoundIDQueue.length==0)return;
		
		vAudio = (AudioSource)Audios[ (int)SoundIDQueue[0] ];
		if(vAudio.isPlaying)return;

		
		int vSID = (int)SoundIDQueue[0] ;
		string vName = (string)SoundNameQueue[0];
		
		SoundIDQueue.RemoveAt(0);
		SoundNameQueue.RemoveAt(0);
		
		SoundPlay( vSID,vName);
	}	

	public static void  MusicPlay ( string MusicName )
	{
		string vMusicName = MusicName;

		// An empty name falls back to the current song, then the scene name; unlisted names pass
		// through as track names.
		if(vMusicName=="")vMusicName=NowSongName;
		if(vMusicName=="")vMusicName=Application.loadedLevelName;
		
		if(vMusicName=="Start")vMusicName="menu";
		else if(vMusicName=="MainMenu")vMusicName="menu";
		else if(vMusicName=="ChooseMenu")vMusicName="sel_character";
		else if(vMusicName=="Setting")vMusicName="menu";
		
		else if(vMusicName=="Fighting")
		{
			// Fighting plays the MainProcess.GamePlace track on channel 0 plus env_cheer on
			// channel 5.
			if(MainProcess.GamePlace==0) vMusicName="fighting";
			else if(MainProcess.GamePlace==1) vMusicName="OutDoor";
			else if(MainProcess.GamePlace==2) vMusicName="fighting";

			SoundPlay( 0 , vMusicName );
			
			vMusicName="env_cheer";
			SoundPlay( 5 , vMusicName );
			
			return;
			
	    }
		else if(vMusicName=="Training")vMusicName="sel_character";		
		
		
		SoundPlay( 0 , vMusicName );						
		
	}
	
	public static void  SoundPlay ( int SID, string SoundName )
	{
		if(Audios.length == 0) Init();

		
		AudioSource vAudio = (AudioSource)Audios[ SID ];
		string vSoundName = SoundName;
		
		
		
		// Example: "a,b,c" on channel 1 plays a now and queues b then c, discarding any earlier
		// queue.
		if(vSoundName.IndexOf(",") >= 0)
		{
			SoundIDQueue.Clear();
			SoundNameQueue.Clear();
			
			string [] vSoundNames = vSoundName.Split( ","[0] ); 
			vSoundName = vSoundNames[0];
			
			for( var i = 1; i < vSoundNames.Length; i++)
			{
				SoundIDQueue.Push(SID);
				SoundNameQueue.Push(vSoundNames[i]);
			}
		}
		

		//Setting Volume
		if( SID == 0 || SID == 5 )
		{
			if(!IsMusicOn)return;
			if( NowSongName == vSoundName  && vAudio.isPlaying) return;
			
			NowSongName = vSoundName;
			vSoundName = "Music/" + vSoundName;
			
		}
		else
		{
			if(!IsSoundOn)return;
			vSoundName = "sound/" + vSoundName;
		}
		
 
		if(!Sounds.Contains(vSoundName)) Sounds.Add( vSoundName , Resources.Load(vSoundName) );
		
		vAudio.clip = (AudioClip)Sounds[vSoundName];
		vAudio.Play();
		
		

	}
	
	public static void  SoundPause ( int SID )
	{
		if(Audios.length == 0) Init();

		AudioSource vAudio = (AudioSource)Audios[ SID ];
		
		vAudio.Pause();
		
	}
	
	public static void  SoundStop ( int SID )
	{
		if(Audios.length == 0) Init();

		AudioSource vAudio = (AudioSource)Audios[ SID ];
		
		vAudio.Stop();
		
	}
	
	public static void  SoundStopAll ()
	{
		foreach (AudioSource vAudio in Audios)
		{
			vAudio.Stop();
		}
		
	}
	
	public static void  SoundPlay ( int SID , string SoundName , float Vol )
	{
		
		
		SetSoundVolume( SID , Vol );
		SoundPlay( SID , SoundName );


	}
	
	public static void  SetSoundVolume ( int SID , float fVol )
	{
		if(Audios.length == 0) Init();

		// fVol is replaced: channel 0 takes fMusicVol and every other channel fSoundVol, clamped
		// to 0..1.
		float vVol = fVol;
		
		if( SID == 0 ) vVol = fMusicVol;
		else vVol = fSoundVol;

		

		if( vVol < 0 ) vVol = 0;
		else if( vVol>1 ) vVol=1;
		
		AudioSource vAudio = (AudioSource)Audios[ SID ];

		vAudio.volume = vVol;
		
	}

	public static void  SetAllSoundVolume ( float fVol )
	{
		fSoundVol = fVol;
		// Channels 1 to 7, including music channel 5, follow the sound volume.
		for( var i = 1; i < Audios.length; i++) 
		SetSoundVolume( i ,1 );
	}

	public static void  SetAllMusicVolume ( float fVol )
	{
		fMusicVol = fVol;
		
		SetSoundVolume( 0 ,1 );
	}

}
