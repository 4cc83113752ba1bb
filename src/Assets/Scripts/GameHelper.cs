/*
 * Holds static scene and panel ids, global flags shared across scenes, and helpers for wiring
 * buttons and closing dialogs. LoadingScene reads NEXTSCENE to choose which scene to load.
 * InitButtonClickListener routes a ButtonClickListener's clicks to an OnButtonClickListener under
 * an integer id. DismissDialog starts the animated close on a DialogDismissListener.
 */
using UnityEngine;

public class GameHelper{
    public const int SCENE_LOADING 	= 0;
    public const int SCENE_MENU 		= 1;
    public const int SCENE_LEVEL 	= 2;
	public const int SCENE_GAME 		= 3;
    
    public const int PANEL_LEVEL 	= 0;
    public const int PANEL_VS	 	= 1;
    public const int PANEL_SHOP	 	= 2;
    public const int PANEL_PURCHASE	= 3;
    public const int PANEL_REWARD_WARN = 4;
    public const int PANEL_WARNING = 5;
    public const int PANEL_LEVEL_SMALL = 6;

	public static int NEXTSCENE = 1;

	private static bool isInit = false;
	
    public static Texture2D sceneFadeIn;
	
    public static bool UNLOCKALL = false;
    public static bool DEBUG_VS = false;
    public static bool DEBUG_PURCHASE = false;

	public static int gameTimes = 0;
    public static int shopFrom;
    public static int menuButtonClickId;
    public static int shopButtonId = -1;

	public static int EnterMainSceneCount = 0;

	public static bool isFeatureViewShowed = false;
	public static bool isDailyBonusShow = false;
	public static bool isTutorialShowed = false;
	public static bool isTutorialFromHelpButton = false;
	
	/// <summary>
	/// Repeated calls return early, so the fade texture is loaded from Resources only once.
	/// </summary>
	public static void init(){
		if(isInit){
			return;
		}
		isInit = true;
		sceneFadeIn = Resources.Load("black", typeof(Texture2D)) as Texture2D;

	}
	
	public static void InitButtonClickListener(GameObject go, int buttonId, OnButtonClickListener listener){
		// A null object or one without a ButtonClickListener is skipped silently, leaving that
		// button unwired.
		if(go == null){
			return;
		}
		ButtonClickListener clickListener = go.GetComponent<ButtonClickListener>();
		if(clickListener == null){
			return;
		}
		clickListener.buttonClickListener = listener;
		clickListener.buttonId = buttonId;
	}
	
	/// <summary>
	/// Looks up the listener on the component's GameObject; if the object has none or is already
	/// closing, nothing happens.
	/// </summary>
	public static void DismissDialog(MonoBehaviour go){
		if(go == null){
			return;
		}
		DialogDismissListener listener = go.GetComponent<DialogDismissListener>();
		if(listener != null && !listener.IsDismissing()){
			// Enabling the listener lets its Update run the close timer.
			listener.enabled = true;
			
			listener.Dismiss();
		}
	}
	
	/// <summary>
	/// Same logic as the MonoBehaviour overload, for callers holding the GameObject.
	/// </summary>
	public static void DismissDialog(GameObject go){
		if(go == null){
			return;
		}
		DialogDismissListener listener = go.GetComponent<DialogDismissListener>();
		if(listener != null && !listener.IsDismissing()){
			listener.enabled = true;
			
			listener.Dismiss();
		}
	}

}
