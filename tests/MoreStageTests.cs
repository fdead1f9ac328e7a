/*
 * Drives whole stages through Run's typed commands and checks pausing and menus, the boss fight,
 * contact effects, the HUD and saved progress. Each test starts with Run.Start, which gives it a
 * fresh saved-data file and reseeds Random. Every check reads live state, such as
 * LevelInitial.inst, Single.Instance() and Time.timeScale, so it relies on the waits before it
 * having let the scene's timers run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MoreStageTests {
	[Fact]
	public void PauseFreezesTimePlayResumesReplayRefillsHeartsNextAndMapMoveOn () {
		Run.Start();
		LevelInitial level = Run.Stage(9);
		Run.Do("click Pause", "wait 1");
		Assert.Equal(0, Time.timeScale);
		// Shown, the pause panel sits at x 0; during play StageTests finds it at x 1.
		Assert.Equal(0, Run.Find("GUI-Puased").transform.position.x, 2);
		Run.Do("click GUI-Puased/Play", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.False(level.lvPaused);
		Run.Do("click Pause", "wait 1");
		// With one heart left, Replay must refill hearts to 3, unfreeze time and build a new
		// LevelInitial on the same scene 9.
		Single.Instance()._hp = 1;
		Run.Do("click GUI-Puased/Play/Replay");
		Assert.Equal(3, Single.Instance()._hp);
		Assert.NotEqual(0, Time.timeScale);
		Assert.NotSame(level, LevelInitial.inst);
		Assert.Equal(9, Application.loadedLevel);
		// Next from scene 9 gives loadedLevel -1 and the Credits Music clip; from scene 3 it gives
		// 4.
		Run.Do("click GUI-Passed/Next");
		Assert.Equal(-1, Application.loadedLevel);
		Assert.Equal("Credits Music", Run.Get<AudioSource>("Sound").clip.name);
		Run.Do("load 3", "click GUI-Passed/Next");
		Assert.Equal(4, Application.loadedLevel);
		// Map from the pause panel loads scene 11 and must put the time scale back to 1 after the
		// pause set it to 0.
		Run.Do("wait 1", "click Pause", "wait 1", "click GUI-Puased/Map");
		Assert.Equal(11, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BossTakesFourThundersBetweenWavesAndTheStageIsPassed () {
		Run.Start();
		Run.Do("wait 3.2", "load 76", "wait 5");
		BossScript boss = Run.Get<BossScript>("Boss");
		Transform bar = Run.Find("Bar").transform;
		Assert.NotEqual(Color.white, Run.Get<Renderer>("Floor").material.color);
		// Round n has n switches, 1 to 4. Touching all of them calls one thunderbolt, and each one
		// takes a boss hp: 3, 2, 1, 0.
		for (int thunder = 1; thunder <= 4; thunder++) {
			Switch[] switches = Run.All<Switch>();
			Assert.Equal(thunder, switches.Length);
			// In this last step the boss walks the tiles, and never through the walls round the floor.
			for (int i = 0; thunder == 4 && i < 60; i++) {
				Run.Do("wait 0.5");
				Assert.True(System.Math.Abs(boss.transform.position.x) < 4.1f && System.Math.Abs(boss.transform.position.z) < 4.1f);
			}
			foreach (Switch s in switches) { Run.Touch("Player", s); }
			Assert.Single(Host.Objects, o => o.name == "Thunderbolt(Clone)" && o.activeSelf && o.GetComponent<Collider>().enabled);
			Assert.Equal(new Color(1, 0.5f, 0.5f, 1), Run.Get<Renderer>("Boss/Boss").material.color);
			Run.Do("wait 1");
			Assert.Equal(4 - thunder, boss.hp);
			Assert.Equal(thunder, LevelInitial.inst.atkBoss);
			Assert.Empty(Run.All<Switch>());
			// Between thunders, a wave of 4 enemies comes after 4 seconds and no switch appears
			// while they live. Once they die, the Bar is above y -9.
			if (thunder < 4) {
				Run.Do("wait 4");
				EnemyController[] wave = Run.All<EnemyController>();
				Assert.Equal(4, wave.Length);
				Run.Do("wait 2");
				Assert.Empty(Run.All<Switch>());
				foreach (EnemyController e in wave) { e.SendMessage("Boom", SendMessageOptions.RequireReceiver); }
				Run.Do("wait 2");
				Assert.True(bar.position.y > -9);
				Run.Do("wait 6");
			}
		}
		// After the fourth hit the stage is passed and the boss model is hidden.
		Run.Do("wait 6");
		Assert.True(LevelInitial.inst.lvPassed);
		Assert.False(Run.Find("Boss/Boss").activeSelf);
	}

	[Fact]
	public void FireLightningIceAndBlockingContactsWork () {
		Run.Start();
		Run.Stage(2);
		Run.Do("set Level LevelInitial maxMonster 0");
		foreach (EnemyController e in Run.All<EnemyController>()) { e.SendMessage("Boom", SendMessageOptions.RequireReceiver); }
		Run.Do("wait 0.5");
		int fires = Host.Objects.Count(o => o.name == "Fire(Clone)");
		Vector3 point = Host.Objects.Single(o => o.name == "ElectricityBall(Clone)").transform.position;
		// Stepping onto the ball costs one heart (3 to 2) and adds one Fire clone. Stepping back
		// onto it 0.6 seconds later costs nothing more.
		Run.Do(Run.Move("Player", point), "wait 2");
		Assert.Equal(2, Single.Instance()._hp);
		Assert.Equal(fires + 1, Host.Objects.Count(o => o.name == "Fire(Clone)"));
		Run.Do("move Player 0 0.5 0", "wait 0.6", Run.Move("Player", point));
		Assert.Equal(2, Single.Instance()._hp);

		// The tile at (1, -1) sets iceFloor and plays the IceFloor sound. Both clear back at the
		// origin.
		Run.Do("move Player 1 0.5 -1");
		Assert.True(Run.Get<PlayerController>("Player").iceFloor);
		Assert.True(Run.Get<AudioSource>("IceFloor").isPlaying);
		Run.Do("move Player 0 0.5 0");
		Assert.False(Run.Get<PlayerController>("Player").iceFloor);

		// sAttackCan is forced true first, so its drop to false shows the hammer hit something at
		// (5, 0.5, 0). Lifted to y 2.5, the hammer clears the CheckCollider hit.
		Run.Do("set Player PlayerController sAttackCan true", "move Hammer 5 0.5 0", "wait 0.1");
		Assert.False(Run.Get<PlayerController>("Player").sAttackCan);
		Assert.True(Run.Get<CheckCollider>("CheckCollider").getCollider);
		Run.Do("move Hammer 0 2.5 0", "wait 0.1");
		Assert.False(Run.Get<CheckCollider>("CheckCollider").getCollider);
	}

	[Fact]
	public void HudShowsBerserkScalesTexturesRotatesAndStepsTheCrystalColour () {
		Run.Start();
		Run.Stage(1);
		Run.Do("set Player PlayerController berserkTime 5", "set Player PlayerController berserkIndex 2", "set Player PlayerController berserkOn true");
		Assert.Equal("Berserk-SA", Run.Get<GUITexture>("GUI-State/Berserk").texture.name);
		Assert.Equal("5", Run.Text("GUI-State/Berserk/Text"));
		Run.Do("wait 1.5");
		Assert.Equal("4", Run.Text("GUI-State/Berserk/Text"));
		Run.Do("set Player PlayerController berserkOn false");
		Assert.Null(Run.Get<GUITexture>("GUI-State/Berserk").texture);
		Assert.False(Run.Find("GUI-State/Berserk/Text").activeSelf);

		// The compass is drawn at x 36 with a rotation whose m00 is cos 30°, about 0.866.
		// GUI.matrix must be identity again after the draw.
		Assert.Equal(320, Run.Get<GUITexture>("GUI-State/Frame").pixelInset.width, 2);
		var drawn = GUI.drawn.Single(d => d.Item2.name == "Compass");
		Assert.Equal(36, drawn.Item1.x);
		Assert.Equal(System.Math.Cos(System.Math.PI / 6), drawn.Item3.m00, 4);
		Assert.Equal(Matrix4x4.identity, GUI.matrix);

		Material m = Run.Get<Renderer>("Crystal").materials[1];
		// After ten seconds the second material's colour is checked to one decimal place.
		Run.Do("send Crystal ColorUp", "wait 10");
		Assert.Equal(0.258f, m.color.r, 1);
		Assert.Equal(1, m.color.g, 1);
	}

	[Fact]
	public void ProgressSurvivesARestart () {
		Run.Start();
		Run.Stage(1);
		Run.Do("set Level LevelInitial maxMonster 0");
		foreach (EnemyController e in Run.All<EnemyController>()) { Object.Destroy(e.gameObject); }
		Stone[] stones = Run.All<Stone>();
		for (int i = 0; i < 3; i++) { Run.Touch("Hammer", stones[i]); }
		Run.Do("send Level ScoreUp 40", "move Hammer 4 0.5 4", "wait 8");
		// Writer runs before Restart, which reuses the same prefs path, so everything asserted
		// next comes back from that file.
		Single.Instance().unlockState[0] = 1;
		Single.Instance().Writer();

		Run.Restart();
		Single single = Single.Instance();
		Assert.Equal(40, single.highScore[0]);
		Assert.Equal(2, single.haveCrystal[0]);
		Assert.True(single.MSL[0].MSD[0].missionClear);
		// Three stones clear mission 0, but 40 points leave mission 1 open.
		Assert.False(single.MSL[0].MSD[1].missionClear);
		Run.Do("wait 3.2");
		Assert.False(Run.Find("Buy").activeSelf);
		Assert.Equal("2", Run.Text("CrystalCount"));
		Run.Do("click Map1", "click Stage1");
		Assert.Equal("HIGH SCORE : 40", Run.Text("MissionPage/HighScore"));
	}
}
