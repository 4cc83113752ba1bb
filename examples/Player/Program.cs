/*
 * Runs the loading scene with no window or input. Components are added while their objects are
 * inactive, so Awake and OnEnable run only on activation, Platform first. It then steps up to 100
 * frames until the level changes and returns 0 only if NEXTSCENE was loaded.
 */
using System;
using UnityEngine;

public static class Program {
	public static int Main() {
		GameObject platform = new GameObject("Platform");
		platform.active = false;
		platform.AddComponent<Platform>();
		GameObject loading = new GameObject("Loading");
		loading.active = false;
		loading.AddComponent<LoadingScene>();
		loading.AddComponent<SceneFadeIn>();
		platform.active = true;
		loading.active = true;

		for (int i = 0; i < 100 && Application.loadedLevel == GameHelper.SCENE_LOADING; i++) {
			UnityHost.Frame();
		}
		Console.WriteLine("Loading scene asked for scene " + Application.loadedLevel);
		return Application.loadedLevel == GameHelper.NEXTSCENE ? 0 : 1;
	}
}
