/*
 * Fills a scroll view with buttons for the small levels of the current big level each time this
 * object is enabled, and passes a clicked button's index to the level scene. OnEnable builds one
 * LevelSmallData per slot from saved progress and LevelLoader settings, then AddItem instantiates
 * and styles a button from it.
 */
using UnityEngine;

public class LevelSmallManager : MonoBehaviour,OnItemClickerListener{
	
	public UIScrollView scrollView;
	public GameObject itemResource;
	public LevelScene levelScene;
	
	public void OnEnable(){
		// Destroys the children of this object, not those of the scroll view that AddItem fills.
		for(int i = 0; i < transform.childCount; i++){
			Destroy(transform.GetChild(i).gameObject);
		}
		
		int unlockCount = GameVar.GetLevelSmallUnlockCount(GameVar.levelBig);
		
		for(int i = 0; i < Var.MAX_LEVEL_SMALL_COUNT; i++){
			LevelSmallData item = new LevelSmallData();
			item.levelIndex = i+1;
			// Index i is zero-based, so with unlockCount 2 the slots for levels 1 to 3 are open;
			// UNLOCKALL overrides this.
			item.locked = i > unlockCount;
			if(GameHelper.UNLOCKALL){
				item.locked = false;
			}
			
			DataLevel levelInfo = LevelLoader.getLevel(GameVar.levelBig ,i);
			item.mapType = levelInfo.mapType;
			
			// A star count of -1 tells AddItem to hide all three stars, which is used for locked
			// levels and any map type other than normal.
			item.starCount = (item.locked || item.mapType != LevelLoader.MAP_TYPE_NORMAL) ? -1 : GameVar.GetLevelSmallStarCount(GameVar.levelBig,i);
			int highestScore = GameVar.GetLevelHighestScore(GameVar.levelBig , i);
			// Cup status 0 hides the cup, 1 means the best score reached scoreTargetMax, and 2
			// means some lower score; with a maximum of 500, a best of 300 gives 2.
			item.cupStatus = (item.locked || item.mapType!=LevelLoader.MAP_TYPE_NORMAL) ? 0 : ((highestScore>= levelInfo.scoreTargetMax) ? 1 : (highestScore==0)?0:2);
			
			// A level with no score and no stars shows no stars, as if never played.
			if(highestScore == 0 && item.starCount == 0){
				item.starCount = -1;
			}
			
			AddItem(item, i);
		}
		
		scrollView.ResetPosition();
	}
	
	private void AddItem(LevelSmallData item, int index){
		GameObject itemObj = Instantiate(itemResource) as GameObject;
		itemObj.GetComponent<UIDragScrollView>().scrollView = scrollView;
		
		Transform itemTrans = itemObj.transform;
		itemTrans.parent = scrollView.transform;
		// Three columns at x -140, 0 and 140, each row 140 lower; index 4 lands at (0, -140).
		itemTrans.localPosition = new Vector3(index%3*140-140, -(index/3)*140, 0);
		itemTrans.localScale = Vector3.one;
		
		ItemClicker clicker = itemObj.GetComponent<ItemClicker>();
		clicker.itemClickListener = this;
		clicker.scrollViewId = 1;
		clicker.id = index;
		
		UISprite bg = itemTrans.Find("bg").GetComponent<UISprite>();
		UISprite star = itemTrans.Find("star").GetComponent<UISprite>();
		UISprite lockk = itemTrans.Find("lock").GetComponent<UISprite>();
		UILabel level = itemTrans.Find("level").GetComponent<UILabel>();
		UISprite cupp = itemTrans.Find("cup").GetComponent<UISprite>();
		
		level.text = "" + item.levelIndex;
		
		if(item.starCount == -1 || item.mapType == LevelLoader.MAP_TYPE_REWARD){
			itemTrans.Find("star1").gameObject.SetActiveRecursively(false);
			itemTrans.Find("star2").gameObject.SetActiveRecursively(false);
			itemTrans.Find("star3").gameObject.SetActiveRecursively(false);
		}else{
			for(int i = 1; i < 4; i++){
				GameObject starr = itemTrans.Find("star"+i).gameObject;
				starr.SetActiveRecursively(true);
				if(i <= item.starCount){
					starr.GetComponent<UISprite>().spriteName = "stara";
				}else{
					starr.GetComponent<UISprite>().spriteName = "starb";
				}
			}
			
		}
		
		if(item.locked){
			itemObj.GetComponent<ItemClicker>().enabled = false;
			itemObj.GetComponent<UIPlayAnimation>().enabled = false;
			bg.color = Color.gray;
			star.color = Color.gray;
			lockk.enabled = true;
			level.enabled = false;
		}else{
			itemObj.GetComponent<ItemClicker>().enabled = true;
			itemObj.GetComponent<UIPlayAnimation>().enabled = true;
			bg.color = Color.white;
			star.color = Color.white;
			lockk.enabled = false;
			level.enabled = true;
		}
		
		if(item.cupStatus == 0){
			cupp.gameObject.SetActiveRecursively(false);
		}else{
			cupp.gameObject.SetActiveRecursively(true);			
			if(item.cupStatus == 1){
				cupp.spriteName = "rewardcup";			
			}else{
				cupp.spriteName = "rewardcupx";
				// A partial cup also hides its child named Sprite.
				cupp.transform.Find("Sprite").gameObject.SetActiveRecursively(false);
			}
				
		}
		
		
		// The star sprite marks reward maps only; it is hidden on every other map.
		if(item.mapType == LevelLoader.MAP_TYPE_REWARD){
			star.enabled = true;
		}else{
			star.enabled = false;
		}
		
		
	}
	
	/// <summary>
	/// itemId is the zero-based slot index given to the clicker in AddItem.
	/// </summary>
	public void OnItemClick(int scrollViewId, int itemId){
		levelScene.SelectLevelSmall(itemId);
	}
	
}
