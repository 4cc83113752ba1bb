// Stand-in for Unity's built-in components (Camera, colliders, Physics, Animation, renderers, audio); nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60;

		/// <summary>
		/// This stub returns the first active, enabled camera, unlike Unity, which returns the
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in UnityHost.objects) {
					Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float HalfHeight(float depth) { return depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToScreenPoint(Vector3 world) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float h = HalfHeight(v.z), w = h * Screen.width / Screen.height;
			return new Vector3((v.x / w + 1) * Screen.width / 2, (v.y / h + 1) * Screen.height / 2, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen) {
			float h = HalfHeight(screen.z), w = h * Screen.width / Screen.height;
			Vector3 v = new Vector3((screen.x * 2 / Screen.width - 1) * w, (screen.y * 2 / Screen.height - 1) * h, screen.z);
			return transform.position + transform.rotation * v;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (GameObject go in UnityHost.objects) {
				SphereCollider s = go.activeInHierarchy ? go.GetComponent<SphereCollider>() : null;
				if (s == null || !s.enabled) continue;
				Vector3 oc = origin - s.transform.TransformPoint(s.center);
				float b = Vector3.Dot(oc, d), c = oc.sqrMagnitude - s.radius * s.radius, disc = b * b - c;
				if (c <= 0 || disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0 || t > distance || (found && t >= hitInfo.distance)) continue;
				found = true;
				hitInfo.point = origin + d * t;
				hitInfo.distance = t;
				hitInfo.collider = s;
			}
			return found;
		}
	}

	public class AnimationClip : Object {
		public float length;
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float speed = 1;
		public float time;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState s;
				return name != null && states.TryGetValue(name, out s) ? s : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName) {
			states[newName] = new AnimationState { name = newName, clip = clip };
		}

		public bool Play(string name) {
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states.Values) {
				if (o != s) o.enabled = false;
			}
			if (!s.enabled) {
				s.enabled = true;
				s.time = 0;
			}
			return true;
		}

		/// <summary>
		/// This stub switches at once with no fade, unlike Unity's CrossFade, which blends over 0.3
		/// seconds by default.
		/// </summary>
		public bool CrossFade(string name) { return Play(name); }

		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		internal void Advance(float dt) {
			foreach (AnimationState s in states.Values) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time > s.length || s.time < 0) {
					s.enabled = false;
					s.time = 0;
				}
			}
		}
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>
		/// This stub interpolates straight between keys and ignores tangents, unlike Unity's
		/// curves.
		/// </summary>
		public float Evaluate(float time) {
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Material : Object {}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class TrailRenderer : Renderer {
		public float time = 5;
	}

	public class SkinnedMeshRenderer : Renderer {}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		/// <summary>
		/// In this stub, isPlaying changes only through these calls and stays true after a clip
		/// would have ended, unlike Unity.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; }
	}
}
