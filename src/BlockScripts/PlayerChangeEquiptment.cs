/*
 * Replaces the current bow object with a new instance of one of the bows prefabs. The replacement
 * is triggered either by calling ChangeBow directly or by setting isChangeBow, which Update
 * handles on its next frame. The new bow takes the old one's parent, name, local position,
 * rotation, scale and active state. Its numbered sign child is passed to PlayerAiming and hidden.
 */
using UnityEngine;

public class PlayerChangeEquiptment : MonoBehaviour {
	public GameObject[] bows;
	public PlayerAiming playerAiming;
	
	public int bowIndex;

	public bool isChangeBow;
	
	// the default game object of bow.
	public GameObject bowDefault;
	
	void Update() {
		if (isChangeBow) {
			// Cleared before the call so one request causes one change.
			isChangeBow = false;
			ChangeBow(bowIndex);
		}
	}
	
	public void ChangeBow(int bow_index) {
		Debug.Log("=======change bow index1:  " + bow_index + "  " + bows.Length + "  " + bowDefault);
		// An out-of-range index or no current bow ignores the request, leaving bowIndex as it was.
		if (bow_index < 0 || bow_index >= bows.Length || bowDefault == null) {
			return;
		}
		Debug.Log("=======change bow index2: " + bow_index);
		
		// inherit the old place info.
		bool activeDefault = bowDefault.gameObject.active;
		bowIndex = bow_index;
		Vector3 localPos = bowDefault.transform.localPosition;
		Vector3 localEuler = bowDefault.transform.localEulerAngles;
		Vector3 localScale = bowDefault.transform.localScale;
		
		Transform parent = bowDefault.transform.parent;
		string gameObjectName = bowDefault.gameObject.name;
		
		DestroyObject(bowDefault.gameObject);
		
		GameObject newBow = Instantiate(bows[bow_index]) as GameObject;
		newBow.name = gameObjectName;
		
		newBow.transform.parent = parent;
		newBow.transform.localPosition = localPos;
		newBow.transform.localEulerAngles = localEuler;
		newBow.transform.localScale = localScale;
		newBow.SetActiveRecursively(activeDefault);
		
		// The new instance becomes the one that the next change replaces.
		bowDefault = newBow;
		
		// set the aiming sign transform point.
		Transform signTransform = newBow.transform.Find("sign" + (bow_index + 1));
		// The child name is one-based, so index 0 looks for "sign1"; null is passed on when no
		// such child exists.
		playerAiming.SetAimingSignTransform(signTransform);
		if (signTransform != null) {
			signTransform.renderer.enabled = false;
		}
	}
}
