/*
 * Marks the chosen difficulty sprite and swaps the label with a fade. SetDifficultyLevel fades the
 * text out over 0.2 s, then schedules ChangeDifficultyText to run after the tween's delay plus
 * duration, which writes the new name and fades the text back in.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour {
	public UISprite[] difficultyLevels;
	public UILabel difficultyText;
	public TweenAlpha actionDifficultyText;

	private int difficultyLevel = -1;
	
	private string[] texts = {"Very Easy", "Easy", "Medium", "Hard", "Very Hard"};
	
	public void SetDifficultyLevel(int level) {
		// Repeat calls do nothing, and the starting value of -1 lets the first call run, including
		// one for level 0.
		if(level == difficultyLevel) {
			return;
		}
		difficultyLevel = level;
		
		for(int i = 0; i < difficultyLevels.Length; i++) {
			difficultyLevels[i].spriteName = "difa";
		}
		difficultyLevels[level].spriteName = "difb";

		actionDifficultyText.from = 1;
		actionDifficultyText.to = 0;
		actionDifficultyText.duration = 0.2f;
		actionDifficultyText.ResetToBeginning();
		actionDifficultyText.PlayForward();
		Invoke("ChangeDifficultyText", actionDifficultyText.delay + actionDifficultyText.duration);
	}
	
	public void ChangeDifficultyText() {
		difficultyText.text = texts[difficultyLevel];
		actionDifficultyText.from = 0;
		actionDifficultyText.to = 1;
		actionDifficultyText.duration = 0.2f;
		actionDifficultyText.ResetToBeginning();
		actionDifficultyText.PlayForward();
	}
}
