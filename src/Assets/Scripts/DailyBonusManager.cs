/*
 * Shows a row of daily-reward buttons, each labelled with its Var.dailyReward amount, and either
 * highlights one claimable slot or shows every slot as locked. Awake wires the buttons, then Init
 * sets the slot states; clicking the enabled slot plays a coin sound, adds the reward through
 * GameVar, records the claim and dismisses the dialog.
 */
using UnityEngine;

public class DailyBonusManager : MonoBehaviour, OnButtonClickListener {
	
	public Transform[] buttonBonus;
	public MenuScene menuScene;
	public GameObject buttonClose;
	public string bgYesterday = "hui";
	public string bgToday = "huang";
	public string bgTomorrow = "lv";	
	public SoundManager soundManager;	
	
	/// <summary>
	/// Holds the raw value given to Init, before the range check and modulo; OnButtonClick takes
	/// the reward amount from this, not from the clicked id.
	/// </summary>
	private int bonusIndex;
	
	private void Awake() {
		// Close uses id 100 so it stays apart from the bonus ids 0 to Length-1 set below.
		GameHelper.InitButtonClickListener(buttonClose, 100, this);
		for (int i=0; i<buttonBonus.Length; ++i) {
			if (buttonBonus[i]==null) continue;
			buttonBonus[i].Find("Label").GetComponent<UILabel>().text = "" + Var.dailyReward[i];
			GameHelper.InitButtonClickListener(buttonBonus[i].gameObject, i, this);
		}
	}
	
	public void OnButtonClick(int buttonId) {
		if (buttonId==100) {
			GameHelper.DismissDialog(this);
			return;
		}
		
		if (buttonId>=0 && buttonId<buttonBonus.Length) {
			if(soundManager!=null){
				soundManager.PlaySound(SoundIds.SOUND_COINS);
			}		
			GameVar.SaveCoins(Var.dailyReward[bonusIndex]);			
			GameVar.SetBonusCountGet();
			GameHelper.DismissDialog(this);
		}
	}
	
	public void Init(int bonusIndex) {
		this.bonusIndex = bonusIndex;
		if (bonusIndex==-1 || bonusIndex>=buttonBonus.Length) {
			bonusIndex = -1;
		}
		if (bonusIndex==-1) {
			// Example with seven slots and alreadyGotIndex 2: slots 0 to 2 get the yesterday
			// sprite, slots 3 to 6 get the tomorrow sprite, and every button is disabled with its
			// light off.
			int alreadyGotIndex = GameVar.GetBonusCountAlreadyGot();
			for (int i=0; i<=alreadyGotIndex; ++i) {
				buttonBonus[i].GetComponent<UISprite>().spriteName = bgYesterday;
				buttonBonus[i].GetComponent<UIButton>().normalSprite = bgYesterday;
				buttonBonus[i].GetComponent<UIButton>().enabled = false;
				buttonBonus[i].Find("light").gameObject.active = false;
			}
			for (int i=alreadyGotIndex+1; i<buttonBonus.Length; ++i) {
				buttonBonus[i].GetComponent<UISprite>().spriteName = bgTomorrow;
				buttonBonus[i].GetComponent<UIButton>().normalSprite = bgTomorrow;
				buttonBonus[i].GetComponent<UIButton>().enabled = false;
				buttonBonus[i].Find("light").gameObject.active = false;
			}
			return;
		}
		// Example with seven slots and index 3: slot 3 becomes the only enabled, lit, today slot,
		// slots 0 to 2 show yesterday and slots 4 to 6 show tomorrow.
		bonusIndex %= 7;
		if (bonusIndex>=0 && bonusIndex<buttonBonus.Length) {
			buttonBonus[bonusIndex].GetComponent<UISprite>().spriteName = bgToday;
			buttonBonus[bonusIndex].GetComponent<UIButton>().normalSprite = bgToday;
			buttonBonus[bonusIndex].GetComponent<UIButton>().enabled = true;
			buttonBonus[bonusIndex].Find("light").gameObject.active = true;
		}
		for (int i=0; i<bonusIndex; ++i) {
			buttonBonus[i].GetComponent<UISprite>().spriteName = bgYesterday;
			buttonBonus[i].GetComponent<UIButton>().normalSprite = bgYesterday;
			buttonBonus[i].GetComponent<UIButton>().enabled = false;
			buttonBonus[i].Find("light").gameObject.active = false;
		}
		for (int i=bonusIndex+1; i<buttonBonus.Length; ++i) {
			buttonBonus[i].GetComponent<UISprite>().spriteName = bgTomorrow;
			buttonBonus[i].GetComponent<UIButton>().normalSprite = bgTomorrow;
			buttonBonus[i].GetComponent<UIButton>().enabled = false;
			buttonBonus[i].Find("light").gameObject.active = false;
		}
	}
	
}
