/*
 * Builds the level-selection scene (chapter list, level grid, VS panel, shop and dialogs), drives
 * it with clicks, frames and the Escape key, and checks what each panel shows and where the scene
 * goes. Build sets the menu and chapter statics first, wires every reference while the root is
 * inactive, then activates it and runs one frame, so each test stores GameVar progress and coins
 * before calling Build. Item finds list entries by their ItemClicker id, and Text, On, Sprite and
 * Stars read back labels, widget flags and sprite names. The last test loads the level tables
 * under a comma-decimal culture and checks single rows and rules across all levels.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LevelSceneTests {
	LevelScene ls;
	ShopScene shop;
	VSScene vs;
	DifficultyManager dm;
	PurchaseManager buy;
	GameObject warn, ok, close;

	public LevelSceneTests() { Host.Reset(); }

	/// <summary>
	/// Finds or creates each folder on the path but always creates the last part anew: At(ch,
	/// "Content/lock", UISprite) reuses 'Content' and adds 'lock'. Folders created here carry no
	/// components.
	/// </summary>
	static GameObject At(GameObject root, string path, params Type[] types) {
		Transform t = root.transform;
		string[] p = path.Split('/');
		for (int i = 0; i < p.Length - 1; i++) t = t.Find(p[i]) ?? Host.Go(p[i], t).transform;
		return Host.Go(p[p.Length - 1], t, types);
	}

	/// <summary>
	/// One new object, each with the same component type, for every space-separated path.
	/// </summary>
	static void Parts(GameObject root, Type type, string paths) {
		foreach (string p in paths.Split(' ')) At(root, p, type);
	}

	/// <summary>
	/// n copies of one prefab, copy i with a child named name + i; after browsing, the shop test
	/// finds 'Bow1' under the bow on show.
	/// </summary>
	static GameObject[] Pfs(string name, int n) {
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) Host.Go(name + i, (a[i] = Host.Prefab(name)).transform);
		return a;
	}

	static T Add<T>(string name, Transform parent) where T : Component { return Host.Go(name, parent, typeof(T)).GetComponent<T>(); }

	/// <summary>
	/// An ArrowTypeChanger with items as its choices and an 'Item' child as arrowDefault, under
	/// which the tests look for the shown item.
	/// </summary>
	static ArrowTypeChanger Changer(Transform parent, params GameObject[] items) {
		ArrowTypeChanger c = Add<ArrowTypeChanger>("Changer", parent);
		c.arrows = items;
		c.arrowDefault = Host.Go("Item", c.transform);
		return c;
	}

	static UISprite[] Dots(Transform parent, int n) {
		UISprite[] a = new UISprite[n];
		for (int i = 0; i < n; i++) a[i] = Add<UISprite>("Dot" + i, parent);
		return a;
	}

	static UILabel Fade(Transform parent) { return Host.Go("Name", parent, typeof(UILabel), typeof(TweenAlpha)).GetComponent<UILabel>(); }

	/// <summary>
	/// A container whose EquipManager has n dots, a name label and that label's TweenAlpha; its
	/// UIWidget is returned because the shop's container fields are widgets.
	/// </summary>
	static UIWidget Equip(Transform parent, int n) {
		EquipManager e = Host.Go("Equip", parent, typeof(UIWidget), typeof(EquipManager)).GetComponent<EquipManager>();
		e.sprites = Dots(e.transform, n);
		e.text = Fade(e.transform);
		e.actionText = e.text.GetComponent<TweenAlpha>();
		return e.GetComponent<UIWidget>();
	}

	/// <summary>
	/// The tests pass menuId 0 with levelBig -1 to open on the chapter list, 0 with a chapter index
	/// to open on its level grid, 1 for the VS panel and 2 for the shop.
	/// </summary>
	void Build(int menuId = 0, int levelBig = -1) {
		GameHelper.menuButtonClickId = menuId;
		GameVar.levelBig = levelBig;
		GameObject root = Host.Go("LevelScene", null, typeof(UIWidget), typeof(LevelScene));
		Transform t = root.transform;
		ls = root.GetComponent<LevelScene>();
		ls.buttonBack = Host.Button("Back", t);
		ls.buttonCoin = Host.Button("Coin", t);
		ls.buttonShop = Host.Button("Shop", t);
		ls.coinsTotal = Add<UILabel>("Coins", t);
		ls.soundManager = Host.Go("Sound", t, typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
		ls.scenePrefabs = new GameObject[4];
		// Four scene prefabs, each with a 'sky' child carrying EffectCloud.
		for (int i = 0; i < 4; i++) At(ls.scenePrefabs[i] = Host.Prefab("Scene" + i), "sky", typeof(EffectCloud));

		LevelBigManager bm = Host.Go("levelBig", t, typeof(UIScrollView), typeof(LevelBigManager)).GetComponent<LevelBigManager>();
		ls.levelBig = bm.scrollView = bm.GetComponent<UIScrollView>();
		bm.levelScene = ls;
		bm.parentWidget = root.GetComponent<UIWidget>();
		bm.itemPaddingResource = Host.Prefab("Padding", typeof(UIWidget), typeof(UIDragScrollView));
		// The chapter card; Item returns its 'Content' child, which carries the ItemClicker, so
		// paths such as 'stars/Label' in the tests start below it.
		GameObject ch = bm.itemResource = Host.Prefab("Chapter", typeof(UIWidget));
		At(ch, "Content", typeof(UIWidget), typeof(UIDragScrollView), typeof(ItemClicker), typeof(UIButtonScale));
		Parts(ch, typeof(UISprite), "bgShadowUpper bgShadowDown Content/lock Content/pass Content/levelCountBg Content/stars");
		Parts(ch, typeof(UITexture), "Content/bg Content/levelImage");
		Parts(ch, typeof(UILabel), "Content/levelCountText Content/levelName/Label Content/stars/Label");

		LevelSmallManager sm = Host.Go("levelSmall", t, typeof(UIScrollView), typeof(LevelSmallManager)).GetComponent<LevelSmallManager>();
		ls.levelSmall = sm.scrollView = sm.GetComponent<UIScrollView>();
		sm.levelScene = ls;
		// The level cell carries its ItemClicker at the root, so paths such as 'cup/Sprite' start
		// there.
		GameObject lv = sm.itemResource = Host.Prefab("Level", typeof(UISprite), typeof(UIDragScrollView), typeof(ItemClicker), typeof(UIPlayAnimation));
		Parts(lv, typeof(UISprite), "bg star lock cup cup/Sprite star1 star2 star3");
		At(lv, "level", typeof(UILabel));

		GameObject v = Host.Go("panelVS", t, typeof(UIWidget), typeof(VSScene), typeof(DifficultyManager));
		Transform vt = v.transform;
		ls.panelVS = v.GetComponent<UIWidget>();
		vs = v.GetComponent<VSScene>();
		vs.difficultyManager = dm = v.GetComponent<DifficultyManager>();
		vs.buttonPlay = Host.Button("Play", vt);
		vs.buttonPre = Host.Button("Pre", vt);
		vs.buttonNext = Host.Button("Next", vt);
		vs.spriteLock = Host.Go("Lock", vt, typeof(UISprite));
		vs.textUnLock = Add<UILabel>("Unlock", vt);
		vs.playerMySelf = Add<UITexture>("Me", vt);
		vs.item0 = Host.Go("Item0", vt, typeof(UIWidget), typeof(TweenPosition));
		vs.item1 = Host.Go("Item1", vt, typeof(UIWidget), typeof(TweenPosition));
		At(vs.item0, "Player", typeof(UITexture));
		At(vs.item1, "Player", typeof(UITexture));
		// Five difficulty dots; dot 4 is checked after browsing back from difficulty 0.
		dm.difficultyLevels = Dots(vt, 5);
		dm.difficultyText = Fade(vt);
		dm.actionDifficultyText = dm.difficultyText.GetComponent<TweenAlpha>();

		// panelShop holds the particle object and the three changers, while panelShopUI holds the
		// ShopScene with its buttons, labels and containers.
		Transform sp = (ls.panelShop = Host.Go("panelShop", t)).transform;
		shop = Host.Go("panelShopUI", t, typeof(UIWidget), typeof(ShopScene)).GetComponent<ShopScene>();
		Transform st = shop.transform;
		ls.panelShopUI = shop.GetComponent<UIWidget>();
		shop.levelScene = ls;
		shop.buttonHeaders = new GameObject[4];
		for (int i = 0; i < 4; i++) shop.buttonHeaders[i] = Host.Button("Tab" + i, st);
		// The tests use 0 and 1 on the bow tab and 6 on the character tab.
		shop.buttonLeftAndRights = new GameObject[8];
		for (int i = 0; i < 8; i++) shop.buttonLeftAndRights[i] = Host.Button("Browse" + i, st);
		shop.buttonEquip = Host.Button("Equip", st);
		shop.buttonBuy = Host.Button("Buy", st);
		shop.buttonInfo = Host.Button("Info", st);
		shop.textBuyCoins = Add<UILabel>("Cost", st);
		shop.arrowPackageLevelText = Add<UILabel>("QuiverLevel", st);
		shop.textInfo = Add<UILabel>("InfoText", st);
		GameObject up = Host.Go("Upgrade", st, typeof(UIWidget), typeof(DialogDismissListener), typeof(DialogTweener), typeof(TweenAlpha), typeof(TweenScale));
		shop.panelUpgrade = up.GetComponent<UIWidget>();
		shop.buttonUpgradeOK = Host.Button("OK", up.transform);
		shop.buttonUpgradeCancel = Host.Button("Cancel", up.transform);
		shop.textUpgradeCoin = Add<UILabel>("Text", up.transform);
		shop.particleGameObject = Host.Go("Particle", sp);
		shop.shopBowChanger = Changer(sp, Pfs("Bow", 5));
		shop.shopArrowChanger = Changer(sp, Pfs("Arrow", 5));
		shop.shopCharacterChanger = Changer(sp, MenuTests.Character("Jay"), MenuTests.Character("Riera"));
		// The part container has 6 dots and the others one per item: 5 bows, 5 arrows, 2
		// characters.
		shop.uiBowContrainer = Equip(st, 5);
		shop.uiArrowContainer = Equip(st, 5);
		shop.uiPartContainer = Equip(st, 6);
		shop.uiCharacterContainer = Equip(st, 2);
		shop.shopPartChanger = Host.Go("Part", shop.uiPartContainer.transform, typeof(UITexture), typeof(TweenScale), typeof(ShopPartShowManager)).GetComponent<ShopPartShowManager>();

		// The OK and close buttons sit under the dialog's 'panel' child, which At creates and Find
		// then reuses; the dialog starts hidden.
		warn = ls.dialogWarning = Host.Go("Warning", t);
		ok = Host.Button("BtOK", At(warn, "panel").transform);
		close = Host.Button("BtClose", warn.transform.Find("panel"));
		ls.dialogWarningContent = Add<UILabel>("Text", warn.transform);
		warn.active = false;
		buy = MenuTests.Purchase(t);
		ls.panelPurchase = buy.GetComponent<UIWidget>();

		Host.Activate(root);
		Application.loadedLevel = GameHelper.SCENE_LEVEL;
		Host.Frames(1);
	}

	/// <summary>
	/// Returns the first ItemClicker below list with a matching id, or null, which makes Tap throw.
	/// Chapter ids start at 1 and level ids at 0.
	/// </summary>
	static Transform Item(Component list, int id) {
		foreach (ItemClicker c in list.GetComponentsInChildren<ItemClicker>()) if (c.id == id) return c.transform;
		return null;
	}

	static void Tap(Component list, int id) {
		Host.Click(Item(list, id).gameObject);
		Host.Frames(1);
	}

	static string Text(Transform t, string path) { return t.Find(path).GetComponent<UILabel>().text; }
	/// <summary>
	/// On reads a widget's enabled flag, not whether its object is active, while Stars reads
	/// activity.
	/// </summary>
	static bool On(Transform t, string path) { return t.Find(path).GetComponent<UIWidget>().enabled; }
	static string Sprite(GameObject go) { return go.GetComponent<UISprite>().spriteName; }

	/// <summary>
	/// Sprite names of star1, star2, star3 and cup in that order, '-' for an inactive one: three
	/// gained stars and the cup read 'stara stara stara rewardcup', and a blank cell reads '- - -
	/// -'.
	/// </summary>
	static string Stars(Transform l) {
		string s = "";
		foreach (string p in new[] { "star1", "star2", "star3", "cup" }) {
			GameObject go = l.Find(p).gameObject;
			s += go.active ? Sprite(go) + " " : "- ";
		}
		return s.Trim();
	}

	[Fact]
	public void ChaptersShowNameStarsProgressAndOpenByStars() {
		// Calls for indices 0 to 29 of chapter 0 and 0 to 11 of chapter 1: the cards are expected
		// to show chapter 0 passed and chapter 1 at 12/30.
		for (int i = 0; i < 30; i++) GameVar.SetLevelSmallUnlockCount(0, i);
		// Levels 0 to 24 get 2 stars each, so 25 × 2 = 50 is shown against 75, which is 25 × 3.
		for (int i = 0; i < 25; i++) GameVar.SetLevelSmallStarCount(0, i, 2);
		for (int i = 0; i < 12; i++) GameVar.SetLevelSmallUnlockCount(1, i);
		Build();
		Transform c1 = Item(ls.levelBig, 1), c2 = Item(ls.levelBig, 2), c3 = Item(ls.levelBig, 3);
		Assert.Equal(4, ls.levelBig.GetComponentsInChildren<ItemClicker>().Length);
		Assert.Equal("PINE FOREST", Text(c1, "levelName/Label"));
		Assert.Equal("changjing3", c3.Find("levelImage").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("50/75", Text(c1, "stars/Label"));
		Assert.True(On(c1, "pass") && !On(c1, "levelCountText") && !On(c1, "lock"));
		Assert.True(On(c2, "levelCountText") && !On(c2, "lock") && !On(c2, "pass"));
		Assert.Equal("12/30", Text(c2, "levelCountText"));
		Assert.True(On(c3, "lock") && !c3.Find("stars").gameObject.active);
		Assert.Equal("60 TO UNLOCK", Text(c3, "stars/Label"));
		// Card id 2 is chapter index 1, as GameVar.levelBig shows after the tap.
		Tap(ls.levelBig, 2);
		Assert.Equal(1, GameVar.levelBig);
		Assert.True(ls.levelSmall.gameObject.active && !ls.levelBig.gameObject.active);
	}

	[Fact]
	public void LockedChapterIsPaidForOrSendsToPurchase() {
		// With lock status 3, card 2 is expected locked and card 4 open.
		GameVar.SetLevelBigLockStatus(3);
		GameVar.SaveCoins(19999);
		Build();
		Assert.True(On(Item(ls.levelBig, 2), "lock") && !On(Item(ls.levelBig, 4), "lock"));
		// Tapping the locked card hides the list and shows the warning with the 20000 price.
		Tap(ls.levelBig, 2);
		Assert.True(warn.active && !ls.levelBig.gameObject.active);
		Assert.Contains(" 20000* ", ls.dialogWarningContent.text);
		Host.Click(close);
		Host.Frames(1);
		Assert.True(ls.levelBig.gameObject.active && !warn.active);
		Tap(ls.levelBig, 2);
		// With 19999 coins, OK opens the purchase panel and takes nothing; Back then returns to
		// the list.
		Host.Click(ok);
		Assert.True(buy.gameObject.active && !ls.levelBig.gameObject.active && !warn.active);
		Assert.Equal(19999, GameVar.GetUserCoins());
		Host.Click(ls.buttonBack);
		Host.Frames(1);
		Assert.True(ls.levelBig.gameObject.active && !buy.gameObject.active);
		// SaveCoins adds here: 19999 + 1 covers the 20000 price exactly, so paying leaves '0' and
		// unlocks the card.
		GameVar.SaveCoins(1);
		Tap(ls.levelBig, 2);
		Host.Click(ok);
		Host.Frames(1);
		Assert.Equal("0", ls.coinsTotal.text);
		Assert.True(ls.levelBig.gameObject.active && !On(Item(ls.levelBig, 2), "lock"));
	}

	[Fact]
	public void LevelGridShowsLocksStarsCupsAndStartsALevel() {
		// Calls for levels 0 to 3: level 4 is expected open but unplayed and level 6 locked.
		for (int i = 0; i < 4; i++) GameVar.SetLevelSmallUnlockCount(1, i);
		GameVar.SetLevelSmallStarCount(1, 0, 3);
		GameVar.SetLevelHighestScore(1, 0, 40);
		GameVar.SetLevelSmallStarCount(1, 1, 1);
		GameVar.SetLevelHighestScore(1, 1, 20);
		Build(0, 1);
		Assert.Equal(30, ls.levelSmall.GetComponentsInChildren<ItemClicker>().Length);
		Transform l1 = Item(ls.levelSmall, 1), l4 = Item(ls.levelSmall, 4), l6 = Item(ls.levelSmall, 6);
		// Level 0 with 3 stars shows three 'stara' and one cup sprite; level 1 with 1 star shows
		// one 'stara', two 'starb' and the other cup sprite, with the cup's inner Sprite hidden.
		Assert.Equal("stara stara stara rewardcup", Stars(Item(ls.levelSmall, 0)));
		Assert.Equal("stara starb starb rewardcupx", Stars(l1));
		Assert.False(l1.Find("cup/Sprite").gameObject.active);
		Assert.Equal("- - - -", Stars(l4));
		Assert.True(!On(l4, "lock") && On(l4, "level") && l4.GetComponent<ItemClicker>().enabled);
		// A locked cell hides its number and disables its ItemClicker, so taps do nothing.
		Assert.True(On(l6, "lock") && !On(l6, "level") && !l6.GetComponent<ItemClicker>().enabled);
		// Level id 2 is labelled '3', so labels count from 1.
		Assert.Equal("3", Text(Item(ls.levelSmall, 2), "level"));
		Tap(ls.levelSmall, 2);
		// Starting a level goes to scene 0 with NEXTSCENE 3 and the chosen index in
		// GameVar.levelSmall.
		Assert.Equal(new object[] { 0, 3, 2, GameMode.Single }, new object[] { Application.loadedLevel, GameHelper.NEXTSCENE, GameVar.levelSmall, GameVar.gameMode });
	}

	[Fact]
	public void RewardLevelStartsInRewardModeAndLockedLevelDoesNothing() {
		for (int i = 0; i < 5; i++) GameVar.SetLevelSmallUnlockCount(0, i);
		GameVar.SetLevelSmallStarCount(0, 5, 3);
		Build(0, 0);
		Transform r = Item(ls.levelSmall, 5);
		// Level 5 shows the 'star' widget and level 4 does not; its stars and cup stay blank
		// although its star count is 3.
		Assert.True(On(r, "star") && !On(Item(ls.levelSmall, 4), "star"));
		Assert.Equal("- - - -", Stars(r));
		// Level 6 is locked, so the tap leaves the scene where it was; level 5 then starts in
		// Reward mode.
		Tap(ls.levelSmall, 6);
		Assert.Equal(GameHelper.SCENE_LEVEL, Application.loadedLevel);
		Tap(ls.levelSmall, 5);
		Assert.Equal(new object[] { 0, 3, GameMode.Reward }, new object[] { Application.loadedLevel, GameHelper.NEXTSCENE, GameVar.gameMode });
	}

	[Fact]
	public void VSPanelBrowsesDifficultiesAndPlaysOnlyUnlockedOnes() {
		// Only difficulty 1 is unlocked; the panel opens on difficulty 0, which is locked, so Play
		// does nothing.
		GameVar.SetVSStatus(1);
		Build(1);
		Host.Seconds(0.3f);
		Assert.True(vs.gameObject.active && vs.spriteLock.active);
		Assert.Equal("Very Easy", dm.difficultyText.text);
		Assert.Equal("Complete Scene1-stage10 to unlock it", vs.textUnLock.text);
		Host.Click(vs.buttonPlay);
		Host.Frames(1);
		Assert.Equal(GameHelper.SCENE_LEVEL, Application.loadedLevel);
		// Pre from difficulty 0 wraps to 4; two Next presses then go 4 → 0 → 1, the unlocked
		// 'Easy', so the lock sprite and unlock text hide.
		Host.Click(vs.buttonPre);
		Host.Seconds(0.3f);
		Assert.Equal("Very Hard", dm.difficultyText.text);
		Assert.Equal("Complete \"Hard\" to unlock it", vs.textUnLock.text);
		Assert.Equal("difb", dm.difficultyLevels[4].spriteName);
		Host.Click(vs.buttonNext);
		Host.Click(vs.buttonNext);
		Host.Seconds(0.3f);
		Assert.Equal("Easy", dm.difficultyText.text);
		Assert.Equal("player1", vs.item1.transform.Find("Player").GetComponent<UITexture>().mainTexture.name);
		Assert.False(vs.textUnLock.gameObject.active || vs.spriteLock.active);
		// Going to the shop and back is expected to put the two player items at x 0 and -100.
		Host.Click(ls.buttonShop);
		Host.Click(ls.buttonBack);
		Assert.Equal((0f, -100f), (vs.item0.transform.localPosition.x, vs.item1.transform.localPosition.x));
		Host.Click(vs.buttonPlay);
		Host.Frames(1);
		// Play on an unlocked difficulty loads scene 0 with NEXTSCENE 3, Vs mode and the
		// difficulty kept in the VSDifficultyLevel pref.
		Assert.Equal(new object[] { 0, 3, GameMode.Vs, 1 }, new object[] { Application.loadedLevel, GameHelper.NEXTSCENE, GameVar.gameMode, PlayerPrefs.GetInt("VSDifficultyLevel") });
	}

	[Fact]
	public void ShopTabsBrowseBuyEquipAndShowInfo() {
		GameVar.SaveCoins(2500);
		Build(2);
		GameObject[] tab = shop.buttonHeaders, lr = shop.buttonLeftAndRights;
		// Build(2) opens on the bow tab, whose header shows the selected sprite while tab 1 shows
		// the other.
		Assert.True(shop.uiBowContrainer.gameObject.active && !shop.uiPartContainer.gameObject.active);
		Assert.Equal("button0 button1x", Sprite(tab[0]) + " " + Sprite(tab[1]));
		// From bow 0, one left and two right presses end on bow 1 (its 'Bow1' child shows), which
		// fits only if left wraps to bow 4; 40000 is the price read after the left press.
		Host.Click(lr[0]);
		Assert.Equal("40000", shop.textBuyCoins.text);
		Host.Click(lr[1]);
		Host.Click(lr[1]);
		Assert.NotNull(shop.shopBowChanger.arrowDefault.transform.Find("Bow1"));
		Host.Click(shop.buttonBuy);
		// 2500 − 2000 leaves 500 coins, and the bought bow is equipped at once, so Buy hides and
		// Equip is disabled.
		Assert.Equal(new[] { 500, 1 }, new[] { GameVar.GetUserCoins(), GameVar.GetBowEquipIndex() });
		Assert.True(!shop.buttonBuy.active && !shop.buttonEquip.GetComponent<UIButton>().isEnabled);
		Host.Click(lr[0]);
		Host.Click(shop.buttonEquip);
		Assert.Equal(0, GameVar.GetBowEquipIndex());
		// Back on bow 0, Equip switched to it; bow 2 is too dear for 500 coins, so Buy opens the
		// purchase panel over the hidden shop and buys nothing, and Back returns to the shop.
		Host.Click(lr[1]);
		Host.Click(lr[1]);
		Host.Click(shop.buttonBuy);
		Assert.True(buy.gameObject.active && !shop.gameObject.active && !GameVar.GetBowsBuyStatus(2));
		Host.Click(ls.buttonBack);
		Host.Click(tab[3]);
		Assert.True(shop.uiCharacterContainer.gameObject.active && !shop.uiBowContrainer.gameObject.active);
		Assert.Equal("button0x button3", Sprite(tab[0]) + " " + Sprite(tab[3]));
		GameObject hero = shop.shopCharacterChanger.arrowDefault;
		Assert.True(hero.animation.IsPlaying("zhanshiposs") && !hero.transform.Find("Root_M/jian").gameObject.active);
		// Button 6 browses characters; with two of them it lands on the second, priced 20000.
		Host.Click(lr[6]);
		Host.Seconds(0.3f);
		Assert.Equal("20000", shop.textBuyCoins.text);
		Assert.Equal("RIERA", shop.uiCharacterContainer.GetComponent<EquipManager>().text.text);
		// The first Info press shows character 1's description and hides the model; the second
		// restores both.
		Host.Click(shop.buttonInfo);
		Assert.True(shop.textInfo.gameObject.active && !shop.shopCharacterChanger.gameObject.active);
		Assert.Equal(Var.characterDesp[1], shop.textInfo.text);
		Host.Click(shop.buttonInfo);
		Assert.True(!shop.textInfo.gameObject.active && shop.shopCharacterChanger.gameObject.active);
	}

	[Fact]
	public void QuiverIsBoughtThenUpgradedUpToLevelFive() {
		GameVar.SaveCoins(17000);
		// shopButtonId 2 with Build(2) opens the shop on the part tab, where the quiver costs 1000
		// and shows no level label yet.
		GameHelper.shopButtonId = 2;
		Build(2);
		Assert.Equal("1000", shop.textBuyCoins.text);
		Assert.False(shop.arrowPackageLevelText.gameObject.active);
		// Level 1 is bought with Buy and levels 2 to 5 are upgraded with Equip; each opens the
		// dialog showing Var.arrowPackagePrices[lv] and, after OK, sets the label to 'Lv.' + lv.
		for (int lv = 1; lv <= 5; lv++) {
			// The first try at level 5 falls short of coins: OK opens the purchase panel and the
			// part status stays 4, then 20000 more coins and Back return to the shop for a second
			// try.
			if (lv == 5) {
				Host.Click(shop.buttonEquip);
				Host.Click(shop.buttonUpgradeOK);
				Assert.True(buy.gameObject.active && GameVar.GetPartsStatus(0) == 4);
				GameVar.SaveCoins(20000);
				Host.Click(ls.buttonBack);
				Host.Seconds(0.3f);
			}
			Host.Click(lv == 1 ? shop.buttonBuy : shop.buttonEquip);
			Assert.True(shop.panelUpgrade.gameObject.active);
			Assert.Contains(" " + Var.arrowPackagePrices[lv] + " * ", shop.textUpgradeCoin.text);
			Host.Click(shop.buttonUpgradeOK);
			Host.Seconds(0.3f);
			Assert.Equal("Lv." + lv, shop.arrowPackageLevelText.text);
		}
		// At level 5 the part image changes, Equip shows the max sprite and is disabled, and a
		// click opens no dialog; the coins end at 0, so the five paid steps cost 37000 in all.
		Assert.Equal("part05", shop.shopPartChanger.GetComponent<UITexture>().mainTexture.name);
		Assert.True(Sprite(shop.buttonEquip) == "btshopmax" && !shop.buttonEquip.GetComponent<UIButton>().isEnabled);
		Host.Click(shop.buttonEquip);
		Assert.False(shop.panelUpgrade.gameObject.active);
		Assert.Equal(0, GameVar.GetUserCoins());
	}

	[Fact]
	public void BackWalksThePanelsToTheMenu() {
		// Back leads from the level grid to the chapter list and closes the shop's upgrade dialog
		// before the shop itself; releasing Escape closes the purchase panel, and Back on the
		// chapter list loads the menu scene.
		Build();
		Tap(ls.levelBig, 1);
		Host.Click(ls.buttonBack);
		Host.Frames(1);
		Assert.True(ls.levelBig.gameObject.active && !ls.levelSmall.gameObject.active);
		Host.Click(ls.buttonShop);
		Host.Click(shop.buttonHeaders[2]);
		Host.Click(shop.buttonBuy);
		Host.Click(ls.buttonBack);
		Host.Seconds(0.3f);
		Assert.True(shop.gameObject.active && !shop.panelUpgrade.gameObject.active);
		Host.Click(ls.buttonBack);
		Assert.True(ls.levelBig.gameObject.active && !shop.gameObject.active);
		Host.Click(ls.buttonCoin);
		Assert.True(buy.gameObject.active);
		Input.ReleaseKey(KeyCode.Escape);
		Host.Frames(1);
		Assert.True(ls.levelBig.gameObject.active && !buy.gameObject.active);
		Host.Click(ls.buttonBack);
		Host.Frames(1);
		Assert.Equal(GameHelper.SCENE_MENU, Application.loadedLevel);
	}

	[Fact]
	public void BackFromShopOpenedInVSGameGoesToVSThenMenu() {
		// With shopFrom 3 and Vs mode, Back leaves the shop for the VS panel, and a second Back
		// goes to the menu.
		GameHelper.shopFrom = 3;
		GameVar.gameMode = GameMode.Vs;
		Build(2);
		Host.Click(ls.buttonBack);
		Assert.True(vs.gameObject.active && !shop.gameObject.active);
		Host.Click(ls.buttonBack);
		Host.Frames(1);
		Assert.Equal(GameHelper.SCENE_MENU, Application.loadedLevel);
	}

	/// <summary>
	/// DataLevel fields in the order of the expected arrays below.
	/// </summary>
	static float[] Row(DataLevel d) {
		return new float[] { d.scoreTarget, d.target9Count, d.target10Count, d.bullEyeCount, d.missCount, d.arrowCount, d.airSpeedMin, d.airSpeedMax,
			d.targetType, d.targetPosX, d.targetPosY, d.targetMoveSpeedX, d.mapType, d.coinReward, d.arrowCountMax, d.scoreTargetMax };
	}

	[Fact]
	public void LevelLoaderReadsLevelsChallengesAndOpponents() {
		// Decimals use ',' and groups use '.' only while loading, restored in finally; rows
		// holding -0.5 and 0.8 are still expected to read right.
		CultureInfo before = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		(comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
		CultureInfo.CurrentCulture = comma;
		try {
			LevelLoader.LoadLevels();
		} finally {
			CultureInfo.CurrentCulture = before;
		}
		Assert.Equal(new float[] { 32, 2, 0, 1, 0, 4, 1, 3, 1, 0, 25, 1, 0, 95, 9, 40 }, Row(LevelLoader.getLevel(0, 22)));
		Assert.Equal(new float[] { 48, 3, 2, 0, 0, 6, 3, 5, 0, -0.5f, 45, 0, 0, 210, 11, 60 }, Row(LevelLoader.getLevel(2, 20)));
		Assert.Equal(new float[] { 36, 0, 0, 0, 0, 12, 4, 6, 0, 0, 55, 0, 1, 290, 17, 120 }, Row(LevelLoader.getLevel(3, 29)));
		// Chapter i / 30, level i % 30: i = 35 is chapter 1, level 5. Every sixth level has map
		// type 1 and no goals, and the rest have map type 0 and exactly two goals; every level's
		// max score is 10 per arrow, and its target distance lies from 10 up to its chapter's
		// Var.bowDistance.
		for (int i = 0; i < 120; i++) {
			DataLevel d = LevelLoader.getLevel(i / 30, i % 30);
			int goals = (d.target9Count > 0 ? 1 : 0) + (d.target10Count > 0 ? 1 : 0) + (d.bullEyeCount > 0 ? 1 : 0) + (d.missCount > 0 ? 1 : 0);
			Assert.Equal(i % 6 == 5 ? "1 0" : "0 2", d.mapType + " " + goals);
			Assert.Equal(10 * d.arrowCount, d.scoreTargetMax);
			Assert.InRange(d.targetPosY, 10, Var.bowDistance[i / 30]);
		}
		DataLevel c = LevelLoader.GetChallengeLevel(3);
		Assert.Equal(new float[] { 49, 7, 2, 4, 1, 0, 45, 0.8f, 0, 400 },
			new float[] { c.scoreTarget, c.arrowCount, c.airSpeedMin, c.airSpeedMax, c.targetType, c.targetPosX, c.targetPosY, c.targetMoveSpeedX, c.mapType, c.coinReward });
		Assert.Equal(new[] { 0.2f, 0.1f, 0.26f, 0f, 0.09f }, new[] { LevelLoader.VsMin[0, 0], LevelLoader.VsMin[1, 3], LevelLoader.VsMax[1, 3], LevelLoader.VsMin[4, 6], LevelLoader.VsMax[4, 6] });
		// Out-of-range indices give the very same object as the first entry: level (7, -1) as (0,
		// 0), and challenge 5 as challenge 0.
		Assert.Same(LevelLoader.getLevel(0, 0), LevelLoader.getLevel(7, -1));
		Assert.Same(LevelLoader.GetChallengeLevel(0), LevelLoader.GetChallengeLevel(5));
	}
}
