/*
 * Checks the order in which music and sounds play on the way into a fight. It captures the engine
 * log, which goes to Console.Error, with the game time of each line. Log.When finds the first play
 * line for a clip, and the checks compare those times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SoundTests
{
	/// <summary>The engine log's lines, each with the game time it was written at.</summary>
	sealed class Log : StringWriter
	{
		public readonly List<(float time, string line)> Lines = new List<(float, string)>();
		public override void WriteLine(string line) { Lines.Add((Time.time, line)); }
		/// <summary>
		/// First throws if the clip never played, which fails the test.
		/// </summary>
		public float When(string clip) { return Lines.First(l => l.line.StartsWith("Audio: GlobalSetting plays " + clip + " ")).time; }
	}

	[Fact]
	public void ScenesPlayTheirMusicAndAQueuedListPlaysOneClipAfterTheOther()
	{
		TextWriter error = Console.Error;
		Log log = new Log();
		Console.SetError(log);
		try {
			StartTests.TypeIntoFight();
			log.When("Music/sel_character");	// the choose menu's music
			GameHost.RunUntil(() => log.Lines.Any(l => l.line.Contains("sound/round_start")), 10);
			float fight = log.When("sound/fight");
			Assert.True(log.When("Music/fighting") < log.When("sound/count_3") && log.When("Music/env_cheer") < fight);
			Assert.True(log.When("sound/count_1") < fight);
			// round_start must begin one clip length after fight, give or take 0.1 s.
			Assert.InRange(log.When("sound/round_start") - fight, Scenes.ClipLength, Scenes.ClipLength + 0.1f);	// after "fight" has ended
		} finally {
			Console.SetError(error);
			GameHost.Load("MainMenu");
		}
	}
}
