/*
 * Moves an arrow in a straight line from a start point to an end point over a set time, then fires
 * a finish callback once. After that it either stays stuck to its target while the target moves,
 * or, on a miss, drifts on at a given speed. SetOffset is ignored while the arrow is still flying
 * and after the first landing. Nothing moves while the controller is paused.
 */
using UnityEngine;

public class ArrowAuto : MonoBehaviour {
	public GameConroller gameController;
	public Transform targetTransform;
	
	private Vector3 flyFrom;
	private Vector3 flyTo;
	private Interpolator flyInterpolator;
	private EventDelegate onFinished;
	
	private bool landed = false;
	private bool stuck = false;
	private Vector3 targetOffset;
	private Vector3 missSpeed;
	
	public void SetOnFinished(EventDelegate del) {
		onFinished = del;
	}
	
	public void Init(GameConroller controller, Transform target, Vector3 from, Vector3 to, float time) {
		gameController = controller;
		targetTransform = target;
		flyFrom = from;
		flyTo = to;
		transform.position = from;
		flyInterpolator = Interpolator.CREATE(Interpolator.EaseType.Linear, 0.0f, 1.0f, time);
	}
	
	public void SetOffset(int score, Vector3 speed) {
		if (flyInterpolator != null || landed) {
			return;
		}
		landed = true;
		// A score of -1 marks a miss. The arrow then keeps moving at the given speed instead of
		// following the target.
		if (score == -1) {
			stuck = false;
			missSpeed = speed;
		} else {
			stuck = true;
			if (targetTransform != null) {
				// The offset is measured at the moment of landing, so the arrow keeps the same
				// position relative to the target while the target moves.
				targetOffset = transform.position - targetTransform.position;
			}
		}
	}
	
	void Update() {
		if (gameController != null && gameController.paused) {
			return;
		}
		
		if (flyInterpolator != null) {
			flyInterpolator.Update();
			transform.position = Vector3.Lerp(flyFrom, flyTo, flyInterpolator.Get());
			if (flyInterpolator.IsCompleted()) {
				flyInterpolator = null;
				// The callback is cleared before it runs, so it fires only once, and a delegate
				// set during the call is not wiped out.
				EventDelegate del = onFinished;
				onFinished = null;
				if (del != null) {
					del.Execute();
				}
			}
		} else if (landed) {
			if (stuck) {
				if (targetTransform != null) {
					transform.position = targetTransform.position + targetOffset;
				}
			} else if (transform.position.y >= 0) {
				transform.position += Time.deltaTime * missSpeed;
			}
		}
	}
}
