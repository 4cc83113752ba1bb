/*
 * After each frame's movement, and when enabled, snaps this object onto the arrow. It faces the
 * arrow's forward direction but keeps its own Z roll.
 */
using UnityEngine;

public class ArrowFollow : MonoBehaviour {
	public Transform arrow;
	
	void OnEnable() {
		Follow();
	}
	
	void LateUpdate() {
		Follow();
	}
	
	private void Follow() {
		if (arrow == null) {
			return;
		}
		float roll = transform.eulerAngles.z;
		transform.position = arrow.position;
		transform.rotation = Quaternion.LookRotation(arrow.forward) * Quaternion.Euler(0, 0, roll);
	}
}
