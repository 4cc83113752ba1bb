/*
 * Activates a Platform together with a loading scene, then checks after 0.2 simulated seconds that
 * the menu level was loaded, a fade-in was registered and only the loading object was destroyed.
 */
using UnityEngine;
using Xunit;

public class StartTests {
	public StartTests() { Host.Reset(); }

	[Fact]
	public void LoadingSceneAsksForTheMenu() {
		GameObject platform = Host.Go("Platform", null, typeof(Platform));
		GameObject loading = Host.Go("Loading", null, typeof(LoadingScene), typeof(SceneFadeIn));
		Host.Activate(platform, loading);
		Host.Seconds(0.2f);
		Assert.Equal(GameHelper.SCENE_MENU, Application.loadedLevel);
		Assert.NotNull(GameHelper.sceneFadeIn);
		Assert.True(platform != null);
		Assert.True(loading == null);
	}
}
