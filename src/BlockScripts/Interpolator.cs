/*
 * Tracks elapsed time up to a duration and maps it linearly between two values. Callers advance it
 * each frame with Update and read Get and IsCompleted. Elapsed time is capped at the duration, so
 * Get holds at the end value once time runs out.
 */
using UnityEngine;

public class Interpolator {
	public enum EaseType {
		Linear
	}
	
	private EaseType easeType;
	private float from;
	private float to;
	private float duration;
	private float elapsed;
	
	public static Interpolator CREATE(EaseType type, float from, float to, float duration) {
		Interpolator interpolator = new Interpolator();
		interpolator.easeType = type;
		interpolator.Init(from, to, duration);
		return interpolator;
	}
	
	public void Init(float from, float to, float duration) {
		this.from = from;
		this.to = to;
		this.duration = duration;
		elapsed = 0;
	}
	
	public void Update() {
		Update(Time.deltaTime);
	}
	
	public void Update(float seconds) {
		elapsed = Mathf.Min(elapsed + seconds, duration);
	}
	
	public float Get() {
		// A zero or negative duration goes straight to the end value and counts as complete at
		// once.
		float percent = duration > 0 ? elapsed / duration : 1;
		switch (easeType) {
		case EaseType.Linear:
		default:
			return Mathf.Lerp(from, to, percent);
		}
	}
	
	public bool IsCompleted() {
		return elapsed >= duration;
	}
}
