/*
 * Swaps the current arrow object for a new instance of a chosen prefab. The new instance keeps the
 * old one's parent, name, local position, rotation, scale and active state, and it becomes the
 * default for the next swap.
 */
using UnityEngine;

public class ArrowTypeChanger : MonoBehaviour {
	public GameObject[] arrows;
	public GameObject arrowDefault;
	
	public GameObject ChangeArrow(int index) {
		// A missing array, an out-of-range index or a missing current arrow changes nothing. In
		// that case the current arrow is returned, which may be null.
		if (arrows == null || index < 0 || index >= arrows.Length || arrowDefault == null) {
			return arrowDefault;
		}
		
		// All of these values are read before the old arrow is destroyed, because the copy needs
		// them afterwards.
		bool activeDefault = arrowDefault.active;
		Vector3 localPos = arrowDefault.transform.localPosition;
		Vector3 localEuler = arrowDefault.transform.localEulerAngles;
		Vector3 localScale = arrowDefault.transform.localScale;
		
		Transform parent = arrowDefault.transform.parent;
		string gameObjectName = arrowDefault.name;
		
		DestroyObject(arrowDefault);
		
		GameObject newArrow = Instantiate(arrows[index]) as GameObject;
		newArrow.name = gameObjectName;
		
		newArrow.transform.parent = parent;
		newArrow.transform.localPosition = localPos;
		newArrow.transform.localEulerAngles = localEuler;
		newArrow.transform.localScale = localScale;
		newArrow.SetActiveRecursively(activeDefault);
		
		arrowDefault = newArrow;
		return newArrow;
	}
}
