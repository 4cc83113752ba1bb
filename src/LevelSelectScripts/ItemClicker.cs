/*
 * Sends a click on this item to an optional listener as a scroll view id and item id pair. Clicks
 * are ignored while this component itself is disabled.
 */
using UnityEngine;

public interface OnItemClickerListener {
	void OnItemClick(int scrollViewId, int itemId);
}

public class ItemClicker : MonoBehaviour {
	public int scrollViewId;
	
	public int id;
	
	public OnItemClickerListener itemClickListener;
	
	void OnClick () {
		if (!enabled) {
			return;
		}
		Debug.Log("on click!" + id);
		if (itemClickListener != null) {
			itemClickListener.OnItemClick(scrollViewId, id);
		}
	}
}
