/*
 * Runs one level of the archery game in Single, Reward or Vs mode. In Single the player scores
 * against a target and earns stars; in Reward the player shoots balloons for coins; in Vs the
 * player takes turns with a randomly placed opponent. Start loads the level data and sets the
 * arrow count, equipment and wind. After that, each shot's progress arrives through ChangeState,
 * AddScore and AddArrow. When a shot reaches CameraMoveBack, ShotOver starts the next shot, hands
 * the turn to the opponent, or ends the level, which saves progress and loads the loading scene.
 * Touch input is ignored while the game is paused, after the level ends, and while waiting for the
 * opponent.
 */
using UnityEngine;

public class GameConroller : MonoBehaviour {
	public PlayerAiming playerAiming;
	public TargetSetPosition targetSetPosition;
	public PlayerChangeEquiptment playerChangeEquiptment;
	public SoundManager soundManager;
	public UILabel tutorialLabel;
	
	public bool paused = false;
	public GameState arrowState = GameState.None;
	
	/// <summary>
	/// The number of arrows left. ShotOver ends the level when it reaches zero; in Vs mode this
	/// happens only after the opponent has answered the last shot.
	/// </summary>
	private int arrowCount;
	private bool levelEnded = false;
	
	// Single mode
	private int count9;
	private int count10;
	private int countBullEye;
	private int countMiss;
	
	// Reward mode
	private int coinsCollected;
	
	// VS mode
	private int difficulty;
	/// <summary>
	/// Vs totals; negative scores are added as 0.
	/// </summary>
	private int playerScore;
	private int opponentScore;
	private int opponentShotCount;
	private bool opponentShot = false;
	/// <summary>
	/// Set from the start of the opponent's turn until its score arrives in AddScore. Touch input
	/// is blocked for that whole time.
	/// </summary>
	private bool opponentWaiting = false;
	/// <summary>
	/// Set for every opponent shot after the first. When set, AddScore moves the state to Dead
	/// itself once the opponent's score is in.
	/// </summary>
	private bool opponentByArrow = false;
	/// <summary>
	/// The first opponent shot is aimed from LateUpdate, after opponentAimDelay frames have passed.
	/// </summary>
	private bool opponentAimPending = false;
	private int opponentAimDelay;
	private Vector3 opponentOffset;
	
	void Start() {
		GameVar.init();
		LevelLoader.LoadLevels();
		
		if (GameVar.gameMode == GameMode.Vs) {
			// Difficulty is clamped to 0..4 because it is the first index into the VsMin and VsMax
			// tables.
			difficulty = Mathf.Clamp(GameVar.DifficultyGet(), 0, 4);
			GameVar.dataLevel = LevelLoader.GetChallengeLevel(difficulty);
		} else {
			GameVar.dataLevel = LevelLoader.getLevel(GameVar.levelBig, GameVar.levelSmall);
		}
		DataLevel data = GameVar.dataLevel;
		GameVar.scoreTarget = data.scoreTarget;
		GameVar.scoreCurrent = 0;
		
		arrowCount = data.arrowCount;
		if (GameVar.gameMode == GameMode.Single) {
			// Single mode adds bonus arrows from parts slot 0. If the total passes the level's
			// maximum, it drops to the larger of the maximum and the base count. Example: base 10
			// plus 5 with a maximum of 12 gives 12; base 10 plus 5 with a maximum of 8 gives 10.
			arrowCount += GameVar.GetPartsStatus(0);
			if (arrowCount > data.arrowCountMax) {
				arrowCount = Mathf.Max(data.arrowCountMax, data.arrowCount);
			}
		}
		Debug.Log("game start mode: " + GameVar.gameMode + " level: " + GameVar.levelBig + "-" + GameVar.levelSmall + " arrows: " + arrowCount);
		
		playerChangeEquiptment.ChangeBow(GameVar.GetBowEquipIndex());
		// A parts status of 2 in slots 1 and 2 turns on the navigator and the stabilizer.
		if (GameVar.GetPartsStatus(1) == 2) {
			playerAiming.SetHasEquipNavigator(true);
		}
		if (GameVar.GetPartsStatus(2) == 2) {
			playerAiming.SetHasEquipStabilizer(true);
		}
		
		NewWind();
		targetSetPosition.InitPositions();
		playerAiming.Init();
		UpdateTutorial();
	}
	
	void Update() {
		if (paused || levelEnded || opponentWaiting) {
			return;
		}
		playerAiming.HandleTouchEvent();
	}
	
	void LateUpdate() {
		if (paused || levelEnded || !opponentAimPending) {
			return;
		}
		// PlayerAiming must have run a frame in Idle before the opponent can aim.
		if (opponentAimDelay > 0) {
			opponentAimDelay--;
			return;
		}
		opponentAimPending = false;
		playerAiming.SetVsTarget(true, opponentOffset);
	}
	
	/// <summary>
	/// Records the new state and runs its side effects. Dead in Reward mode resolves a balloon hit,
	/// and CameraMoveBack closes the shot. ShotOver may end the level, so the tutorial is refreshed
	/// only while the level is still running.
	/// </summary>
	public void ChangeState(GameState state) {
		Debug.Log("game state: " + arrowState + " -> " + state);
		arrowState = state;
		switch (state) {
		case GameState.Dead:
			if (GameVar.gameMode == GameMode.Reward) {
				ShootBalloon();
			}
			break;
		case GameState.CameraMoveBack:
			ShotOver();
			break;
		}
		if (levelEnded) {
			return;
		}
		UpdateTutorial();
	}
	
	public void AddArrow(int count) {
		arrowCount += count;
		// Removals never push the count below zero.
		if (arrowCount < 0) {
			arrowCount = 0;
		}
	}
	
	public bool IsLastArrow(int score) {
		return arrowCount <= 0;
	}
	
	public void AddScore(int score) {
		Debug.Log("add score: " + score + (opponentShot ? " (opponent)" : ""));
		switch (GameVar.gameMode) {
		case GameMode.Single:
			// A miss (-1) only raises the miss tally. A hit adds to the score and to the 9, 10 and
			// bull's-eye tallies that GetStarCount uses.
			if (score == -1) {
				countMiss++;
			} else {
				GameVar.scoreCurrent += score;
				if (score == 9) {
					count9++;
				} else if (score == 10) {
					count10++;
				}
				if (playerAiming.IsTargetCenterShoot()) {
					countBullEye++;
				}
			}
			break;
		case GameMode.Reward:
			// Only positive scores are added as coins.
			if (score > 0) {
				coinsCollected += score;
			}
			break;
		case GameMode.Vs:
			// Misses and negative scores count as 0. The player's total is also copied into
			// GameVar.scoreCurrent.
			int points = score > 0 ? score : 0;
			if (opponentShot) {
				opponentScore += points;
			} else {
				playerScore += points;
				GameVar.scoreCurrent = playerScore;
			}
			break;
		}
		
		// Any score from the player's own shot marks the tutorial as seen.
		if (!opponentShot && !GameHelper.isTutorialShowed) {
			GameVar.SetTutorialShowed();
		}
		
		// The opponent's score ends the wait, so touch input resumes. For opponent shots after the
		// first, it also moves the state on to Dead.
		if (opponentShot && opponentWaiting) {
			opponentWaiting = false;
			if (opponentByArrow) {
				ChangeState(GameState.Dead);
			}
		}
	}
	
	/// <summary>
	/// The coin multiplier grows with the big level: level 0 gives 1 and level 2 gives 3.
	/// </summary>
	public int GetRewardCoinScale() {
		return GameVar.levelBig + 1;
	}
	
	private void NewWind() {
		// A fresh wind is drawn from the level's range for every shot, the player's and the
		// opponent's alike.
		GameVar.airSpeed = Random.Range(GameVar.dataLevel.airSpeedMin, GameVar.dataLevel.airSpeedMax);
		Debug.Log("wind: " + GameVar.airSpeed);
	}
	
	private void ShootBalloon() {
		// The balloon manager sits on the reward target. The sound plays only when a balloon was
		// actually hit.
		BalloonPatternManager balloons = targetSetPosition.targetReward.GetComponent<BalloonPatternManager>();
		if (balloons != null && balloons.ShootBalloon()) {
			soundManager.PlaySound(SoundIds.SOUND_BALLOON);
		}
	}
	
	private void ShotOver() {
		if (levelEnded) {
			return;
		}
		playerAiming.cameraSlowMoveEffect.MoveBack();
		
		if (GameVar.gameMode == GameMode.Vs) {
			// In Vs mode, a finished player shot hands the turn to the opponent. After the
			// opponent has shot, the level ends if the player has no arrows left; otherwise aiming
			// is set up again for the player.
			if (!opponentShot) {
				StartOpponentTurn();
				return;
			}
			if (arrowCount <= 0) {
				EndLevel();
				return;
			}
			opponentShot = false;
			playerAiming.Init();
		} else if (arrowCount <= 0 || (GameVar.gameMode == GameMode.Reward && playerAiming.GetBalloonCount() <= 0)) {
			EndLevel();
			return;
		}
		
		// Preparing the next shot needs new wind, a reset of the aiming and a return to Idle.
		NewWind();
		playerAiming.Reset();
		ChangeState(GameState.Idle);
	}
	
	private void StartOpponentTurn() {
		opponentShot = true;
		opponentWaiting = true;
		
		// From the seventh opponent shot on, the last column (6) of the difficulty tables is
		// reused.
		int shotIndex = Mathf.Min(opponentShotCount, 6);
		float distance = Random.Range(LevelLoader.VsMin[difficulty, shotIndex], LevelLoader.VsMax[difficulty, shotIndex]);
		float angle = Random.Range(0.0f, 360.0f) * Mathf.Deg2Rad;
		// The offset has the drawn length and a random angle in the XY plane. For example, a
		// distance of 0.5 at 90 degrees gives (0, 0.5, 0).
		opponentOffset = new Vector3(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance, 0);
		Debug.Log("opponent shot " + opponentShotCount + " distance: " + distance);
		
		NewWind();
		// The first opponent shot goes through the normal Idle flow and is aimed in LateUpdate one
		// frame later. Later opponent shots are placed directly through SetVsTarget(false, ...).
		if (opponentShotCount == 0) {
			opponentByArrow = false;
			opponentAimPending = true;
			opponentAimDelay = 1;
			playerAiming.Reset();
			ChangeState(GameState.Idle);
		} else {
			opponentByArrow = true;
			playerAiming.SetVsTarget(false, opponentOffset);
		}
		opponentShotCount++;
	}
	
	private void EndLevel() {
		levelEnded = true;
		int levelBig = GameVar.levelBig;
		int levelSmall = GameVar.levelSmall;
		DataLevel data = GameVar.dataLevel;
		
		switch (GameVar.gameMode) {
		case GameMode.Single:
			// Single mode keeps the best score. When the target is reached, it also records unlock
			// progress, pays the level's coin reward and stores the stars. In big level 0,
			// finishing at or past VS_UNLOCK_LEVEL also sets the Vs status to 0.
			int score = (int)GameVar.scoreCurrent;
			Debug.Log("level end score: " + score + " target: " + GameVar.scoreTarget);
			if (score > GameVar.GetLevelHighestScore(levelBig, levelSmall)) {
				GameVar.SetLevelHighestScore(levelBig, levelSmall, score);
			}
			if (score >= GameVar.scoreTarget) {
				GameVar.SetLevelSmallUnlockCount(levelBig, levelSmall);
				GameVar.SaveCoins(data.coinReward);
				GameVar.SetLevelSmallStarCount(levelBig, levelSmall, GetStarCount(data));
				if (levelBig == 0 && levelSmall >= Var.VS_UNLOCK_LEVEL) {
					GameVar.SetVSStatus(0);
				}
			}
			break;
		case GameMode.Reward:
			// Reward mode keeps the collected coins whatever the result, since it has no target.
			Debug.Log("reward level end coins: " + coinsCollected);
			GameVar.SaveCoins(coinsCollected);
			GameVar.SetLevelSmallUnlockCount(levelBig, levelSmall);
			break;
		case GameMode.Vs:
			Debug.Log("vs end: " + playerScore + " : " + opponentScore);
			// Only a strict win counts, so a tie pays nothing. A win stores difficulty + 1 as the
			// Vs status.
			if (playerScore > opponentScore) {
				GameVar.SetVSStatus(difficulty + 1);
				GameVar.SaveCoins(data.coinReward);
			}
			break;
		}
		
		// A non-zero arrow index is marked as used at every level end, whether the level was won
		// or lost.
		if (GameVar.GetArrowIndex() > 0) {
			GameVar.SetArrowUsed(GameVar.GetArrowIndex());
		}
		
		// Levels opened from the help button return to the menu scene and all others go to
		// SCENE_LEVEL, both by way of the loading scene.
		if (GameHelper.isTutorialFromHelpButton) {
			GameHelper.NEXTSCENE = GameHelper.SCENE_MENU;
		} else {
			GameHelper.NEXTSCENE = GameHelper.SCENE_LEVEL;
		}
		Application.LoadLevel(GameHelper.SCENE_LOADING);
	}
	
	/// <summary>
	/// Gives one star for passing plus one for each goal met, capped at 3, and skips goals whose
	/// requirement is 0. Example: with the 9 and 10 goals met, no bull's-eye goal, and 2 misses
	/// against a limit of 3, the count is 1+1+1+1 = 4, which is capped to 3.
	/// </summary>
	private int GetStarCount(DataLevel data) {
		int stars = 1;
		if (data.target9Count > 0 && count9 >= data.target9Count) {
			stars++;
		}
		if (data.target10Count > 0 && count10 >= data.target10Count) {
			stars++;
		}
		if (data.bullEyeCount > 0 && countBullEye >= data.bullEyeCount) {
			stars++;
		}
		if (data.missCount > 0 && countMiss <= data.missCount) {
			stars++;
		}
		return Mathf.Min(stars, 3);
	}
	
	/// <summary>
	/// Tutorial text shows only until the tutorial is marked seen, and never during the opponent's
	/// turn. Prepare shows step 0, Idle and StartTouching show step 1, and Touching shows step 2.
	/// Any other state hides the label.
	/// </summary>
	private void UpdateTutorial() {
		if (tutorialLabel == null) {
			return;
		}
		int step = -1;
		if (!GameHelper.isTutorialShowed && !opponentShot) {
			switch (arrowState) {
			case GameState.Prepare:
				step = 0;
				break;
			case GameState.Idle:
			case GameState.StartTouching:
				step = 1;
				break;
			case GameState.Touching:
				step = 2;
				break;
			}
		}
		if (step >= 0) {
			tutorialLabel.gameObject.active = true;
			tutorialLabel.text = Var.tutorialText[step];
		} else {
			tutorialLabel.text = string.Empty;
			tutorialLabel.gameObject.active = false;
		}
	}
}
