/*
 * Single persistent bridge to the Android activity. Awake keeps the first instance across scene
 * loads, destroys any duplicate, gets the activity and creates billing. The static wrappers then
 * forward calls to Java by method name, and OnPurchaseSuccess turns a purchased SKU into coins.
 */
using UnityEngine;


public class Platform : MonoBehaviour {
	
	static Platform _instance = null;
	/// <summary>
	/// Position matters: index i matches Var.coinCount[i] and event id 3000+i.
	/// </summary>
	static private string[] coinargs = {"coin_199", "coin_499", "coin_999", "coin_1999", "coin_4999", "coin_9999"};
	
	public static AndroidJavaClass jc;
	public static AndroidJavaObject currentActivity;

	private void Awake(){
		if(_instance == null){
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(gameObject);
			// Returns before init and CreateBilling, so billing is only created by the surviving
			// instance.
			return;
		}
		
		
		init();
		CreateBilling();
	}
	
	
	public void OnApplicationQuit(){
		Destroy(gameObject);
		_instance = null;
	}
	
	
	public static void init(){
		Debug.Log("init>>><><>  " + Debug.isDebugBuild);
		// The JNI lookup runs only while no activity is cached, so repeated init calls reuse the
		// first one.
		if(currentActivity == null){
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		Debug.Log("0000000000" + currentActivity);
	}
	
	
	public void OnPurchaseSuccess(string skuId){
		Debug.Log("on purchase success: " + skuId);
		if(skuId == null){
			return;
		}
		
		// Example: "coin_499" matches at i=1, logs event 3001, adds Var.coinCount[1] coins and
		// hides the feature view because i>0. An SKU that matches nothing does nothing.
		for(int i = 0; i < coinargs.Length; i ++){
			if(skuId.Equals(coinargs[i])){
				FlurryLogEvent(3000+i);
				
				// GameVar.init runs before SaveCoins because this call can come in outside the
				// normal scene flow.
				GameVar.init();
				GameVar.SaveCoins(Var.coinCount[i]);
				
				if(i > 0){
					HideFeatureView();
				}
				
			}
		}
	}
	
	
	
	
	
	public void CreateBilling(){
		if(currentActivity != null){
			// Every wrapper below does nothing without a cached activity, and the string must
			// match the Java method name exactly as spelled.
			currentActivity.Call("internalCreateBilling");
		}
	}
	public static void Billing(int id){
		if(currentActivity != null){
			currentActivity.Call("internalBilling", id);
		}
	}
	
	public static void FlurryLogEvent(int type){
		if(currentActivity != null){
			currentActivity.Call("flurryLogEvent", type);
		}
	
	}
	
	public static void ShowFeatureView(){
		if(currentActivity != null){
			currentActivity.Call("internalShowFeatureView");
		}
	}
	
	
	
	public static void HideFeatureView(){
		if(currentActivity != null){
			currentActivity.Call("internalHideFeatureView");
		}
	}
	
	public static void ShowMoreGames(){
		if(currentActivity != null){
			currentActivity.Call("internalMoreGames");
		}
	}
	
	public static void Rating(){
		if(currentActivity != null){
			currentActivity.Call("internalRating");
		}
	}
	
	
	
	public static bool IsFullScreenSmallReady(){
		if(currentActivity != null){
			return currentActivity.Call<bool>("internalIsFulScreenSmallReady");
		}
		return false;
	}
	
	public static string GetPhoneModel(){
		if(currentActivity != null){
			return currentActivity.Call<string>("getModel");
		}
		return "";

	}
	
	
	public static bool IsAdsFree(){
		if(currentActivity != null){
			return currentActivity.Call<bool>("internalIsAdsFree");
		}
		return false;
	}
	
	public static long GetTimeLeft(){
		if(currentActivity != null){
			return currentActivity.Call<long>("internalGetTimeLeft");
		}
		// With no activity these getters return defaults: false, an empty model string, -1 for
		// time left and 0 for server time.
		return -1;
	}
	
	public static long GetServerTime(){
		if(currentActivity != null){
			return currentActivity.Call<long>("internalGetServerTime");
		}
		return 0;
	}
	
	public static void HideFakeLoading(){
		if(currentActivity != null){
			currentActivity.Call("internalHideFakeLoading");
		}
	}
	
	
	public static bool IsFullScreenSmallShowing(){
		if(currentActivity != null){
			return currentActivity.Call<bool>("isFullScreenSmallShowing");
		}
		return false;
	}
	
	public static void ShowFullScreenExitSmall(){
		if(currentActivity != null){
			currentActivity.Call("internalShowFullScreenExitSmall");
		}
	}
	
	public static void ShowFullScreenSmall(){
		if(currentActivity != null){
			currentActivity.Call("internalShowFullScreenSmall");
		}	
	}
	
	public static void HideFullScreenSmall(){
		if(currentActivity != null){
			currentActivity.Call("internalHideFullScreenSmall");
		}
	}
	
}
