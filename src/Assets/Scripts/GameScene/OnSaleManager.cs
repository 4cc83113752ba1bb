/*
 * Runs the on-sale bow dialog: it shows a half-price cost, counts down the sale time and closes
 * itself once the timer goes negative. Buying with enough coins buys and equips the sale bow and
 * its parts, records the sale as used and hides the menu's on-sale button. Without enough coins it
 * closes and opens MenuScene's purchase panel.
 */
using UnityEngine;

public class OnSaleManager : MonoBehaviour, OnButtonClickListener {
	public GameObject bow3d, buttonClose, buttonBuy, buttonEquip;
	public UILabel textTimeLeft, textCoinCost;
	public MenuScene menuScene;

	private int coinCount;

	private DialogDismissListener dialogDismissListener;

	void Awake() {
		dialogDismissListener = GetComponent<DialogDismissListener>();
		
		GameHelper.InitButtonClickListener(buttonClose, 0, this);
		GameHelper.InitButtonClickListener(buttonBuy, 1, this);
		GameHelper.InitButtonClickListener(buttonEquip, 2, this);	
		
		// Integer half of bow 2's price, e.g. 1000 gives 500 and 999 gives 499.
		coinCount = (Var.bowPrices[2] / 2);
		textCoinCost.text = string.Empty + coinCount;
	}
	
	void Update() {
		long timeLeft = GameVar.GetTimeOnSaleLeft();
		if(timeLeft < 0) {
			Show(false);
		} else {
			textTimeLeft.text = Utils.FormatTimeLong(timeLeft);
		}
	}
	
	public void OnFinished() {
		// Shows the 3D bow only while the dialog is active and not being dismissed, so the bow
		// does not reappear during closing.
		if(gameObject.active && !dialogDismissListener.IsDismissing()) {
			bow3d.SetActiveRecursively(true);
		}
	}
	
	public void OnButtonClick(int buttonId) {
		if(buttonId == 0) {
			Show(false);
		} else if(buttonId == 1) {
			// Id 0 closes, id 1 buys, id 2 equips; when coins fall short, buying closes this
			// dialog and opens the purchase panel instead.
			if(GameVar.GetUserCoins() < coinCount) {
				Show(false);
				menuScene.ShowPanel(MenuScene.PANEL_PURCHASE, true);
			} else {
				GameVar.ShoppingBuy(0, Var.ONSALE_BOW_INDEX, coinCount);
				GameVar.SetShopEquip(0, Var.ONSALE_BOW_INDEX);
				GameVar.SetEquipStatus(1, 4, 1);
				if(GameVar.GetPartsStatus(Var.EQUIP_ARROW_PACKAGE_INDEX) < 1)
					GameVar.SetEquipStatus(2, Var.EQUIP_ARROW_PACKAGE_INDEX, 1);
				GameVar.SetEquipStatus(2, Var.EQUIP_NAVIGATOR_INDEX, 1);
				GameVar.SetEquipStatus(2, Var.EQUIP_STABILITY_INDEX, 1);
				
				// Once this count reaches 1, MenuScene.OnEnable keeps the on-sale button hidden.
				GameVar.SetOnSaleBuyCount(GameVar.GetOnSaleBuyCount() + 1);
				ButtonEquipStatus();
				menuScene.ShowButtonOnSale(false);
			}
		} else if(buttonId == 2) {
			GameVar.SetShopEquip(0, Var.ONSALE_BOW_INDEX);
			ButtonEquipStatus();
		}
	}
	
	private void ButtonEquipStatus() {
		Debug.Log("========= " + GameVar.GetBowsBuyStatus(Var.ONSALE_BOW_INDEX));
		// An owned bow shows the equip button in place of buy, greyed out and disabled when it is
		// already the equipped bow.
		if(GameVar.GetBowsBuyStatus(Var.ONSALE_BOW_INDEX)) {
			buttonEquip.SetActiveRecursively(true);
			buttonBuy.SetActiveRecursively(false);
			if(GameVar.GetBowEquipIndex() == Var.ONSALE_BOW_INDEX) {
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequipx";
				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequipx";
				buttonEquip.GetComponent<UIButton>().isEnabled = false;
			} else {
				buttonEquip.GetComponent<UISprite>().spriteName = "btshopequip";
				buttonEquip.GetComponent<UIButton>().normalSprite = "btshopequip";
				buttonEquip.GetComponent<UIButton>().isEnabled = true;
			}
		} else {
			buttonEquip.SetActiveRecursively(false);
			buttonBuy.SetActiveRecursively(true);
		}
	}
	
	public void Show(bool visible) {
		if(visible) {
			gameObject.SetActiveRecursively(true);
			ButtonEquipStatus();
		} else {
			GameHelper.DismissDialog(gameObject);
			bow3d.SetActiveRecursively(false);
		}
	}
}
