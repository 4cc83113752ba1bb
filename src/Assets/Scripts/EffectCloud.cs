/*
 * Spins its object about its local Y axis at speed degrees per second, whatever the frame rate.
 */
using UnityEngine;

public class EffectCloud : MonoBehaviour {
	public float speed;
	
	void Update() {
		Vector3 angles = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(angles.x, angles.y + speed * Time.deltaTime, angles.z);
	}
}
