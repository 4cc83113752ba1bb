/*
 * Drives the menu scene through an object graph built by hand: Build wires a MenuScene to its
 * buttons, scene prefabs, character changer and four dialogs (daily bonus, exit, purchase and
 * on-sale), activates everything with a Platform, and then runs frames. Each test clicks buttons,
 * releases keys or advances simulated seconds through Host. It then asserts on active flags,
 * labels, GameVar and PlayerPrefs values, and Application.loadedLevel. The constructor resets
 * Host. Tests that rebuild partway through call Host.Reset first, so the earlier graph and
 * settings do not carry over.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Handles into the graph that Build creates; they stay null until Build runs, and the helpers
	/// below read them.
	/// </summary>
	MenuScene menu;
	GameObject root;
	Platform platform;
	DailyBonusManager bonus;
	DialogExitController exit;
	OnSaleManager sale;
	PurchaseManager shop;

	public MenuTests() { Host.Reset(); }

	/// <summary>
	/// Gives each dialog the widget, the dismiss listener, the tweener and both tweens, then adds
	/// the extra component types and leaves the object inactive, so it appears only when the menu
	/// shows it.
	/// </summary>
	static GameObject Dialog(string name, Transform parent, params Type[] components) {
		GameObject go = Host.Go(name, parent, typeof(UIWidget), typeof(DialogDismissListener), typeof(DialogTweener), typeof(TweenAlpha), typeof(TweenScale));
		foreach (Type t in components) go.AddComponent(t);
		go.active = false;
		return go;
	}

	/// <summary>
	/// Each scene prefab carries a "sky" child with EffectCloud, because the first test reads the
	/// cloud speed from whichever scene becomes current.
	/// </summary>
	static GameObject ScenePrefab(string name) {
		GameObject scene = Host.Prefab(name);
		Host.Go("sky", scene.transform, typeof(EffectCloud));
		return scene;
	}

	/// <summary>
	/// Each clip lasts one second, so the first test can see the menu switch clips after 1.2
	/// seconds.
	/// </summary>
	public static GameObject Character(string name) {
		GameObject c = Host.Prefab(name, typeof(Animation), typeof(LoopAnimation), typeof(PlayerPartHider));
		foreach (string clip in new[] { "shejianposs", "huxi", "zhanshiposs", "zhanshihuxi" }) c.animation.AddClip(new AnimationClip { length = 1 }, clip);
		Host.Go("jian", Host.Go("Root_M", c.transform).transform);
		return c;
	}

	/// <summary>
	/// The child names and nesting (Sprite/money, coinS, desp, coin, adfree) are the exact paths
	/// the purchase test looks up, so renaming any of them breaks those lookups.
	/// </summary>
	public static PurchaseManager Purchase(Transform parent) {
		PurchaseManager p = Dialog("Purchase", parent, typeof(PurchaseManager)).GetComponent<PurchaseManager>();
		p.buttonClose = Host.Button("Close", p.transform);
		p.buttonCoins = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			GameObject pack = p.buttonCoins[i] = Host.Go("Pack" + i, p.transform);
			Host.Go("money", Host.Button("Sprite", pack.transform).transform, typeof(UILabel));
			Host.Go("coinS", pack.transform, typeof(UISprite));
			Host.Go("desp", pack.transform, typeof(UILabel));
			Host.Go("coin", pack.transform, typeof(UILabel));
			Host.Go("adfree", pack.transform);
		}
		return p;
	}

	/// <summary>
	/// frames is how many frames Host runs after activation; the wait test passes 0, so its first
	/// click comes before any frame has run.
	/// </summary>
	void Build(int frames = 1) {
		// Every reference below is assigned before Host.Activate runs at the end.
		platform = Host.Go("Platform", null, typeof(Platform)).GetComponent<Platform>();
		root = Host.Go("Menu", null);
		menu = Host.Go("MenuScene", root.transform, typeof(MenuScene)).GetComponent<MenuScene>();
		Transform t = menu.transform;
		menu.buttonPlay = Host.Button("Play", t);
		menu.buttonVS = Host.Button("VS", t);
		menu.buttonMoreGames = Host.Button("MoreGames", t);
		menu.buttonRate = Host.Button("Rate", t);
		menu.buttonHelp = Host.Button("Help", t);
		menu.buttonMusic = Host.Button("Music", t);
		menu.buttonSound = Host.Button("Sound", t);
		menu.buttonDailyBonus = Host.Button("DailyBonus", t);
		menu.buttonOnSale = Host.Button("OnSale", t);
		menu.buttonShop = Host.Button("Shop", t);
		menu.textOnSaleTime = Host.Go("OnSaleTime", t, typeof(UILabel)).GetComponent<UILabel>();
		menu.soundManager = Host.Go("Sound", t, typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
		// MenuScene picks one of these three as sceneCurrent; the first test fixes the random
		// seed, so the choice is repeatable.
		menu.scenePrefabs = new[] { ScenePrefab("Scene0"), ScenePrefab("Scene1"), ScenePrefab("Scene2") };

		ArrowTypeChanger changer = Host.Go("Character", root.transform, typeof(ArrowTypeChanger)).GetComponent<ArrowTypeChanger>();
		changer.arrows = new[] { Character("Jay"), Character("Riera") };
		changer.arrowDefault = Host.Go("Player", changer.transform);
		menu.arrowTypeChanger = changer;

		bonus = Dialog("DailyBonus", root.transform, typeof(DailyBonusManager)).GetComponent<DailyBonusManager>();
		bonus.menuScene = menu;
		bonus.buttonClose = Host.Button("Close", bonus.transform);
		// There are seven day buttons, each with a Label and a "light" child; Lit reads that
		// child's active flag to tell which day is lit.
		bonus.buttonBonus = new Transform[7];
		for (int i = 0; i < 7; i++) {
			Transform day = bonus.buttonBonus[i] = Host.Button("Day" + i, bonus.transform).transform;
			Host.Go("Label", day, typeof(UILabel));
			Host.Go("light", day);
		}
		menu.panelDailyBonus = bonus.gameObject;

		exit = Dialog("Exit", root.transform, typeof(DialogExitController)).GetComponent<DialogExitController>();
		exit.buttonYes = Host.Button("Yes", exit.transform);
		exit.buttonNo = Host.Button("No", exit.transform);
		exit.buttonMoreGames = Host.Button("MoreGames", exit.transform);
		// The back-key test reads these two: it expects BgX to be shown and Bg to have a height of
		// 200 when the exit dialog opens.
		exit.panelBg = Host.Go("Bg", exit.transform, typeof(UIWidget)).GetComponent<UIWidget>();
		exit.panelBgX = Host.Go("BgX", exit.transform);
		menu.panelExit = exit.gameObject;

		menu.panelPurchase = (shop = Purchase(root.transform)).gameObject;

		sale = Dialog("OnSale", root.transform, typeof(OnSaleManager)).GetComponent<OnSaleManager>();
		sale.menuScene = menu;
		(sale.bow3d = Host.Go("Bow", root.transform)).active = false;
		// OnFinished is bound to the end of the scale tween by method name, so renaming that
		// method on OnSaleManager breaks the link.
		sale.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(sale, "OnFinished"));
		sale.buttonClose = Host.Button("Close", sale.transform);
		sale.buttonBuy = Host.Button("Buy", sale.transform);
		sale.buttonEquip = Host.Button("Equip", sale.transform);
		sale.textTimeLeft = Host.Go("TimeLeft", sale.transform, typeof(UILabel)).GetComponent<UILabel>();
		sale.textCoinCost = Host.Go("Cost", sale.transform, typeof(UILabel)).GetComponent<UILabel>();
		menu.onSaleManager = sale;

		Host.Activate(platform.gameObject, root);
		// The level is set after activation, so later assertions can tell whether a button changed
		// it.
		Application.loadedLevel = GameHelper.SCENE_MENU;
		Host.Frames(frames);
	}

	[Fact]
	public void MenuOpensWithSceneCharacterMusicAndSale() {
		GameVar.SetMusicOn(false);
		// Seed 2 fixes the menu's random choices, so the cloud speed of 2 asserted below stays
		// stable.
		UnityEngine.Random.seed = 2;
		Build();
		GameObject scene = menu.sceneCurrent;
		Assert.NotNull(scene);
		Assert.Equal(2, scene.transform.Find("sky").GetComponent<EffectCloud>().speed);
		Assert.True(menu.arrowTypeChanger.arrowDefault.animation.IsPlaying("shejianposs"));
		// The clips last one second, so by 1.2 seconds the first clip has given way to huxi.
		Host.Seconds(1.2f);
		Assert.True(menu.arrowTypeChanger.arrowDefault.animation.IsPlaying("huxi"));
		Assert.False(MusicManager.GetInstance().audio.isPlaying);
		Assert.True(menu.buttonOnSale.active);
		// The sale countdown starts just under 48 hours, so right after opening it reads 47:59
		// plus some seconds.
		Assert.Matches(@"^47:59:\d\d$", menu.textOnSaleTime.text);
	}

	/// <summary>
	/// Each input is followed by 0.3 simulated seconds, which is long enough for the dialog tweens
	/// to finish before the assertions run.
	/// </summary>
	void Tap(GameObject button) { Host.Click(button); Host.Seconds(0.3f); }
	/// <summary>
	/// Feeds a key release, using Escape unless another key is given.
	/// </summary>
	void Back(KeyCode key = KeyCode.Escape) { Input.ReleaseKey(key); Host.Seconds(0.3f); }
	bool Lit(int day) { return bonus.buttonBonus[day].Find("light").gameObject.active; }
	static string Label(Transform t, string path) { return t.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Starts from a fresh Host every time, so each button is tried on a new menu with default
	/// settings.
	/// </summary>
	void Open(Func<MenuScene, GameObject> button, int scene) {
		Host.Reset();
		Build();
		Tap(button(menu));
		Assert.Equal(scene, Application.loadedLevel);
	}

	[Fact]
	public void MenuButtonsOpenTheirScenes() {
		// Play and VS both load level 2 and differ only in menuButtonClickId; Shop and Help load
		// level 0 and set NEXTSCENE to 2 and 3.
		Open(m => m.buttonPlay, 2);
		Assert.Equal((0, -1, -1), (GameHelper.menuButtonClickId, GameVar.levelBig, GameVar.levelSmall));
		Open(m => m.buttonVS, 2);
		Assert.Equal(1, GameHelper.menuButtonClickId);
		Open(m => m.buttonShop, 0);
		Assert.Equal((2, 2, 1, 0), (GameHelper.NEXTSCENE, GameHelper.menuButtonClickId, GameHelper.shopFrom, GameHelper.shopButtonId));
		Open(m => m.buttonHelp, 0);
		Assert.Equal((3, 0, 0, GameMode.Single, true), (GameHelper.NEXTSCENE, GameVar.levelBig, GameVar.levelSmall, GameVar.gameMode, GameHelper.isTutorialFromHelpButton));
		// Rate loads level 1; tapping MoreGames afterwards leaves the level at 1 and grants no
		// coins.
		Open(m => m.buttonRate, 1);
		Tap(menu.buttonMoreGames);
		Assert.Equal((1, 0), (Application.loadedLevel, GameVar.GetUserCoins()));
	}

	[Fact]
	public void MenuButtonsWaitForFeatureViewAndDialogs() {
		// No frame has run before this click; 1.2 seconds later the feature view counts as shown
		// and the daily bonus is still closed.
		Build(0);
		Host.Click(menu.buttonPlay);
		Host.Seconds(1.2f);
		Assert.True(GameHelper.isFeatureViewShowed);
		Assert.False(bonus.gameObject.active);
		Tap(menu.buttonDailyBonus);
		// Play is ignored while any dialog is open: the level stays at 1 through the bonus and
		// exit dialogs and becomes 2 only once both are dismissed.
		Tap(menu.buttonPlay);
		Tap(bonus.buttonClose);
		Back();
		Tap(menu.buttonPlay);
		Assert.Equal(1, Application.loadedLevel);
		Tap(exit.buttonNo);
		Tap(menu.buttonPlay);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void MusicAndSoundButtonsFlipAndKeepTheirSettings() {
		// SoundOn starts at 0 and music starts playing; each click flips one setting, writes it to
		// PlayerPrefs and changes a sprite, and turning music back on restarts playback.
		PlayerPrefs.SetInt("SoundOn", 0);
		Build();
		AudioSource music = MusicManager.GetInstance().audio;
		Assert.Equal(("btmusicx", true), (menu.buttonMusic.GetComponent<UISprite>().spriteName, music.isPlaying));
		Host.Click(menu.buttonMusic);
		Host.Click(menu.buttonSound);
		Assert.Equal((true, 1, "btmusic"), (GameVar.GetSoundOn(), PlayerPrefs.GetInt("SoundOn"), menu.buttonMusic.GetComponent<UISprite>().spriteName));
		Assert.Equal((false, 0, "btsoundx", false), (GameVar.GetMusicOn(), PlayerPrefs.GetInt("MusicOn"), menu.buttonSound.GetComponent<UISprite>().spriteName, music.isPlaying));
		Host.Click(menu.buttonSound);
		Assert.True(music.isPlaying && GameVar.GetMusicOn());
	}

	[Fact]
	public void DailyBonusShowsByItselfAndGivesOncePerDay() {
		PlayerPrefs.SetInt("firstOpen", 0);
		PlayerPrefs.SetInt("BonusCount", 3);
		// The last claim is ten days old at count 3, so the streak restarts and day 0 is the one
		// lit.
		PlayerPrefs.SetString("BonusTime", (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 10 * 86400000L).ToString());
		Build();
		// The dialog opens by itself between 0.9 and 1.2 seconds after the build.
		Host.Seconds(0.9f);
		Assert.False(bonus.gameObject.active);
		Host.Seconds(0.3f);
		Assert.True(bonus.gameObject.active && Lit(0) && !Lit(1));
		Tap(bonus.buttonBonus[0].gameObject);
		Assert.Equal((Var.dailyReward[0], false), (GameVar.GetUserCoins(), bonus.gameObject.active));
		// Claiming day 0 again on the same day gives nothing: the coins stay the same, the light
		// goes off and the dialog stays open.
		Tap(menu.buttonDailyBonus);
		Tap(bonus.buttonBonus[0].gameObject);
		Assert.Equal((Var.dailyReward[0], false, true), (GameVar.GetUserCoins(), Lit(0), bonus.gameObject.active));
		Tap(bonus.buttonClose);
		Assert.False(bonus.gameObject.active);
	}

	[Fact]
	public void DailyBonusGivesTheNextRewardOnEachNextDay() {
		// BonusCount and BonusTime carry over across rebuilds, and the stored time moves back by
		// 86,400,000 ms (one day) each pass, so every pass looks like the next day. On the first
		// pass nothing is stored yet, so the count is written as -1 and no time is written.
		for (int day = 0; day < 3; day++) {
			int count = PlayerPrefs.GetInt("BonusCount", -1);
			string time = PlayerPrefs.GetString("BonusTime", null);
			Host.Reset();
			PlayerPrefs.SetInt("firstOpen", 0);
			PlayerPrefs.SetInt("BonusCount", count);
			if (time != null) PlayerPrefs.SetString("BonusTime", (long.Parse(time) - 86400000).ToString());
			Build();
			Host.Seconds(1.2f);
			// The tuple includes day, so a failure shows which pass broke.
			Assert.Equal((day, true), (day, Lit(day)));
			Tap(bonus.buttonBonus[day].gameObject);
			// The coins equal only this day's reward, because the reset before the build cleared
			// the coins from earlier passes.
			Assert.Equal(Var.dailyReward[day], GameVar.GetUserCoins());
		}
	}

	[Fact]
	public void OnSaleBowIsBoughtAtHalfPriceOrOpensThePurchasePanel() {
		// The sale bow is index 2 at half its list price; starting with 5 more coins than the cost
		// leaves exactly 5 after buying.
		int cost = Var.bowPrices[2] / 2;
		PlayerPrefs.SetInt("UserCoins", cost + 5);
		Build();
		Tap(menu.buttonOnSale);
		Assert.Equal("" + cost, sale.textCoinCost.text);
		Tap(sale.buttonBuy);
		// Buying also equips bow 2 and sets arrow 4 and parts 0 to 2 to 1.
		Assert.Equal((5, true, 2, 1, 1, 1, 1), (GameVar.GetUserCoins(), GameVar.GetBowsBuyStatus(2), GameVar.GetBowEquipIndex(), GameVar.GetArrowStatus(4), GameVar.GetPartsStatus(0), GameVar.GetPartsStatus(1), GameVar.GetPartsStatus(2)));
		Assert.False(menu.buttonOnSale.active || sale.buttonBuy.active || sale.buttonEquip.GetComponent<UIButton>().isEnabled);
		// Equip is tested by resetting the equipped bow and showing the dialog again.
		GameVar.SetShopEquip(0, 0);
		sale.Show(true);
		Tap(sale.buttonEquip);
		Assert.Equal(2, GameVar.GetBowEquipIndex());
		// After a rebuild the coin amount set above no longer applies, so Buy closes the sale
		// dialog and opens the purchase panel instead of buying.
		Host.Reset();
		Build();
		Tap(menu.buttonOnSale);
		Tap(sale.buttonBuy);
		Assert.Equal((false, true, false), (sale.gameObject.active, shop.gameObject.active, GameVar.GetBowsBuyStatus(2)));
	}

	[Fact]
	public void PurchasePanelShowsPacksAndOnlyTheStoreGivesCoins() {
		Build();
		// Pack i takes its labels from index i of the Var tables and the sprite jinbi(i+1); adfree
		// is shown on every pack except the first.
		menu.ShowPanel(MenuScene.PANEL_PURCHASE, true);
		for (int i = 0; i < 6; i++) {
			Transform p = shop.buttonCoins[i].transform;
			Assert.Equal((Var.coinStrings[i], Var.coinDesp[i], "X" + Var.coinCount[i], "jinbi" + (i + 1), i > 0), (Label(p, "Sprite/money"), Label(p, "desp"), Label(p, "coin"), p.Find("coinS").GetComponent<UISprite>().spriteName, p.Find("adfree").gameObject.active));
		}
		// A null product id and an unknown id give no coins; only coin_499 credits the coin count
		// of pack 1.
		Tap(shop.buttonCoins[1].transform.Find("Sprite").gameObject);
		platform.OnPurchaseSuccess(null);
		platform.OnPurchaseSuccess("coin_x");
		Assert.Equal(0, GameVar.GetUserCoins());
		platform.OnPurchaseSuccess("coin_499");
		Assert.Equal(Var.coinCount[1], GameVar.GetUserCoins());
		Tap(shop.buttonClose);
		Assert.False(shop.gameObject.active);
	}

	(bool, bool, bool, bool) Panels() { return (shop.gameObject.active, sale.gameObject.active, bonus.gameObject.active, exit.gameObject.active); }

	[Fact]
	public void BackKeyClosesPanelsInTurnThenAsksToExit() {
		Build();
		// Opens panels 0 to 2 together. Each back release closes one panel, purchase first, and
		// Backspace acts like Escape.
		for (int i = 0; i < 3; i++) menu.ShowPanel(i, true);
		Back();
		Assert.Equal((false, true, true, false), Panels());
		Back(KeyCode.Backspace);
		Back();
		Assert.Equal((false, false, false, false), Panels());
		// With no panel open, back opens the exit dialog; back again closes it, No keeps the game
		// running and Yes asks to quit.
		Back();
		Assert.Equal((true, 200), (exit.panelBgX.active, exit.panelBg.height));
		Back();
		Assert.False(exit.gameObject.active);
		Back();
		Tap(exit.buttonNo);
		Assert.False(exit.gameObject.active || Application.quitRequested);
		Back();
		Tap(exit.buttonYes);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void DialogsTweenInAndOutAndRunTheirOnFinished() {
		Build();
		UIWidget w = sale.GetComponent<UIWidget>();
		Host.Click(menu.buttonOnSale);
		Host.Frames(1);
		// One frame after the click the dialog is still fading and scaling in, and the bow stays
		// hidden until OnFinished runs at the end of the tween.
		Assert.True(w.alpha < 1 && sale.transform.localScale.x < 1 && !sale.bow3d.active);
		Host.Seconds(0.3f);
		Assert.Equal((1f, 1f, true), (w.alpha, sale.transform.localScale.x, sale.bow3d.active));
		Host.Click(sale.buttonClose);
		Host.Frames(5);
		// Closing keeps the object active while the out tween runs, then deactivates it and hides
		// the bow.
		Assert.True(sale.gameObject.active && w.alpha < 1 && sale.transform.localScale.x < 1);
		Host.Seconds(0.3f);
		Assert.False(sale.gameObject.active || sale.bow3d.active);
		SelfDismiss toast = Dialog("Toast", root.transform, typeof(SelfDismiss)).GetComponent<SelfDismiss>();
		toast.delay = 0.5f;
		toast.SetOnFinished(new EventDelegate(menu, "ShowDailyBonus"));
		Host.Activate(toast.gameObject);
		// With a 0.5 second delay the toast is still up at 0.6 seconds while its out tween runs;
		// it is gone by 0.9 seconds, and by then its onFinished has opened the daily bonus.
		Host.Seconds(0.6f);
		Assert.True(toast.gameObject.active && !bonus.gameObject.active);
		Host.Seconds(0.3f);
		Assert.True(!toast.gameObject.active && bonus.gameObject.active);
	}
}
