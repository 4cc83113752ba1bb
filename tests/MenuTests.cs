using System;
using UnityEngine;
using Xunit;

public class MenuTests {
	MenuScene menu;
	GameObject root;

	public MenuTests() { Host.Reset(); }

	static GameObject Dialog(string name, Transform parent, params Type[] components) {
		GameObject go = Host.Go(name, parent, typeof(UIWidget), typeof(DialogDismissListener), typeof(DialogTweener), typeof(TweenAlpha), typeof(TweenScale));
		foreach (Type t in components) go.AddComponent(t);
		go.active = false;
		return go;
	}

	static GameObject ScenePrefab(string name) {
		GameObject scene = Host.Prefab(name);
		Host.Go("sky", scene.transform, typeof(EffectCloud));
		return scene;
	}

	public static GameObject Character(string name) {
		GameObject c = Host.Prefab(name, typeof(Animation), typeof(LoopAnimation), typeof(PlayerPartHider));
		foreach (string clip in new[] { "shejianposs", "huxi", "zhanshiposs", "zhanshihuxi" }) c.animation.AddClip(new AnimationClip { length = 1 }, clip);
		Host.Go("jian", Host.Go("Root_M", c.transform).transform);
		return c;
	}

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

	void Build() {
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
		menu.scenePrefabs = new[] { ScenePrefab("Scene0"), ScenePrefab("Scene1"), ScenePrefab("Scene2") };

		ArrowTypeChanger changer = Host.Go("Character", root.transform, typeof(ArrowTypeChanger)).GetComponent<ArrowTypeChanger>();
		changer.arrows = new[] { Character("Jay"), Character("Riera") };
		changer.arrowDefault = Host.Go("Player", changer.transform);
		menu.arrowTypeChanger = changer;

		DailyBonusManager bonus = Dialog("DailyBonus", root.transform, typeof(DailyBonusManager)).GetComponent<DailyBonusManager>();
		bonus.menuScene = menu;
		bonus.buttonClose = Host.Button("Close", bonus.transform);
		bonus.buttonBonus = new Transform[7];
		for (int i = 0; i < 7; i++) {
			Transform day = bonus.buttonBonus[i] = Host.Button("Day" + i, bonus.transform).transform;
			Host.Go("Label", day, typeof(UILabel));
			Host.Go("light", day);
		}
		menu.panelDailyBonus = bonus.gameObject;

		DialogExitController exit = Dialog("Exit", root.transform, typeof(DialogExitController)).GetComponent<DialogExitController>();
		exit.buttonYes = Host.Button("Yes", exit.transform);
		exit.buttonNo = Host.Button("No", exit.transform);
		exit.buttonMoreGames = Host.Button("MoreGames", exit.transform);
		exit.panelBg = Host.Go("Bg", exit.transform, typeof(UIWidget)).GetComponent<UIWidget>();
		exit.panelBgX = Host.Go("BgX", exit.transform);
		menu.panelExit = exit.gameObject;

		menu.panelPurchase = Purchase(root.transform).gameObject;

		OnSaleManager sale = Dialog("OnSale", root.transform, typeof(OnSaleManager)).GetComponent<OnSaleManager>();
		sale.menuScene = menu;
		sale.bow3d = Host.Go("Bow", sale.transform);
		sale.buttonClose = Host.Button("Close", sale.transform);
		sale.buttonBuy = Host.Button("Buy", sale.transform);
		sale.buttonEquip = Host.Button("Equip", sale.transform);
		sale.textTimeLeft = Host.Go("TimeLeft", sale.transform, typeof(UILabel)).GetComponent<UILabel>();
		sale.textCoinCost = Host.Go("Cost", sale.transform, typeof(UILabel)).GetComponent<UILabel>();
		menu.onSaleManager = sale;

		Host.Activate(root);
		Application.loadedLevel = GameHelper.SCENE_MENU;
		Host.Frames(1);
	}

	[Fact]
	public void MenuOpensWithSceneCharacterMusicAndSale() {
		GameVar.SetMusicOn(false);
		UnityEngine.Random.seed = 2;
		Build();
		GameObject scene = menu.sceneCurrent;
		Assert.NotNull(scene);
		Assert.Equal(2, scene.transform.Find("sky").GetComponent<EffectCloud>().speed);
		Assert.True(menu.arrowTypeChanger.arrowDefault.animation.IsPlaying("shejianposs"));
		Host.Seconds(1.2f);
		Assert.True(menu.arrowTypeChanger.arrowDefault.animation.IsPlaying("huxi"));
		Assert.False(MusicManager.GetInstance().audio.isPlaying);
		Assert.True(menu.buttonOnSale.active);
		Assert.Matches(@"^47:59:\d\d$", menu.textOnSaleTime.text);
	}
}
