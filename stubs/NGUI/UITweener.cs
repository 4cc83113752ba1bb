// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale): linear, played once, moved by Update with Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float delay = 0f;
	public float duration = 1f;
	// Run when the tween reaches its end, after it has disabled itself.
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float factor = 0f;
	private float sign = 1f;
	private bool started = false;
	private float delayLeft = 0f;

	// 0 at `from`, 1 at `to`.
	public float tweenFactor {
		get { return factor; }
	}

	public AnimationOrTween.Direction direction {
		get { return sign < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	// Enables the tween, playing toward `to`.
	public void PlayForward() {
		sign = 1f;
		enabled = true;
	}

	// Enables the tween, playing toward `from`.
	public void PlayReverse() {
		sign = -1f;
		enabled = true;
	}

	// Back to the start of the current direction (0 forward, 1 reverse), applied now; the delay starts over.
	public void ResetToBeginning() {
		started = false;
		delayLeft = 0f;
		factor = sign < 0f ? 1f : 0f;
		Apply(factor);
	}

	public void Update() {
		if (!enabled) return;
		float dt = Time.deltaTime;
		if (!started) {
			started = true;
			delayLeft = delay;
		}
		if (delayLeft > 0f) {
			delayLeft -= dt;
			if (delayLeft > 0f) return;
			dt = -delayLeft;
			delayLeft = 0f;
		}

		factor += duration > 0f ? sign * dt / duration : sign;
		bool done = sign > 0f ? factor >= 1f - 1e-5f : factor <= 1e-5f;
		if (done) factor = sign > 0f ? 1f : 0f;
		Apply(factor);
		if (done) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	// Sets the tweened value for a factor between 0 (from) and 1 (to).
	protected abstract void Apply(float factor);
}

// The alpha of the UIWidget on the same object.
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(float factor) {
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float factor) {
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float factor) {
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
