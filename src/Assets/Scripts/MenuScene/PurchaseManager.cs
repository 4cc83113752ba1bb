/*
 * Builds the coin-package dialog: each button is labelled from Var's price, description and
 * coin-count tables, and a click starts platform billing for that package's index.
 */
using UnityEngine;

public class PurchaseManager : MonoBehaviour, OnButtonClickListener {
	public GameObject[] buttonCoins;
	public GameObject buttonClose;
	public SoundManager soundManager;
	
	void Awake() {
		
		if(buttonClose != null) {
			// Close uses id 100, kept apart from the package ids, which run up from 0.
			GameHelper.InitButtonClickListener(buttonClose, 100, this);
		}
		
		for(int i = 0; i < buttonCoins.Length; i++) {
			GameHelper.InitButtonClickListener(buttonCoins[i].transform.Find("Sprite").gameObject, i, this);

			buttonCoins[i].transform.Find("Sprite/money").GetComponent<UILabel>().text = Var.coinStrings[i];
			
			UISprite spriteCoin = buttonCoins[i].transform.Find("coinS").GetComponent<UISprite>();
			// Package i uses coin sprite "jinbi" + (i + 1), e.g. "jinbi1" for the first package.
			spriteCoin.spriteName = "jinbi" + (i + 1);
			spriteCoin.MakePixelPerfect();
			
			UILabel textDesp = buttonCoins[i].transform.Find("desp").GetComponent<UILabel>();
			textDesp.text = string.Empty + Var.coinDesp[i];
			textDesp.MakePixelPerfect();
			textDesp.transform.localPosition = new Vector3(20, textDesp.transform.localPosition.y, textDesp.transform.localPosition.z);
			
			buttonCoins[i].transform.Find("coin").GetComponent<UILabel>().text = "X" + Var.coinCount[i];
			
			if(i == 0) {
				buttonCoins[i].transform.Find("adfree").gameObject.SetActiveRecursively(false);
			}

		}
	}
	
	void OnEnable() {
		buttonCoins[0].transform.Find("adfree").gameObject.SetActiveRecursively(false);
	}
	
	public void OnButtonClick(int buttonId) {
		if(soundManager != null) {
			soundManager.PlaySound(SoundIds.SOUND_BUTTON);
		}		
		
		if(buttonId == 100) {
			GameHelper.DismissDialog(gameObject);
			return;
		}
		// In debug purchase mode the package's coin count goes to GameVar.SaveCoins, and billing
		// still runs afterwards.
		if(GameHelper.DEBUG_PURCHASE) {
			GameVar.SaveCoins(Var.coinCount[buttonId]);
		}
		Platform.Billing(buttonId);
	}
}
