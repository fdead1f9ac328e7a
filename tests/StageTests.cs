/*
 * Plays stage 1 and checks its rules one test at a time: the Ready and Go start, monster spawns
 * and picks, hammer hits, dead-end turns, heart loss, missions, passing the stage and the score
 * counter. Each test starts a fresh run, and most reach the stage with Run.Stage, which waits past
 * Ready and Go. Contacts use Run.Touch, which puts the hammer or player on a target and straight
 * back. Destroyed Unity objects compare false, and that is how the tests see stones and enemies
 * gone.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests {
	[Fact]
	public void LevelStartsWithReadyGoPanelsStonesItemAndMonsters () {
		Run.Start();
		Run.Do("wait 3.2", "load 1", "wait 0.5");
		Assert.True(Run.Find("Level/Ready").activeSelf);
		Run.Do("wait 1");
		Assert.True(Run.Find("Level/Go").activeSelf);
		LevelInitial level = LevelInitial.inst;
		// The stage opens with 6 stones and 2 monsters, each with its own ground aura.
		Assert.Equal(6, Run.Find("Stones").GetComponentsInChildren<Stone>().Length);
		Assert.Equal(2, level.tempMonster);
		Assert.Equal(2, Run.All<EnemyController>().Length);
		Assert.Equal(2, Host.Objects.Count(o => o.name == "CFXM_GroundAura(Clone)"));
		Run.Do("wait 2");
		Assert.Equal(-0.01f, Run.Find("GUI-Mission").transform.position.y, 2);
		Assert.Equal(0, Run.Find("GUI-State").transform.position.y, 2);
		Assert.Equal(1, Run.Find("GUI-Puased").transform.position.x, 2);
		// Ten more seconds bring a third monster.
		Run.Do("wait 10");
		Assert.Equal(3, level.tempMonster);
		Assert.Equal(3, Run.All<EnemyController>().Length);
	}

	[Fact]
	public void HammerBreaksStonesUntilTheLastGivesTheKeyAndTheItemDrops () {
		Run.Start();
		LevelInitial level = Run.Stage(1);
		Stone[] stones = Run.All<Stone>();
		for (int i = 0; i < stones.Length; i++) {
			Run.Touch("Hammer", stones[i]);
			// Each touch breaks one stone and raises tempStone to the count. After the last stone,
			// findKey is set and one Item clone drops.
			Assert.Equal(i + 1, level.tempStone);
			Assert.False(stones[i]);
		}
		Assert.True(level.findKey);
		Assert.Single(Host.Objects, o => o.name == "Item(Clone)");
	}

	[Fact]
	public void MonsterBandsFallBackToTheFirstAndRespawnPointsNeverRepeat () {
		Run.Start();
		LevelInitial level = Run.Stage(1);
		level._Monster[0].percentAlien = 0;
		level._Monster[1].percentAlien = 100;
		// With band 0 at 0% and band 1 at 100%, twenty picks all give 1. With both at 0, every
		// pick falls back to 0.
		Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(1, level.RandomMonster()));
		level._Monster[1].percentAlien = 0;
		Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(0, level.RandomMonster()));
		int last = level.RandomPoint();
		for (int i = 0; i < 20; i++) {
			int point = level.RandomPoint();
			// RandomPoint stays in 1 to 3 and never repeats the point it gave just before.
			Assert.InRange(point, 1, 3);
			Assert.NotEqual(last, point);
			last = point;
		}
	}

	[Fact]
	public void HammerHitBlinksTintsAndStopsAnEnemyAndTheKillIsCounted () {
		Run.Start();
		LevelInitial level = Run.Stage(1);
		EnemyController enemy = Run.All<EnemyController>()[0];
		// At hp 2 the first hit can't kill: hp becomes 1, Hit plays, the tint turns red and the
		// enemy holds still for a second.
		enemy.hp = 2;
		Run.Touch("Hammer", enemy);
		Assert.Equal(1, enemy.hp);
		Assert.True(enemy.GetComponent<Animation>().IsPlaying("Hit"));
		Assert.Equal(new Color(1, 0.5f, 0.5f, 1), enemy.renderer.material.color);
		Vector3 stopped = enemy.transform.position;
		Run.Do("wait 1");
		Assert.Equal(stopped, enemy.transform.position);
		bool blinked = false;
		// Ten samples 0.04 seconds apart must catch a frame with alpha 0.
		for (int i = 0; i < 10; i++) {
			Run.Do("wait 0.04");
			blinked |= enemy.renderer.material.color.a == 0;
		}
		Assert.True(blinked);
		Run.Do("wait 1.8");
		int monsters = level.tempMonster;
		// The second hit kills. Die plays, killCount becomes 1 and tempMonster drops by one, and
		// two seconds later the enemy is gone and the score shows its value.
		Run.Touch("Hammer", enemy);
		Assert.True(enemy.GetComponent<Animation>().IsPlaying("Die"));
		Assert.Equal(1, level._Monster[enemy.indexMonsterInLevel].killCount);
		Assert.Equal(monsters - 1, level.tempMonster);
		Run.Do("wait 2");
		Assert.False(enemy);
		Assert.Equal(enemy.score.ToString(), Run.Text("GUI-State/AmountScore"));
	}

	[Fact]
	public void BoomKillsAtOnce () {
		Run.Start();
		LevelInitial level = Run.Stage(1);
		EnemyController enemy = Run.All<EnemyController>()[0];
		enemy.hp = 5;
		// Boom kills even at hp 5, leaving 1 of the 2 monsters.
		enemy.SendMessage("Boom", SendMessageOptions.RequireReceiver);
		Assert.True(enemy.GetComponent<Animation>().IsPlaying("Die"));
		Run.Do("wait 1.5");
		Assert.False(enemy);
		Assert.Equal(1, level.tempMonster);
	}

	[Fact]
	public void EnemyIdlesAtADeadEndThenTurnsWithoutPassingTheWall () {
		Run.Start();
		Run.Stage(1);
		// A Rapter at (4, 0, 0) facing +x starts idle with moveOn false. Over three seconds it
		// never passes x 4, yet by the end it has moved off the spot.
		EnemyController enemy = ((GameObject)Object.Instantiate(Resources.Load("Rapter"), new Vector3(4, 0, 0), Quaternion.LookRotation(new Vector3(1, 0, 0)))).GetComponent<EnemyController>();
		Run.Do("wait 0.1");
		Assert.False(enemy.moveOn);
		Assert.True(enemy.GetComponent<Animation>().IsPlaying("Idle"));
		for (int i = 0; i < 60; i++) {
			Run.Do("wait 0.05");
			Assert.True(enemy.transform.position.x <= 4);
		}
		Assert.NotEqual(new Vector3(4, 0, 0), enemy.transform.position);
	}

	/// <summary>
	/// Dead ends with a second side blocked: the right (a corner), the left (the other corner) and
	/// the back (between two stones). Each turn goes to an open side, never into a wall or stone.
	/// </summary>
	[Fact]
	public void EnemyAtADeadEndWithASideBlockedTurnsOnlyToAnOpenSide () {
		Vector3[] starts = { new Vector3(-4, 0, 4), new Vector3(4, 0, 4), new Vector3(-3, 0, 2) };
		Vector3[] facing = { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };
		// Four seeds times three dead ends make 12 fresh runs, so different random turns are
		// tried.
		for (int seed = 0; seed < 4; seed++) {
			for (int k = 0; k < 3; k++) {
				Run.Start(seed);
				Run.Stage(1);
				Transform[] blocks = GameObject.FindGameObjectsWithTag("Wall").Concat(GameObject.FindGameObjectsWithTag("Stone")).Select(o => o.transform).ToArray();
				Transform enemy = ((GameObject)Object.Instantiate(Resources.Load("Rapter"), starts[k], Quaternion.LookRotation(facing[k]))).transform;
				for (int i = 0; i < 60; i++) {
					Run.Do("wait 0.05");
					Vector3 p = enemy.position;
					// A block within 0.9 on both x and z means the enemy is standing on that wall
					// or stone tile.
					Assert.DoesNotContain(blocks, b => System.Math.Abs(b.position.x - p.x) < 0.9f && System.Math.Abs(b.position.z - p.z) < 0.9f);
				}
			}
		}
	}

	[Fact]
	public void EnemyTouchTakesAHeartAndTheLastHeartFailsTheStage () {
		Run.Start();
		LevelInitial level = Run.Stage(1);
		Run.Touch("Player", Run.All<EnemyController>()[0]);
		Assert.Equal(2, Single.Instance()._hp);
		Assert.Equal("eHeart", Run.Get<GUITexture>("GUI-State/Heart3").texture.name);
		Assert.Equal("Heart", Run.Get<GUITexture>("GUI-State/Heart2").texture.name);
		Run.Do("send Player GetDamage");
		// After one touch and one GetDamage, two hearts are gone and the stage has not failed. The
		// third heart fails it.
		Assert.False(level.lvFaild);
		Run.Do("send Player GetDamage", "wait 1.5");
		Assert.True(level.lvFaild);
		Assert.Equal(0, Run.Find("GUI-Failed").transform.position.x, 2);
		Assert.Equal("Fail", Run.Get<AudioSource>("Sound").clip.name);
	}

	[Fact]
	public void MissionsClearOnTargetsAndTheTimeMissionFailsPastItsLimit () {
		Run.Start();
		LevelInitial level = Run.Stage(1);
		Assert.Equal("3", Run.Text("GUI-Mission/Mission1/Text"));
		Stone[] stones = Run.All<Stone>();
		for (int i = 0; i < 3; i++) { Run.Touch("Hammer", stones[i]); }
		// Mission 2 still reads 1 at 99 points. One more point clears it, giving 2 crystals.
		Run.Do("send Level ScoreUp 99", "wait 1");
		Assert.True(Run.Get<GUITexture>("GUI-Mission/Mission1/True").enabled);
		Assert.False(Run.Find("GUI-Mission/Mission1/Text").activeSelf);
		Assert.False(Run.Get<Mission>("GUI-Mission/Mission2").missionClear);
		Assert.Equal("1", Run.Text("GUI-Mission/Mission2/Text"));
		Run.Do("send Level ScoreUp 1", "wait 0.1");
		Assert.True(Run.Get<Mission>("GUI-Mission/Mission2").missionClear);
		Assert.Equal(2, level.getCrystal);
		// After sixty seconds the time mission shows its False mark.
		Run.Do("wait 60");
		Assert.True(Run.Get<GUITexture>("GUI-Mission/Mission3/False").enabled);
		Assert.False(Run.Get<Mission>("GUI-Mission/Mission3").missionClear);
		Assert.False(Run.Find("GUI-Mission/Mission3/Text").activeSelf);
	}

	[Fact]
	public void HammerOnTheCrystalPassesTheStageAndSavesProgress () {
		Run.Start();
		LevelInitial level = Run.Stage(1);
		// Hammering the crystal slows time to 0.1 and stops countTime. After 4.2 seconds time runs
		// at 1 again, the stage is passed and every enemy is disabled.
		Run.Do("send Level ScoreUp 250", "move Hammer 4 0.5 4");
		Assert.Equal(0.1f, Time.timeScale);
		Assert.False(level.countTime);
		Run.Do("wait 4.2");
		Assert.Equal(1, Time.timeScale);
		Assert.True(level.lvPassed);
		Assert.All(Run.All<EnemyController>(), e => Assert.False(e.enabled));
		Assert.Equal(" !! NEW HIGH SCORE !!", Run.Text("GUI-Passed/HighScore"));
		// The passed panel's crystals open one at a time, a second apart. The third stays at width
		// 0, since only 2 were earned.
		Assert.Equal(0, Run.Get<GUITexture>("GUI-Passed/Crystal1").pixelInset.width);
		Run.Do("wait 1.1");
		Assert.True(Run.Get<GUITexture>("GUI-Passed/Crystal1").pixelInset.width > 0);
		Assert.Equal(0, Run.Get<GUITexture>("GUI-Passed/Crystal2").pixelInset.width);
		Run.Do("wait 1");
		Assert.True(Run.Get<GUITexture>("GUI-Passed/Crystal2").pixelInset.width > 0);
		Assert.Equal(0, Run.Get<GUITexture>("GUI-Passed/Crystal3").pixelInset.width);
		Assert.Equal(0, Run.Find("GUI-Passed").transform.position.x, 2);
		Assert.Equal(250, Single.Instance().highScore[0]);
		Assert.Equal(2, Single.Instance().haveCrystal[0]);
		Assert.Contains("highScore0=250", File.ReadAllLines(Run.prefs));
	}

	[Fact]
	public void ShownScoreClimbsToTheScoreNeverPastItAndCapsAt99999 () {
		Run.Start();
		Run.Stage(1);
		// The shown score climbs: it reads 5 right after 12 points and 12 by 0.2 seconds.
		Run.Do("send Level ScoreUp 12");
		Assert.Equal("5", Run.Text("GUI-State/AmountScore"));
		Run.Do("wait 0.2");
		Assert.Equal("12", Run.Text("GUI-State/AmountScore"));
		Assert.Equal("12", Run.Text("GUI-State/ScoreShadow"));
		// 200000 points cap at 99999, and clicking Total shows that value at once. The shadow text
		// catches up within 0.1 seconds.
		Run.Do("send Level ScoreUp 200000", "click GUI-Passed/Total");
		Assert.Equal("99999", Run.Text("GUI-State/AmountScore"));
		Run.Do("wait 0.1");
		Assert.Equal("99999", Run.Text("GUI-State/ScoreShadow"));
	}
}
