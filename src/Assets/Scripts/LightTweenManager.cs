/*
 * Loops a light effect: each OnFinish call waits 0.2 seconds, then rewinds and replays the alpha
 * and position tweens on this object.
 */
using UnityEngine;


public class LightTweenManager : MonoBehaviour {
	
	private TweenAlpha alphaTweener;
	private TweenPosition positionTweener;
	
	private void Awake(){
		alphaTweener = GetComponent<TweenAlpha>();
		positionTweener = GetComponent<TweenPosition>();
	}
	
	
	
	public void OnFinish(){
		// Invoke finds the method by its name string, so renaming RestartTweens breaks this
		// silently.
		Invoke("RestartTweens", 0.2f);
	}
	
	private void RestartTweens(){
		alphaTweener.ResetToBeginning();
		alphaTweener.PlayForward();
		
		positionTweener.ResetToBeginning();
		positionTweener.PlayForward();
	}
	
	
}
