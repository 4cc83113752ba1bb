using System;
using UnityEngine;

public static class Host {
	static readonly Type[] statics = { typeof(GameVar), typeof(GameHelper), typeof(LevelLoader), typeof(GlobalDefine), typeof(MenuScene), typeof(LoadingScene), typeof(Platform), typeof(PlayerAnimation) };

	public static void Reset() {
		UnityHost.Reset();
		PlayerPrefs.DeleteAll();
		foreach (Type t in statics) {
			if (t.TypeInitializer != null) ((Action)Activator.CreateInstance(typeof(Action), null, t.TypeInitializer.MethodHandle.GetFunctionPointer()))();
		}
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
		UnityHost.Frames((int)Math.Ceiling(seconds * 30) + 1);
	}
}
