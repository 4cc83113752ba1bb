// Stand-in for Unity's GameObject, Component, Transform, Behaviour and MonoBehaviour, with Unity's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool selfActive = true, keepOnLoad, asset;
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) : this(name, null) {}
		internal GameObject(string name, Transform parent) {
			this.name = name;
			transform = (Transform)AttachComponent(typeof(Transform));
			if (parent != null) transform.Attach(parent);
			UnityHost.objects.Add(this);
		}

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy {
			get {
				if (!selfActive || destroyed) return false;
				Transform p = transform.parent;
				return p == null ? !asset : p.gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) {
			selfActive = value;
			Refresh();
		}

		public void SetActiveRecursively(bool value) {
			foreach (GameObject go in Subtree()) go.selfActive = value;
			Refresh();
		}

		internal List<GameObject> Subtree() {
			List<GameObject> list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
			return list;
		}

		internal void Refresh() {
			foreach (GameObject go in Subtree())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour) ((MonoBehaviour)c).Sync();
		}

		internal Component AttachComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type) {
			Component c = AttachComponent(type);
			if (c is MonoBehaviour) ((MonoBehaviour)c).Sync();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return transform.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return transform.GetComponentsInChildren<T>(includeInactive); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>
		/// In this stub, a method that no component has is silently ignored, whereas Unity's
		/// default RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).Send(methodName, value);
		}

		internal void DestroyNow() {
			if (destroyed) return;
			List<GameObject> all = Subtree();
			foreach (GameObject go in all)
				foreach (Component c in go.components.ToArray()) c.DestroyNow();
			foreach (GameObject go in all) {
				go.destroyed = true;
				UnityHost.objects.Remove(go);
			}
			transform.Detach();
		}
	}

	public class Component : Object {
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

		public T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in owner.components) if (!c.destroyed && c is T) list.Add((T)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			List<T> list = new List<T>();
			foreach (GameObject go in owner.Subtree())
				if (includeInactive || go.activeInHierarchy) list.AddRange(go.transform.GetComponents<T>());
			return list.ToArray();
		}

		public Animation animation { get { return owner.animation; } }
		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

		internal virtual void DestroyNow() {
			destroyed = true;
			owner.components.Remove(this);
		}
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set {
				enabledFlag = value;
				if (this is MonoBehaviour) ((MonoBehaviour)this).Sync();
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool awoken, enabledSent, started;

		internal bool Runs { get { return !destroyed && enabledFlag && owner.activeInHierarchy; } }

		internal void Sync() {
			if (destroyed) return;
			if (!awoken && owner.activeInHierarchy) {
				awoken = true;
				Send("Awake");
			}
			if (!destroyed && !enabledSent && Runs) {
				enabledSent = true;
				Send("OnEnable");
			} else if (enabledSent && !Runs) {
				enabledSent = false;
				Send("OnDisable");
			}
		}

		internal override void DestroyNow() {
			if (enabledSent) {
				enabledSent = false;
				Send("OnDisable");
			}
			if (awoken) Send("OnDestroy");
			base.DestroyNow();
		}

		internal void Send(string method, object arg = null) {
			MethodInfo m = Find(GetType(), method);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
			object result = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (result is IEnumerator) StartCoroutine((IEnumerator)result);
		}

		static MethodInfo Find(Type type, string method) {
			string key = type.FullName + "." + method;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == method && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == 0)) m = mi;
			}
			methods[key] = m;
			return m;
		}

		public void Invoke(string methodName, float time) {
			UnityHost.invokes.Add(new UnityHost.Pending { target = this, method = methodName, due = Time.time + time });
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			c.Step();
			return c;
		}
	}

	public class YieldInstruction {}
	public sealed class WaitForEndOfFrame : YieldInstruction {}
	public sealed class AsyncOperation : YieldInstruction {
		/// <summary>
		/// Always true in this stub, unlike Unity, where isDone becomes true only when the
		/// operation finishes.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;

		internal void Step() {
			if (owner == null || !owner.owner.activeInHierarchy) return;
			if (!routine.MoveNext()) return;
			// In this stub, any other yielded value, including a nested Coroutine, resumes on the
			// next frame, whereas Unity waits until a yielded coroutine has finished.
			if (routine.Current is WaitForEndOfFrame) UnityHost.endOfFrame.Add(this);
			else UnityHost.nextFrame.Add(this);
		}
	}
}
