/*
 * Moves the camera during slow-motion shots. InitSlowEffect puts the camera back at its start pose
 * and picks a destination along the shot's direction. SlowUpdate then blends the camera's
 * position, and its turn toward the arrow's end point, using the remaining progress. Only effect 0
 * (the full distance) and effect 2 (nearShotRatio of it) move the camera. MoveBack restores the
 * pose saved in Awake.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
	public PlayerAiming playerAiming;
	// How far before the arrow's end the camera stops.
	public float stopDistance = 3.0f;
	// The part of the way the camera goes along with a near shot (effect 2).
	public float nearShotRatio = 0.5f;
	
	private Vector3 startPosition;
	private Quaternion startRotation;
	
	private int effect = -1;
	private float startProgress = -1;
	private Vector3 moveTo;
	private Vector3 lookAt;
	
	void Awake() {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	
	public void InitSlowEffect(int effect, float time) {
		MoveBack();
		this.effect = effect;
		startProgress = -1;
		
		Vector3 from = playerAiming.GetFlyingStartPosition();
		Vector3 to = playerAiming.GetFlyingEndPosition();
		lookAt = to;
		
		float reach = 0;
		if (effect == 0) {
			reach = 1;
		} else if (effect == 2) {
			reach = nearShotRatio;
		}
		// Example: if the start and end points are 10 apart and stopDistance is 3, the camera
		// travels 7 for effect 0 and 3.5 for effect 2 with a ratio of 0.5. Shots shorter than
		// stopDistance give no travel.
		float travel = Mathf.Max(0, Vector3.Distance(from, to) - stopDistance) * reach;
		// The offset is added to the camera's own start position, not to the shot's start point.
		moveTo = startPosition + (to - from).normalized * travel;
		Debug.Log("camera slow effect: " + effect + " time: " + time + " travel: " + travel);
	}
	
	public void SlowUpdate(float progress) {
		if (effect != 0 && effect != 2) {
			return;
		}
		// The first progress value seen counts as zero, so the move stretches over the rest of the
		// slow motion. For example, with startProgress 0.4, a progress of 0.7 gives percent 0.5.
		if (startProgress < 0) {
			startProgress = progress;
		}
		float percent = startProgress < 1 ? Mathf.Clamp01((progress - startProgress) / (1 - startProgress)) : 1;
		transform.position = Vector3.Lerp(startPosition, moveTo, percent);
		Vector3 direction = lookAt - transform.position;
		// When the camera is almost on the look-at point, the direction has no usable length, so
		// the rotation is left unchanged.
		if (direction.sqrMagnitude > 0.0001f) {
			transform.rotation = Quaternion.Lerp(startRotation, Quaternion.LookRotation(direction), percent);
		}
	}
	
	public void MoveBack() {
		effect = -1;
		transform.position = startPosition;
		transform.rotation = startRotation;
	}
}
