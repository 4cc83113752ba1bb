/*
 * Builds the scrolling list of level chapters on the level-select screen and forwards taps on
 * them. Awake loads the locked and unlocked backgrounds and the per-chapter scene images once.
 * Building waits for Update through the initliazed flag, so enabling the object or calling ReInit
 * makes the next frame destroy the old rows. That frame then lays out padding and chapter rows
 * from top to bottom, each row locked or unlocked from saved progress. Clicks come back through
 * OnItemClick, which finds the stored LevelBigData by index and hands it to LevelScene.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Per-chapter row data; levelIndex is 1-based and also serves as the row's click id.
/// </summary>
public class LevelBigData {
	public int levelIndex;
	public int passLevel;
	public int starGet;
	public bool locked;
}

public class LevelBigManager : MonoBehaviour, OnItemClickerListener {
	private List<LevelBigData> level_list = new List<LevelBigData>();
	
	public LevelScene levelScene;
	
	public UIScrollView scrollView;
	
	// The template item of the list.
	public GameObject itemResource;
	// The white area used to show effective.
	public GameObject itemPaddingResource;
	
	public UIWidget parentWidget;
	
	/// <summary>
	/// Index 0 is the locked background, index 1 the unlocked one.
	/// </summary>
	private Texture2D[] bgTexture = new Texture2D[2];
	/// <summary>
	/// One scene image per chapter, filled in Awake for Var.MAX_LEVEL_BIG_COUNT chapters and read
	/// by levelIndex - 1 in AddItem.
	/// </summary>
	private Texture2D[] sceneTexture = new Texture2D[4];
	
	// Flag init
	private bool initliazed = false;
	
	void Awake() {
		// Frees unreferenced assets before the textures below are loaded.
		Resources.UnloadUnusedAssets();
		bgTexture[0] = (Texture2D) Resources.Load("bglock", typeof(Texture2D));
		bgTexture[1] = (Texture2D) Resources.Load("bgpass", typeof(Texture2D));
		
		// Init the scene images.
		for (int i = 0; i < Var.MAX_LEVEL_BIG_COUNT; i++) {
			sceneTexture[i] = (Texture2D) Resources.Load("changjing" + (i + 1), typeof(Texture2D));
		}
		
	}
	
	/// <summary>
	/// Forces a rebuild on the next Update each time the list becomes active, so lock states and
	/// star counts reflect progress made since it was last shown.
	/// </summary>
	void OnEnable() {
		initliazed = false;
	}
	
	void Update() {
		if (!initliazed) {
			Init();	
		}
	}

	/// <summary>
	/// Called after a chapter is unlocked with coins, so the rows are rebuilt with the new lock
	/// state on the next frame.
	/// </summary>
	public void ReInit() {
		initliazed = false;
	}
	
	private void Init() {
		if (initliazed) {
			return;
		}
		// Set before the work so that each request leads to a single rebuild.
		initliazed = true;
		
		level_list.Clear();
		// Old rows are queued for destruction; the new rows are placed from pos 0 regardless of
		// them.
		for (int i = 0; i < transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;
			Destroy(child);
		}
		
		// Running height used so far, measured downward from the top of this transform.
		float pos = 0;
		pos = AddItemPadding(pos);
			
		int itemWidth = parentWidget.width;
		Debug.Log("level big manager width: "  + itemWidth + "  " + parentWidget.height);
		
		int lastSmallStarCount = 0;
		for (int i = 0; i < Var.MAX_LEVEL_BIG_COUNT; i++) {
			LevelBigData data = new LevelBigData();
			data.levelIndex = i+1;
			
			// Calculate pass level of this level chapter.
			data.passLevel = GameVar.GetLevelSmallUnlockCount(i);
			data.starGet = GameVar.GetLevelSmallStarCountTotal(i);
						
			// The first level is unlocked by default.
			if (i == 0 || lastSmallStarCount >= Var.LEVEL_PASS_STAR_COUNT[i] || GameVar.GetLevelBigLockStatus(i)){
				data.locked = false;
			} else {
				data.locked = true;
			}
			// Taken before the UNLOCKALL override, so the next chapter's check still uses the real
			// star count.
			lastSmallStarCount = data.starGet;
			
			if (GameHelper.UNLOCKALL) {
		    	data.locked = false;
		    }
			
			level_list.Add(data);
			
			pos = AddItem(data, pos, itemWidth);
			pos = AddItemPadding(pos);
		}
		
		scrollView.ResetPosition();
	}
	
	/// <summary>
	/// Adds a spacer whose centre sits half its height below pos, and returns the new bottom: pos 0
	/// with height 20 puts it at local Y -10 and returns 20.
	/// </summary>
	private float AddItemPadding(float pos) {
		GameObject newObject = Instantiate(itemPaddingResource) as GameObject;
		
		newObject.GetComponent<UIDragScrollView>().scrollView = scrollView;
		
		float height = newObject.GetComponent<UIWidget> ().height;
		
		// This local shadows the component's own transform, which is why the parent is given as
		// this.transform.
		Transform transform = newObject.transform;
		transform.parent = this.transform;
		transform.localPosition = new Vector3(0,-pos - height/2,0);
		transform.localScale = Vector3.one;
		return pos + height;
	}
	
	/// <summary>
	/// Stacks a row the same way as AddItemPadding, wires its Content child to the scroll view and
	/// to this listener with the chapter index as id, then fills icons and labels from data.
	/// </summary>
	private float AddItem(LevelBigData data, float pos, int width) {
		GameObject newObject = Instantiate (itemResource) as GameObject;
		
		GameObject temp = newObject.transform.Find("Content").gameObject;
		temp.GetComponent<UIDragScrollView>().scrollView = scrollView;
		temp.GetComponent<ItemClicker>().itemClickListener = this;
		temp.GetComponent<ItemClicker>().id = data.levelIndex;
		
		float height = newObject.GetComponent<UIWidget> ().height;
		
		Transform transform = newObject.transform;
		Debug.Log("child count:" + this.transform.childCount);
		transform.parent = this.transform;
		transform.localPosition = new Vector3(0,-pos - height/2,0);
		transform.localScale = Vector3.one;
		
		// The outer widget is made 2 wider than the Content inside it.
		transform.GetComponent<UIWidget>().width = width + 2;
		temp.GetComponent<UIWidget>().width = width;
		
		UITexture bg = transform.Find("Content/bg").GetComponent<UITexture>();
		UISprite bgShadowUpper = transform.Find("bgShadowUpper").GetComponent<UISprite>();
		UISprite bgShadowDown = transform.Find("bgShadowDown").GetComponent<UISprite>();
		UISprite SymbolLock = transform.Find ("Content/lock").GetComponent<UISprite>();
		UISprite SymbolCup = transform.Find ("Content/pass").GetComponent<UISprite>();
		UITexture image = transform.Find ("Content/levelImage").GetComponent<UITexture>();
		UISprite progressBg = transform.Find ("Content/levelCountBg").GetComponent<UISprite>();
		UILabel progressText = transform.Find ("Content/levelCountText").GetComponent<UILabel>();
		UILabel level = transform.Find("Content/levelName/Label").GetComponent<UILabel>();
		UILabel text = transform.Find ("Content/stars/Label").GetComponent<UILabel>();
		UISprite starShow = transform.Find ("Content/stars").GetComponent<UISprite>();
		
		// levelIndex is 1-based, so arrays are read at levelIndex - 1.
		image.mainTexture = sceneTexture[data.levelIndex -1];
		level.text = Var.sceneNames[data.levelIndex - 1];
		
		// Locked rows show the lock icon, the locked background and the star count needed, but
		// stay clickable so a tap can offer a coin unlock.
		if (data.locked) {
			temp.GetComponent<ItemClicker>().enabled = true;
			temp.GetComponent<UIButtonScale>().enabled = true;
			bgShadowDown.enabled = false;
			bgShadowUpper.enabled = true;
			SymbolLock.enabled = true;
			progressBg.enabled = false;
			progressText.enabled = false;
			SymbolCup.enabled = false;
			bg.mainTexture = bgTexture[0];
			text.text = Var.LEVEL_PASS_STAR_COUNT[data.levelIndex -1] + " TO UNLOCK";
			starShow.gameObject.active = false;
		} else {
			temp.GetComponent<ItemClicker>().enabled = true;
			temp.GetComponent<UIButtonScale>().enabled = true;
			bgShadowDown.enabled = true;
			bgShadowUpper.enabled = false;
			SymbolLock.enabled = false;
			progressBg.enabled = false;
			progressText.enabled = false;
			SymbolCup.enabled = false;
			bg.mainTexture = bgTexture[1];
			text.text = "" + data.starGet;
			text.text += "/" + Var.LEVEL_STAR_TOTAL;
			starShow.gameObject.active = true;
			
			// A chapter whose small levels are all passed shows the cup instead of the progress
			// count.
			if (data.passLevel == Var.MAX_LEVEL_SMALL_COUNT) {
				// Pass all level small.
				progressBg.enabled = false;
				progressText.enabled = false;
				SymbolCup.enabled = true;
			} else {
				progressBg.enabled = true;
				progressText.enabled = true;
				SymbolCup.enabled = false;
	
				progressText.text = data.passLevel + "/"+ Var.MAX_LEVEL_SMALL_COUNT;
			}
		}
		
		return pos + height;
	}
	
	/// <summary>
	/// Maps the tapped row's id back to its data by levelIndex and passes both to the scene.
	/// </summary>
	public void OnItemClick(int scrollViewId, int itemId) {
		LevelBigData data = null;
		foreach (LevelBigData _data in level_list) {
			if (_data.levelIndex == itemId) {
				data = _data;
				break;
			}
		}
		levelScene.SelectLevelBig(itemId, data);
	}
}
