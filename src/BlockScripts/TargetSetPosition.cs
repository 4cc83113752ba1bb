/*
 * Moves a level's target sideways and picks which of its visual variants is shown. InitPositions
 * reads the current level data and game mode, then sets the base X, the offset and the speed, and
 * activates the static, dynamic or reward object through SetTargetDynamic. While the game
 * controller is not paused and the arrow is in a pre-shot state, each Update swings the target
 * back and forth around its base X. Once the state is Dead, Update runs the attached shake effect
 * instead.
 */
using UnityEngine;

public class TargetSetPosition : MonoBehaviour {
	/// <summary>
	/// Half-width of the swing, so the offset is kept between -2.5 and 2.5 around startX.
	/// </summary>
	private float moveMaxX = 2.5f;
	public float targetPositionZ = 30.0f;
	public float speedX;
	
	/// <summary>
	/// Displacement from startX; Update always writes position X as startX plus this value.
	/// </summary>
	private float moveOffsetX;
	
	public GameConroller gameController;
	
	private ShakeEffect shakeEffect;
	
	public GameObject targetStatic;
	// The main part of dynamic target.
	public GameObject targetDynamic;
	// The frame of dynamic target.
	public GameObject targetDynamicFrame;
	public GameObject targetReward;
	
	private int targetType;

	void Awake() {
		shakeEffect = GetComponent<ShakeEffect>();
	}
	
	void Update() {
		if (gameController.paused) {
			return;
		}
		
		switch (gameController.arrowState) {
		case GameState.Prepare:
		case GameState.Idle:
		case GameState.StartTouching:
		case GameState.Touching:
			// Ping-pong motion: with speedX 1 and offset 2.4, a 0.2 s frame gives 2.6, which is
			// past 2.5, so the speed flips to -1 and the offset is clamped back to 2.5.
			moveOffsetX += Time.deltaTime * speedX;
			if (speedX > 0 && moveOffsetX > moveMaxX) {
				speedX = -speedX;
				moveOffsetX = moveMaxX;
			} else if (speedX < 0 && moveOffsetX < -moveMaxX) {
				speedX = -speedX;
				moveOffsetX = -moveMaxX;
			}
			// Only X changes here; Y and Z keep whatever InitPositions set.
			transform.position = new Vector3(startX + moveOffsetX, transform.position.y,transform.position.z);
			break;
		case GameState.Dead:
			shakeEffect.Act();
			break;
		}
	}
	
	public int GetTargetType() {
		return targetType;
	}
	
	private float startX;

	/// <summary>
	/// Stores the type for GetTargetType and activates one of the static, dynamic and reward
	/// objects, with the frame following the dynamic one; any other value only changes the stored
	/// type.
	/// </summary>
	private void SetTargetDynamic(int type) {
		targetType = type;
		Debug.Log("set target dynamic:" + type);
		if (type == LevelLoader.TARGET_TYPE_DYNAMIC) {
			targetDynamicFrame.SetActiveRecursively(true);
			targetDynamic.SetActiveRecursively(true);
			targetStatic.SetActiveRecursively(false);
			targetReward.SetActiveRecursively(false);
			targetDynamicFrame.transform.position = transform.position;
		} else if (type == LevelLoader.TARGET_TYPE_STATIC) {
			targetDynamicFrame.SetActiveRecursively(false);
			targetDynamic.SetActiveRecursively(false);
			targetReward.SetActiveRecursively(false);
			targetStatic.SetActiveRecursively(true);
		} else if (type == 2) {
			targetDynamicFrame.SetActiveRecursively(false);
			targetDynamic.SetActiveRecursively(false);
			targetStatic.SetActiveRecursively(false);
			targetReward.SetActiveRecursively(true);
		}
	}
	
	public void InitPositions() {
		// Reward mode centres the target at X 0 with zero speed, so Update leaves it still, and
		// shows the reward object with a freshly set up balloon pattern.
		if (GameVar.gameMode == GameMode.Reward) {
			moveOffsetX = 0;
			startX = 0;
			speedX = 0;
			transform.position = new Vector3(0, transform.position.y, GameVar.dataLevel.targetPosY);
			SetTargetDynamic(2);
			targetReward.GetComponent<BalloonPatternManager>().InitPattern();
		} else {
			if (GameVar.dataLevel == null) {
				return;
			}
			speedX = GameVar.dataLevel.targetMoveSpeedX;
			targetPositionZ = GameVar.dataLevel.targetPosY;
			// Static levels keep startX at 0 and put the configured X into the offset, so the same
			// startX plus offset sum in Update lands on targetPosX.
			if (GameVar.dataLevel.targetType == LevelLoader.TARGET_TYPE_STATIC) {
				moveOffsetX = GameVar.dataLevel.targetPosX;
				startX = 0;
				// Static target
				transform.position = new Vector3(GameVar.dataLevel.targetPosX, transform.position.y,targetPositionZ);
				SetTargetDynamic(LevelLoader.TARGET_TYPE_STATIC);
			} else {
				// Moving levels use the configured X as the centre of the swing and start with no
				// offset.
				startX = GameVar.dataLevel.targetPosX;
				moveOffsetX = 0;
				transform.position = new Vector3(startX, transform.position.y,targetPositionZ);
				SetTargetDynamic(LevelLoader.TARGET_TYPE_DYNAMIC);
			}
		}
	}
}
