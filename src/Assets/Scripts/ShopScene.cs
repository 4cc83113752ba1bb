/*
 * Runs a four-tab shop screen where the player browses, buys and equips bows, arrows, parts and
 * characters. Awake registers every button with a numeric id, and every click comes back through
 * OnButtonClick, which dispatches on that id. The selected tab lives in shopStatus and the item
 * shown on each tab lives in its own index field. Each change goes through a Show method that
 * stores the index, updates the 3D preview and the EquipManager, picks Buy or Equip from GameVar
 * ownership state, and refreshes the description text. Purchases check GameVar coins first and
 * open the level scene's purchase panel when the player is short, while the quiver part uses a
 * confirm dialog for buying and upgrading.
 */
using UnityEngine;

public class ShopScene : MonoBehaviour, OnButtonClickListener
{

	/// <summary>
	/// Button ids are laid out as follows: 0 to 3 are the tab headers, 5 and 6 are buy and equip, 7
	/// to 14 are the left and right arrows in pairs per tab, 20 and 21 belong to the upgrade
	/// dialog, and 22 is the info toggle. OnButtonClick relies on these ranges not overlapping.
	/// </summary>
	private const int BUTTON_BUY = 5;
	private const int BUTTON_EQUIP = 6;
	/// <summary>
	/// Holds the current tab and is compared against the Var.BUTTON_* values. A value of -1 means
	/// no tab has been chosen yet, and OnEnable then opens tab 0.
	/// </summary>
	private int shopStatus = -1;

	public GameObject[] buttonHeaders;
	public GameObject buttonEquip;
	public GameObject buttonBuy;
	public GameObject buttonInfo;

	/// <summary>
	/// These are registered in order as ids 7, 8, 9 and onward. The array order must therefore be
	/// bow left, bow right, arrow left, arrow right, part left, part right, character left,
	/// character right to match OnButtonClick.
	/// </summary>
	public GameObject[] buttonLeftAndRights;

	public UILabel textBuyCoins;
	public UILabel textUpgradeCoin;
	private const int BUTTON_UPGRADE_OK = 20;
	private const int BUTTON_UPGRADE_CANCEL = 21;
	
	public UIWidget panelUpgrade;
	
	public GameObject buttonUpgradeOK;
	
	public GameObject buttonUpgradeCancel;

	public GameObject particleGameObject;
   
	public UILabel arrowPackageLevelText;

	private const int BUTTON_INFO = 22;

	public UILabel textInfo;

	public LevelScene levelScene;

	/// <summary>
	/// Each index field holds the item shown on its tab. The values are kept across OnEnable, so
	/// reopening the shop returns to the last viewed item.
	/// </summary>
	private int indexArrow = 0;

	private int indexBow = 0;

	private int indexParts = 0;

	private int indexCharacter = 0;

	public ArrowTypeChanger shopArrowChanger;

	public ArrowTypeChanger shopBowChanger;
	
	public ArrowTypeChanger shopCharacterChanger;

	public ShopPartShowManager shopPartChanger;

	public UIWidget uiArrowContainer;

	public UIWidget uiBowContrainer;

	public UIWidget uiPartContainer;

	public UIWidget uiCharacterContainer;

	/// <summary>
	/// Fetched in Awake from the container widgets, so each container must carry an EquipManager
	/// component.
	/// </summary>
	private EquipManager shopArrowManager;

	private EquipManager shopBowManager;

	private EquipManager shopPartManager;

	private EquipManager shopCharacterManager;
	
	public SoundManager soundManager;

	void Awake()
	{
		shopArrowManager = uiArrowContainer.gameObject.GetComponent<EquipManager>();
		shopBowManager = uiBowContrainer.gameObject.GetComponent<EquipManager>();
		shopPartManager = uiPartContainer.gameObject.GetComponent<EquipManager>();
		shopCharacterManager = uiCharacterContainer.gameObject.GetComponent<EquipManager>();

		// Arrows get one progress array and bows get two, while parts and characters get only
		// their names.
		shopArrowManager.SetTextNames(Var.arrowNames);
	    shopArrowManager.SetProgressSpriteAmount(Var.arrowStabilityProgress, null, null);

		shopBowManager.SetTextNames(Var.bowNames);
		shopBowManager.SetProgressSpriteAmount(Var.bowDistanceProgress, Var.bowStabilityProgress, null);

		shopPartManager.SetTextNames(Var.partNames);

		shopCharacterManager.SetTextNames(Var.characterNames);
		

		for (int i = 0; i < buttonHeaders.Length; i++)
		{
			
			// A header's id equals its array index, and that same value is stored in shopStatus
			// and passed to PanelShow.
			GameHelper.InitButtonClickListener(buttonHeaders[i], i, this);
			
		}
		
		GameHelper.InitButtonClickListener(buttonEquip, BUTTON_EQUIP, this);

		GameHelper.InitButtonClickListener(buttonBuy, BUTTON_BUY, this);

		for(int i = 0 ; i < buttonLeftAndRights.Length; i++)
		{
			// Ids start at 7 so they sit after BUTTON_EQUIP.
			GameHelper.InitButtonClickListener(buttonLeftAndRights[i], 7 + i, this);
		}

		GameHelper.InitButtonClickListener(buttonUpgradeOK, BUTTON_UPGRADE_OK, this);

		GameHelper.InitButtonClickListener(buttonUpgradeCancel, BUTTON_UPGRADE_CANCEL, this);

		GameHelper.InitButtonClickListener(buttonInfo, BUTTON_INFO, this);

	}
	
	void OnEnable()
	{
		Debug.Log("ShopScene OnEnable!");

		// The upgrade dialog is closed on every entry, so a dialog left open when the shop was
		// hidden does not reappear.
		panelUpgrade.gameObject.SetActiveRecursively(false);
		
		// GameHelper.shopButtonId is a one-shot tab request. It is cleared after use so that later
		// openings fall back to the last tab.
		if(GameHelper.shopButtonId != -1)
		{
			shopStatus = GameHelper.shopButtonId;
			
			GameHelper.shopButtonId = -1;
		}
		
		// Going through OnButtonClick rather than PanelShow also restyles the header sprites and
		// plays the button sound.
		if (shopStatus == -1)
			OnButtonClick(0);
		else
			OnButtonClick(shopStatus);
		
	}

	/// <summary>
	/// Lets the caller's back handling close the upgrade dialog first. Returns true when the press
	/// was used for that, and false when the caller should handle it.
	/// </summary>
	public bool OnButtonBackClick()
	{
		
		if (panelUpgrade.gameObject.active)
		{
			ShowShopUpgrade(false);
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Opening activates the panel directly, while closing goes through GameHelper.DismissDialog.
	/// </summary>
	void ShowShopUpgrade(bool visible)
	{
		if (visible)
		{
			
			panelUpgrade.gameObject.SetActiveRecursively(true);
		}
		else
		{
			
			GameHelper.DismissDialog(panelUpgrade);
		}
		
	}
	
	/// <summary>
	/// Dispatches on the ids set in Awake, and every branch returns, so at most one action runs per
	/// click. Dialog and info ids are checked first, then equip and buy, which act on whichever tab
	/// shopStatus names. The arrow pairs come next and the tab headers last.
	/// </summary>
	public void OnButtonClick(int buttonId)
	{
		if (buttonId == BUTTON_INFO)
		{
			// Toggles the info text based on its current visibility; ShowInfo(false) rebuilds the
			// tab through PanelShow.
			ShowInfo(!textInfo.gameObject.active);
			return;
		}
		
		if (buttonId == BUTTON_UPGRADE_CANCEL)
		{
			if (soundManager != null)
			{
				soundManager.PlaySound(SoundIds.SOUND_BUTTON);
			}
			
			ShowShopUpgrade(false);
			return;
		}
		else if (buttonId == BUTTON_UPGRADE_OK)
		{
			if (soundManager != null)
			{
				soundManager.PlaySound(SoundIds.SOUND_BUTTON);
			}
			// The dialog closes before the purchase is attempted, so it is gone whether or not the
			// player can pay.
			ShowShopUpgrade(false);
			
			// The price of the next quiver level is the entry after the current level. At level 0
			// this is arrowPackagePrices[1], the buy price, and at level 3 it is
			// arrowPackagePrices[4].
			int cost = Var.arrowPackagePrices[1 + GameVar.GetPartsStatus(indexParts)];
			
			if (GameVar.GetUserCoins() >= cost)
			{
				// Category 2 is parts, and ShowParts then rereads the level to refresh the label
				// and button.
				GameVar.ShoppingBuy(2, indexParts, cost);

				ShowParts(indexParts);
			}
			else
			{
				levelScene.ShowPurchasePanel(true);
			}
			
			return;
		}
		

		if (buttonId == BUTTON_EQUIP)
		{
			// Bows and characters are equipped with SetShopEquip, while arrows and non-quiver
			// parts go through ShoppingBuy with a cost of 0.
			switch (shopStatus)
			{
			case Var.BUTTON_BOW:
				if (soundManager != null)
				{
					soundManager.PlaySound(SoundIds.SOUND_EQUIP);
				}
				GameVar.SetShopEquip(0, indexBow);
				ShowBow(indexBow);
				break;
			case Var.BUTTON_ARROW:
				if (soundManager != null)
				{
					soundManager.PlaySound(SoundIds.SOUND_EQUIP);
				}
				GameVar.ShoppingBuy(1, indexArrow, 0);
				ShowArrow(indexArrow);
				break;
			case Var.BUTTON_PART:
				int level = GameVar.GetPartsStatus(indexParts);

				// The quiver (part 0) is never equipped. Its Equip button acts as an upgrade and
				// only opens the confirm dialog, and BUTTON_UPGRADE_OK makes the charge later.
				if (indexParts == 0)
				{
					
					// At level 5 ShowParts shows the disabled max button, so this guard only
					// matters if a click still arrives.
					if (level < 5)
					{
						if (soundManager != null)
						{
							soundManager.PlaySound(SoundIds.SOUND_BUTTON);
						}
						textUpgradeCoin.text = "Do you want to cost " + Var.arrowPackagePrices[level + 1] + " * to upgrade the quiver?";
						
						ShowShopUpgrade(true);
					}
					
				}
				else
				{

					if (soundManager != null)
					{
						soundManager.PlaySound(SoundIds.SOUND_EQUIP);
					}
					GameVar.ShoppingBuy(2, indexParts, 0);
					ShowParts(indexParts);
				}

				break;
			case Var.BUTTON_CHARACTER:
				if (soundManager != null)
				{
					soundManager.PlaySound(SoundIds.SOUND_EQUIP);
				}
				GameVar.SetShopEquip(3, indexCharacter);
				ShowCharacter(indexCharacter);
				break;
			}
			
			return;
		}
		else if (buttonId == BUTTON_BUY)
		{
			if (soundManager != null)
			{
				soundManager.PlaySound(SoundIds.SOUND_BUTTON);
			}
			// Each buy branch compares coins to the listed price. When the player is short,
			// nothing is charged and the purchase panel opens instead.
			switch (shopStatus)
			{
			case Var.BUTTON_BOW:
				if (GameVar.GetUserCoins() >= Var.bowPrices[indexBow])
				{
					// The event name is the category prefix with the item index appended.
					Platform.FlurryLogEvent(Var.EVNET_SHOP_BOW+indexBow);
					GameVar.ShoppingBuy(0, indexBow, Var.bowPrices[indexBow]);
					GameVar.SetShopEquip(0, indexBow);
					ShowBow(indexBow);
				}
				else
				{
					levelScene.ShowPurchasePanel(true);
				}
				break;
			case Var.BUTTON_ARROW:
				if (GameVar.GetUserCoins() >= Var.arrowPrices[indexArrow])
				{
					Platform.FlurryLogEvent(Var.EVNET_SHOP_ARROW+indexArrow);
					GameVar.ShoppingBuy(1, indexArrow, Var.arrowPrices[indexArrow]);
					// Repeats the zero-cost call that the Equip branch makes for arrows, so buying
					// an arrow also does what Equip does.
					GameVar.ShoppingBuy(1, indexArrow, 0);
					ShowArrow(indexArrow);
				}
				else
				{
					levelScene.ShowPurchasePanel(true);
				}
				break;
			case Var.BUTTON_PART:
				// Buying the quiver reuses the upgrade dialog at its first price, and
				// BUTTON_UPGRADE_OK then checks coins and charges it.
				if (indexParts == 0)
				{
					textUpgradeCoin.text = "Do you want to cost " + Var.arrowPackagePrices[1] + " * to buy the quiver?";
					ShowShopUpgrade(true);
				}
				else
				{

					if (GameVar.GetUserCoins() >= Var.partsPrices[indexParts])
					{
						Platform.FlurryLogEvent(Var.EVENT_SHOP_PARTS+indexParts);
						GameVar.ShoppingBuy(2, indexParts, Var.partsPrices[indexParts]);
						GameVar.ShoppingBuy(2, indexParts, 0);
						ShowParts(indexParts);
					}
					else
					{
						levelScene.ShowPurchasePanel(true);
					}
				}
				break;
			case Var.BUTTON_CHARACTER:
				if (GameVar.GetUserCoins() >= Var.characterPrices[indexCharacter])
				{
					Platform.FlurryLogEvent(Var.EVENT_SHOP_CHARACTER+indexCharacter);
					GameVar.ShoppingBuy(3, indexCharacter, Var.characterPrices[indexCharacter]);
					GameVar.SetShopEquip(3, indexCharacter);
					ShowCharacter(indexCharacter);
				}
				else
				{
					levelScene.ShowPurchasePanel(true);
				}
				break;
			}
			
			return;
		}
		
		// Left and right step the index by one and wrap at both ends. Going left from bow 0 gives
		// MAX_BOWTYPE_COUNT - 1, and going right from the last bow gives 0.
		if (buttonId == 7 || buttonId == 8)
		{
			if (soundManager != null)
			{
				soundManager.PlaySound(SoundIds.SOUND_CHANGE);
			}
			if (buttonId == 7)
				indexBow--;
			else
				indexBow++;
			
			if (indexBow < 0)
				indexBow = Var.MAX_BOWTYPE_COUNT - 1;
			else if (indexBow >= Var.MAX_BOWTYPE_COUNT)
				indexBow = 0;
			
			ShowBow(indexBow);
			
			return;
		}
		
		if (buttonId == 9 || buttonId == 10)
		{
			
			if (soundManager != null)
			{
				soundManager.PlaySound(SoundIds.SOUND_CHANGE);
			}
			if (buttonId == 9)
				indexArrow--;
			else
				indexArrow++;
			
			if (indexArrow < 0)
				indexArrow = Var.MAX_ARROWTYPE_COUNT - 1;
			else if (indexArrow >= Var.MAX_ARROWTYPE_COUNT)
				indexArrow = 0;
			
			ShowArrow(indexArrow);
			
			return;
		}
		
		if (buttonId == 11 || buttonId == 12)
		{
			if (soundManager != null)
			{
				soundManager.PlaySound(SoundIds.SOUND_CHANGE);
			}
			if (buttonId == 11)
				indexParts--;
			else
				indexParts++;
			
			if (indexParts < 0)
				indexParts = Var.MAX_PARTS_COUNT - 1;
			else if (indexParts >= Var.MAX_PARTS_COUNT)
				indexParts = 0;
			
			ShowParts(indexParts);

			return;
		}

		if (buttonId == 13 || buttonId == 14)
		{
			if (soundManager != null)
			{
				soundManager.PlaySound(SoundIds.SOUND_CHANGE);
			}

			if (buttonId == 13)
				indexCharacter--;
			else
				indexCharacter++;
			
			if (indexCharacter < 0)
				indexCharacter = Var.MAX_CHARACTER_COUNT - 1;
			else if (indexCharacter >= Var.MAX_CHARACTER_COUNT)
				indexCharacter = 0;
			
			ShowCharacter(indexCharacter);
			
			return;
		}

		// Handles the tab headers. The Length check also skips ids beyond the header array when
		// fewer than four headers are assigned.
		if (buttonId >= 0 && buttonId < 4)
		{
			if (buttonHeaders == null || buttonId < 0 || buttonId >= buttonHeaders.Length)
				return;
			
			if (soundManager != null)
			{
				soundManager.PlaySound(SoundIds.SOUND_BUTTON);
			}
			
			// Set before PanelShow so that the Show method it calls fills the info text for the
			// new tab.
			shopStatus = buttonId;
			
			UISprite sprite = buttonHeaders[buttonId].GetComponent<UISprite>();
			
			sprite.spriteName = "button" + buttonId;
			
			// The selected header uses its plain sprite and sits 6 units higher than the others
			// (anchors -68 and -132 against -74 and -138), with the same 64-unit height.
			sprite.topAnchor.absolute = -68;
			
			sprite.bottomAnchor.absolute = -132;

			UIButton button = buttonHeaders[buttonId].GetComponent<UIButton>();
			
			button.normalSprite = "button" + buttonId;
			
			for (int i = 0; i < buttonHeaders.Length; i++)
			{
				
				if (i == buttonId)
					continue;
				
				UISprite newSprite = buttonHeaders[i].GetComponent<UISprite>();
				
				// Unselected headers use the sprite name with an x suffix, so the atlas needs both
				// variants, for example button1 and button1x.
				newSprite.spriteName = "button" + i + "x";
				
				newSprite.topAnchor.absolute = -74;
				
				newSprite.bottomAnchor.absolute = -138;
				
				UIButton newButton = buttonHeaders[i].GetComponent<UIButton>();
			
				newButton.normalSprite = "button" + i + "x";
			}
			
			PanelShow(buttonId);
		}
	}

	/// <summary>
	/// Hides all four containers and the three 3D changers, then turns on only the chosen tab's. A
	/// panelIndex that matches no Var.BUTTON_* value leaves everything hidden.
	/// </summary>
	void PanelShow(int panelIndex)
	{
		Debug.Log("<<<<<<<<<<<<<<<<2shop panel show: " + panelIndex);

		uiBowContrainer.gameObject.SetActiveRecursively(false);
		uiArrowContainer.gameObject.SetActiveRecursively(false);
		uiPartContainer.gameObject.SetActiveRecursively(false);
		uiCharacterContainer.gameObject.SetActiveRecursively(false);

		shopBowChanger.gameObject.SetActiveRecursively(false);
		shopArrowChanger.gameObject.SetActiveRecursively(false);
		shopCharacterChanger.gameObject.SetActiveRecursively(false);
		switch(panelIndex)
		{
		case Var.BUTTON_BOW:
			// The particle object is shown only with the bow and arrow previews.
			particleGameObject.SetActiveRecursively(true);

			uiBowContrainer.gameObject.SetActiveRecursively(true);
			shopBowChanger.gameObject.SetActiveRecursively(true);
			ShowBow(indexBow);
			break;
		case Var.BUTTON_ARROW:
			particleGameObject.SetActiveRecursively(true);
			uiArrowContainer.gameObject.SetActiveRecursively(true);
			shopArrowChanger.gameObject.SetActiveRecursively(true);
			ShowArrow(indexArrow);
			break;
		case Var.BUTTON_PART:
			particleGameObject.SetActiveRecursively(false);
			uiPartContainer.gameObject.SetActiveRecursively(true);
			ShowParts(indexParts);
			break;
		case Var.BUTTON_CHARACTER:
			particleGameObject.SetActiveRecursively(false);
			uiCharacterContainer.gameObject.SetActiveRecursively(true);
			shopCharacterChanger.gameObject.SetActiveRecursively(true);
			ShowCharacter(indexCharacter);
			break;
		}

		// Closing the info text here keeps it from staying over a newly shown tab.
		textInfo.gameObject.SetActiveRecursively(false);

	}


	/// <summary>
	/// While the info text is up, the previews and particles are hidden. Closing it restores the
	/// tab by rerunning PanelShow, which also hides the text again.
	/// </summary>
	void ShowInfo(bool visible)
	{

		if (visible)
		{
			
			textInfo.gameObject.SetActiveRecursively(true);
			
			particleGameObject.SetActiveRecursively(false);

			shopBowChanger.gameObject.SetActiveRecursively(false);
			shopArrowChanger.gameObject.SetActiveRecursively(false);
			shopCharacterChanger.gameObject.SetActiveRecursively(false);
			shopPartChanger.gameObject.SetActiveRecursively(false);

		}
		else
		{

			PanelShow(shopStatus);

		}
		
	}

	/// <summary>
	/// Picks the description for the item currently shown on the current tab. The text stays empty
	/// when shopStatus matches no tab.
	/// </summary>
	void UpdateInfoText()
	{
		string info = string.Empty;
		
		switch (shopStatus)
		{
		case Var.BUTTON_BOW:
			info = Var.bowDesp[indexBow];
			break;
		case Var.BUTTON_ARROW:
			info = Var.arrowDesp[indexArrow];
			break;
		case Var.BUTTON_PART:
			info = Var.partDesp[indexParts];
			break;
		case Var.BUTTON_CHARACTER:
			info = Var.characterDesp[indexCharacter];
			break;
		}
		
		// Description data stores line breaks as the two characters backslash and n, and these are
		// turned into real newlines for the label.
		textInfo.text = info.Replace("\\n", "\n");
	}

	/// <summary>
	/// Stores the index, then updates the 3D preview and the EquipManager. An unowned bow shows Buy
	/// with its price. An owned one shows Equip, greyed out and disabled when that bow is already
	/// equipped.
	/// </summary>
	void ShowBow(int indexBow)
	{
		this.indexBow = indexBow;
		
		shopBowChanger.ChangeArrow(indexBow);
		
		shopBowManager.SetIndex(indexBow);

		if (!GameVar.GetBowsBuyStatus(indexBow))
		{
			buttonBuy.SetActiveRecursively(true);
			buttonEquip.SetActiveRecursively(false);
			textBuyCoins.text = string.Empty + Var.bowPrices[indexBow];
		}
		else
		{
			buttonBuy.SetActiveRecursively(false);
			
			buttonEquip.SetActiveRecursively(true);
			
			if (GameVar.GetBowEquipIndex() == indexBow)
			{
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequipx";

				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequipx";

				buttonEquip.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequip";

				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequip";

				buttonEquip.GetComponent<UIButton>().isEnabled = true;
			}
		}

		UpdateInfoText();
	}

	void ShowArrow(int indexArrow)
	{
		this.indexArrow = indexArrow;

		shopArrowChanger.ChangeArrow(indexArrow);

		shopArrowManager.SetIndex(indexArrow);

		// Arrow 0 always counts as owned and never shows Buy; for the other arrows a status of 0
		// means not owned.
		if (indexArrow != 0 && GameVar.GetArrowStatus(indexArrow) == 0)
		{
			buttonBuy.SetActiveRecursively(true);

			buttonEquip.SetActiveRecursively(false);

			textBuyCoins.text = string.Empty + Var.arrowPrices[indexArrow];
		}
		else
		{
			buttonBuy.SetActiveRecursively(false);
			
			buttonEquip.SetActiveRecursively(true);
			
			if (GameVar.GetArrowIndex() == indexArrow)
			{
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequipx";

				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequipx";

				buttonEquip.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequip";

				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequip";
				
				buttonEquip.GetComponent<UIButton>().isEnabled = true;
			}
		}
		
		UpdateInfoText();
	}

	void ShowParts(int indexParts)
	{
		this.indexParts = indexParts;

		// The status is read once and drives both the preview and the buttons.
		int status = GameVar.GetPartsStatus(indexParts);
		
		//parts

		shopPartManager.SetIndex(indexParts);
		
		shopPartChanger.ShowPart(indexParts, status);

		// Both buttons are hidden first, and at most one is turned back on below.
		buttonBuy.SetActiveRecursively(false);

		buttonEquip.SetActiveRecursively(false);

	    // Part 0's status is its quiver level. At 0 it shows Buy at arrowPackagePrices[1] with the
	    // level label hidden. From 1 to 4 it shows Upgrade with Lv.N, and at 5 or more it shows
	    // the disabled max button.
	    if (indexParts == 0)
		{

			arrowPackageLevelText.text = "Lv." + status;

			if (status == 0)
			{
				arrowPackageLevelText.gameObject.SetActiveRecursively(false);


				buttonBuy.SetActiveRecursively(true);

				textBuyCoins.text = string.Empty + Var.arrowPackagePrices[1];
			}
			else if (status < 5)
			{
				arrowPackageLevelText.gameObject.SetActiveRecursively(true);

				buttonEquip.SetActiveRecursively(true);

				buttonEquip.GetComponent<UISprite>().spriteName = "btshopupgrade";

				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopupgrade";

				buttonEquip.GetComponent<UIButton>().isEnabled = true;
			}
			else
			{
				arrowPackageLevelText.gameObject.SetActiveRecursively(true);

				buttonEquip.SetActiveRecursively(true);
				
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopmax";
				
				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopmax";

				buttonEquip.GetComponent<UIButton>().isEnabled = false;
			}

		}
		else
		{
			
			arrowPackageLevelText.gameObject.SetActiveRecursively(false);
			
			// For other parts, 0 means unowned and 1 means owned and equippable. Any higher value
			// is treated as equipped and shown disabled.
			if (status == 0)
			{
				buttonBuy.SetActiveRecursively(true);

				textBuyCoins.text = string.Empty + Var.partsPrices[indexParts];
			}
			else if (status == 1)
			{
				buttonEquip.SetActiveRecursively(true);

				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequip";

				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequip";

				buttonEquip.GetComponent<UIButton>().isEnabled = true;
			}
			else
			{
				buttonEquip.SetActiveRecursively(true);
				
				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequipx";

				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequipx";
				
				buttonEquip.GetComponent<UIButton>().isEnabled = false;
			}
			
		}

		UpdateInfoText();
	}

	void ShowCharacter(int indexCharacter)
	{

		this.indexCharacter = indexCharacter;

		// ChangeArrow returns the model on show, which may be null. When a model is returned, it
		// is switched to the shop's idle animations and its parts are hidden through
		// PlayerPartHider.
		GameObject changedObject = shopCharacterChanger.ChangeArrow(indexCharacter);

		if(changedObject != null){
			LoopAnimation loopAnimation = changedObject.GetComponent<LoopAnimation>();
			if (loopAnimation != null)
			{
				loopAnimation.SetAnimationNames(
					"zhanshiposs",
					"zhanshihuxi");
			}
			PlayerPartHider partHider = changedObject.GetComponent<PlayerPartHider>();
			if (partHider != null)
			{
				partHider.HideParts();
			}
		}

		shopCharacterManager.SetIndex(indexCharacter);

		// Makes the same Buy or Equip choice as ShowBow, using character ownership and the
		// equipped character index.
		if (!GameVar.GetCharacterStatus(indexCharacter))
		{
			buttonBuy.SetActiveRecursively(true);

			buttonEquip.SetActiveRecursively(false);

			textBuyCoins.text = string.Empty + Var.characterPrices[indexCharacter];
		}
		else
		{

			buttonBuy.SetActiveRecursively(false);

			buttonEquip.SetActiveRecursively(true);

			if (GameVar.GetCharacterIndex() == indexCharacter)
			{
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequipx";

				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequipx";

				buttonEquip.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequip";

				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequip";

				buttonEquip.GetComponent<UIButton>().isEnabled = true;
			}
		}
		
		UpdateInfoText();
	}
}
