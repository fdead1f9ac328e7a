/*
 * Drives the splash, start menu and map scenes through the Run helper's text commands (wait a
 * number of seconds, click a named object, load a scene) and checks the resulting GUI textures,
 * texts, audio sources and Application.loadedLevel. Every test begins with Run.Start. Several
 * tests then write fields of Single.Instance(), such as haveCrystal, highScore and unlockState,
 * and reload a scene so that the menus read the new values. The expected level -1 after some
 * clicks and the AdMobPlugin.Instance.showing flag come straight from these assertions.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void SplashFadesInThenOpensTheStartMenu () {
		Run.Start();
		GUITexture logo = Run.Get<GUITexture>("Logo");
		// The logo starts fully transparent. After two seconds the test expects it partly faded
		// in, and after about three seconds it expects the start menu, level 10, with Map1
		// present.
		Assert.Equal(0, logo.color.a);
		Run.Do("wait 2");
		Assert.InRange(logo.color.a, 0.1f, 0.9f);
		Run.Do("wait 1.1");
		Assert.Equal(10, Application.loadedLevel);
		Assert.NotNull(Run.Find("Map1"));
	}

	[Fact]
	public void MusicCarriesAcrossScenesAndMuteGovernsEveryClick () {
		Run.Start();
		Run.Do("wait 3.2");
		AudioSource music = Run.Get<AudioSource>("Sound");
		Assert.Equal("Menu Music", music.clip.name);
		// Clearing isPlaying first means the last assertion fails if the mute click, the map click
		// or the scene load starts the music again.
		music.isPlaying = false;
		Run.Do("click Mute");
		Assert.True(music.mute);
		Assert.Equal("SoundMute", Run.Get<GUITexture>("Mute").texture.name);
		AudioSource click = Run.Get<AudioSource>("Map1");
		Run.Do("click Map1");
		Assert.True(click.mute && click.isPlaying);
		Assert.Equal(11, Application.loadedLevel);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void MapOpensOnlyWithEnoughCrystals () {
		Run.Start();
		Run.Do("wait 3.2", "click Map2");
		Assert.Equal(10, Application.loadedLevel);
		Assert.Equal(0.25f, Run.Get<GUITexture>("Map2").color.r);
		Assert.True(Run.Find("Map2/MasterKey").activeSelf);
		Assert.False(Run.Find("Map2/NameMap").activeSelf);
		Assert.Equal("0", Run.Text("CrystalCount"));

		// Putting 3 and 9 in two slots far apart should give the shown count of 12, so the count
		// must add up both slots.
		Single.Instance().haveCrystal[0] = 3;
		Single.Instance().haveCrystal[75] = 9;
		Run.Do("load Start", "wait 0.1");
		Assert.Equal("12", Run.Text("CrystalCount"));
		Assert.True(Run.Find("Map2/NameMap").activeSelf);
		Run.Do("click Map2");
		Assert.Equal(-1, Application.loadedLevel);
	}

	[Fact]
	public void StageButtonsShowCrystalsAndLockUntilThePreviousStageHasAScore () {
		Run.Start();
		Single.Instance().haveCrystal[0] = 2;
		Run.Do("wait 3.2", "click Map1", "wait 1");
		Assert.True(Run.Get<GUITexture>("Stage1/Crystal/Crystal2").pixelInset.width > 30);
		Assert.Equal(0, Run.Get<GUITexture>("Stage1/Crystal/Crystal3").pixelInset.width);
		Assert.True(Run.Find("Stage2/Lock").activeSelf);
		Run.Do("click Stage2");
		Assert.False(Run.Find("MissionPage/BG").activeSelf);

		// Any high score for stage 1 is enough to unlock stage 2 here; Map1 is reloaded so that
		// the buttons read the new score.
		Single.Instance().highScore[0] = 50;
		Run.Do("load Map1", "wait 0.1", "click Stage2", "wait 1");
		Assert.False(Run.Find("Stage2/Lock").activeSelf);
		Assert.True(Run.Find("MissionPage/BG").activeSelf);
		Assert.Equal("Stage 2", Run.Text("MissionPage/StageName"));
		Assert.True(Run.Find("MissionPage").transform.position.x < 0.05f);
	}

	[Fact]
	public void MissionPageShowsTheStageAndPlaysItOrTheTutorial () {
		Run.Start();
		Run.Do("wait 3.2", "click Map1", "click Stage1");
		Assert.False(AdMobPlugin.Instance.showing);
		Assert.Equal("Stage 1", Run.Text("MissionPage/StageName"));
		// With no high score the text is a single space. With 300 it reads HIGH SCORE : 300, and
		// Play then loads level 1 instead of giving the -1 seen earlier.
		Assert.Equal(" ", Run.Text("MissionPage/HighScore"));
		Assert.Equal("Mission-DestroyStone", Run.Get<GUITexture>("MissionPage/Slot1").texture.name);
		Assert.Equal("Get Score ", Run.Text("MissionPage/Slot2/Text"));
		Assert.Equal("Clear stage in time", Run.Text("MissionPage/Slot3/Text"));
		Run.Do("click Close");
		Assert.False(Run.Find("MissionPage/BG").activeSelf);
		Assert.True(AdMobPlugin.Instance.showing);
		Run.Do("click Stage1", "click Play");
		Assert.Equal(-1, Application.loadedLevel);

		Single.Instance().highScore[0] = 300;
		Run.Do("load Map1", "wait 0.1", "click Stage1");
		Assert.Equal("HIGH SCORE : 300", Run.Text("MissionPage/HighScore"));
		Run.Do("click Play");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void StoreAnswersUnpaidAndTheBuyButtonHidesOnlyWhenUnlocked () {
		Run.Start();
		Run.Do("wait 3.2");
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so that the store's messages for an unpaid purchase and for
		// an empty restore can be checked.
		Console.SetOut(output);
		Run.Do("click Buy", "click Restore");
		Console.SetOut(console);
		Assert.Contains("was not bought", output.ToString());
		Assert.Contains("no purchases to restore", output.ToString());
		Assert.Equal(0, Single.Instance().unlockState[0]);
		Assert.True(Run.Find("Buy").activeSelf);

		Single.Instance().unlockState[0] = 1;
		Run.Do("load Start");
		Assert.False(Run.Find("Buy").activeSelf);
	}
}
