/*
 * Drives whole game scenes through simulated presses and drags, then checks result texts, scene
 * changes and saved progress. Build writes PlayerPrefs and GameVar, builds an inactive object tree
 * holding every reference the game scripts use, then activates it and runs one frame. Tap and
 * Shoot feed Input between frames, and Result waits for the score label. The constructor's
 * Host.Reset gives each test fresh statics, prefs and random seed, and a test that plays a second
 * level calls Host.Reset again before its second Build. Ends and Saved read where the scene went
 * and what was stored after the last shot.
 */
using System;
using UnityEngine;
using Xunit;

public class GameTests {
	GameConroller ctrl;
	PlayerAiming aim;
	PlayerChangeEquiptment pce;
	Transform target;
	Camera cam;
	UILabel result, tutorial;
	/// <summary>
	/// Screen point where every press starts; Shoot drags the pointer away from it.
	/// </summary>
	static readonly Vector3 touch = new Vector3(240, 400, 0);

	public GameTests() { Host.Reset(); }

	/// <summary>
	/// The extra component types go on before T; the object becomes a child of parent or, when
	/// parent is null, an inactive root.
	/// </summary>
	static T C<T>(string name, Transform parent, params Type[] more) where T : Component {
		return Host.Go(name, parent, more).AddComponent<T>();
	}

	/// <summary>
	/// A character body whose Animation holds four named clips; each float is that clip's length in
	/// seconds.
	/// </summary>
	GameObject Body(string name, Transform r) {
		PlayerAnimation p = C<PlayerAnimation>(name, r, typeof(Animation));
		p.gameController = ctrl;
		foreach ((string c, float t) in new[] { ("shejianposs", 1f), ("huxi", 1f), ("lagong", 0.4f), ("shejian", 0.3f) }) p.animation.AddClip(new AnimationClip { length = t }, c);
		return p.gameObject;
	}

	/// <summary>
	/// go must already carry an ArrowTypeChanger, or the first line throws; it gets an 'arrow'
	/// child as its default item and an 'arrowTail' child beside it.
	/// </summary>
	static Transform Arrow(GameObject go) {
		go.GetComponent<ArrowTypeChanger>().arrowDefault = Host.Go("arrow", go.transform);
		Host.Go("arrowTail", go.transform);
		return go.transform;
	}

	/// <summary>
	/// Prefs are written before GameVar.init so that init can read them, and the tuple sets mode,
	/// chapter, level and seed together; Build(GameMode.Single, 0, 15, 2, ("LevelCount0", 15))
	/// stores LevelCount0 = 15 and plays chapter 0, level 15 with seed 2.
	/// </summary>
	void Build(GameMode mode, int big, int small, int seed, params (string, int)[] prefs) {
		foreach ((string k, int v) in prefs) PlayerPrefs.SetInt(k, v);
		(GameVar.gameMode, GameVar.levelBig, GameVar.levelSmall, UnityEngine.Random.seed) = (mode, big, small, seed);
		GameVar.init();
		// The root stays inactive until Host.Activate below, so all wiring is finished before the
		// scene is switched on.
		Transform r = Host.Go("Game", null).transform;
		cam = C<Camera>("Camera", r, typeof(CameraMove));
		ctrl = C<GameConroller>("Controller", r);
		ctrl.soundManager = C<SoundManager>("Sound", r, typeof(AudioSource));
		ctrl.tutorialLabel = tutorial = C<UILabel>("Tutorial", r);
		TargetSetPosition t = ctrl.targetSetPosition = C<TargetSetPosition>("Target", r, typeof(ShakeEffect));
		target = t.transform;
		(t.gameController, t.targetStatic, t.targetDynamic, t.targetDynamicFrame) = (ctrl, Host.Go("static", target), Host.Go("dynamic", target), Host.Go("frame", target));
		t.targetReward = Host.Go("reward", target, typeof(BalloonPatternManager));
		// Nine balloon children in creation order; the reward test picks them with GetChild.
		for (int i = 0; i < 9; i++) Host.Go("balloon" + i, t.targetReward.transform);
		ctrl.playerAiming = aim = C<PlayerAiming>("Player", r, typeof(SphereCollider), typeof(PlayerChangeEquiptment));
		t.targetReward.GetComponent<BalloonPatternManager>().playerAiming = cam.GetComponent<CameraMove>().playerAiming = aim;
		(aim.cameraSlowMoveEffect, aim.mCamera, aim.gameController, aim.targetTransform) = (cam.GetComponent<CameraMove>(), cam, ctrl, target);
		ctrl.playerChangeEquiptment = pce = aim.GetComponent<PlayerChangeEquiptment>();
		(pce.playerAiming, pce.bowDefault, pce.bows, aim.arrowMaterials) = (aim, Host.Go("bow", aim.transform), new GameObject[5], new GameObject[5]);
		// Bow i gets a 'sign' child numbered i + 1 with a Renderer 0.82 ahead, and arrow look i
		// gets a 'type' child numbered i; the equipment test expects bow 1's 'sign2' and arrow 2's
		// 'type2'.
		for (int i = 0; i < 5; i++) {
			Host.Go("sign" + (i + 1), (pce.bows[i] = Host.Prefab("bow" + i)).transform, typeof(Renderer)).transform.localPosition = new Vector3(0, 0, 0.82f);
			Host.Go("type" + i, (aim.arrowMaterials[i] = Host.Prefab("arrow" + i)).transform);
		}
		aim.arrowTransform = Arrow(Host.Go("Arrow", r, typeof(ArrowTypeChanger)));
		aim.arrowTypeChangerList.Add(aim.arrowTransform.GetComponent<ArrowTypeChanger>());
		aim.arrowFollowSecond = C<ArrowFollow>("ArrowFollow", r, typeof(TrailRenderer), typeof(Rotator));
		(aim.arrowFollowSecond.arrow, aim.arrowFollowSecondRotator) = (aim.arrowTransform, aim.arrowFollowSecond.GetComponent<Rotator>());
		// The fired-arrow prefab: an inactive root registered through Host.Prefab, with the same
		// default item and tail children as the arrow in hand.
		aim.arrowObject = Arrow(Host.Prefab("ArrowPrefab", typeof(ArrowAuto), typeof(TrailRenderer), typeof(ArrowTypeChanger))).gameObject;
		aim.opponentCurve = AnimationCurve.Linear(0, 0, 1, 1);
		aim.playerMale = Body("Male", r);
		Host.Go("gebo", aim.playerMale.transform, typeof(SkinnedMeshRenderer));
		aim.playerFemale = Body("Female", r);
		(aim.playerBody, aim.playerArrowPackage, aim.handMaterials) = (Host.Go("Body", r), Host.Go("Package", r), new[] { new Material(), new Material() });
		aim.shoot_result = result = C<UILabel>("Result", r, typeof(TweenPosition), typeof(TweenAlpha), typeof(TweenScale));
		aim.textTimeCountingDown = C<UILabel>("Time", r);
		aim.spriteTimeCountingDown = C<UISprite>("TimeSprite", r);
		// Player and camera share one point and the target stands 10 units further along z at the
		// same height, so it lies straight ahead.
		cam.transform.position = aim.transform.position = new Vector3(0, 1.36f, 0);
		target.position = new Vector3(0, 1.36f, 10);
		aim.arrowTransform.position = new Vector3(0, 1.36f, 0.82f);
		// Activation comes last; loadedLevel is then set to the game scene and one frame runs
		// before the test's first input.
		Host.Activate(r.gameObject);
		Application.loadedLevel = GameHelper.SCENE_GAME;
		Host.Frames(1);
	}

	Vector3 Screen(Vector3 p) { return cam.WorldToScreenPoint(p); }
	Vector3 Centre { get { return target.position; } }
	/// <summary>
	/// The tests' own estimate of wind drift: the air speed beyond the equipped arrow's stability,
	/// signed and scaled by 0.061 along x. With an air speed of -3 and a stability of 1 it is
	/// (-0.122, 0, 0), so aiming at Centre - Wind shifts the aim 0.122 right; a stability at or
	/// above the air speed's size gives zero.
	/// </summary>
	Vector3 Wind { get { float w = GameVar.airSpeed; return Vector3.right * Math.Sign(w) * Mathf.Max(0, Mathf.Abs(w) - Var.arrowStability[GameVar.GetArrowIndex()]) * 0.061f; } }

	/// <summary>
	/// Press and release each get their own frame, so the game sees them in separate frames.
	/// </summary>
	void Tap() {
		Input.PressMouse(touch);
		Host.Frames(1);
		Input.ReleaseMouse();
		Host.Frames(1);
	}

	/// <summary>
	/// Waits up to 200 frames for the result label to get text, then taps once; when no text comes,
	/// it returns an empty string, still after the tap.
	/// </summary>
	string Result() {
		for (int i = 0; i < 200 && result.text == ""; i++) Host.Frames(1);
		string r = result.text;
		Tap();
		return r;
	}

	/// <summary>
	/// For 32 frames the pointer sits 30 times the on-screen error (p minus the last aim point)
	/// away from the touch point: an aim point 2 pixels left of p puts it at (300, 400). The drag
	/// follows the aim every frame until release, and then Result reads the shot.
	/// </summary>
	string Shoot(Vector3 p) {
		Input.PressMouse(touch);
		for (int i = 0; i < 32; i++) {
			Host.Frames(1);
			Input.mousePosition = touch + 30 * (Screen(p) - Screen(aim.getLastAimDirection()));
		}
		Input.ReleaseMouse();
		return Result();
	}

	/// <summary>
	/// Passes when the game went to scene 0 with GameHelper.NEXTSCENE equal to next.
	/// </summary>
	void Ends(int next) { Assert.Equal((0, next), (Application.loadedLevel, GameHelper.NEXTSCENE)); }
	(int, int, int, int) Saved(int big, int small) { return (GameVar.GetLevelSmallUnlockCount(big), GameVar.GetLevelSmallStarCount(big, small), GameVar.GetLevelHighestScore(big, small), GameVar.GetUserCoins()); }

	[Fact]
	public void SingleLevelScoresAimedShotsAndSavesThePass() {
		Build(GameMode.Single, 0, 15, 2, ("LevelCount0", 15));
		Tap();
		// Centre without wind correction is expected to give 9, one unit right a miss, and the
		// wind-corrected centre 10.
		Assert.Equal("9", Shoot(Centre));
		Assert.Equal("MISS", Shoot(Centre + Vector3.right));
		Assert.Equal("10", Shoot(Centre - Wind));
		// After three arrows loadedLevel is still 3, not yet the 0 that Ends checks.
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal("9", Shoot(Centre - Wind + 0.09f * Vector3.up));
		Ends(2);
		// The high score 28 is 9 + 0 + 10 + 9 from the four shots; the unlock count goes from the
		// pref's 15 to 16, with 3 stars and 80 coins.
		Assert.Equal((16, 3, 28, 80), Saved(0, 15));
		// Playing a second level needs a fresh Reset, which also wipes the prefs. A wind-corrected
		// centre shot in chapter 1, level 13 is expected to miss.
		Host.Reset();
		Build(GameMode.Single, 1, 13, 1);
		Tap();
		Assert.Equal("MISS", Shoot(Centre - Wind));
	}

	[Fact]
	public void VsOpponentAnswersEachArrowAndAWinOpensTheNextDifficulty() {
		Build(GameMode.Vs, 0, 0, 1, ("VS0", 1));
		Tap();
		// Each round reads two results: the player's shot first, then the opponent's answer, which
		// is expected between 3 and 7.
		for (int i = 0; i < 5; i++) {
			Assert.Equal("10", Shoot(Centre - Wind));
			Assert.InRange(int.Parse(Result()), 3, 7);
		}
		Ends(2);
		// Five 10s win the match: VS status 1 becomes true and 100 coins are paid.
		Assert.Equal((true, 100), (GameVar.GetVSStatus(1), GameVar.GetUserCoins()));
	}

	[Fact]
	public void VsOpponentsTotalBeatsAPlayerWhoScoresLess() {
		Build(GameMode.Vs, 0, 0, 1, ("VS0", 1));
		Tap();
		int opponent = 0;
		for (int i = 0; i < 5; i++) {
			// Only the first shot scores, so the player's total is 10, and the five opponent
			// answers are expected to sum to more.
			Assert.Equal(i == 0 ? "10" : "MISS", Shoot(i == 0 ? Centre - Wind : Centre + Vector3.right));
			opponent += int.Parse(Result());
		}
		Ends(2);
		Assert.True(opponent > 10);
		// The lost match opens nothing and pays nothing.
		Assert.Equal((false, 0), (GameVar.GetVSStatus(1), GameVar.GetUserCoins()));
	}

	[Fact]
	public void RewardBalloonsPayColourTimesChapterAndTheLastOneEndsTheLevel() {
		Build(GameMode.Reward, 1, 5, 1, ("LevelCount1", 5));
		Tap();
		// Children of the target's 'reward' object in creation order, so GetChild(4) is
		// 'balloon4'.
		Transform balloons = target.Find("reward");
		// The hit balloon is expected to report '+10*' and then be deactivated.
		Assert.Equal("+10*", Shoot(balloons.GetChild(4).position - Wind));
		Assert.False(balloons.GetChild(4).gameObject.active);
		// Shooting the other eight ends the level: the unlock count goes from the pref's 5 to 6,
		// and the coins reach 34.
		for (int i = 0; i < 9; i++) if (i != 4) Shoot(balloons.GetChild(i).position - Wind);
		Ends(2);
		Assert.Equal((6, 34), (GameVar.GetLevelSmallUnlockCount(1), GameVar.GetUserCoins()));
	}

	[Fact]
	public void EquippedBowArrowAndBowSightAreUsed() {
		// These prefs are read by GameVar.init inside Build: bow 1 bought and equipped, and
		// BuyArrow2 and BuyPart1 at 2.
		Build(GameMode.Single, 1, 13, 2, ("BuyBow1", 1), ("BowDefault", 1), ("BuyArrow2", 2), ("BuyPart1", 2));
		// The equipped bow is expected to replace the default one in place: still named 'bow',
		// still the player's only child, now holding bow 1's 'sign2'.
		Assert.Equal((aim.transform, "bow", 1), (pce.bowDefault.transform.parent, pce.bowDefault.name, aim.transform.childCount));
		Assert.NotNull(pce.bowDefault.transform.Find("sign2"));
		Assert.NotNull(aim.arrowTypeChangerList[0].arrowDefault.transform.Find("type2"));
		Tap();
		// Aimed one unit high without wind correction, this shot is still expected to score 10,
		// and afterwards part 1's status and its pref are both 0.
		Assert.Equal("10", Shoot(Centre + Vector3.up));
		Assert.Equal((0, 0), (GameVar.GetPartsStatus(1), PlayerPrefs.GetInt("BuyPart1")));
		Assert.Equal("10", Shoot(Centre));
		// Arrow 2's status stays 2 after two shots and reaches 0, pref included, once the level
		// has ended.
		Assert.Equal(2, GameVar.GetArrowStatus(2));
		Shoot(Centre);
		Shoot(Centre);
		Ends(2);
		Assert.Equal((0, 0), (GameVar.GetArrowStatus(2), PlayerPrefs.GetInt("BuyArrow2")));
	}

	[Fact]
	public void TutorialPromptsFollowTheStepsAndHelpReturnsToTheMenu() {
		// Set before Build; with it, the first prompt is expected to be showing after Build's
		// single frame.
		GameHelper.isTutorialFromHelpButton = true;
		Build(GameMode.Single, 0, 0, 1);
		Assert.Equal((Var.tutorialText[0], true), (tutorial.text, tutorial.gameObject.active));
		Tap();
		Assert.Equal(Var.tutorialText[1], tutorial.text);
		// A held press keeps prompt 1 for a frame and shows prompt 2 only after 20 more; the
		// release then clears and hides the label and leaves pref 'tutorial' at 0 until the result
		// comes.
		Input.PressMouse(touch);
		Host.Frames(1);
		Assert.Equal(Var.tutorialText[1], tutorial.text);
		Host.Frames(20);
		Assert.Equal(Var.tutorialText[2], tutorial.text);
		Input.ReleaseMouse();
		Host.Frames(1);
		Assert.Equal(("", false, 0), (tutorial.text, tutorial.gameObject.active, PlayerPrefs.GetInt("tutorial")));
		Result();
		// After the result the tutorial pref is 1, the controller is back in GameState.Idle, and
		// Ends(1) later expects NEXTSCENE 1, not the 2 of the other levels.
		Assert.Equal((1, GameState.Idle, false), (PlayerPrefs.GetInt("tutorial"), ctrl.arrowState, tutorial.gameObject.active));
		Shoot(Centre);
		Shoot(Centre);
		Ends(1);
	}

	[Fact]
	public void StarsCountTheGoalsMetAndLevelTenOpensVs() {
		Build(GameMode.Single, 0, 9, 1, ("LevelCount0", 9));
		Tap();
		// Level index 9 is played as a 10 and then two 8s, aimed 0.045 and 0.15 above the
		// wind-corrected centre; 2 stars and VS difficulty 0 opened are expected.
		Assert.Equal("10", Shoot(Centre - Wind + 0.045f * Vector3.up));
		Assert.Equal("8", Shoot(Centre - Wind + 0.15f * Vector3.up));
		Assert.Equal("8", Shoot(Centre - Wind + 0.15f * Vector3.up));
		Assert.Equal((2, true), (GameVar.GetLevelSmallStarCount(0, 9), GameVar.GetVSStatus(0)));
	}

	[Fact]
	public void QuiverAddsArrowsAndAFailedLevelSavesOnlyItsHighScore() {
		Build(GameMode.Single, 0, 0, 1, ("BuyPart0", 2));
		Tap();
		// With BuyPart0 at 2, the level is still running after one 10 and three misses (scene 3),
		// and only a fifth arrow ends it.
		Assert.Equal("10", Shoot(Centre));
		for (int i = 0; i < 3; i++) Assert.Equal("MISS", Shoot(Centre + Vector3.right));
		Assert.Equal(3, Application.loadedLevel);
		Shoot(Centre + Vector3.right);
		Ends(2);
		// The failed level stores only its high score of 10; unlock count, stars and coins stay 0.
		Assert.Equal((0, 0, 10, 0), Saved(0, 0));
	}
}
