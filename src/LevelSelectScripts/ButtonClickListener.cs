/*
 * Turns a click on this object into a call to an optional listener with a fixed integer id. It
 * reads the UIButton on the same object in Awake and ignores clicks while that button is missing
 * or disabled.
 */
using UnityEngine;

public interface OnButtonClickListener {

	void OnButtonClick(int buttonId);
}

public class ButtonClickListener : MonoBehaviour {
	public OnButtonClickListener buttonClickListener;
	
	public UIButton button;
	
	/// <summary>
	/// Passed unchanged to the listener; stays -1 unless set.
	/// </summary>
	public int buttonId = -1;
	
	void Awake () {
		button = GetComponent<UIButton>();
	}
	
	void OnClick () {
		if (button == null || !button.enabled) {
			return;
		}
		Debug.Log("on click!" + buttonId);
		if (buttonClickListener != null) {
			buttonClickListener.OnButtonClick(buttonId);
		}
	}
}
