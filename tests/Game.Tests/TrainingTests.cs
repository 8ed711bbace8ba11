using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Training as TrainingProcess runs it: lesson 0 is the intro, 1 the jabs; the progress bar has a
/// green cell for each lesson reached and a red marker for each success in the lesson.
/// </summary>
[Collection("Game")]
public class TrainingTests
{
	[Fact]
	public void FiveJabsFinishTheJabLesson()
	{
		using var station = new TestStation("1P");
		Training(() => {
			PlayerData me = GameHost.Find<PlayerData>("P1");
			station.WaitConnected();
			GameHost.Key(KeyCode.Return);
			for(int jab = 1; jab <= 5; jab++) {
				Assert.Equal(1, Count("training/Green"));
				station.Send("1P_PunchJab:Right");
				GameHost.RunReal(() => me.TotalJabCount == jab);
				GameHost.RunUntil(() => me.NowActionType == 0, 2);
				if(jab < 5) Assert.Equal(jab, Count("training/Red"));
			}
			Assert.Equal(2, Count("training/Green"));
		});
	}

	[Fact]
	public void ThePartnerPlaysItsAssignedActions()
	{
		Training(() => {
			PlayerData partner = GameHost.Find<PlayerData>("Player2");
			UnityEngine.Random.seed = 1;
			Assert.Empty(Played(partner, 5));                       // the intro assigns nothing
			GameHost.Key(KeyCode.Return);
			Assert.Equal(new[] { "Provoke" }, Played(partner, 5));  // the jab lesson's
			partner.AIAsignAction = "LeftUppercut,RightUppercut";   // the guard lesson's (5)
			GameHost.RunUntil(() => partner.NowActionType == 0, 3);
			Assert.Equal(new[] { "LeftUppercut", "RightUppercut" }, Played(partner, 30));
		});
	}

	/// <summary>Loads the Training scene; puts the game mode and the time scale back.</summary>
	static void Training(Action body)
	{
		int mode = MainProcess.GameMode;
		try {
			GameHost.Load("Training");
			body();
		} finally {
			MainProcess.GameMode = mode;
			Time.timeScale = 1;
		}
	}

	static int Count(string texture)
	{
		return Host.Draws.Count(d => d.text == texture);
	}

	/// <summary>The actions the partner plays in this many seconds, besides standing.</summary>
	static string[] Played(PlayerData p, float seconds)
	{
		var names = new SortedSet<string>();
		for(float t = 0; t < seconds; t += GameHost.Frame) {
			Host.Step(GameHost.Frame);
			if(p.NowAction.AnimName != "FistPosition") names.Add(p.NowAction.AnimName);
		}
		return names.ToArray();
	}
}
