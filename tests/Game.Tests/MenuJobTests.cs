using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The menus' own jobs: the settings, the exit and the loading overlay.</summary>
[Collection("Game")]
public class MenuJobTests
{
	/// <summary>
	/// From the defaults (half volumes, resolution level 1 on the 1280x720 desktop): the sound
	/// row one step up, the music row one step down, the resolution row one level down, then Back.
	/// </summary>
	[Fact]
	public void SettingKeysAreSavedOnBackAndReadAtTheNextStart()
	{
		GameHost.Load("Setting");	// the game started: its values in force
		float sound = SoundProcess.fSoundVol, music = SoundProcess.fMusicVol;
		int level = GlobalSetting.ResolutionLevel, width = Screen.width, height = Screen.height;
		string prefs = PlayerPrefs.FilePath, saved = File.Exists(prefs) ? File.ReadAllText(prefs) : null;
		AudioSource musicSource = GameHost.Find<AudioSource>("GlobalSetting");	// source 0 plays the music
		void Check()
		{
			Assert.Equal(0.6f, SoundProcess.fSoundVol, 2);
			Assert.Equal(0.4f, SoundProcess.fMusicVol, 2);
			Assert.Equal(0.4f, musicSource.volume, 2);
			Assert.Equal(0, GlobalSetting.ResolutionLevel);
			Assert.Equal((800, 480), (Screen.width, Screen.height));
		}
		try {
			GameHost.Key(KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.LeftArrow);
			Check();
			GameHost.Key(KeyCode.DownArrow, KeyCode.Return);
			GameHost.RunUntil(() => GameHost.Loaded("MainMenu"), 2);

			// The next start: the defaults in force, the saved values read again from the file.
			SoundProcess.SetAllSoundVolume(0.5f);
			SoundProcess.SetAllMusicVolume(0.5f);
			GlobalSetting.ResolutionLevel = 1;
			PlayerPrefs.FilePath = prefs;
			GameHost.Find<GlobalSetting>("GlobalSetting").Start();
			Check();
		} finally {
			if(saved == null) File.Delete(prefs);
			else File.WriteAllText(prefs, saved);
			PlayerPrefs.FilePath = prefs;
			SoundProcess.SetAllSoundVolume(sound);
			SoundProcess.SetAllMusicVolume(music);
			GlobalSetting.ResolutionLevel = level;
			Screen.SetResolution(width, height, true);
		}
	}

	/// <summary>
	/// On the desktop: a click on the sound thumb keeps its level and lets go of the thumb; the
	/// resolution thumb dragged to the track's left end takes level 0 on its release; a click on
	/// Back opens the main menu, where its release opens nothing more, nor does a click on the
	/// demo's locked Versus.
	/// </summary>
	[Fact]
	public void OnTheDesktopAReleaseActsOnlyOnWhatItsPressBegan()
	{
		float sound = SoundProcess.fSoundVol;
		int level = GlobalSetting.ResolutionLevel, width = Screen.width, height = Screen.height;
		Vector3 mouse = Input.mousePosition;
		CabinetTests.Build("IsAndroid=false", () => {
			try {
				GameHost.Load("Setting");
				Vector3 thumb = GameObject.Find("SettingSoundVol").transform.position;
				WidgetTests.Point(thumb.x, thumb.y);
				GameHost.Click();
				WidgetTests.Point(-3, thumb.y);
				Assert.Equal(thumb, GameObject.Find("SettingSoundVol").transform.position);
				Assert.Equal(sound, SoundProcess.fSoundVol, 2);

				Transform resolution = GameObject.Find("SettingResolutionVol").transform;
				WidgetTests.Point(resolution.position.x, resolution.position.y);
				Host.PressMouse(0);
				Host.Step(GameHost.Frame);
				WidgetTests.Point(-3, resolution.position.y);
				Host.ReleaseMouse(0);
				Host.Step(GameHost.Frame);
				Assert.Equal(0, GlobalSetting.ResolutionLevel);
				Assert.Equal((800, 480), (Screen.width, Screen.height));

				WidgetTests.Point(0.52f, -3);	// Back
				GameHost.Click();
				GameHost.Run(1);
				Assert.Equal("MainMenu", Application.loadedLevelName);
				WidgetTests.Point(0, 2.25f);	// Versus
				GameHost.Click();
				GameHost.Run(1);
				Assert.Equal("MainMenu", Application.loadedLevelName);
			} finally {
				Host.MoveMouse(mouse.x, mouse.y);
				SoundProcess.SetAllSoundVolume(sound);
				GlobalSetting.ResolutionLevel = level;
				Screen.SetResolution(width, height, true);
			}
		});
	}

	[Fact]
	public void ExitTellsBothStationsToCloseThenQuits()
	{
		using var station1P = new TestStation("1P");
		using var station2P = new TestStation("2P");
		try {
			GameHost.Load("MainMenu");
			station1P.WaitConnected();
			station2P.WaitConnected();
			GameHost.Key(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);	// versus is locked in the demo: skipped
			GameHost.RunReal(() => station1P.Received.Contains("CloseGame") && station2P.Received.Contains("CloseGame"));
			GameHost.RunUntil(() => Host.QuitRequested, 1);
		} finally {
			// The game would go on asking to quit each frame, and the host keeps its flag.
			typeof(GlobalSetting).GetField("ExitTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
			typeof(Host).GetProperty("QuitRequested").SetValue(null, false);
			while(GameFifo.GetMsg() != "") { }
		}
	}

	[Fact]
	public void NextShowsTheLoadingPictureUntilTheFightFadesItOut()
	{
		int mode = MainProcess.GameMode;
		try {
			MainProcess.GameMode = 1;
			GameHost.Load("ChooseMenu");
			GUITexture loading = GameHost.Find<GUITexture>("Loading");
			Assert.False(loading.enabled);
			GameHost.Key(KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return);	// down the rows onto Next, and Next
			Assert.True(GameHost.Loaded("ChooseMenu") && loading.enabled && loading.color.a >= 1);

			GameHost.RunUntil(() => GameHost.Loaded("Fighting"), 1);
			Host.Step(GameHost.Frame);	// the fight starts
			Assert.True(loading.enabled);
			Assert.InRange(loading.color.a, 0.3f, 0.4f);	// from 3/8 down
			GameHost.RunUntil(() => !loading, 4);
		} finally {
			MainProcess.GameMode = mode;
			Time.timeScale = 1;
		}
	}
}
