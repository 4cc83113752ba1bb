/*
 * Drives a dialog's NGUI tweens, playing the show set on enable and the dismiss set on request.
 * DialogDismissListener calls Dismiss on each instance below it, then waits for the dismiss to
 * finish before deactivating.
 */
using UnityEngine;

public class DialogTweener  : MonoBehaviour {
	
	public UITweener[] dismissActions;
	public UITweener[] showActions;
	
	public bool dismissAllTweenAttachedThisGameObject = true;
	public bool showAllTweenAttachedThisGameObject = true;
	
	private void Awake(){
		// With both flags on, both arrays hold the same tweens found on this object, so one tween
		// set serves both directions.
		if(dismissAllTweenAttachedThisGameObject){
			dismissActions = transform.GetComponents<UITweener>();
		}
		
		if(showAllTweenAttachedThisGameObject){
			showActions = transform.GetComponents<UITweener>();
		}
	}
	
	private void OnEnable(){
		// Stops any dismiss tween still running from the last close so it cannot fight the show
		// animation.
		for(int i = 0; i < dismissActions.Length; i++){
			dismissActions[i].enabled = false;
		}
		
		for(int i = 0; i < showActions.Length; i++){
			// Scale runs from 0.9 to 1 over the startup duration, and alpha from 0 to 1 over 1.5
			// times that, with no delay.
			if(showActions[i] is TweenScale){
				TweenScale tmp = showActions[i] as TweenScale;
				tmp.from.Set(0.9f, 0.9f, 0.9f);
				tmp.to.Set(1.0f, 1.0f, 1.0f);
				tmp.duration = Var.DIALOG_STARTUP_DURATION;
			}else if(showActions[i] is TweenAlpha){
				TweenAlpha tmp = showActions[i] as TweenAlpha;
				tmp.from = 0.0f;
				tmp.to = 1.0f;
				tmp.delay = 0.0f;
				tmp.duration = Var.DIALOG_STARTUP_DURATION * 1.5f;
			}
			showActions[i].enabled = true;
			// Playing, resetting and playing again restarts each tween from its start values even
			// if it last ran in reverse.
			showActions[i].PlayForward();
			showActions[i].ResetToBeginning();
			showActions[i].PlayForward();
		}
	}
	
	public void Dismiss(){

		for(int i = 0; i < dismissActions.Length; i++){
			// Values match the show setup, but the tweens run in reverse, so scale goes from 1
			// back to 0.9. Alpha goes from 1 to 0 only during the second half of the dismiss
			// duration.
			if(dismissActions[i] is TweenScale){
				TweenScale tmp = dismissActions[i] as TweenScale;
				tmp.from.Set(0.9f, 0.9f, 0.9f);
				tmp.to.Set(1.0f, 1.0f, 1.0f);
				tmp.duration = Var.DIALOG_DISMISS_DURATION;
			}else if(dismissActions[i] is TweenAlpha){
				TweenAlpha tmp = dismissActions[i] as TweenAlpha;
				tmp.from = 0.0f;
				tmp.to = 1.0f;
				tmp.delay = Var.DIALOG_DISMISS_DURATION*0.5f;
				tmp.duration = Var.DIALOG_DISMISS_DURATION*0.5f;
			}
			dismissActions[i].enabled = true;
			dismissActions[i].PlayReverse();
			// After PlayReverse, ResetToBeginning snaps the tween to its end values, so the
			// reverse run starts from the fully shown state.
			dismissActions[i].ResetToBeginning();
		}
	}

}
