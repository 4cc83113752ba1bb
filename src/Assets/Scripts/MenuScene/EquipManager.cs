/*
 * Highlights one of several level slots, sets up to three fill bars to that level's values and
 * cross-fades a caption to the level's name.
 */
using UnityEngine;

public class EquipManager : MonoBehaviour {
	public UISprite[] sprites;
	public UILabel text;
	public TweenAlpha actionText;
	public UISprite[] progressSprite;
	
	private string[] textNames;
	private int selectedIndex = -1;
	/// <summary>
	/// The default fill tables have five entries, so SetIndex expects a level from 0 to 4 unless
	/// SetProgressSpriteAmount supplies longer arrays.
	/// </summary>
	private float[] progressSpriteAmount1 = {0.5f, 0.6f, 0.7f, 0.9f, 1};
	private float[] progressSpriteAmount2 = {0.5f, 0.6f, 0.7f, 0.9f, 1};
	private float[] progressSpriteAmount3 = {0.5f, 0.6f, 0.7f, 0.9f, 1};
	
	public void SetTextNames(string[] names) {
		textNames = names;
	}
	
	public void SetProgressSpriteAmount(float[] aa, float[] bb, float[] cc) {
		progressSpriteAmount1 = aa;
		progressSpriteAmount2 = bb;
		progressSpriteAmount3 = cc;
	}

	public void SetIndex(int level) {
		Debug.Log("set index!!!!" + level + "  " + progressSprite + " " + progressSpriteAmount1[0]);
		selectedIndex = level;
		
		for(int i = 0; i < sprites.Length; i++) {
			sprites[i].spriteName = "difa";
		}
		sprites[level].spriteName = "difb";
		
		if(progressSprite != null) {
			for(int i = 0; i < progressSprite.Length; i++) {
				if(progressSprite[i] == null) {
					continue;
				}
				if(i == 0 && progressSpriteAmount1 != null)
					progressSprite[0].fillAmount = progressSpriteAmount1[level];
				if(i == 1 && progressSpriteAmount2 != null)
					progressSprite[1].fillAmount = progressSpriteAmount2[level];
				if(i == 2 && progressSpriteAmount3 != null)
					progressSprite[2].fillAmount = progressSpriteAmount3[level];
			}
		}


		actionText.from = 1;
		actionText.to = 0;
		actionText.duration = 0.2f;
		actionText.ResetToBeginning();
		actionText.PlayForward();
		// The caption fades out over 0.2 s, then ChangeText swaps the text and fades it back in;
		// with no tween delay that is 0.2 s later. If SetIndex runs again meanwhile, both pending
		// calls show the latest selectedIndex.
		Invoke("ChangeText", actionText.delay + actionText.duration);
	}
	
	private void ChangeText() {
		text.text = textNames[selectedIndex];
		actionText.from = 0;
		actionText.to = 1;
		actionText.duration = 0.2f;
		actionText.ResetToBeginning();
		actionText.PlayForward();
	}
}
