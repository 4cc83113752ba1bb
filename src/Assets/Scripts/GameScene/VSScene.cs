/*
 * Runs the versus-mode difficulty picker. Left and right buttons step the difficulty through
 * GameVar, slide the old and new opponent portraits with two position tweens and lock the play
 * button with an unlock hint for difficulties not yet open. OnEnable sizes both portrait items to
 * the parent widget's width, loads the player's portrait for the current character and snaps the
 * layout to the stored difficulty without animation. Play switches GameVar to versus mode and
 * loads the game scene through the loading scene.
 */
using UnityEngine;

public class VSScene : MonoBehaviour, OnButtonClickListener {
	public DifficultyManager difficultyManager;
	public GameObject buttonNext, buttonPre, buttonPlay,  spriteLock;
	private int width, currentIndex;
	public GameObject item0, item1;
	public UITexture playerMySelf;
	public UILabel textUnLock;
	public SoundManager soundManager;

	/// <summary>
	/// Unlock hints indexed by difficulty, so difficulty values must stay within 0 to 4.
	/// </summary>
	private string[] unlockReasons = {
		"Complete Scene1-stage10 to unlock it",
		"Complete \"Very Easy\" to unlock it",
		"Complete \"Easy\" to unlock it",
		"Complete \"Medium\" to unlock it",
		"Complete \"Hard\" to unlock it",
	};

	void Awake() {
		difficultyManager.SetDifficultyLevel(GameVar.DifficultyGet());
		GameHelper.InitButtonClickListener(buttonPlay, 0, this);
		GameHelper.InitButtonClickListener(buttonPre, 1, this);
		GameHelper.InitButtonClickListener(buttonNext, 2, this);
	}
	
	void OnEnable() {
		width = NGUITools.FindInParents<UIWidget>(gameObject).width;
		Debug.Log ("vs scene start: " + width);
		
		int characterIdNow = GameVar.GetCharacterIndex();
		// currentIndex starts at 0, so for character 0 on the first enable the existing texture is
		// kept. After that a texture loads only when the character changes: "playerx" for
		// character 0, "playery" for any other.
		if(currentIndex != characterIdNow) {
			currentIndex = characterIdNow;
			if(characterIdNow == 0) {
				playerMySelf.mainTexture = (Texture2D)(Resources.Load("playerx", typeof(Texture2D)));
			} else {
				playerMySelf.mainTexture = (Texture2D)(Resources.Load("playery", typeof(Texture2D)));
			}
			Resources.UnloadUnusedAssets();
		}
		
		// item0 slides out to -width while item1 slides in from -width; with a width of 960, item1
		// waits at x = -960.
		item0.GetComponent<UIWidget>().width = width;
		item1.GetComponent<UIWidget>().width = width;
		item0.GetComponent<TweenPosition>().to = new Vector3(-width, 57, 0);
		item1.GetComponent<TweenPosition>().from = new Vector3(-width, 57, 0);
		Vector3 pos1 = item1.transform.localPosition;
		item1.transform.localPosition = new Vector3(-width, pos1.y, pos1.z);
		ShowActions(GameVar.DifficultyGet(), -1, false);
		SetButtonPlayStatus(GameVar.GetVSStatus(GameVar.DifficultyGet()));
	}
	
	public void OnButtonClick(int buttonId) {
		switch(buttonId) {
		case 0:
			if(soundManager != null) {
				soundManager.PlaySound(SoundIds.SOUND_BUTTON);
			}
			
			GameVar.gameMode = GameMode.Vs;
			GameHelper.NEXTSCENE = GameHelper.SCENE_GAME;
			Application.LoadLevel(GameHelper.SCENE_LOADING);
			break;
		case 1:
			if(soundManager != null) {
				soundManager.PlaySound(SoundIds.SOUND_CHANGE);
			}
			
			int lastDifficulty = GameVar.DifficultyGet();
			// Button 1 steps back one difficulty and button 2 steps forward; DifficultyLevelChange
			// returns the resulting level.
			int difficulty = GameVar.DifficultyLevelChange(-1);
			difficultyManager.SetDifficultyLevel(difficulty);
			ShowActions(lastDifficulty, difficulty, true);
			SetButtonPlayStatus(GameVar.GetVSStatus(difficulty));
			break;
		case 2:
			if(soundManager != null) {
				soundManager.PlaySound(SoundIds.SOUND_CHANGE);
			}
			
			int lastDifficulty2 = GameVar.DifficultyGet();
			int difficulty2 = GameVar.DifficultyLevelChange(1);
			difficultyManager.SetDifficultyLevel(difficulty2);
			ShowActions(lastDifficulty2, difficulty2, true);
			SetButtonPlayStatus(GameVar.GetVSStatus(difficulty2));
			break;
		}
	}
	
	private void SetButtonPlayStatus(bool enable) {
		if(!enable) {
			textUnLock.gameObject.SetActiveRecursively(true);
			// The hint is looked up by the stored difficulty, not by the enable argument.
			textUnLock.text = unlockReasons[GameVar.DifficultyGet()];
			spriteLock.SetActiveRecursively(true);
			
			buttonPlay.GetComponent<UISprite>().spriteName = "btplayx";
			buttonPlay.GetComponent<UIButton>().normalSprite = "btplayx";
			buttonPlay.GetComponent<UIButton>().isEnabled = false;
		} else {
			textUnLock.gameObject.SetActiveRecursively(false);
			spriteLock.SetActiveRecursively(false);
			
			buttonPlay.GetComponent<UISprite>().spriteName = "btplay";
			buttonPlay.GetComponent<UIButton>().normalSprite = "btplay";
			buttonPlay.GetComponent<UIButton>().isEnabled = true;
		}
	}
	
	
	private void ShowActions(int difficultyLast, int difficultyCurrent, bool show) {
		
		// Without animation, item0 is snapped to x = 0 with the portrait for difficultyLast, e.g.
		// "player2" for difficulty 2. item1 is parked off to the left and both tweens are stopped.
		if(!show) {
			Vector3 pos0 = item0.transform.localPosition;
			pos0.Set(0, 57, item0.transform.position.z);
			item0.transform.localPosition = pos0;
			Vector3 pos1 = item1.transform.localPosition;
			pos1.Set (-width, 57, item1.transform.position.z);
			item1.transform.localPosition = pos1;
			TweenPosition tw0 = item0.GetComponent<TweenPosition>();
			TweenPosition tw1 = item1.GetComponent<TweenPosition>();
			tw0.enabled = false;
			tw1.enabled = false;

			item0.transform.Find("Player").GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("player" + difficultyLast, typeof(Texture2D));

			return;
		}
		
		// With animation, item0 keeps the previous difficulty's portrait, item1 gets the new one,
		// and both tweens restart from their first frame.
		TweenPosition tw00 = item0.GetComponent<TweenPosition>();
		tw00.PlayForward();
		tw00.ResetToBeginning();
		tw00.enabled = true;
		item0.transform.Find("Player").GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("player" + difficultyLast, typeof(Texture2D));


		TweenPosition tw10 = item1.GetComponent<TweenPosition>();
		tw10.PlayForward();
		tw10.ResetToBeginning();
		tw10.enabled = true;
		item1.transform.Find("Player").GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("player" + difficultyCurrent, typeof(Texture2D));
		
		Resources.UnloadUnusedAssets();
	}
}
