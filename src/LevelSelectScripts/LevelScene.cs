/*
 * Drives the level-select scene: which panel is visible, which background scene is loaded, and
 * what taps and the back key do. Panels are tracked in a small id stack, and PushPanel and
 * PopPanel both end in ShowPanel. ShowPanel toggles the panel objects, swaps the background scene
 * and shows or hides the platform feature view. Awake sets up global game data, wires buttons to
 * OnButtonClick by numeric id, and picks the first panel from GameHelper.menuButtonClickId.
 * Chapter and level choices arrive through SelectLevelBig and SelectLevelSmall; the latter stores
 * the choice in GameVar and leaves for the loading scene.
 */
using UnityEngine;

internal class LevelSmallData {
	public int levelIndex;
	public bool locked;
	public int mapType;
	public int starCount;
	public int cupStatus;
}

public class LevelScene: MonoBehaviour, OnButtonClickListener {
	public UIScrollView levelBig;
	public UIScrollView levelSmall;
	public UIWidget panelVS;
	public GameObject panelShop;
	public UIWidget panelShopUI;
	public GameObject dialogWarning;
	
	public UILabel dialogWarningContent;
	public UILabel coinsTotal;
	public UIWidget panelPurchase;
	
	private LevelBigManager levelBigManager;
	
	public GameObject buttonBack;
	public GameObject buttonCoin;
	public GameObject buttonShop;
	
	public SoundManager soundManager;
	
	/// <summary>
	/// Background used by every panel except the level-small one.
	/// </summary>
	public int sceneDefaultIndex = 0;
	/// <summary>
	/// Starts at 1, so a first request for scene 1 keeps the sceneCurrent object already assigned
	/// instead of creating a new one.
	/// </summary>
	public int sceneCurrentIndex = 1;
	public GameObject sceneCurrent;
	public GameObject[] scenePrefabs;
	
	// true: show feature view; false: hide feature view;
	private bool featureViewShowing = false;
	
	// Panel stack.
	private int[] panelIdStack = new int[5];
	/// <summary>
	/// Count of filled entries; the visible panel is panelIdStack[top - 1].
	/// </summary>
	private int top = 0;
	
	private int warnType;
	
	/// <summary>
	/// Last coin count written to coinsTotal, compared every frame in Update.
	/// </summary>
	private int userCoins = 0;
	
	void Awake () {
		// Global data and level tables are set up before any panel is shown, since ShowPanel and
		// the chapter list read them.
		GlobalDefine.init();
        GameVar.init();
        LevelLoader.LoadLevels();
        levelBigManager = levelBig.GetComponent<LevelBigManager>();
		
		// Ids 0 back, 1 coins, 2 shop, 4 warning OK and 5 warning close are all dispatched in
		// OnButtonClick.
		GameHelper.InitButtonClickListener(buttonBack, 0, this);
		GameHelper.InitButtonClickListener(buttonCoin, 1, this);
		GameHelper.InitButtonClickListener(buttonShop, 2, this);
		GameHelper.InitButtonClickListener(dialogWarning.transform.Find("panel/BtOK").gameObject, 4, this);
		GameHelper.InitButtonClickListener(dialogWarning.transform.Find("panel/BtClose").gameObject, 5 , this);
		
		// Coming back with a chapter still selected (levelBig >= 0) opens that chapter's levels,
		// otherwise the chapter list; other entry points open their own panel. Each starts a
		// cleared stack.
		if (GameHelper.menuButtonClickId == GameHelper.PANEL_LEVEL) {
			if (GameVar.levelBig >= 0) {
				PushPanel(GameHelper.PANEL_LEVEL_SMALL, true);
			} else {
				PushPanel(GameHelper.PANEL_LEVEL, true);
			}
		} else {
			PushPanel(GameHelper.menuButtonClickId, true);
		}
		
		coinsTotal.text = "" + GameVar.GetUserCoins();
	}
	
	/// <summary>
	/// Ignores out-of-range indices and the scene already shown; otherwise replaces the background
	/// with a new instance and sets its sky clouds' speed to 2.
	/// </summary>
	private void SetScene(int sceneIndex) {
		if (sceneIndex < 0 || sceneIndex >= scenePrefabs.Length || sceneIndex == sceneCurrentIndex) {
			return;
		}
		
		Destroy(sceneCurrent);
		sceneCurrentIndex = sceneIndex;
		sceneCurrent = Instantiate(scenePrefabs[sceneIndex]) as GameObject;
		
		EffectCloud cloud = sceneCurrent.transform.FindChild("sky").GetComponent<EffectCloud>();
		cloud.speed = 2;
	}
	
	/// <summary>
	/// Shows the panel now on top; an emptied stack loads the menu scene, so going back from the
	/// first panel leaves this scene.
	/// </summary>
	private void PopPanel () {
		top--;
		if (top > 0) {
			ShowPanel(panelIdStack[top-1]);
		}
		if (top <= 0) {
			top = 0;	
			Application.LoadLevel(GameHelper.SCENE_MENU);
		}
	}
	
	/// <summary>
	/// Pushing the panel already on top does nothing. With clear the stack restarts at this panel;
	/// otherwise once top reaches 4 it drops to 3, so with four entries the new id overwrites index
	/// 3 and top stays 4.
	/// </summary>
	private void PushPanel(int panel_id, bool clear) {
		Debug.Log("<<<<<<<<<<<<<<<<<<<level scene panel show1" + panel_id);
		if (top > 0 && panelIdStack[top -1] == panel_id) {
			// Same panel, do not show again.
			return;
		}
		if (clear) {
			top = 0;
		} else if (top >= panelIdStack.Length - 1) {
			top = panelIdStack.Length - 2;
		}
		panelIdStack[top++] = panel_id;
		
		Debug.Log("<<<<<<<<<<<<<<<<<<<level scene panel show2: " + top + "  " + panel_id);
		ShowPanel(panel_id);
	}

	/// <summary>
	/// Each case hides the other panels and shows one; the warning case hides only the two level
	/// lists and leaves the rest as they were.
	/// </summary>
	private void ShowPanel(int panel_id) {
		bool defaultScene = true;
		switch (panel_id) {
		case GameHelper.PANEL_LEVEL:
			panelVS.gameObject.SetActiveRecursively(false);
			panelShopUI.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);
			levelBig.gameObject.SetActiveRecursively(true);
			break;
		case GameHelper.PANEL_LEVEL_SMALL:
			panelVS.gameObject.SetActiveRecursively(false);
			panelShopUI.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(false);
			levelBig.gameObject.SetActiveRecursively(false);
			defaultScene = false;
			levelSmall.gameObject.SetActiveRecursively(true);
			break;
		case GameHelper.PANEL_VS:
			levelBig.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);
			panelShopUI.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(false);
			panelVS.gameObject.SetActiveRecursively(true);
			break;
		case GameHelper.PANEL_SHOP:
			levelBig.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);
			panelVS.gameObject.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(true);
			panelShopUI.gameObject.SetActiveRecursively(true);
			break;
		case GameHelper.PANEL_PURCHASE:
			levelBig.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);
			panelVS.gameObject.SetActiveRecursively(false);
			panelShopUI.gameObject.SetActiveRecursively(false);
			panelShop.SetActiveRecursively(false);
			panelPurchase.gameObject.SetActiveRecursively(true);
			break;
		case GameHelper.PANEL_WARNING:
			levelBig.gameObject.SetActiveRecursively(false);
			levelSmall.gameObject.SetActiveRecursively(false);
			dialogWarning.SetActiveRecursively(true);
			if (warnType == Var.WARN_UNLOCK_LEVEL) {
				// The cost is read for the chapter that SelectLevelBig stored in GameVar.levelBig.
				dialogWarningContent.text = "Do you want to speed " + Var.unlockCoins[GameVar.levelBig] + "* to unlock this scene right now?";
			}
			break;
		}
		
		// Only the level-small panel uses the chapter's own background, indexed by
		// GameVar.levelBig.
		if (defaultScene) {
			SetScene(sceneDefaultIndex);
		} else {
			SetScene(GameVar.levelBig);
		}
		
		// The feature view follows the default scene; the flag prevents repeated show or hide
		// calls.
		if (defaultScene && !featureViewShowing) {
			featureViewShowing = true;
			Platform.ShowFeatureView();
		} else if (!defaultScene && featureViewShowing) {
			featureViewShowing = false;
			Platform.HideFeatureView();
		}
	}
	
	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			OnButtonBackClick();
		}
		// The label is rewritten only when the stored total differs from the last value shown.
		if (userCoins != GameVar.GetUserCoins()) {
			userCoins = GameVar.GetUserCoins();
			coinsTotal.text = "" + userCoins;
		}
	}
	
	// When user click level icon to go to next panel.
	public void SelectLevelBig(int level, LevelBigData data) {
		if (soundManager != null) {
			soundManager.PlaySound(SoundIds.SOUND_BUTTON);
		}
		// The row index is 1-based; GameVar.levelBig holds it 0-based, as ShowPanel and the unlock
		// cost expect.
		GameVar.levelBig = level -1;
		
		if (data.locked) {
			warnType = Var.WARN_UNLOCK_LEVEL;
			PushPanel(GameHelper.PANEL_WARNING, false);
		} else {
			PushPanel(GameHelper.PANEL_LEVEL_SMALL, false);
		}
	}
	
	public void SelectLevelSmall(int level) {
		if (soundManager != null) {
			soundManager.PlaySound(SoundIds.SOUND_BUTTON);
		}
		GameVar.levelSmall = level;
		
		// Reports the click through Platform before the level data is read.
		Platform.FlurryLogEvent(Var.EVENT_LEVEL_CLICK + GameVar.levelBig * Var.MAX_LEVEL_SMALL_COUNT + GameVar.levelSmall);
		DataLevel data = LevelLoader.getLevel(GameVar.levelBig, GameVar.levelSmall);
		// The chosen map type sets the game mode used in the game scene, where Reward mode sets
		// the target up differently.
		if (data.mapType == LevelLoader.MAP_TYPE_REWARD) {
			GameVar.gameMode = GameMode.Reward;
		} else {
			GameVar.gameMode = GameMode.Single;
		}
		
		Platform.HideFeatureView();
		
		GameHelper.isTutorialFromHelpButton = false;
		// Choosing any level other than the first of the first chapter marks the tutorial as
		// already seen.
		if (GameVar.levelBig != 0 || GameVar.levelSmall != 0) {
			GameHelper.isTutorialShowed = true;
		}
		// Makes Awake reopen the level panels on return; NEXTSCENE tells the loading scene to go
		// on to the game.
		GameHelper.menuButtonClickId = GameHelper.PANEL_LEVEL;
		GameHelper.NEXTSCENE = GameHelper.SCENE_GAME;
		Application.LoadLevel(GameHelper.SCENE_LOADING);
	}
	
	public void OnButtonClick(int buttonId) {
		switch (buttonId) {
		case 0:
			OnButtonBackClick();
			break;
		case 1:
			ShowPurchasePanel(true);
			break;
		case 2:
			PushPanel(GameHelper.PANEL_SHOP, false);
			break;
		case 4:
			// With enough coins: deduct the cost, record the unlock, rebuild the chapter list,
			// clear the selection and pop the warning to return to the list.
			if (GameVar.GetUserCoins() >= Var.unlockCoins[GameVar.levelBig]) {
				GameVar.SaveCoins(-Var.unlockCoins[GameVar.levelBig]);
				GameVar.SetLevelBigLockStatus(GameVar.levelBig);
				
				dialogWarning.SetActiveRecursively(false);
				this.levelBigManager.ReInit();
				GameVar.levelBig = -1; // Select big level again.
				PopPanel();
			} else {
				// Coins can not afford, show purchase panel.
				dialogWarning.SetActiveRecursively(false);
				GameVar.levelBig = -1;
				// Drops the warning entry from the stack, so going back from the purchase panel
				// returns to the panel beneath it.
				if (top > 1) {
					top--;
				}
				PushPanel(GameHelper.PANEL_PURCHASE, false);
			}
			break;
		case 5:
			dialogWarning.SetActiveRecursively(false);
			GameVar.levelBig = -1;
			PopPanel();
			break;
		}
	}
	
	/// <summary>
	/// Back is decided by what is visible, checked in this order: purchase panel, warning, VS,
	/// shop, chapter list; otherwise (level-small) the chapter list is reopened as a fresh stack.
	/// </summary>
	public void OnButtonBackClick () {
		if (soundManager != null) {
			soundManager.PlaySound(SoundIds.SOUND_BUTTON);
		}
		if (panelPurchase.gameObject.active) {
			ShowPurchasePanel(false);
		} else if (dialogWarning.active) {
			dialogWarning.SetActiveRecursively(false);
			GameVar.levelBig = -1;
			PopPanel();
		} else if (panelVS.gameObject.active) {
			Application.LoadLevel(GameHelper.SCENE_MENU);
		} else if (panelShop.active) {
			ShopScene shopScene = panelShopUI.GetComponent<ShopScene>();
			if (shopScene != null) {
				// A true result means the shop handled back itself.
				if (shopScene.OnButtonBackClick()) {
					return;
				}
				// A shop opened from the game with no panel history returns to the panel for the
				// current game mode instead of popping to the menu.
				if (top > 1 || GameHelper.shopFrom != GameHelper.SCENE_GAME) {
					PopPanel();
				} else {
					if (GameVar.gameMode == GameMode.Vs) {
						PushPanel(GameHelper.PANEL_VS, true);
					} else {
						PushPanel(GameHelper.PANEL_LEVEL_SMALL, true);
					}
				}
			}
		} else if (levelBig.gameObject.active) {
			Application.LoadLevel(GameHelper.SCENE_MENU);
		} else {
			PushPanel(GameHelper.PANEL_LEVEL, true);
		}
	}
	
	/// <summary>
	/// Pushes or pops the purchase panel only when its visibility actually changes, so repeated
	/// calls do nothing.
	/// </summary>
	public void ShowPurchasePanel(bool visible) {
		Debug.Log("show purchase panel! " + visible);
		if (visible && !panelPurchase.gameObject.active) {
			if (soundManager != null) {
				soundManager.PlaySound(SoundIds.SOUND_BUTTON);
			}
			PushPanel(GameHelper.PANEL_PURCHASE, false);
		} else if (!visible && panelPurchase.gameObject.active) {
			// Hide
			PopPanel();
		}
	}
}
