// Stand-in for the Unity player's loop: the host (a test, the example) runs each frame through UnityHost.Frame.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Runs one frame in a fixed order: Start, Update, due invokes, next-frame coroutines,
	/// animations, LateUpdate, OnGUI, end-of-frame coroutines, queued destroys, then any pending
	/// level load, which removes unmarked root objects.
	/// </summary>
	public static class UnityHost {
		internal class Pending {
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Coroutine> nextFrame = new List<Coroutine>();
		internal static List<Coroutine> endOfFrame = new List<Coroutine>();

		public static GameObject Prefab(GameObject go) {
			go.asset = true;
			go.Refresh();
			return go;
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).Runs) list.Add((MonoBehaviour)c);
			return list;
		}

		public static void Frame(float deltaTime = 1f / 30) {
			Time.Advance(deltaTime);
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour b in list) {
				if (b.Runs && !b.started) {
					b.started = true;
					b.Send("Start");
				}
			}
			foreach (MonoBehaviour b in list) if (b.Runs && b.started) b.Send("Update");
			foreach (Pending p in invokes.ToArray()) {
				if (p.due > Time.time) continue;
				invokes.Remove(p);
				if (p.target != null && p.target.gameObject.activeInHierarchy) p.target.Send(p.method);
			}
			List<Coroutine> resume = new List<Coroutine>(nextFrame);
			nextFrame.Clear();
			foreach (Coroutine c in resume) c.Step();
			foreach (GameObject go in objects.ToArray()) {
				Animation a = go.activeInHierarchy ? go.animation : null;
				if (a != null && a.enabled) a.Advance(Time.deltaTime);
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started) b.Send("LateUpdate");
			// Sent once per frame here, whereas Unity may call OnGUI several times a frame, once
			// per GUI event.
			foreach (MonoBehaviour b in Behaviours()) if (b.started) b.Send("OnGUI");
			resume = new List<Coroutine>(endOfFrame);
			endOfFrame.Clear();
			foreach (Coroutine c in resume) c.Step();
			FlushDestroyed();
			if (Application.pendingLevel >= 0) {
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.keepOnLoad && !go.asset) go.DestroyNow();
				Application.loadedLevel = Application.pendingLevel;
				Application.pendingLevel = -1;
			}
			Input.EndFrame();
		}

		public static void Frames(int count, float deltaTime = 1f / 30) {
			for (int i = 0; i < count; i++) Frame(deltaTime);
		}

		static void FlushDestroyed() {
			while (destroyQueue.Count > 0) {
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject) ((GameObject)o).DestroyNow();
				else if (o is Component) ((Component)o).DestroyNow();
				else o.destroyed = true;
			}
		}

		public static void Reset() {
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			nextFrame.Clear();
			endOfFrame.Clear();
			Time.Reset();
			Input.ReleaseMouse();
			Input.EndFrame();
			Application.pendingLevel = -1;
			Application.loadedLevel = 0;
			Application.quitRequested = false;
		}
	}
}
