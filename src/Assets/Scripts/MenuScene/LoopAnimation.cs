/*
 * Plays a start clip, then on each frame after it stops, cross-fades to the loop clip, so
 * SetAnimationNames must run first.
 */
using UnityEngine;

public class LoopAnimation : MonoBehaviour {
	string animationStart, animationName;
	
	public void SetAnimationNames(string animationStart, string animationLoop) {
		this.animationStart = animationStart;
		animationName = animationLoop;
		animation.Play(animationStart);
	}
	
	void Update() {
		if(!animation.IsPlaying(animationStart))
			animation.CrossFade(animationName);
	}
}
