/*
 * Wobbles the object's rotation around the rotation it had when Shake was called, fading over a
 * short time. Act must be called every frame to keep the shake going. On any frame without that
 * call, LateUpdate stops the shake and restores the rotation.
 */
using UnityEngine;

public class ShakeEffect : MonoBehaviour {
	public float duration = 0.3f;
	public float angle = 3.0f;
	public float frequency = 40.0f;
	
	private bool shaking = false;
	private bool acted = false;
	private float timer;
	private Quaternion startRotation;
	
	public void Shake() {
		// Stopping first restores any running shake, so its tilted rotation is not taken as the
		// new start.
		Stop();
		startRotation = transform.rotation;
		shaking = true;
		acted = true;
		timer = 0;
	}
	
	public void Act() {
		if (!shaking) {
			return;
		}
		acted = true;
		timer += Time.deltaTime;
		if (timer >= duration) {
			Stop();
			return;
		}
		// The swing shrinks linearly: at half the duration it is half of angle.
		float fade = 1 - timer / duration;
		Quaternion newOffset = Quaternion.Euler(Mathf.Sin(timer * frequency) * angle * fade, Mathf.Cos(timer * frequency * 1.3f) * angle * fade, 0);
		transform.rotation = startRotation * newOffset;
	}
	
	void LateUpdate() {
		if (shaking && !acted) {
			Stop();
		}
		acted = false;
	}
	
	private void Stop() {
		if (shaking) {
			transform.rotation = startRotation;
		}
		shaking = false;
	}
}
