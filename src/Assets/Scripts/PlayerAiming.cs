/*
 * Drives the player's bow aiming, shot resolution and the robot opponent's turn for one archery
 * scene. Input is routed through HandleTouchEvent, which moves the shared game state held by
 * gameController, and Update runs the per-state work each frame. Touch drags and a random idle
 * sway set a target velocity that UpdateArrowDirection eases toward and turns into a clamped look
 * direction. StartFire turns the last aim point into a wind-adjusted end point, scores it, and
 * chooses a flight effect; UpdateFiring then moves the arrow to that point before the Dead state
 * shows the result. In non-single modes, SetVsTarget and UpdateVSAiming rotate the player toward
 * the opponent's chosen point and then fire.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerAiming : MonoBehaviour
{
	public UILabel shoot_result;
	public UILabel textTimeCountingDown;
	public UISprite spriteTimeCountingDown;
	public GameConroller gameController;
	public Transform arrowTransform;
	private Transform arrowTail;
	public Transform targetTransform;
	public ArrowFollow arrowFollowSecond;
	PlayerAnimation playerAnimation;
	public CameraMove cameraSlowMoveEffect;
	
	ShakeEffect targetShakeEffect;

	TargetSetPosition targetSetPosition;
    Vector3 touchInitPos = new Vector3(); //记录屏幕按下时的触摸位置
    /// <summary>
    /// World position of the aiming sign, read after each aim update and during flight; StartFire
    /// projects it to screen space to find where the shot lands.
    /// </summary>
    Vector3 lastAimPosition;
    Vector3 aimVelocity = new Vector3(); //移动的移速过渡值
    Vector3 aimTargetVelocity = new Vector3(); //移动的目标移速
    /// <summary>
    /// Cap on the length of the aim velocity; touch offsets beyond aimTouchScale pixels are clamped
    /// to this length.
    /// </summary>
    float aimVelocityLength = 10f; //起始点到目标位置的最大距离
    float arrowLength = 0.82f;

    Vector3 targetAimPosition;
    /// <summary>
    /// Final landing point of the current shot after navigator snapping, wind drift or ground
    /// clipping; also returned as the flight end position.
    /// </summary>
    Vector3 targetAimAdjustPosition;
    Vector3 targetAimSpeed;

    public float aimTargetSpeed = 1;  //移动的目标速度值，数值越大则越快
    public float aimTouchScale = 300.0f; //起始点到触摸值最大的触摸距离
    public float flyingSpeed = 1.2f;
    Vector3 startArrowPosition;
    float timer;
    float arrowYOffset;

    /// <summary>
    /// Guards ArrowClone and ShowResult so the Dead state runs them only once per shot.
    /// </summary>
    bool showResulted = false; //是否已经计算完结果

    bool isHitGround;

    public float velocityMax = 25;
    public float speedRange = 20;
    public float maxSpeedRange = 80;
    public float touchScaleRange = 400;

    /// <summary>
    /// Drives flight progress from 0 to 1; it is set to null once the flight completes, so
    /// UpdateFiring then does nothing.
    /// </summary>
    Interpolator arrowInterpolator;

    public float TIME_TOTAL = 10.0f;
    
    SphereCollider mSphereCollider;
    
    public GameObject[] arrowMaterials;

    public Rotator arrowFollowSecondRotator;
    public List<ArrowTypeChanger> arrowTypeChangerList = new List<ArrowTypeChanger>();
    int equipArrowIndex = 0;

    /// <summary>
    /// Indexed by bow equip index and multiplied by 10 to get the aim easing speed, e.g. bow index
    /// 2 gives 1.2 * 10 = 12.
    /// </summary>
    float[] arrowAimSpeedRatio = new float[]{1.0f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f};
    int equipBowIndex = 0;
    
    public GameObject playerMale;
    public GameObject playerFemale;

    public GameObject playerBody;
    public GameObject playerArrowPackage;
    public Material[] handMaterials;
    SkinnedMeshRenderer handRenderer;

    Transform aimingSignTransform;
    bool hasEquipNavigator = false;

    bool hasEquipStabilizer = false;

    /// <summary>
    /// vs对手弓箭轨迹
    /// </summary>
    Vector3 posStart = new Vector3(0, 0, 0);
    Vector3 posEnd = new Vector3(0, 0, 1);
    Vector3 posHit = new Vector3(0, 0, 1);
    /// <summary>
    /// True while the opponent's shot is being aimed or flown; posStart, posEnd and posHit only
    /// feed the gizmo lines.
    /// </summary>
    bool isOpponentTurn = false;
    Vector3 opponentAimTargetOriginal;
    Vector3 opponentAimScreen;
    Vector3 opponentTargetPos;
    Vector3 opponentTargetStartEulerAngle = new Vector3();
    /// <summary>
    /// Horizontal wind drift for the opponent's shot; 0 when arrow stability outweighs the wind
    /// speed.
    /// </summary>
    float opponentAirEffect = 0;
    public Camera mCamera;

    public GameObject arrowObject;
    /// <summary>
    /// Every arrow copy spawned by ArrowClone or the opponent's turn; DestroyArrows removes them
    /// all.
    /// </summary>
    List<GameObject> arrows = new List<GameObject>();
    Vector3 opponentTargetEulerAngle;
    Interpolator opponentTargetInterpolater;
    public AnimationCurve opponentCurve;

    public int flyingEffect; // 0.发射长镜（最准确） 2.发射近距离（镜头聚焦） 4.发射无效（箭重力掉落）
    
    /// <summary>
    /// Set by StartFire so a shot fires only once; cleared again in the Prepare and Idle states.
    /// </summary>
    bool isShooting = false;

    /// <summary>
    /// -1 means a miss; otherwise a ring value from ResultCalc or a balloon reward from
    /// BalloonShoot.
    /// </summary>
    int score = 0;
    int balloonCount = 0;
    bool isTargetCenterShoot = false;
    bool isDistanceNotEnough = false;
    Vector3 arrowLastPosition;

    /// <summary>
    /// Small forward offset used by ResetPlayerAiming so the player faces almost straight down the
    /// z axis.
    /// </summary>
    Vector3 targetOffset = new Vector3(0.01f, 0.03f, 1);
	/// <summary>
	/// Must be called before aiming runs, since UpdateArrowDirection and CalculateVSTargetAngles
	/// read the aiming sign's position.
	/// </summary>
	public void SetAimingSignTransform(Transform aimSign) {
		aimingSignTransform = aimSign;
	}
	
    /// <summary>
    /// Caches components from the target and arrow, records the arrow's rest position for every
    /// shot, and loads tuning values from PlayerPrefs with defaults. Unity runs OnEnable after
    /// Awake, which replaces aimTargetSpeed with a bow-based value.
    /// </summary>
    void Awake()
    {
        targetShakeEffect = targetTransform.GetComponent<ShakeEffect>();
        targetSetPosition = targetTransform.GetComponent<TargetSetPosition>();
        arrowTail = arrowTransform.Find("arrowTail");
        timer = 0;

        shoot_result.text = string.Empty;

        startArrowPosition = arrowTransform.position;

        gameController.ChangeState(GameState.Prepare);
        aimTargetSpeed = PlayerPrefs.GetFloat("speed", 10);
        velocityMax = PlayerPrefs.GetFloat("maxSpeed", 40);
        aimTouchScale = PlayerPrefs.GetFloat("touchScale", 250);

        ShowArrowAndJoyStick(false);
        mSphereCollider = GetComponent<SphereCollider>();

        // Null entries are skipped; every changer receives the same arrow material set so
        // ChangeArrow can pick from it by index.
        foreach (ArrowTypeChanger item in arrowTypeChangerList)
        {
            if (item == null) continue;

            item.arrows = this.arrowMaterials;
        }
        playerAnimation = playerMale.GetComponent<PlayerAnimation>();
        handRenderer = playerMale.transform.Find("gebo").GetComponent<SkinnedMeshRenderer>();
    }

    public bool HasEquipNavigator()
    {
        return hasEquipNavigator;
    }

    public bool HasEquipStabilizer()
    {
        return hasEquipStabilizer;
    }

    public void SetHasEquipNavigator(bool use)
    {
        this.hasEquipNavigator = use;
    }

    /// <summary>
    /// The aim speed here uses the bow index plus one, so the eased aim is one tier faster; indices
    /// of 5 and above use a ratio of 1.5. ShowResult clears this flag and restores the normal speed
    /// after a shot.
    /// </summary>
    public void SetHasEquipStabilizer(bool use)
    {
        this.hasEquipStabilizer = use;
        if (use)
        {
            this.equipBowIndex = GameVar.GetBowEquipIndex() + 1;
            this.aimTargetSpeed = (equipBowIndex < 5 ? this.arrowAimSpeedRatio[equipBowIndex] : 1.5f) * 10;
        }
    }

    /// <summary>
    /// Reads the equipped bow and arrow, applies the arrow look to every changer, and sets the aim
    /// speed from the bow ratio. Both player models are hidden here; Update activates the right one
    /// on its next frame.
    /// </summary>
    void OnEnable()
    {        
        equipBowIndex = GameVar.GetBowEquipIndex();
        equipArrowIndex = GameVar.GetArrowIndex();
        ChangeArrowIndex(equipArrowIndex);
        aimTargetSpeed = arrowAimSpeedRatio[equipBowIndex] * 10;


        playerMale.SetActiveRecursively(false);
        playerFemale.SetActiveRecursively(false);
    }

    /// <summary>
    /// Stores the index for later arrow copies and applies it to each non-null changer in the list.
    /// </summary>
    public void ChangeArrowIndex(int arrowIndex)
    {
        equipArrowIndex = arrowIndex;

        foreach (ArrowTypeChanger item in arrowTypeChangerList)
        {
            if (item == null) continue;
            item.ChangeArrow(arrowIndex);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // In Prepare and Flying, character index 1 shows the female model and any other index
        // shows the male model with its body and quiver. The model is switched only when it is
        // inactive, so the cached PlayerAnimation always belongs to the visible model.
        if (gameController.arrowState == GameState.Prepare ||
            gameController.arrowState == GameState.Flying)
        {
            if (GameVar.GetCharacterIndex() == 1)
            {
                if (!playerFemale.active)
                {
                    playerFemale.SetActiveRecursively(true);
                    playerMale.SetActiveRecursively(false);
                    playerAnimation = playerFemale.GetComponent<PlayerAnimation>();
                }
            }
            else
            {
                if (!playerMale.active)
                {
                    playerMale.SetActiveRecursively(true);
                    playerFemale.SetActiveRecursively(false);
                    playerAnimation = playerMale.GetComponent<PlayerAnimation>();
                }
                playerBody.SetActiveRecursively(true);
                playerArrowPackage.SetActiveRecursively(true);
            }
        }
        else
        {
            // In the remaining states, only the male model is used, with its hand material swapped
            // to the one indexed by the character index.
            if (!playerMale.active)
            {
                handRenderer.material = handMaterials[GameVar.GetCharacterIndex()];
                playerMale.SetActiveRecursively(true);
                playerFemale.SetActiveRecursively(false);
                playerAnimation = playerMale.GetComponent<PlayerAnimation>();
            }

            if (gameController.arrowState == GameState.Flying)
            {
                playerBody.SetActiveRecursively(true);
                playerArrowPackage.SetActiveRecursively(true);
            }
            else
            {
                playerBody.SetActiveRecursively(false);
                playerArrowPackage.SetActiveRecursively(false);
            }
        }
        

        // Model switching above still runs while paused, but the countdown and the state work
        // below do not.
        if (gameController.paused) return;


        TimeCountingDown();

        switch (gameController.arrowState)
        {
            case GameState.Prepare:
                ShowArrowAndJoyStick(false);
                isShooting = false;
                break;
			case GameState.Idle:
                ShowArrowAndJoyStick(false);
				// Idle applies the random sway at half the easing rate used while touching.
				UpdateArrowDirection(0.5f);
				IdleAimVelocity(1);
                isShooting = false;
                break;
            case GameState.CameraMoveBack:
                ResetPlayerAiming();
                break;
            case GameState.Touching:
                ShowArrowAndJoyStick(false);
                // When the countdown runs out while the player is still holding, the shot fires on
                // its own.
                if (timer > TIME_TOTAL)
                {
                    //时间到，发射
                    StartFire();
                }
                break;
            case GameState.Flying:
                // The arrow appears and moves only after the fire animation has played. The second
                // follower trail shows only for the miss-by-gravity effect, since effects 0 and 2
                // hide it.
                if (playerAnimation.IsFireAnimationPlayed())
                {
                    arrowTransform.gameObject.SetActiveRecursively(true);
                    if (this.flyingEffect != 0 && this.flyingEffect != 2)
                    {
                        arrowFollowSecond.gameObject.SetActiveRecursively(true);
                        arrowFollowSecond.GetComponent<TrailRenderer>().time = 0.05f;

                    }
                    else
                    {
                        arrowFollowSecond.gameObject.SetActiveRecursively(false);
                    }
                    UpdateFiring();
                }
                break;
            case GameState.Dead:
                // On a miss, the arrow keeps drifting by the velocity StartFire stored in
                // targetAimSpeed until it drops to y = 0, and only the follower trail stays
                // visible.
                if (score == -1)
                {
                    if (arrowTransform.position.y > 0)
                    {
                        arrowTransform.position += Time.deltaTime * targetAimSpeed;
                        arrowFollowSecondRotator.enabled = true;
                    }
                    else
                    {
                        arrowFollowSecondRotator.enabled = false;
                    }

                    arrowTransform.gameObject.SetActiveRecursively(false);
                    arrowFollowSecond.gameObject.SetActiveRecursively(true);
                    arrowFollowSecond.GetComponent<TrailRenderer>().time = 0.5f;
                }
                else
                {
                    arrowFollowSecond.gameObject.SetActiveRecursively(false);
                    arrowTransform.gameObject.SetActiveRecursively(false);
                }

                // A copy of the arrow is left in place and the result is shown once; showResulted
                // then holds until the next StartFire.
                if (!showResulted)
                {
                    ArrowClone();
                    ShowResult(new Vector3(Screen.width / 2, Screen.height / 2 + 50, Camera.main.transform.position.z));
                }
                break;
        }

        // Runs after the state switch every frame that is not paused, and returns at once in
        // single mode.
        UpdateVSAiming();
    }

    /// <summary>
    /// Maps mouse or touch input to state changes. A press in Prepare goes to Idle, and a press in
    /// Idle records the start point and goes to StartTouching. Holding in StartTouching or Touching
    /// steers the aim; releasing in StartTouching cancels back to Idle; releasing in Touching
    /// fires. In Dead, a release after the result is shown clears the label and starts the camera
    /// return.
    /// </summary>
    public void HandleTouchEvent()
    {
        switch (gameController.arrowState)
        {
            case GameState.Prepare:
                if (Input.GetMouseButtonDown(0))
                {
                    gameController.ChangeState(GameState.Idle);
                }
                break;
            case GameState.Idle:
                if (Input.GetMouseButtonDown(0))
                {
                    RecordTouchStartPosition();
                    gameController.ChangeState(GameState.StartTouching);
                }
                break;
            case GameState.StartTouching:
                if (Input.GetMouseButtonUp(0))
                {
                    gameController.ChangeState(GameState.Idle);
                }

                if (Input.GetMouseButtonDown(0))
                {
                    RecordTouchStartPosition();
                }
                if (Input.GetMouseButton(0))
                {
                    UpdateAimVelocity(Input.mousePosition);
                    // Sway still runs while dragging, but IdleAimVelocity only picks a new random
                    // target once the eased velocity has reached the current one.
                    IdleAimVelocity(0.5f);
                    UpdateArrowDirection(1);
                }
                break;
            case GameState.Touching:
                    

                if (Input.GetMouseButtonDown(0))
                {
                    RecordTouchStartPosition();
                }

                if (Input.GetMouseButton(0))
                {
                    UpdateAimVelocity(Input.mousePosition);
                    IdleAimVelocity(0.5f);
                    UpdateArrowDirection(1);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    StartFire();
                }
                break;
            case GameState.Dead:

                if (showResulted && Input.GetMouseButtonUp(0))
                {
                    shoot_result.text = string.Empty;
                    
                    gameController.ChangeState(GameState.CameraMoveBack);
                }
                break;
        }
    }
    /// <summary>
    /// Storing a new start point also zeroes both velocities, so a new press never inherits motion
    /// from the last drag.
    /// </summary>
    void RecordTouchStartPosition()
    {
        Vector3 mousePosition = Input.mousePosition;
        touchInitPos.Set(mousePosition.x, mousePosition.y, 0);
        aimTargetVelocity.Set(0, 0, 0);
        aimVelocity.Set(0, 0, 0);
    }

    /// <summary>
    /// The timer only advances in Touching and is reset in the listed pre-touch states; other
    /// states leave it and the display unchanged.
    /// </summary>
    void TimeCountingDown()
    {
        switch (gameController.arrowState)
        {
            case GameState.Prepare:
            case GameState.Idle:
            case GameState.StartTouching:
            case GameState.CameraMoveBack:
                timer = 0;
                textTimeCountingDown.text = string.Format("{0:#.0}", TIME_TOTAL);
                spriteTimeCountingDown.fillAmount = 1.0f;
                break;
            case GameState.Touching:
                timer += Time.deltaTime;
                float timeLeft = TIME_TOTAL - timer;
                // Clamping keeps the fill amount in [0, 1] once the timer passes TIME_TOTAL.
                timeLeft = Mathf.Clamp(timeLeft, 0, TIME_TOTAL);

                spriteTimeCountingDown.fillAmount = timeLeft / TIME_TOTAL;

                // The "#" in the format drops the leading zero, so 0.5 would show as ".5";
                // prefixing '0' gives "0.5".
                if (timeLeft < 1)
                {
                    textTimeCountingDown.text = '0' + string.Format("{0:#.0}", timeLeft);
                }
                else
                {
                    textTimeCountingDown.text = string.Format("{0:#.0}", timeLeft);
                }
                break;
        }
    }

    /// <summary>
    /// Once the eased velocity is within 0.01 of its target, a new random target is picked in x and
    /// y within plus or minus aimVelocityLength * ratio / 20, e.g. plus or minus 0.5 with ratio 1,
    /// giving a slow wander.
    /// </summary>
    void IdleAimVelocity(float ratio)
    {
        if (Vector3.Distance(aimTargetVelocity, aimVelocity) < 0.01f)
        {
            float value = aimVelocityLength * ratio /20;
            aimTargetVelocity = new Vector3(
                UnityEngine.Random.Range(-value, value),
                UnityEngine.Random.Range(-value, value),
                0.0f
                );
        }
    }

    /// <summary>
    /// Scales the drag offset by aimVelocityLength / aimTouchScale. With a 150-pixel drag,
    /// aimTouchScale 250 and length 10, the target is 6 long (percent 0.6); a 500-pixel drag gives
    /// 20, which is clamped to length 10.
    /// </summary>
    void UpdateAimVelocity(Vector3 touchNowPos) //触摸后，由当前瞄标点和届勘值最大值的百分比
    {
        Vector3 touchRawOffset = touchNowPos - touchInitPos;
        aimTargetVelocity = aimVelocityLength * (touchRawOffset / aimTouchScale);
        aimTargetVelocity.z = 0.0f;
        float percent;
        if (aimTargetVelocity.magnitude > aimVelocityLength)
        {
            aimTargetVelocity = aimTargetVelocity.normalized * aimVelocityLength;
            percent = 1;
        }
        else
        {
            percent = aimTargetVelocity.magnitude / aimVelocityLength;
        }

        percent = Mathf.Clamp(percent, 0, 1);

        // Rebuilding from the normalized direction gives the same vector as above, capped at
        // aimVelocityLength; a zero offset stays zero.
        aimTargetVelocity = aimTargetVelocity.normalized * aimVelocityLength * percent;
    }

    /// <summary>
    /// Eases aimVelocity toward its target by ratio * aimTargetSpeed * deltaTime per frame (e.g. 1
    /// * 10 * 0.016 = 0.16). It then offsets a point 0.82 ahead of this object and turns the object
    /// to look at it.
    /// </summary>
    void UpdateArrowDirection(float ratio)
    {
        Vector3 arrowPosition = transform.position + transform.forward * arrowLength;

        aimVelocity = Vector3.Lerp(aimVelocity, aimTargetVelocity, ratio * aimTargetSpeed * Time.deltaTime);
        // The offset is tiny: with velocityMax 40 and aimVelocity.x 10 the look point moves 0.004.
        arrowPosition.x += velocityMax * 0.00001f * aimVelocity.x;
        arrowPosition.y += velocityMax * 0.00001f * aimVelocity.y;

        // These are world coordinates, so the look point is kept inside a fixed window whatever
        // the drag.
        arrowPosition.x = Mathf.Clamp(arrowPosition.x, -0.15f, 0.15f);
        arrowPosition.y = Mathf.Clamp(arrowPosition.y, 1.22f, 1.5f);

        transform.LookAt(arrowPosition);
        lastAimPosition = aimingSignTransform.position;
    }
    /// <summary>
    /// Draws the opponent ray (white), this object to the ray hit (green), and this object to the
    /// aiming sign (red) in the editor.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawLine(posStart, posEnd);
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, posHit);

        if (aimingSignTransform != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, aimingSignTransform.position);
        }
    }
    /// <summary>
    /// Starts a round: leaves the opponent's turn, refills the balloon count to 9, resets the arrow
    /// and aim, and removes all arrow copies.
    /// </summary>
    public void Init()
    {
        isOpponentTurn = false;
        balloonCount = 9;
        Reset();
        DestroyArrows();
    }

    public void DestroyArrows()
    {
        foreach (GameObject item in arrows)
        {
            UnityEngine.Object.Destroy(item);
        }
        arrows.Clear();
    }

    /// <summary>
    /// Finds the rotation that moves the aiming sign onto the opponent's wind-shifted aim point.
    /// Rotation is zeroed first so the local frame used below is the neutral one; SetVsTarget
    /// restores the rotation afterwards.
    /// </summary>
    void CalculateVSTargetAngles(Vector3 targetAimPos)
    {
        targetAimPos.x += opponentAirEffect * 0.061f;

        transform.localEulerAngles = new Vector3(0, 0, 0);
        // The point is projected to the screen and back at depth 0, and a ray is cast from the aim
        // point toward that result; the hit is kept for the gizmo lines.
        Vector3 opponentAimScreen = mCamera.WorldToScreenPoint(targetAimPos);
        opponentAimScreen.z = 0;

        opponentAimScreen = mCamera.ScreenToWorldPoint(opponentAimScreen);

        float distance = Vector3.Distance(transform.position, aimingSignTransform.position);

        // The sphere collider on this object is sized to the distance to the aiming sign.
        mSphereCollider.radius = distance;

        RaycastHit hit;
        if (Physics.Raycast(targetAimPos, opponentAimScreen - targetAimPos, out hit, 1000f))
        {
            posStart = targetAimPos;
            posEnd = opponentAimScreen;
            posHit = hit.point;
        }

        // Both points are taken into local space and split into XZ parts for yaw and YZ parts for
        // pitch.
        Vector3 vecStart = transform.worldToLocalMatrix.MultiplyPoint3x4(aimingSignTransform.position);
        Vector3 vecEnd = transform.worldToLocalMatrix.MultiplyPoint3x4(hit.point);

		Vector3 startNorFlat = new Vector3(vecStart.x, 0, vecStart.z);
        Vector3 endNorFlat = new Vector3(vecEnd.x, 0, vecEnd.z);

        Vector3 startWFlat = new Vector3(0, vecStart.y, vecStart.z);
        Vector3 endWFlat = new Vector3(0, vecEnd.y, vecEnd.z);

 		// The dot products are clamped to [-1, 1] so Acos never gets a value outside its domain
 		// from rounding.
 		float agnleX = Mathf.Clamp(Vector3.Dot(startNorFlat.normalized, endNorFlat.normalized), -1, 1);
        float agnleY = Mathf.Clamp(Vector3.Dot(startWFlat.normalized, endWFlat.normalized), -1, 1);

        float diffX = Mathf.Acos(agnleX) * Mathf.Rad2Deg;
        float diffY = Mathf.Acos(agnleY) * Mathf.Rad2Deg;

        opponentTargetEulerAngle = new Vector3(
            MathUtil.ClampAngle(-diffY, -180, 180),
            MathUtil.ClampAngle(diffX, -180, 180),
            0);
    }

    /// <summary>
    /// Starts the opponent's turn for aim offset aimPos relative to the target. On the first shot
    /// it computes the aim angles and a random 2 to 5 second swing (Random.value is in [0, 1]) and
    /// enters StartTouching; otherwise it launches an auto arrow at once.
    /// </summary>
    public void SetVsTarget(bool isOpponentFirstShoot, Vector3 aimPos)
    {
        isOpponentTurn = true;

        opponentAimTargetOriginal = aimPos;
        Vector3 localEulerAngles = transform.localEulerAngles;
        Vector3 targetAimPos = targetTransform.position + aimPos;
        
        

        opponentTargetPos = targetAimPos;

        //airstability and navigation
        opponentAirEffect = Mathf.Abs(GameVar.airSpeed) - Var.arrowStability[equipArrowIndex];
        if (opponentAirEffect < 0)
            opponentAirEffect = 0;
        else
            opponentAirEffect *= (GameVar.airSpeed < 0 ? 1: -1);

        if (isOpponentFirstShoot)
        {
            CalculateVSTargetAngles(targetAimPos);

            if (opponentTargetInterpolater == null)
            {
                opponentTargetInterpolater = Interpolator.CREATE(Interpolator.EaseType.Linear, 0.0f, 1.0f,1f);
            }
            opponentTargetInterpolater.Init(0.0f, 1.0f, UnityEngine.Random.value * 3 + 2);

            gameController.ChangeState(GameState.StartTouching);
        }
        else
        {
            GameObject arrowNew = Instantiate(arrowObject) as GameObject;
            posStart = targetAimPos;


            arrowNew.GetComponent<TrailRenderer>().time = 0.5f;
            ArrowTypeChanger type = arrowNew.GetComponent<ArrowTypeChanger>();
            type.arrows = arrowMaterials;
            type.ChangeArrow(equipArrowIndex);

            ArrowAuto arrow = arrowNew.GetComponent<ArrowAuto>();
            // VSAddScore is called by name when this arrow finishes flying.
            arrow.SetOnFinished(new EventDelegate(this, "VSAddScore"));
            // The arrow starts 10 units short of the aim point along the line from the rest
            // position: start z 0 and target z 50 give t = 0.8, i.e. z = 40.
            arrow.Init(this.gameController, targetTransform, Vector3.Lerp(startArrowPosition, targetAimPos, 1 - 10 / (targetAimPos.z - startArrowPosition.z)), targetAimPos, 0.3f);
            arrowNew.transform.LookAt(targetAimPos);
            arrows.Add(arrowNew);
        }
        // Restores the rotation CalculateVSTargetAngles zeroed, and stores it wrapped to [-180,
        // 180] as the start of the swing.
        transform.localEulerAngles = localEulerAngles;
        opponentTargetStartEulerAngle.x = MathUtil.ClampAngle(localEulerAngles.x, -180, 180);
        opponentTargetStartEulerAngle.y = MathUtil.ClampAngle(localEulerAngles.y, -180, 180);
        opponentTargetStartEulerAngle.z = localEulerAngles.z;
    }

    /// <summary>
    /// Scores the opponent's point, gives every arrow copy the score, and shakes the target and
    /// plays a sound unless it was a miss, then shows the result.
    /// </summary>
    public void VSAddScore()
    {
        score = ResultCalc(opponentTargetPos);
        if (score != -1)
        {
            gameController.soundManager.PlaySound(SoundIds.SOUND_TARGET);
        }

        ArrowAuto arrow;
        foreach (GameObject item in arrows)
        {
            if (item == null) continue;
            arrow = item.GetComponent<ArrowAuto>();
            arrow.SetOffset(score, targetAimSpeed);
        }

        if (score != -1)
        {
            this.targetShakeEffect.Shake();
        }

        ShowResult(new Vector3(Screen.width / 2, Screen.height / 2 + 50, Camera.main.transform.position.z));
    }

    /// <summary>
    /// Swings the player from the stored start angles toward the computed angles along
    /// opponentCurve. It needs the interpolator created by SetVsTarget's first shot, and fires once
    /// the swing completes.
    /// </summary>
    public void UpdateVSAiming()
    {
        if (GameVar.gameMode == GameMode.Single) return;

        if (!isOpponentTurn || isShooting) return;

        opponentTargetInterpolater.Update();

        float angleNormal = opponentTargetInterpolater.Get();

        // For a moving target, the aim angles are recomputed each frame from the current target
        // position.
        if (targetSetPosition.GetTargetType() == LevelLoader.TARGET_TYPE_DYNAMIC)
        {
            Vector3 targetAimPos = targetTransform.position + opponentAimTargetOriginal;
            CalculateVSTargetAngles(targetAimPos);
        }

        transform.localEulerAngles = MathUtil.LerpX(opponentTargetStartEulerAngle, opponentTargetEulerAngle, opponentCurve.Evaluate(angleNormal));

        if (opponentTargetInterpolater.IsCompleted())
        {

            StartFire();
        }
    }

    /// <summary>
    /// Leaves a copy of the flown arrow at its final position and rotation, including the tail. The
    /// copy, its tail and default arrow mesh are put on layer 0, and it is given the shot's score,
    /// or -1 in Reward mode.
    /// </summary>
    void ArrowClone()
    {
        
        GameObject arrowNew = Instantiate(arrowObject) as GameObject;
        arrowNew.layer = 0;
        arrowNew.transform.position = arrowTransform.position;
        arrowNew.transform.rotation = arrowTransform.rotation;
        ArrowTypeChanger type = arrowNew.GetComponent<ArrowTypeChanger>();
        type.arrows = arrowMaterials;
        type.ChangeArrow(equipArrowIndex);
        ArrowAuto arrow = arrowNew.GetComponent<ArrowAuto>();
        arrow.targetTransform = targetTransform;
        arrow.gameController = this.gameController;
        if (GameVar.gameMode == GameMode.Reward)
        {
            arrow.SetOffset(-1, targetAimSpeed);
        }
        else
        {
            arrow.SetOffset(score, targetAimSpeed);
        }
        Transform copyArrowTail = arrowNew.transform.Find("arrowTail");
        copyArrowTail.gameObject.layer = 0;
        copyArrowTail.position = arrowTail.position;
        copyArrowTail.rotation = arrowTail.rotation;
        if (type.arrowDefault != null)
        {
            type.arrowDefault.gameObject.layer = 0;
        }
        arrows.Add(arrowNew);
    }

    public Vector3 GetFlyingStartPosition()
    {
        return startArrowPosition;
    }

    public Vector3 GetFlyingEndPosition()
    {
        return targetAimAdjustPosition;
    }

    public bool IsTargetCenterShoot()
    {
        return isTargetCenterShoot;
    }

    public bool IsDistanceNotEnough()
    {
        return isDistanceNotEnough;
    }

	/// <summary>
	/// Resolves one shot. A target beyond the bow distance plus 1 is a miss and the arrow lands
	/// short at bow distance. Opponent shots go to the stored aim point; player shots go to the
	/// projected aim point, snapped to the target by the navigator or drifted by wind. It then
	/// scores the point, picks a flight effect and timer, and enters Flying.
	/// </summary>
	void StartFire()
	{
        if (isShooting) return;

        isShooting = true;
        if (Var.bowDistance[equipBowIndex] + 1 < targetTransform.position.z)
        {
            score = -1;
            isDistanceNotEnough = true;
        }
        else
        {
            isDistanceNotEnough = false;
        }

        if (GameVar.gameMode == GameMode.Vs && isOpponentTurn) //是否是对战机器人的回合
        {
            targetAimAdjustPosition = opponentAimTargetOriginal + targetTransform.position;
            // The opponent's shot ignores the distance limit, so the -1 set above is replaced by
            // ResultCalc below.
            isDistanceNotEnough = false;
        }
        else
        {
            // The last aim position is projected to the screen and back at the target's depth,
            // giving the point on the view ray near the target's distance.
            Vector3 mousePositionScreen = Camera.main.WorldToScreenPoint(this.lastAimPosition);

            mousePositionScreen.z = targetTransform.position.z;
            targetAimPosition = Camera.main.ScreenToWorldPoint(mousePositionScreen);

            if (isDistanceNotEnough)
            {
                targetAimPosition.z = Var.bowDistance[equipBowIndex];
            }
            else
            {
                targetAimPosition.z = targetTransform.position.z;
            }

            if (GameVar.gameMode != GameMode.Reward && hasEquipNavigator && !isDistanceNotEnough)
            {
                targetAimPosition = targetTransform.position;
                targetAimAdjustPosition.Set(targetAimPosition.x, targetAimPosition.y, targetAimPosition.z);
            }
            else
            {
                // Wind drift is how much |airSpeed| exceeds arrow stability, shifted in x by 0.061
                // per unit: airSpeed 4 and stability 1.5 give 2.5, i.e. 0.1525.
                float airEffect = Mathf.Abs(GameVar.airSpeed) - Var.arrowStability[equipArrowIndex];
                if (airEffect < 0)
                    airEffect = 0;
                else
                    airEffect *= (GameVar.airSpeed < 0 ? -1: 1);

                targetAimAdjustPosition.Set(targetAimPosition.x + airEffect * 0.061f, targetAimPosition.y, targetAimPosition.z);
            }
            // An arrow is used up only for the player's shots.
            gameController.AddArrow(-1);
        }


        showResulted = false;

        arrowTransform.position = startArrowPosition;

        arrowTransform.rotation = Quaternion.LookRotation(targetAimAdjustPosition - startArrowPosition);
        Vector3 targetPosition = new Vector3(targetAimAdjustPosition.x, targetAimAdjustPosition.y, targetTransform.position.z);
        if (!isDistanceNotEnough)
        {
            score = ResultCalc(targetPosition);
        }

        if (score != -1)
        {
            isTargetCenterShoot = IsTargetCenter(targetPosition);
            // A bullseye or the last arrow gets the long camera effect 0; other hits get effect 2.
            if (isTargetCenterShoot || gameController.IsLastArrow(score))
            {
                gameController.soundManager.PlaySound(SoundIds.SOUND_SHOOT_LONG);
                this.flyingEffect = 0;
            }
            else
            {
                gameController.soundManager.PlaySound(SoundIds.SOUND_SHOOT);
                this.flyingEffect = 2;
            }

            // Flight time grows with target distance: z = 30 gives 0.4 * 30 / 20 = 0.6 seconds.
            float flyingTime = 0.4f * targetTransform.position.z / 20;
            arrowInterpolator = Interpolator.CREATE(Interpolator.EaseType.Linear, 0.0f, 1.0f, flyingTime);
            cameraSlowMoveEffect.InitSlowEffect(flyingEffect, flyingTime);
            Debug.Log("-flyingEffect:" + flyingEffect);
            // The flight is pre-advanced, 40% for effect 0 and 2% for effect 2, so the arrow
            // starts partway along.
            if (flyingEffect == 0)
            {
                arrowInterpolator.Update(flyingTime * 0.4f);
            }
            else if (flyingEffect == 2)
            {
                arrowInterpolator.Update(flyingTime * 0.02f);
            }
        }
        else
        {
            gameController.soundManager.PlaySound(SoundIds.SOUND_SHOOT);
            float flyingTime = 0.5f;
            if (isDistanceNotEnough) //效果-镜头效果4，距离不足时，增加射偏效果：重力
            {
                this.flyingEffect = 4;
            }
            else
            {
                this.flyingEffect = 2;
            }
            // On a miss, targetAimSpeed is reused as a velocity vector that the Dead state uses to
            // keep the arrow drifting; ShowResult (stabilizer) or OnEnable set the aim speed
            // again.
            this.targetAimSpeed = 0.3f * (targetAimAdjustPosition - startArrowPosition) / flyingTime;
            
            if (targetAimAdjustPosition.y < 0)
            {
                // 计算y = 0时的xz坐标
                float percent = startArrowPosition.y / (startArrowPosition.y - targetAimAdjustPosition.y);
                // Cuts the path where it crosses y = 0: start y 1.4 and end y -0.6 give percent
                // 1.4 / 2.0 = 0.7.
                targetAimAdjustPosition = MathUtil.LerpX(startArrowPosition, targetAimAdjustPosition, percent);
                isHitGround = true;
            }
            else
            {
                isHitGround = false;
            }
            arrowInterpolator = Interpolator.CREATE(Interpolator.EaseType.Linear, 0.0f, 1.0f, flyingTime);
            cameraSlowMoveEffect.InitSlowEffect(flyingEffect, flyingTime);
            arrowInterpolator.Update(flyingTime * 0.02f);
            
        }
        gameController.ChangeState(GameState.Flying);
	}

    public bool isArrowHitGround()
    {
        return isHitGround;
    }

    //轨迹计算，目标位置，目标轨迹点
    void UpdateFiring()
    {
        // Moves the arrow one frame along its flight and faces it along its motion.
        // targetAimPosition itself is pulled toward the adjusted end point by the progress each
        // frame, so the path bends onto the final point by the end.
        if (arrowInterpolator == null) return;

        arrowInterpolator.Update();
        
        float percentage = arrowInterpolator.Get();
        
        targetAimPosition = Vector3.Lerp(targetAimPosition, targetAimAdjustPosition, percentage);

        Vector3 interpoW = Vector3.Lerp(startArrowPosition, targetAimPosition, percentage);
        if (this.flyingEffect == 4) //落地效果
        {
            // Effect 4 adds a bump 2(p - p²) that peaks at 0.5 when p = 0.5, while the base height
            // fades by (1 - p), so the arrow ends at y = 0.
            float y = 2 * (percentage - percentage * percentage);
            Vector3 interpoW2 = new Vector3(interpoW.x, y + interpoW.y * (1 - percentage), interpoW.z);
            arrowTransform.rotation = Quaternion.LookRotation(interpoW2 - arrowTransform.position);
            arrowTransform.position = interpoW2;
            lastAimPosition = interpoW2;
        }
        else
        {
            arrowTransform.rotation = Quaternion.LookRotation(interpoW - arrowTransform.position);
            arrowTransform.position = interpoW;
            lastAimPosition = interpoW;
        }
        cameraSlowMoveEffect.SlowUpdate(percentage);
        // At the end of the flight, hit sounds play outside Reward mode, a perfect sound plays for
        // a centre 10, and the game enters Dead.
        if (arrowInterpolator.IsCompleted())
        {
            arrowInterpolator = null;
            if (GameVar.gameMode == GameMode.Reward)
            {

            }
            else
            {
                if (score != -1)
                {
                    gameController.soundManager.PlaySound(SoundIds.SOUND_TARGET);
                }
                if (score == 10 && isTargetCenterShoot)
                {
                    gameController.soundManager.PlaySound(SoundIds.SOUND_PREFECT);
                }
            }
            gameController.ChangeState(GameState.Dead);
            Debug.Log("=== " + interpoW.x + "  " + interpoW.y + "  " + interpoW.z);
            Debug.Log("=== " + targetAimPosition.x + "  " + targetAimPosition.y + "  " + targetAimPosition.z);
            if (score != -1)
            {
                targetShakeEffect.Shake();
            }
        }
    }

    /// <summary>
    /// 前置摄像机显示，瞄准使用
    /// </summary>
    /// <returns></returns>
    public Vector3 getLastAimDirection()

    {
        // Updated during aiming and flight, so it also follows the arrow while it flies.
        return lastAimPosition;
    }


    /// <summary>
    /// Hides the arrow and its follower, returns the arrow to its rest pose facing the target, and
    /// resets the aim.
    /// </summary>
    public void Reset()
    {
        arrowTransform.gameObject.SetActiveRecursively(false);
        arrowTransform.position = startArrowPosition;
        arrowTransform.rotation = Quaternion.LookRotation(targetTransform.position - arrowTransform.position);
        arrowFollowSecond.gameObject.SetActiveRecursively(false);
        ResetPlayerAiming();
    }

    /// <summary>
    /// Zeroes both aim velocities so no drift carries into the next shot.
    /// </summary>
    private void ResetPlayerAiming()
    {
        aimVelocity = new Vector3(0, 0, 0);
        aimTargetVelocity = new Vector3(0, 0, 0);
        transform.LookAt(transform.position + targetOffset);
    }

    /// <summary>
    /// Scores by distance from the target centre in rings 0.061 wide: under 0.061 gives 10, and 0.1
    /// gives 9 (first passing i = 2). Anything at 0.61 or more, and every shot in Reward mode,
    /// gives -1.
    /// </summary>
    int ResultCalc(Vector3 aimPos)
    {
        if (GameVar.gameMode == GameMode.Reward)
        {
            return -1;
        }
        float distance = Vector3.Distance(targetTransform.position, aimPos);

        Debug.Log("result calc: " + distance);
        for (int i = 1; i < 11; i++)
        {
            if (distance < 0.061f * i)
            {
                return 11 - i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Centre hits need a distance under 0.031, about half the innermost ring.
    /// </summary>
    bool IsTargetCenter(Vector3 aimPos)
    {
        float distance = Vector3.Distance(targetTransform.position, aimPos);

        if (distance < 0.031)
        {
            return true;
        }
        return false;
    }

    public int GetBalloonCount()
    {
        return balloonCount;
    }

    /// <summary>
    /// Balloon colour 0 pays 5x the reward coin scale, 1 pays 2x, 2 pays 1x, and any other colour
    /// scores -1; each call uses up one balloon.
    /// </summary>
    public void BalloonShoot(int color)
    {
        Debug.Log("<<<<<<<<<<<<<<<<<<balloon shoot!!!!!!!>>>>>>>>>>>>>>>>>>>>>>" + color);
        balloonCount--;
        int scale = gameController.GetRewardCoinScale();
        if (color == 0)
        {
            score = 5 * scale;
        }
        else if (color == 1)
        {
            score = 2 * scale;
        }
        else if (color == 2)
        {
            score = 1 * scale;
        }
        else
        {
            score = -1;
        }
    }
    /// <summary>
    /// Shows the score label, adds the score to the game (including -1), and restarts the label's
    /// position, alpha and scale tweens. In Reward mode, any score of 0 or less shows MISS;
    /// elsewhere only -1 does.
    /// </summary>
    void ShowResult(Vector3 aimPos)
    {
        showResulted = true;

        if (GameVar.gameMode == GameMode.Reward)
        {
            if (score <= 0)
            {
                shoot_result.text = "MISS";
            }
            else
            {
                shoot_result.text = "+" + score + "*";
            }
        }
        else
        {
            if (score == -1)
            {
                shoot_result.text = "MISS";
            }
            else
            {
                shoot_result.text = string.Empty + score;
            }
        }
        gameController.AddScore(score);

        // Stabilizer and navigator last one shot: each is cleared, its equip status is written
        // back, and the aim speed returns to the bow's normal ratio.
        if (hasEquipStabilizer)
        {
            hasEquipStabilizer = false;
            GameVar.SetEquipStatus(2, Var.EQUIP_STABILITY_INDEX, 0);
            equipBowIndex = GameVar.GetBowEquipIndex();
            aimTargetSpeed = arrowAimSpeedRatio[equipBowIndex] * 10;
        }
        if (hasEquipNavigator)
        {
            hasEquipNavigator = false;
            GameVar.SetEquipStatus(2, Var.EQUIP_NAVIGATOR_INDEX, 0);
        }
        shoot_result.gameObject.active = true;
        shoot_result.transform.localPosition = aimPos;

        TweenPosition posTween = shoot_result.GetComponent<TweenPosition>();
        TweenAlpha alphaTween = shoot_result.GetComponent<TweenAlpha>();
        TweenScale scaleTween = shoot_result.GetComponent<TweenScale>();

        posTween.ResetToBeginning();
        alphaTween.ResetToBeginning();
        scaleTween.ResetToBeginning();

        posTween.PlayForward();
        alphaTween.PlayForward();
        scaleTween.PlayForward();
        Debug.Log("result: " + shoot_result.text +" targetTransform:" + targetTransform.position + " aimPos:" + targetAimPosition + "  " + Time.time);
    }

    /// <summary>
    /// The arrow's activation changes only when it differs from the request, while the follower is
    /// always set.
    /// </summary>
    void ShowArrowAndJoyStick(bool arrowShow)
    {
        if (arrowTransform.gameObject.active != arrowShow)
            arrowTransform.gameObject.SetActiveRecursively(arrowShow);
        arrowFollowSecond.gameObject.SetActiveRecursively(arrowShow);
    }
}
