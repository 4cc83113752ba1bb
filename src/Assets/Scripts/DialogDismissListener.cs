/*
 * Closes a dialog in two phases: Dismiss starts the reverse tweens of every DialogTweener below
 * this object, then Update waits Var.DIALOG_DISMISS_DURATIONX seconds of real time, deactivates
 * the whole object and runs the stored callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogDismissListener : MonoBehaviour {
	
	private bool dismiss;
	private float startTime;
	private List<EventDelegate> onFinished = new List<EventDelegate>();
	
	public void SetOnFinished(EventDelegate del){
		EventDelegate.Set(onFinished, del);
	}

	private void Awake(){
		dismiss = false;
	}
	
	private void OnEnable(){
		// Re-enabling resets the flag and alpha, so the same dialog can be shown and dismissed
		// again.
		dismiss = false;
		GetComponent<UIWidget>().alpha = 1;	
	}
	
	public bool IsDismissing(){
		return dismiss;
	}
	
	public void Dismiss(){
		// Guards against a second call restarting the tweens and the timer.
		if(dismiss) return;
		
		dismiss = true;
		
		DialogTweener[] dialogTweeners = transform.GetComponentsInChildren<DialogTweener>();
		foreach(DialogTweener dt in dialogTweeners){
			Debug.Log("dismiss listener: " + dt);
			dt.Dismiss();
		}
		
		startTime = Time.realtimeSinceStartup;
	}
	

	private void Update(){
		if(!dismiss) return;
		
		// Real time is used so the close still finishes when Time.timeScale is 0.
		if(Time.realtimeSinceStartup - startTime > Var.DIALOG_DISMISS_DURATIONX){
			gameObject.SetActiveRecursively(false);
			EventDelegate.Execute(onFinished);
		}
	}
	
}
