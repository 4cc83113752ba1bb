/*
 * Drives the main menu. On load it picks a random background scene, initialises global game state
 * and level data, wires every menu button to OnButtonClick and sets the music and sound icons.
 * Each frame, Update refreshes the on-sale countdown, shows the platform feature view once its
 * timer runs out, schedules the daily bonus panel once and sends the back key to the topmost open
 * panel. Panels open and close through ShowPanel, while play, shop and help set shared GameHelper
 * and GameVar fields before loading another scene.
 */
using UnityEngine;

public class MenuScene : MonoBehaviour, OnButtonClickListener {
	/// <summary>
	/// Button ids given to GameHelper.InitButtonClickListener and handed back through
	/// OnButtonClick.
	/// </summary>
	private const int BUTTON_PLAY = 0, BUTTON_VS = 1, BUTTON_MOREGAMES = 2, BUTTON_RATE = 5, BUTTON_HELP = 6, BUTTON_MUSIC = 7, BUTTON_SOUND = 8, BUTTON_DAILYBONUS = 9, BUTTON_ONSALE = 10, BUTTON_SHOP = 11;
	/// <summary>
	/// Panel ids for ShowPanel; public so OnSaleManager can open the purchase panel.
	/// </summary>
	public const int PANEL_DAILY_BONUS = 0, PANEL_ONSALE = 1, PANEL_PURCHASE = 2;
	
	public GameObject buttonPlay, buttonVS, buttonMoreGames, buttonRate, buttonHelp, buttonMusic, buttonSound, buttonDailyBonus, buttonOnSale, buttonShop;
	public UILabel textOnSaleTime;
	public GameObject panelDailyBonus, panelExit, panelPurchase;
	public OnSaleManager onSaleManager;
	/// <summary>
	/// Index of the prefab behind sceneCurrent; it starts at 0, so whatever sceneCurrent holds at
	/// start counts as prefab 0.
	/// </summary>
	private int sceneCurrentIndex;
	public GameObject sceneCurrent;
	public GameObject[] scenePrefabs;
	
	public ArrowTypeChanger arrowTypeChanger;
	
	public SoundManager soundManager;

	/// <summary>
	/// Static, so it survives menu reloads, and nothing in this class clears it: the daily bonus is
	/// scheduled at most once per run.
	/// </summary>
	private static bool isShowingDailyBonus = false;
	
	void Awake() {
		RandomScene();
		GlobalDefine.init();
		GameVar.init();
		LevelLoader.LoadLevels();
		GameHelper.InitButtonClickListener(buttonPlay, BUTTON_PLAY, this);
		GameHelper.InitButtonClickListener(buttonVS, BUTTON_VS, this);
		GameHelper.InitButtonClickListener(buttonMoreGames, BUTTON_MOREGAMES, this);
		GameHelper.InitButtonClickListener(buttonHelp, BUTTON_HELP, this);
		GameHelper.InitButtonClickListener(buttonRate, BUTTON_RATE, this);
		GameHelper.InitButtonClickListener(buttonSound, BUTTON_SOUND, this);
		GameHelper.InitButtonClickListener(buttonMusic, BUTTON_MUSIC, this);
		GameHelper.InitButtonClickListener(buttonDailyBonus, BUTTON_DAILYBONUS, this);
		GameHelper.InitButtonClickListener(buttonOnSale, BUTTON_ONSALE, this);
		GameHelper.InitButtonClickListener(buttonShop, BUTTON_SHOP, this);
		
		// The music icon follows GameVar's sound flag and the sound icon follows its music flag,
		// the same pairing the BUTTON_SOUND and BUTTON_MUSIC cases use when toggling.
		SetMusicButtonStatus(GameVar.GetSoundOn());
		SetSoundButtonStatus(GameVar.GetMusicOn());
		
		// Counted on every menu load; on a first open, Update waits until this passes 1 before
		// scheduling the daily bonus.
		GameHelper.EnterMainSceneCount++;
		Debug.Log("bonus Time: " + GameVar.GetBonusCount());
	}
	
	private void SetMusicButtonStatus(bool musicOn) {
		if(musicOn) {
			buttonMusic.GetComponent<UISprite>().spriteName = "btmusic";
			buttonMusic.GetComponent<UIButton>().normalSprite = "btmusic";
		} else {
			buttonMusic.GetComponent<UISprite>().spriteName = "btmusicx";
			buttonMusic.GetComponent<UIButton>().normalSprite = "btmusicx";
		}
	}
	private void SetSoundButtonStatus(bool soundOn) {	
		if(soundOn) {
			buttonSound.GetComponent<UISprite>().spriteName = "btsound";
			buttonSound.GetComponent<UIButton>().normalSprite = "btsound";
		} else {
			buttonSound.GetComponent<UISprite>().spriteName = "btsoundx";
			buttonSound.GetComponent<UIButton>().normalSprite = "btsoundx";
		}
	}
	
	private void RandomScene() {
		// Random.value in [0, 1] scaled by the prefab count, e.g. 0.7 with 3 prefabs gives 2; the
		// clamp covers Random.value == 1, which would give 3.
		int sceneCandidateIndex = (int)(Random.value * scenePrefabs.Length);
		sceneCandidateIndex = Mathf.Clamp(sceneCandidateIndex, 0, scenePrefabs.Length - 1);
		// Picking the current index keeps the existing scene instead of rebuilding it.
		if(sceneCandidateIndex == sceneCurrentIndex) {
			return;
		}
		
		Destroy(sceneCurrent);
		sceneCurrentIndex = sceneCandidateIndex;
		sceneCurrent = Instantiate(scenePrefabs[sceneCandidateIndex]) as GameObject;
		// Each scene prefab needs a child named "sky" with an EffectCloud, or this lookup fails.
		EffectCloud effectCloud = sceneCurrent.transform.FindChild("sky").GetComponent<EffectCloud>();
		effectCloud.speed = 2;
	}
	
	void OnEnable() {
		GameObject arrow = arrowTypeChanger.ChangeArrow(GameVar.GetCharacterIndex());
		LoopAnimation la = arrow.GetComponent<LoopAnimation>();
		la.SetAnimationNames("shejianposs", "huxi");
		
		MusicManager.GetInstance().SetMusicOn(GameVar.GetMusicOn());
		// The on-sale button stays hidden once the sale was bought, once its timer is negative, or
		// once bow 2 is owned.
		if(GameVar.GetOnSaleBuyCount() >= 1 || GameVar.GetTimeOnSaleLeft() < 0 || GameVar.GetBowsBuyStatus(2)) {
			ShowButtonOnSale(false);
		} else {
			ShowButtonOnSale(true);
		}
	}

	void Update() {
		// While the on-sale button shows, the countdown is redrawn each frame and the button hides
		// itself when time runs out.
		if(buttonOnSale.active) {
			long timeLeft = GameVar.GetTimeOnSaleLeft();
			if(timeLeft < 0) {
				ShowButtonOnSale(false);
			} else {
				textOnSaleTime.text = Utils.FormatTimeLong(timeLeft);
			}
		}
		// Runs once, when the platform timer goes negative; OnButtonClick ignores every click
		// until this has happened.
		if(!GameHelper.isFeatureViewShowed && Platform.GetTimeLeft() < 0) {
			GameHelper.isFeatureViewShowed = true;
			Platform.HideFakeLoading();
			Platform.ShowFeatureView();
			
			if(!GameVar.isFirstOpen) {
				Platform.ShowFullScreenSmall();
			}
		}
		
		// On a first open the bonus only appears after returning to the menu at least once;
		// otherwise it appears one second after the menu loads.
		if(!GameHelper.isDailyBonusShow && !isShowingDailyBonus) {
			if(GameVar.isFirstOpen) {
				if(GameHelper.EnterMainSceneCount > 1) {
					isShowingDailyBonus = true;
					Invoke("ShowDailyBonus", 1f);
				}
			} else {
				isShowingDailyBonus = true;
				Invoke("ShowDailyBonus", 1f);
			}
		}
		
		// Back closes the topmost panel in the order purchase, on-sale, daily bonus; with none
		// open it toggles the exit dialog.
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Backspace)) {
			if(panelPurchase.gameObject.active) {
				ShowPanel(PANEL_PURCHASE, false);
			} else if(onSaleManager.gameObject.active) {
				ShowPanel(PANEL_ONSALE, false);
			} else if(panelDailyBonus.active) {
				ShowPanel(PANEL_DAILY_BONUS, false);
			} else {
				if (panelExit.active)
					panelExit.GetComponent<DialogExitController>().Hide();
				else {
					panelExit.SetActiveRecursively(true);
					panelExit.GetComponent<DialogExitController>().Init();
				}
			    Debug.Log("key back up clicked!");
			}

		}
	}
	
	private void ShowDailyBonus() {
		ShowPanel(PANEL_DAILY_BONUS, true);
	}
	
	public void ShowButtonOnSale(bool visible) {
		buttonOnSale.SetActiveRecursively(visible);
	}
	
	public void ShowPanel(int panelId, bool visible) {
		switch(panelId) {
		case PANEL_DAILY_BONUS:
			if(visible) {
				// The automatic first showing opens the panel only when GetBonusCount() is 0 or
				// more, e.g. -1 leaves it closed but still marks it shown. Later calls, such as
				// the daily bonus button, open it whatever the count.
				if(!GameHelper.isDailyBonusShow) {
					GameHelper.isDailyBonusShow = true;
					int bonusCount = GameVar.GetBonusCount();
					if(bonusCount >= 0) {
						panelDailyBonus.SetActiveRecursively(true);
						panelDailyBonus.GetComponent<DailyBonusManager>().Init(bonusCount);
					}
				} else {
					GameHelper.isDailyBonusShow = true;
					int bonusCount = GameVar.GetBonusCount();
					panelDailyBonus.SetActiveRecursively(true);
					panelDailyBonus.GetComponent<DailyBonusManager>().Init(bonusCount);
				}
			} else {
				GameHelper.DismissDialog(panelDailyBonus);
			}
			break;
		case PANEL_PURCHASE:
			if(visible) {
				panelPurchase.SetActiveRecursively(true);
			} else {
				GameHelper.DismissDialog(panelPurchase);
			}
			break;
		case PANEL_ONSALE:
			onSaleManager.Show(visible);
			break;
		}
	}
	
	public void OnButtonClick(int buttonId) {
		Debug.Log("menu scene  on button click " + GameHelper.isFeatureViewShowed);
		if(!GameHelper.isFeatureViewShowed)
			return;
		// Clicks are also ignored while the daily bonus or exit dialog is open.
		if(panelDailyBonus.active || panelExit.active)
			return;
		
		if(soundManager != null) {
			soundManager.PlaySound(SoundIds.SOUND_BUTTON);
		}
		
		switch(buttonId) {
		case BUTTON_PLAY:
			GameHelper.menuButtonClickId = BUTTON_PLAY;
			// Play resets both level indices to -1 before loading the level scene; VS loads the
			// same scene with the levels left as they are.
			GameVar.levelBig = -1;
			GameVar.levelSmall = -1;
			Application.LoadLevel(GameHelper.SCENE_LEVEL);
			break;
		case BUTTON_VS:
			GameHelper.menuButtonClickId = BUTTON_VS;
			Application.LoadLevel(GameHelper.SCENE_LEVEL);
			break;
		case BUTTON_MOREGAMES:
			Platform.ShowMoreGames();
			break;
		case BUTTON_SOUND:
			// The sound button flips GameVar's music flag and applies it to MusicManager at once;
			// the music button flips the sound flag.
			bool soundOn = !GameVar.GetMusicOn();
			GameVar.SetMusicOn(soundOn);
			SetSoundButtonStatus(soundOn);
			MusicManager.GetInstance().SetMusicOn(soundOn);
			break;
		case BUTTON_MUSIC:
			bool musicOn = !GameVar.GetSoundOn();
			GameVar.SetSoundOn(musicOn);
			SetMusicButtonStatus(musicOn);
			break;
		case BUTTON_DAILYBONUS:
			ShowPanel(PANEL_DAILY_BONUS, true); 
			break;
		case BUTTON_ONSALE:
			ShowPanel(PANEL_ONSALE, true); 
			break;
		case BUTTON_RATE:
			Platform.FlurryLogEvent(Var.EVENT_BUTTON_RATE);
			Platform.Rating();
			break;
		case BUTTON_SHOP:
			// The shop is reached through the loading scene, which then moves on to the level
			// scene with the shop panel requested.
			GameHelper.shopFrom = GameHelper.SCENE_MENU;
			GameHelper.menuButtonClickId = GameHelper.PANEL_SHOP;
			GameHelper.shopButtonId = 0;
			GameHelper.NEXTSCENE = GameHelper.SCENE_LEVEL;
			Application.LoadLevel(GameHelper.SCENE_LOADING);
			break;
		case BUTTON_HELP:
			Platform.FlurryLogEvent(Var.EVENT_BUTTON_HELP);
			Platform.HideFeatureView();
			// Help starts single mode at level 0-0 with the tutorial forced to show, then goes
			// through the loading scene to the game scene.
			GameVar.gameMode = GameMode.Single;
			GameVar.levelBig = 0;
			GameVar.levelSmall = 0;
			GameHelper.isTutorialShowed = false;
			GameHelper.isTutorialFromHelpButton = true;
			GameHelper.NEXTSCENE = GameHelper.SCENE_GAME;
			Application.LoadLevel(GameHelper.SCENE_LOADING);
			break;
		}
	}
}
