using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The fighters (PlayerData) as MainProcess drives them in the Fighting scene, in the demo's
/// limits (3 knockdowns, 2 rounds of 60 s, rocky against rocky: ATT 100, DEF 125, at the
/// menu's level).
/// </summary>
[Collection("Game")]
public class FightTests
{
	[Fact]
	public void DevicePunchesKnockOutTheComputer()
	{
		using var station = new TestStation("1P");
		Fight(true, (me, cpu) => {
			station.WaitConnected();
			GameHost.RunUntil(() => GameHost.GameStep() == 3);
			UnityEngine.Random.seed = 1;
			// The player: shakes itself out of a status, throws a right uppercut whenever it is
			// ready and the computer is open, else waits.
			string Move()
			{
				if(GameHost.GameStep() != 3 && GameHost.GameStep() != 6) return null;
				if(me.NowStatusType > 0) return me.CtrlKeyCount < me.NowAction.OverKeyCount ? "1P_Shake01" : null;
				bool open = cpu.NowActionType != 2 && cpu.NowActionType != 3 && cpu.NowActionType != 9;
				return me.NowAction.AnimName == "FistPosition" && me.NowSP >= 1200 && open ? "1P_PunchUppercut:Right" : null;
			}
			for(int frame = 0; GameHost.GameStep() < 9; frame++) {
				Assert.True(frame < 30 * 300, "the match did not end");
				string move = Move();
				if(move == null) {
					Host.Step(GameHost.Frame);
					continue;
				}
				// The game reads it in the next frame: the player's action, presses or the step change.
				string before = me.NowAction.AnimName + me.CtrlKeyCount + GameHost.GameStep();
				station.Send(move);
				GameHost.RunReal(() => me.NowAction.AnimName + me.CtrlKeyCount + GameHost.GameStep() != before);
			}
			// Ended by the count or the KO count: the computer is down, and down more often.
			Assert.Equal(0, cpu.NowHP);
			Assert.Equal(9, cpu.NowActionType);
			Assert.True(cpu.KOCount > me.KOCount);
			GameHost.RunUntil(() => GameHost.Drawn("text/text-You Win"), 5);
		});
	}

	[Theory]
	[InlineData(null, 1, 400, "Backward")]             // 500 x ATT 100 / DEF 125
	[InlineData("Parry:On", 3, 0, "SmallParruward")]
	[InlineData("h", 2, 0, "LeftDrawAway")]             // 2P's left draw away
	public void AJabHitsIsParriedOrMisses(string defence, int result, int damage, string enemyAction)
	{
		Fight(false, (me, enemy) => {
			if(defence != null) {
				enemy.AddKeyQueue(defence);
				GameHost.RunUntil(() => enemy.NowActionType != 0, 1);
			}
			me.AddKeyQueue("s");
			GameHost.RunUntil(() => me.IsAttacked, 2);

			Assert.Equal(result, me.AttackResule);
			Assert.Equal(enemy.MaxHP - damage, enemy.NowHP);
			Assert.Equal(damage, me.NowAP);
			Assert.Equal(result == 1 ? 1 : 0, me.TotalAttackHitCount);
			Assert.Equal(result == 2 ? 1 : 0, me.TotalMissCount);
			Assert.Equal(result == 3 ? 1 : 0, enemy.TotalParryCount);
			Assert.Equal(enemyAction, enemy.NowAction.AnimName);
		});
	}

	[Theory]
	[InlineData(10, 0)]   // all presses in early: down until its minimum time (3 s) is over
	[InlineData(9, 1)]    // the minimum time over with a press missing: down until that press
	public void ADownFighterGetsUpAfterItsPressesAndMinimumTime(int early, int late)
	{
		Fight(false, (me, enemy) => {
			enemy.NowHP = 1;   // one jab from down
			me.AddKeyQueue("s");
			GameHost.RunUntil(() => enemy.NowStatusType == 9, 5);
			float down = Time.time;

			Press(enemy, early);
			GameHost.RunUntil(() => enemy.NowStatusType != 9 || Time.time > down + 3.5f, 5);
			if(late > 0) {
				Assert.Equal(9, enemy.NowStatusType);
				Press(enemy, late);
				Host.Step(GameHost.Frame);
			} else Assert.InRange(Time.time - down, 3f, 3.1f);

			Assert.Equal("GetUpA", enemy.NowAction.AnimName);
			Assert.Equal(enemy.MaxHP / 2, enemy.NowHP);
		});
	}

	[Fact]
	public void ProvokeThrowsTheUniqueSkillOnlyWithFullAP()
	{
		Fight(false, (me, enemy) => {
			me.NowAP = me.MaxAP - 1;
			me.AddKeyQueue("Provoke");
			Host.Step(GameHost.Frame);
			Assert.Equal("Provoke", me.NowAction.AnimName);

			GameHost.RunUntil(() => me.NowActionType == 0, 3);
			me.NowAP = me.MaxAP;
			me.AddKeyQueue("Provoke");
			Host.Step(GameHost.Frame);
			Assert.Equal("UniqueSkill", me.NowAction.AnimName);
			Assert.Equal(0, me.NowAP);
			Assert.Equal(1, me.TotalUniqueCount);
		});
	}

	[Fact]
	public void HooksMeetingTogetherBothLand()
	{
		Fight(false, (me, enemy) => {
			me.AddKeyQueue("w");
			enemy.AddKeyQueue("p");   // both right hooks, thrown in the same frame
			GameHost.RunUntil(() => me.TotalAttackHitCount + enemy.TotalAttackHitCount > 0, 2);

			// 900 x ATT 100 / DEF 125 each way, and each reacts to the other's hook.
			foreach(PlayerData p in new[] { me, enemy }) {
				Assert.Equal(1, p.TotalAttackHitCount);
				Assert.Equal(p.MaxHP - 720, p.NowHP);
				Assert.Equal("RightTurnHead", p.NowAction.AnimName);
			}
		});
	}

	/// <summary>
	/// Loads the Fighting scene, 1P against the computer (else keys only, as 2P's fighter in
	/// GameMode 2), and runs the body once play (GameStep 3) begins, or at once for the computer.
	/// Puts the game mode and the time scale back.
	/// </summary>
	static void Fight(bool computer, Action<PlayerData, PlayerData> body)
	{
		int mode = MainProcess.GameMode;
		try {
			MainProcess.GameMode = 1;
			GameHost.Load("Fighting");
			PlayerData me = GameHost.Find<PlayerData>("P1"), enemy = GameHost.Find<PlayerData>("P2");
			if(!computer) {
				enemy.AIMode = 0;
				GameHost.RunUntil(() => GameHost.GameStep() == 3, 10);
			}
			body(me, enemy);
		} finally {
			MainProcess.GameMode = mode;
			Time.timeScale = 1;
		}
	}

	/// <summary>Presses (shakes) one at a time; each is counted in the frame it is taken.</summary>
	static void Press(PlayerData p, int count)
	{
		for(int i = 0; i < count; i++) {
			int before = p.CtrlKeyCount;
			p.AddKeyQueue("2P_Shake01");
			GameHost.RunUntil(() => p.CtrlKeyCount != before, 5);
		}
	}
}
