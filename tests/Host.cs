/*
 * Resets shared state before each test and builds scene objects for the tests. Reset clears
 * UnityHost and PlayerPrefs, puts the static fields of the listed game types back to the values
 * read at the first Reset, and sets the random seed to 1. Go makes inactive roots or children,
 * Prefab registers an object with UnityHost, and Activate, Click, Frames and Seconds drive the
 * built scene.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Host {
	static readonly Type[] statics = { typeof(GameVar), typeof(GameHelper), typeof(LevelLoader), typeof(GlobalDefine), typeof(MenuScene), typeof(LoadingScene), typeof(Platform), typeof(PlayerAnimation) };

	static Dictionary<FieldInfo, object> initial;

	public static void Reset() {
		UnityHost.Reset();
		PlayerPrefs.DeleteAll();
		// The snapshot is taken once, at the first Reset, so it holds the initial values only if
		// that call comes before any test changes them; const and readonly fields are skipped
		// because they cannot be set.
		if (initial == null) {
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in statics)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
		}
		// Arrays are cloned on every restore, so a test writing into an array does not change the
		// snapshot.
		foreach (KeyValuePair<FieldInfo, object> p in initial) p.Key.SetValue(null, p.Value is Array ? ((Array)p.Value).Clone() : p.Value);
		UnityEngine.Random.seed = 1;
	}

	public static GameObject Go(string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject(name);
		if (parent == null) go.active = false;
		else go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static GameObject Button(string name, Transform parent) {
		return Go(name, parent, typeof(UISprite), typeof(UIButton), typeof(ButtonClickListener));
	}

	public static GameObject Prefab(string name, params Type[] components) {
		GameObject go = UnityHost.Prefab(Go(name, null, components));
		go.active = true;
		return go;
	}

	public static void Activate(params GameObject[] roots) {
		foreach (GameObject go in roots) go.active = true;
	}

	public static void Click(GameObject button) {
		button.SendMessage("OnClick");
	}

	public static void Frames(int count) {
		UnityHost.Frames(count);
	}

	public static void Seconds(float seconds) {
		// Thirty frames per second plus one: Seconds(0.5f) runs ceil(15) + 1 = 16 frames.
		UnityHost.Frames((int)Math.Ceiling(seconds * 30) + 1);
	}
}
