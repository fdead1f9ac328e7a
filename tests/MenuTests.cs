using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void SplashFadesInThenOpensTheStartMenu () {
		Run.Start();
		GUITexture logo = Run.Get<GUITexture>("Logo");
		Assert.Equal(0, logo.color.a);
		Run.Do("wait 2");
		Assert.InRange(logo.color.a, 0.1f, 0.9f);
		Run.Do("wait 1.1");
		Assert.Equal(10, Application.loadedLevel);
		Assert.NotNull(Run.Find("Map1"));
	}
}
